/*
 * Keeps pools of bullets, shells and bullet holes, plus one shared impact dust effect, and fires
 * the gun from them. Awake fills the pools and RecreatePools rebuilds them. FireWeapon takes the
 * bullet and shell at CurBulletShellID, and CreateBulletHole takes the hole at CurBulletHoleID;
 * each index wraps back to zero at its pool size, so the oldest object is reused. Update advances
 * the shot timer, restores the fire button once the cooldown has passed, and marks the gun blocked
 * when something lies between the camera and the muzzle. FireWeapon only fires when that timer has
 * passed and the gun is not blocked.
 */
using UnityEngine;
using System.Collections;

public class GunManager : MonoBehaviour {
	/// <summary>
	/// Assigned in Awake, so it is null until this component has awoken, and other scripts reach
	/// the gun through it.
	/// </summary>
	public static GunManager Instance;
	
	public GameObject BulletPrefab;
	public GameObject ShellPrefab;
	public GameObject BulletHolePrefab;
	public GameObject BulletDustPrefab;
	public GameObject BloodSprayPrefab;
	
	public Transform BulletSpawnTransform;
	public Transform ShellSpawnTransform;
	
	public float WeaponCooldown = 2.0f;
	/// <summary>
	/// Seconds since the last shot, not a timestamp: Update adds deltaTime and FireWeapon resets it
	/// to 0. Because it starts at 0, the first shot also waits WeaponCooldown seconds, for example
	/// 2.0 s or about 120 frames at 60 fps.
	/// </summary>
	private float LastBulletFired = 0.0f;
    public AudioClip WeaponFireSFX;
    public AudioClip ReloadSFX;
    public AudioClip BulletHitSFX;
	
	public bool UnlimitedAmmo = true;
	/// <summary>
	/// Decremented on every shot even when UnlimitedAmmo is true. Firing is allowed while this is
	/// above zero or UnlimitedAmmo is set.
	/// </summary>
	public int RemainingAmmo = 999;

	public BulletImpactStorage BulletImpactData = new BulletImpactStorage();
	public BulletShellStorage BulletShellData = new BulletShellStorage();
	/// <summary>
	/// One size for both pools: the same index selects a bullet and its matching shell. After
	/// changing it at runtime, RecreatePools must run so the lists match the wrap limit in
	/// FireWeapon.
	/// </summary>
	public int BulletAndShellMax = 10;
    public GameObject BulletImpactParticle;

	/// <summary>
	/// With 30 holes, the 31st impact moves the first hole to the new spot.
	/// </summary>
	public int BulletHolesMax = 30;
	private int CurBulletShellID = 0;
	private int CurBulletHoleID = 0;
    public LayerMask BulletHitLayers;

    /// <summary>
    /// Filled once in Awake from all child renderers; HideGunModel toggles them.
    /// </summary>
    private Renderer[] VisibleGun;

    /// <summary>
    /// Set by FireWeapon and cleared by Update after the cooldown. While it is set, Update skips
    /// the blocking check so the button keeps showing "Reloading".
    /// </summary>
    private bool IsGunOnCD = false;
    public UISprite FireButton;
    public UILabel FireLabel;

    public LayerMask BulletBlockingLayers;
    /// <summary>
    /// Refreshed only while the gun is off cooldown. FireWeapon refuses to fire while it is true.
    /// </summary>
    private bool IsGunBlocked = false;
	
	void Awake()
	{
		Instance = this;
        VisibleGun = GetComponentsInChildren<Renderer>();

		// Pooled objects start inactive at the origin. FireWeapon positions each one and activates
		// it on use.
		for(int i=0; i < BulletAndShellMax; i++)
		{
			GameObject Bullet = Instantiate(BulletPrefab, Vector3.zero, Quaternion.identity) as GameObject;
			GameObject Shell = Instantiate(ShellPrefab, Vector3.zero, Quaternion.identity) as GameObject;
			BulletShellData.Bullet.Add(Bullet);
			BulletShellData.Shell.Add(Shell);
			Bullet.SetActive(false);
			Shell.SetActive(false);
		}
		
		// A single dust instance serves every impact, so each new wall hit moves and restarts it.
		GameObject Particle = Instantiate(BulletImpactParticle, Vector3.zero, Quaternion.identity) as GameObject;
		BulletImpactData.BulletImpactDust = Particle;
		Particle.SetActive(false);
		
		for(int i=0; i < BulletHolesMax; i++)
		{
			GameObject Hole = Instantiate(BulletHolePrefab, Vector3.zero, Quaternion.identity) as GameObject;
			BulletImpactData.BulletHoles.Add(Hole);
			Hole.SetActive(false);
		}
	}

    /// <summary>
    /// Destroys any of the objects created and recreates new objects to populate the pools
    /// Mainly intended to be used if the value for maximum bullets is changed from the inspector
    /// </summary>
    public void RecreatePools()
    {
        for (int i = 0; i < BulletShellData.Bullet.Count; i++)
        {
            if (BulletShellData.Bullet[i] != null)
            {
                Destroy(BulletShellData.Bullet[i]);
            }
            // This loop runs over the bullet count, so shells beyond that count are not reached;
            // the index check keeps the shell lookup in range.
            if (i < BulletShellData.Shell.Count && BulletShellData.Shell[i] != null)
            {
                Destroy(BulletShellData.Shell[i]);
            }
        }
        if (BulletImpactData.BulletImpactDust != null)
        {
            Destroy(BulletImpactData.BulletImpactDust);
        }
        // The lists are cleared after the objects are destroyed, so the refill below starts at
        // index 0.
        BulletShellData.Bullet.Clear();
        BulletShellData.Shell.Clear();

        for (int i = 0; i < BulletImpactData.BulletHoles.Count; i++)
        {
            if (BulletImpactData.BulletHoles[i] != null)
            {
                Destroy(BulletImpactData.BulletHoles[i]);
            }
        }
        BulletImpactData.BulletHoles.Clear();

        for (int i = 0; i < BulletAndShellMax; i++)
        {
            GameObject Bullet = Instantiate(BulletPrefab, Vector3.zero, Quaternion.identity) as GameObject;
            GameObject Shell = Instantiate(ShellPrefab, Vector3.zero, Quaternion.identity) as GameObject;
            BulletShellData.Bullet.Add(Bullet);
            BulletShellData.Shell.Add(Shell);
            Bullet.SetActive(false);
            Shell.SetActive(false);
        }

        GameObject Particle = Instantiate(BulletImpactParticle, Vector3.zero, Quaternion.identity) as GameObject;
        BulletImpactData.BulletImpactDust = Particle;
        Particle.SetActive(false);

        for (int i = 0; i < BulletHolesMax; i++)
        {
            GameObject Hole = Instantiate(BulletHolePrefab, Vector3.zero, Quaternion.identity) as GameObject;
            BulletImpactData.BulletHoles.Add(Hole);
            Hole.SetActive(false);
        }

        // Both indices are reset because the new pools may be smaller. For example, an index of 7
        // with a new size of 5 would read past the end of the lists.
        RemainingAmmo = 999;
        CurBulletShellID = 0;
        CurBulletHoleID = 0;
    }

	void Update()
	{
		LastBulletFired += Time.deltaTime;

        // Once the timer passes the cooldown, the button returns to "Fire".
        if (IsGunOnCD && LastBulletFired >= WeaponCooldown)
        {
            IsGunOnCD = false;
            FireButton.spriteName = "FireButton";
            FireLabel.text = "Fire";
        }

        if (!IsGunOnCD)
        {
            // The linecast runs from the camera to the muzzle against BulletBlockingLayers. It
            // repeats every frame while off cooldown, rewriting the button sprite and label each
            // time.
            if (Physics.Linecast(GameCameraManager.Instance.MainCamera.transform.position, BulletSpawnTransform.position, BulletBlockingLayers))
            {
                IsGunBlocked = true;
                FireButton.spriteName = "FireButton_Cooldown";
                FireLabel.text = "Blocked";
            }
            else
            {
                IsGunBlocked = false;
                FireButton.spriteName = "FireButton";
                FireLabel.text = "Fire";
            }
        }
	}

    public void FireWeapon()
    {
        // The timer gates firing here; IsGunOnCD itself is not checked.
        if (LastBulletFired >= WeaponCooldown && !IsGunBlocked)
        {
            if (RemainingAmmo > 0 || UnlimitedAmmo)
            {
                IsGunOnCD = true;
                FireButton.spriteName = "FireButton_Cooldown";
                FireLabel.text = "Reloading";

                if (WeaponFireSFX != null)
                {
                    AudioSource.PlayClipAtPoint(WeaponFireSFX, BulletSpawnTransform.position);
                }

                if (BulletPrefab != null && BulletSpawnTransform != null)
                {
                    // Velocities are zeroed before the move so a reused bullet carries no old
                    // motion; it is then launched at 7500 units per second along the muzzle's
                    // forward direction.
                    BulletShellData.Bullet[CurBulletShellID].rigidbody.velocity = Vector3.zero;
                    BulletShellData.Bullet[CurBulletShellID].rigidbody.angularVelocity = Vector3.zero;
                    BulletShellData.SetBulletRotPos(CurBulletShellID, BulletSpawnTransform.position, BulletSpawnTransform.rotation);
                    BulletShellData.Bullet[CurBulletShellID].SetActive(true);
                    BulletShellData.Bullet[CurBulletShellID].rigidbody.velocity = BulletSpawnTransform.forward * 7500.0f;

                    // A new dust object is created for each shot; it is not pooled.
                    GameObject BulletDust = Instantiate(BulletDustPrefab, BulletSpawnTransform.position, Quaternion.identity) as GameObject;

                    BulletShellData.Shell[CurBulletShellID].SetActive(true);
                    BulletShellData.Shell[CurBulletShellID].rigidbody.velocity = Vector3.zero;
                    BulletShellData.Shell[CurBulletShellID].rigidbody.angularVelocity = Vector3.zero;
                    BulletShellData.SetShellRotPos(CurBulletShellID, BulletSpawnTransform.position, BulletSpawnTransform.rotation);
                    // In Acceleration mode, mass is ignored. The push is 200 up, 400 backward and
                    // 200 to the right, about 490 in total.
                    BulletShellData.Shell[CurBulletShellID].rigidbody.AddForce(BulletSpawnTransform.up * 200.0f - BulletSpawnTransform.forward * 400.0f + BulletSpawnTransform.right * 200.0f, ForceMode.Acceleration);

                    RaycastHit Hit = new RaycastHit();
                    // This raycast is separate from the physical bullet and decides the headshot
                    // at the moment of firing, up to 25000 units. Follow mode only starts when the
                    // collider is on the "Enemy" layer, is tagged "hit_head", and the camera's
                    // headshot option is on.
                    if (Physics.Raycast(BulletSpawnTransform.position, BulletSpawnTransform.forward, out Hit, 25000.0f, BulletHitLayers))
                    {
                        if (Hit.collider.gameObject.layer == LayerMask.NameToLayer("Enemy"))
                        {
                            if (Hit.collider.gameObject.CompareTag("hit_head"))
                            {
                                if (GameCameraManager.Instance.BulletTimeOnHeadshot)
                                {
                                    PlayerManager.Instance.EnterFollowBulletMode(BulletShellData.Bullet[CurBulletShellID].GetComponent<BulletHandler>());
                                }
                            }
                        }
                    }

                    // The index advances only after use, so the bullet handed to follow mode is
                    // the one just fired.
                    CurBulletShellID++;
                    if (CurBulletShellID >= BulletAndShellMax)
                    {
                        CurBulletShellID = 0;
                    }
                }

                // The animations play in order: Shoot, then Bolt, then Idle. The reload sound
                // plays 1.25 s after the shot.
                animation.Play("Shoot");
                animation.PlayQueued("Bolt");
                animation.PlayQueued("Idle");
                StartCoroutine(PlayAudioAfterDelay(ReloadSFX, 1.25f));

                LastBulletFired = 0;
                RemainingAmmo--;

                // Recoil is applied only in aim mode.
                if (GameCameraManager.Instance.AimMode)
                {
                    GameCameraManager.Instance.RecoilWeapon();
                }
            }
        }
    }

    public void HideGunModel(bool IsHidden)
    {
        foreach (Renderer Model in VisibleGun)
        {
            // Only visibility changes; this component keeps running while the model is hidden.
            Model.enabled = !IsHidden;
        }
    }

    IEnumerator PlayAudioAfterDelay(AudioClip Audio, float Delay)
    {
        yield return new WaitForSeconds(Delay);

        // The sound plays at the muzzle's position when the delay ends, not where the shot was
        // fired.
        AudioSource.PlayClipAtPoint(Audio, BulletSpawnTransform.position);
    }

    /// <summary>
    /// Creates a blood spray at the specified area with the given parent
    /// </summary>
    public void CreateBloodSpray(Vector3 Position, Transform Parent)
    {
        GameObject NewSpray = Instantiate(BloodSprayPrefab, Position, Quaternion.identity) as GameObject;
        // Parenting makes the spray follow the hit object; it is not pooled.
        NewSpray.transform.parent = Parent;
    }

    /// <summary>
    /// Creates a bullet hole at the specified area with the given parent
    /// </summary>
	public void CreateBulletHole(Vector3 Position, Vector3 Forward, Transform Parent, bool IsEnemy)
	{
		// A destroyed pool entry only logs a message, but the index still advances past it below.
		if(BulletImpactData.BulletHoles[CurBulletHoleID] != null)
		{
            BulletImpactData.BulletHoles[CurBulletHoleID].SetActive(true);
			BulletImpactData.SetBulletHoleRotPos(CurBulletHoleID, Position, Quaternion.identity);		
			BulletImpactData.BulletHoles[CurBulletHoleID].transform.forward = Forward;
			// The hole faces along Forward and is then moved 0.03 units along Forward from the hit
			// point.
			BulletImpactData.BulletHoles[CurBulletHoleID].transform.position += Forward * 0.03f;

			// The hole becomes a child of the hit object so it moves with it. A hit rigidbody is
			// pushed by -Forward times 300 at the impact point.
			BulletImpactData.BulletHoles[CurBulletHoleID].transform.parent = Parent;
			if(Parent != null)
			{
				if(Parent.rigidbody != null)
				{
                    Parent.rigidbody.AddForceAtPosition(-Forward * 300.0f, Position);
				}
			}
		}
		else
		{
			Debug.Log("Tried to create a bullet hole but it was null! ID: "+CurBulletHoleID);
		}
		
		// Enemy hits get no dust; other hits move the shared dust instance to the new spot and
		// restart it.
		if(BulletImpactParticle != null && !IsEnemy)
		{
			BulletImpactData.SetBulletImpactDustRotPos(Position, Quaternion.identity);
			BulletImpactData.BulletImpactDust.transform.forward = Forward;
			BulletImpactData.BulletImpactDust.transform.position += Forward * 0.05f;
			BulletImpactData.BulletImpactDust.SetActive(true);
			BulletImpactData.BulletImpactDust.particleSystem.Play();
		}

        if (BulletHitSFX != null)
        {
            AudioSource.PlayClipAtPoint(BulletHitSFX, Position);
        }
		
		// The index wraps to 0 at BulletHolesMax, reusing the oldest hole.
		CurBulletHoleID++;
		if(CurBulletHoleID >= BulletHolesMax)
		{
			CurBulletHoleID = 0;
		}
	}
}
