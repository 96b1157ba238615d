/*
 * Exercises the rifle in Soldier mode: firing and the two-second wait between shots, the Blocked
 * state, pooled bullets, hit scoring and effects, bullet time on headshots, ground impacts that
 * alert nearby soldiers, scope zoom and recoil. Gun is shorthand for the GunManager singleton.
 * AimAt turns the main camera, which the rifle follows, and Part finds a named part of a soldier
 * to aim at. Most tests wait 2.1 s before their first shot, leaving a margin over the two-second
 * wait.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using Modes = GamemodeManager.Modes;

/// <summary>Jobs 4 and 5: firing and aiming.</summary>
public class CombatTests
{
    static GunManager Gun { get { return GunManager.Instance; } }

    static bool HasChild(Transform Parent, string Name)
    {
        // The search covers Parent itself and its active descendants, matching exact names.
        // Spawned effects carry Unity's (Clone) suffix.
        return Parent.GetComponentsInChildren<Transform>().Any(T => T.name == Name);
    }

    /// <summary>Turns the view (and so the rifle on it) at a point.</summary>
    static void AimAt(Vector3 Point) { Play.Cam.transform.LookAt(Point); }

    static Transform Part(EnemyHandler E, string Name)
    {
        // First throws if the soldier has no part with that name, failing the test at once.
        return E.GetComponentsInChildren<Transform>().First(T => T.name == Name);
    }

    [Fact]
    public void FiringAtTheSoldierAheadIsAHeadshotFollowedInBulletTime()
    {
        Play.Begin();
        Play.Enter(Modes.Soldier, 0);
        // The test relies on this soldier standing in the line of an unaimed shot at its head.
        EnemyHandler Ahead = Play.Enemies[0];
        Play.Wait(2.1f);
        Play.Click("FireWeapon");
        Assert.Equal("Reloading", Gun.FireLabel.text);
        Assert.Equal("FireButton_Cooldown", Gun.FireButton.spriteName);
        // One shot costs one round, leaving 998.
        Assert.Equal(998, Gun.RemainingAmmo);
        Assert.NotNull(GameObject.Find("BulletDust(Clone)"));
        Assert.True(Play.PM.IsFollowingBullet);
        // Bullet time means timescale 0.1, a hidden HUD and the rifle's renderers off while the
        // camera follows the bullet. All of these come back once the follow ends.
        Assert.Equal(0.1f, Time.timeScale);
        Assert.False(Play.PM.IngameUI.activeSelf);
        Assert.All(Gun.GetComponentsInChildren<Renderer>(), R => Assert.False(R.enabled));

        Assert.True(Play.Until(() => !Play.PM.IsFollowingBullet, 10f));
        Assert.Equal(1f, Time.timeScale);
        Assert.True(Play.PM.IngameUI.activeSelf);
        Assert.Equal(EnemyHandler.AIState.Dead, Ahead.CurrentState);
        // A headshot scores 100 and counts one of this level's two targets.
        Assert.Equal(100, Play.PM.CurLevelScore);
        Assert.Equal(1, Play.PM.TotalAIKilled);
        Assert.Equal("Targets: 1 / 2", Play.PM.TargetsDisplay.text);
        Assert.True(HasChild(Ahead.HeadTransform, "BloodSpray(Clone)"));
        Assert.True(HasChild(Ahead.HeadTransform, "BulletHole(Clone)"));
        // A hit on a soldier leaves blood and a bullet hole on the head but raises no ground dust.
        Assert.False(Gun.BulletImpactData.BulletImpactDust.activeSelf);

        // The cooldown ends 2 s after the shot, so the button returns to Fire.
        Play.Wait(2.1f);
        Assert.Equal("Fire", Gun.FireLabel.text);
        Assert.Equal("FireButton", Gun.FireButton.spriteName);
    }

    [Fact]
    public void TheRifleWaitsTwoSecondsBetweenShotsAndWontFireWhenBlocked()
    {
        Play.Begin();
        Play.Enter(Modes.Soldier, 0);
        // Turning around points the rifle away from the soldiers so that the shots hit nothing
        // that scores.
        Play.Click("Turn180");
        Play.Wait(2.1f);
        Play.Click("FireWeapon");
        Assert.Equal(998, Gun.RemainingAmmo);
        // Pooled bullets are fired in turn.
        Assert.Equal(Gun.BulletAndShellMax, Gun.BulletShellData.Bullet.Count);
        // Bullets come from a pool of BulletAndShellMax objects used in order: the first shot
        // activates slot 0 and leaves slot 1 idle.
        Assert.True(Gun.BulletShellData.Bullet[0].activeSelf && !Gun.BulletShellData.Bullet[1].activeSelf);
        Play.Wait(1f);
        Play.Click("FireWeapon");
        // A second click only 1 s after the shot is refused, and the ammo stays at 998.
        Assert.Equal(998, Gun.RemainingAmmo);
        Assert.Equal("Reloading", Gun.FireLabel.text);

        // During the cooldown the label keeps "Reloading" even with the muzzle behind a wall.
        Transform Eye = Play.Cam.transform;
        // A small Ground-layer box half a unit in front of the eye blocks the muzzle, but the
        // label turns to Blocked only once the cooldown ends, 1 s + 1.1 s after the shot.
        GameObject Wall = Play.Box(Eye.position + Eye.forward * 0.5f, Vector3.one * 0.2f, LayerMask.NameToLayer("Ground"));
        Play.Frames(2);
        Assert.Equal("Reloading", Gun.FireLabel.text);
        Play.Wait(1.1f);
        Assert.Equal("Blocked", Gun.FireLabel.text);
        Assert.Equal("FireButton_Cooldown", Gun.FireButton.spriteName);
        Play.Click("FireWeapon");
        // Clicking while Blocked fires nothing.
        Assert.Equal(998, Gun.RemainingAmmo);

        Object.Destroy(Wall);
        Play.Frames(2);
        Assert.Equal("Fire", Gun.FireLabel.text);
        Play.Click("FireWeapon");
        Assert.Equal(997, Gun.RemainingAmmo);
        // With the wall gone, Fire returns within two frames, and the next shot uses pool slot 1
        // and leaves 997.
        Assert.True(Gun.BulletShellData.Bullet[1].activeSelf);
    }

    [Fact]
    public void BodyShotsScoreFiftyAndOnlyHeadshotsSlowTime()
    {
        Play.Begin();
        Play.Enter(Modes.Soldier, 0);
        EnemyHandler First = Play.Enemies[0], Second = Play.Enemies[1];
        Play.Wait(2.1f);
        AimAt(Part(First, "Body").position);
        Play.Click("FireWeapon");
        // A body shot gets no bullet time and no blood on the head, and it scores 50.
        Assert.False(Play.PM.IsFollowingBullet);
        Assert.Equal(1f, Time.timeScale);
        Assert.True(Play.Until(() => First.CurrentState == EnemyHandler.AIState.Dead, 1f));
        Assert.Equal(50, Play.PM.CurLevelScore);
        Assert.False(HasChild(First.HeadTransform, "BloodSpray(Clone)"));

        // With bullet time turned off a headshot scores 100 in real time.
        GameCameraManager.Instance.BulletTimeOnHeadshot = false;
        Play.Wait(2.1f);
        AimAt(Second.HeadTransform.position);
        Play.Click("FireWeapon");
        Assert.False(Play.PM.IsFollowingBullet);
        Assert.True(Play.Until(() => Second.CurrentState == EnemyHandler.AIState.Dead, 1f));
        // The headshot adds 100 to the earlier 50, making 150.
        Assert.Equal(150, Play.PM.CurLevelScore);
    }

    [Fact]
    public void ShootingTheGroundLeavesAHoleAndDustAndAlertsSoldiersNearby()
    {
        Play.Begin();
        Play.Enter(Modes.Soldier, 1);
        EnemyHandler Near = Play.Enemies[0];
        // At least one soldier stands 70 or more from the impact point, so the alert check below
        // meets both outcomes.
        Assert.Contains(Play.Enemies, E => Vector3.Distance(E.transform.position, Near.transform.position + new Vector3(0f, 0f, -60f)) >= 70f);
        Play.Wait(2.1f);
        // The spot lies 60 units from the first soldier along negative z, inside the 70-unit alert
        // range.
        Vector3 Spot = Near.transform.position + new Vector3(0f, 0f, -60f);
        AimAt(Spot);
        Play.Click("FireWeapon");
        Assert.True(Play.Until(() => Gun.BulletImpactData.BulletImpactDust.activeSelf, 1f));
        Assert.True(Vector3.Distance(Spot, Gun.BulletImpactData.BulletImpactDust.transform.position) < 1f);
        Assert.Contains(Gun.BulletImpactData.BulletHoles, H => H.activeSelf && Vector3.Distance(H.transform.position, Spot) < 1f);
        Assert.Equal(0, Play.PM.CurLevelScore);
        foreach (EnemyHandler E in Play.Enemies)
        {
            bool Close = Vector3.Distance(E.transform.position, Spot) < 70f;
            // Soldiers nearer than 70 to the impact leave Idle, and the rest stay Idle.
            Assert.Equal(Close, E.CurrentState != EnemyHandler.AIState.Idle);
        }
    }

    [Fact]
    public void TheScopeZoomsBetweenTwoAndTenAndHidesTheRifle()
    {
        Play.Begin();
        Play.Enter(Modes.Soldier, 0);
        GameCameraManager Cams = GameCameraManager.Instance;
        Play.Click("AimWeapon");
        Assert.True(Cams.AimMode);
        // In the scope, the main and skybox cameras take the current zoom as their field of view,
        // the near clip moves to 5.5, the overlay shows, the joystick is tinted and the rifle is
        // hidden.
        Assert.Equal(Cams.CurAimModeZoom, Play.Cam.fieldOfView);
        Assert.Equal(Cams.CurAimModeZoom, Cams.SkyboxCamera.fieldOfView);
        Assert.Equal(5.5f, Play.Cam.nearClipPlane);
        Assert.True(Cams.AimOverlay.activeSelf);
        Assert.Equal(Cams.JoystickBGAimOverlay, Cams.JoystickBG.color);
        Assert.All(Gun.GetComponentsInChildren<Renderer>(), R => Assert.False(R.enabled));

        Play.Run("set AimZoomScrollBar 1");
        Assert.Equal(10f, Play.Cam.fieldOfView);
        Play.Run("set AimZoomScrollBar 0");
        Assert.Equal(2f, Play.Cam.fieldOfView);
        Play.Run("set AimZoomScrollBar 0.5");
        // The bar maps linearly onto field of view from 2 to 10: 0.5 gives 2 + 0.5 × 8 = 6.5.
        Assert.Equal(6.5f, Play.Cam.fieldOfView);
        Assert.Equal(6.5f, Cams.SkyboxCamera.fieldOfView);

        Play.Click("AimWeapon");
        Assert.False(Cams.AimMode);
        // Leaving the scope restores the normal field of view of 60.
        Assert.Equal(60f, Play.Cam.fieldOfView);
        Assert.False(Cams.AimOverlay.activeSelf);
        Assert.All(Gun.GetComponentsInChildren<Renderer>(), R => Assert.True(R.enabled));
        // A zoom set outside the scope waits for the next look through it.
        Play.Run("set AimZoomScrollBar 0");
        Assert.Equal(60f, Play.Cam.fieldOfView);
        Play.Click("AimWeapon");
        Assert.Equal(2f, Play.Cam.fieldOfView);

        // Retrying resets the zoom bar to its middle.
        Play.PM.PlayerTakeDamage(1f);
        Play.Click("RetryLevel");
        Play.Started();
        Assert.Equal(0.5f, Cams.AimZoomScrollBar.value);
        Assert.Equal(6.5f, Cams.CurAimModeZoom);
        Assert.False(Cams.AimMode);
    }

    [Fact]
    public void ShotsKickTheViewUpOnlyWhileAimingAndTheKickSettles()
    {
        Play.Begin();
        Play.Enter(Modes.Soldier, 0);
        GameCameraManager Cams = GameCameraManager.Instance;
        Play.Click("Turn180");
        Play.Wait(2.1f);
        Play.Click("FireWeapon");
        // A shot taken without aiming adds no recoil.
        Assert.Equal(0f, Cams.TotalRecoilY);

        Play.Wait(2.1f);
        Play.Click("AimWeapon");
        // DeltaAngle reads eulerAngles.x as signed degrees, so negative values mean looking up.
        float Pitch = Mathf.DeltaAngle(0f, Play.Cam.transform.eulerAngles.x);
        Play.Click("FireWeapon");
        float Kick = Cams.TotalRecoilY;
        // While aiming, the kick is -1 to -2.5 degrees, and one frame later the view has risen by
        // more than 0.9 degrees.
        Assert.InRange(Kick, -2.5f, -1f);
        Play.Frames(1);
        float Raised = Mathf.DeltaAngle(0f, Play.Cam.transform.eulerAngles.x);
        Assert.True(Raised < Pitch - 0.9f, "the view goes up by the kick");
        Play.Wait(1.3f);
        Assert.Equal(0f, Cams.TotalRecoilY);
        // After 1.3 s the recoil has decayed to zero, and the pitch is back where it began to one
        // decimal.
        Assert.Equal(Pitch, Mathf.DeltaAngle(0f, Play.Cam.transform.eulerAngles.x), 1);
    }
}
