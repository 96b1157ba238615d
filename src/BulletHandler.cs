/*
 * Checks a pooled, physics-driven bullet for hits by linecasting each frame from its last position
 * to its current one, so colliders crossed between frames are still found. A hit places a hole,
 * alerts nearby enemies, scores and kills enemies, leaves follow-bullet mode and returns the
 * bullet to the pool by deactivating it. Bullets alive for 15 real-time seconds are removed the
 * same way.
 */
using UnityEngine;

public class BulletHandler : MonoBehaviour {
    private Vector3 PreviousPosition = Vector3.zero;
    private bool HadInitialImpact = false;
    private float BulletLiveTime = 0f;

    private float RealtimeDeltaTime = 0f;
    private float RealtimeLastFrame = 0f;

    void OnEnable() {
        RealtimeLastFrame = Time.realtimeSinceStartup;
        PreviousPosition = transform.position;
    }

    /// <summary>
    /// Resets state so a reactivated bullet starts with no velocity, no lifetime and no impact;
    /// OnEnable then records fresh start values.
    /// </summary>
    public void DestroyBullet() {
        HadInitialImpact = false;
        gameObject.SetActive(false);

        GetComponent<Rigidbody>().velocity = Vector3.zero;
        GetComponent<Rigidbody>().angularVelocity = Vector3.zero;

        RealtimeDeltaTime = 0f;
        RealtimeLastFrame = 0f;
        BulletLiveTime = 0f;

        PreviousPosition = Vector3.zero;
    }

    void Update() {
        if(isActiveAndEnabled && HadInitialImpact) {
            // Already had the bullet hit smth., irrelevant to check.
            return;
        }

        // Real time ignores time scale, and the clamp caps a long stall at Time.maximumDeltaTime
        // and turns negative gaps into 0.
        RealtimeDeltaTime = Mathf.Clamp(Time.realtimeSinceStartup - RealtimeLastFrame, 0f, Time.maximumDeltaTime);
        RealtimeLastFrame = Time.realtimeSinceStartup;

        // Zero means no earlier position is known, so no segment is tested.
        if(PreviousPosition != Vector3.zero) {
            RaycastHit receivedRayHit = new RaycastHit();
            if(Physics.Linecast(PreviousPosition, transform.position, out receivedRayHit, GunManager.Instance.BulletHitLayers)) {
                // Bullet did hit something! Find out what.
                HadInitialImpact = true;

                bool HandleEnemyDamage = receivedRayHit.collider.gameObject.layer == LayerMask.NameToLayer("Enemy");

                GunManager.Instance.CreateBulletHole(receivedRayHit.point, receivedRayHit.normal, receivedRayHit.collider.transform, HandleEnemyDamage);

                EnemyManager.Instance.AlertNearbyEnemies(receivedRayHit.point, 70f, false);

                if(HandleEnemyDamage) {
                    // Colliders tagged hit_head score 100, and any other enemy collider scores 50.
                    if(receivedRayHit.collider.CompareTag("hit_head"))
                        PlayerManager.Instance.AddScore(100);
                    else
                        PlayerManager.Instance.AddScore(50);

                    EnemyManager.Instance.GetEnemyHandler(receivedRayHit.collider.gameObject).KillAI();

                    GunManager.Instance.CreateBloodSpray(receivedRayHit.point, receivedRayHit.collider.transform);
                }

                PlayerManager.Instance.ExitFollowBulletMode();
                DestroyBullet();
            }
        }

        PreviousPosition = transform.position;

        BulletLiveTime += RealtimeDeltaTime;

        if(BulletLiveTime >= 15f) {
            // Bullet lived for too long, just destroy it!
            PlayerManager.Instance.ExitFollowBulletMode();
            DestroyBullet();
        }
    }
}
