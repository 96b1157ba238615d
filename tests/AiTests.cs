/*
 * Xunit tests that drive the game through the Play helper and check the Soldier mode. Each test
 * starts with Play.Begin and Play.Enter(Modes.Soldier, level), then steps time with Wait, Until or
 * Frames. The tests then assert on enemy states, animations, audio clips, player health and the
 * blood overlay's alpha. The three helpers below alert every soldier, count shots and list patrol
 * positions.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using Modes = GamemodeManager.Modes;
using State = EnemyHandler.AIState;

/// <summary>Job 8: the soldiers' patrol, suspicion, sight, fire, prone and taunts, and the blood screen.</summary>
public class AiTests
{
    /// <summary>
    /// Alerts around the player with a radius of 8000 and the flag set; tests call it before
    /// waiting for soldiers to fire.
    /// </summary>
    static void AlertAll() { EnemyManager.Instance.AlertNearbyEnemies(Play.PM.PlayerPosition, 8000f, true); }

    /// <summary>
    /// Sums playCount over every enemy's gun audio source, which the tests read as the number of
    /// shots fired so far.
    /// </summary>
    static int Shots() { return Play.Enemies.Sum(E => E.SelfGunAudioSource.playCount); }

    /// <summary>
    /// World positions of the first level store's patrol entries; false gives ordinary patrol
    /// points and true gives hiding spots.
    /// </summary>
    static List<Vector3> PatrolPoints(bool Hiding)
    {
        return LevelDataManager.Instance.LevelDataStore[0].GetPatrolData.Where(P => P.isHidingSpot == Hiding).Select(P => P.transform.position).ToList();
    }

    [Fact]
    public void ASoldierPatrolsGrowsSuspiciousAtAShotSeesThePlayerAndFiresBack()
    {
        Play.Begin();
        Play.Enter(Modes.Soldier, 1);
        EnemyHandler Soldier = Play.Enemies[0];
        Vector3 First = new Vector3(40f, 0f, 120f);
        // Vector3 == counts vectors closer than 1e-5 as equal, so float noise in the agent's
        // destination does not fail this wait.
        Assert.True(Play.Until(() => Soldier.SelfAgent.destination == First, 1f));
        Vector3 Start = Soldier.transform.position;
        Play.Wait(2f);
        // After 2 s of walking, the soldier must be more than 3 units closer to First than where
        // it began.
        Assert.True(Vector3.Distance(Soldier.transform.position, First) < Vector3.Distance(Start, First) - 3f);
        Assert.True(Soldier.IsPlayingAnimation("Walk (gun down)"));
        // The next stop is another patrol point, never the one just visited nor a hiding spot.
        Assert.True(Play.Until(() => Soldier.SelfAgent.destination != First, 15f));
        // Assert.Contains compares with Equals, which is exact in Vector3, so the destination must
        // match a patrol position bit for bit.
        Assert.Contains(Soldier.SelfAgent.destination, PatrolPoints(false));
        LevelDataManager Data = LevelDataManager.Instance;
        Vector3 From = new Vector3(20f, 0f, 100f);
        // From (20,0,100) is about 28.3 from First, but with First in the list the expected answer
        // is (-40,0,120), about 63.2 away; with every patrol point listed, zero is expected.
        Assert.Equal(new Vector3(-40f, 0f, 120f), Data.GetNearestPatrolPoint(From, new List<Vector3> { First }));
        Assert.Equal(Vector3.zero, Data.GetNearestPatrolPoint(From, PatrolPoints(false)));
        // The expected hiding point lies straight ahead along z, 240 units from From.
        Assert.Equal(new Vector3(20f, 0f, 340f), Data.GetNearestHidingPoint(From));

        Play.Wait(0.5f);
        // A shot into the ground beside it.
        Play.Cam.transform.LookAt(Soldier.transform.position + new Vector3(15f, 0f, -15f));
        Play.Click("FireWeapon");
        Assert.True(Play.Until(() => Soldier.CurrentState == State.SeenPlayer, 10f), "the soldier never saw the player");
        // Each enemy then gets up to one more second to reach SeenPlayer.
        Assert.All(Play.Enemies, E => Assert.True(Play.Until(() => E.CurrentState == State.SeenPlayer, 1f)));
        AudioSource Ears = Play.PM.SelfAudioSource;
        Assert.True(Play.Until(() => Shots() > 0, 30f), "no soldier fired");
        // Within 2 s of the first shot, the player must hear the whistle or have lost health.
        Assert.True(Play.Until(() => Ears.lastClip == "BulletWhistle" || Play.PM.PlayerHealth < 1f, 2f));
        Assert.Equal("AIGunFire", Play.Enemies.First(E => E.SelfGunAudioSource.playCount > 0).SelfGunAudioSource.lastClip);
    }

    [Fact]
    public void SuspicionFadesAfterTenSecondsOutOfSight()
    {
        Play.Begin();
        Play.Enter(Modes.Soldier, 1);
        EnemyHandler Soldier = Play.Enemies[0];
        // A wall between the soldiers and the player.
        Play.Box(new Vector3(26f, 5f, 50f), new Vector3(400f, 10f, 1f), 0);
        // A radius of 1 around this soldier reaches only it, as the next assert checks.
        EnemyManager.Instance.AlertNearbyEnemies(Soldier.transform.position, 1f);
        Assert.Equal(State.SuspectsPlayer, Soldier.CurrentState);
        Assert.NotEqual(State.SuspectsPlayer, Play.Enemies[1].CurrentState);
        // Still suspicious at 9.5 s and idle by 10.5 s, so the fade must fall between the two.
        Play.Wait(9.5f);
        Assert.Equal(State.SuspectsPlayer, Soldier.CurrentState);
        Assert.True(Soldier.IsPlayingAnimation("Scratching_head"));
        Play.Wait(1f);
        Assert.Equal(State.Idle, Soldier.CurrentState);
        // A soldier that has seen the player is never lowered to suspicion.
        Soldier.AlertEnemyFull();
        EnemyManager.Instance.AlertNearbyEnemies(Soldier.transform.position, 1f);
        Assert.Equal(State.SeenPlayer, Soldier.CurrentState);
    }

    [Fact]
    public void HitRollsGrowWithTheLevelAndNearnessAndTheTutorialNeverHurts()
    {
        // Tutorial: the soldiers fire their drill but never hurt.
        Play.Begin(3);
        Play.Enter(Modes.Soldier, 0);
        AlertAll();
        // Over 15 s at least three shots must be fired, yet health stays at exactly 1.
        Play.Wait(15f);
        Assert.True(Shots() >= 3);
        Assert.Equal(1f, Play.PM.PlayerHealth);
        Assert.Equal("BulletWhistle", Play.PM.SelfAudioSource.lastClip);

        // Level 25, the player 25 units from the first soldier: the roll's top drops below 0.05, every shot hits.
        Play.Begin(3);
        Play.Enter(Modes.Soldier, 24);
        // The player stands 25 units behind the first soldier and 2 above it; PlayerPosition is
        // set half a unit below the mover.
        Vector3 Near = Play.Enemies[0].transform.position + new Vector3(0f, 2f, -25f);
        Play.Mover.transform.position = Near;
        Play.PM.PlayerPosition = Near + Vector3.down * 0.5f;
        AlertAll();
        Play.Wait(6f);
        int Fired = Shots();
        // The extra 0.2 s lets shots counted at 6 s land before health is read; 0.02 of health per
        // counted shot is required.
        Play.Wait(0.2f);
        Assert.True(Fired >= 5, "only " + Fired + " shots");
        Assert.True(1f - Play.PM.PlayerHealth >= 0.02f * Fired, "damage " + (1f - Play.PM.PlayerHealth) + " from " + Fired + " shots");
    }

    [Fact]
    public void SoldiersInViewGoProneOnlyAfterTwentySecondsAndTaunt()
    {
        Play.Begin(5);
        Play.Enter(Modes.Soldier, 1);
        AlertAll();
        // The loop counts 1/60 s per frame in T and stops at 60 s or once both a prone pose and a
        // taunt have been seen.
        float T = 0f, FirstProne = -1f;
        bool Taunted = false;
        while (T < 60f && (FirstProne < 0f || !Taunted))
        {
            Play.Frames(1);
            T += 1f / 60f;
            if (FirstProne < 0f && Play.Enemies.Any(E => E.IsPlayingAnimation("Prone(down)") || E.IsPlayingAnimation("Prone(firing_1)"))) FirstProne = T;
            Taunted |= Play.Enemies.Any(E => E.SelfAudioSource.lastClip != null && E.SelfAudioSource.lastClip.StartsWith("Taunt"));
        }
        Assert.True(FirstProne >= 20f, "prone at " + FirstProne);
        Assert.True(Taunted);
    }

    [Fact]
    public void HitsRedTheScreenWhichFadesAndClearsOnLeaving()
    {
        Play.Begin();
        Play.Enter(Modes.Soldier, 0);
        UISprite Blood = BloodScreenManager.Instance.BloodScreen;
        Play.PM.PlayerTakeDamage(0.01f);
        Play.Frames(1);
        // Expected alpha goes 0 to 0.5 after one hit and 0.75 after two, each closing half the gap
        // to 1.
        Assert.InRange(Blood.alpha, 0.49f, 0.5f);
        Play.PM.PlayerTakeDamage(0.01f);
        Play.Frames(1);
        Assert.InRange(Blood.alpha, 0.74f, 0.75f);
        Assert.Equal(0.98f, Play.PM.PlayerHealth, 4);
        Play.Wait(1f);
        // After one second the overlay has faded to between 0.53 and 0.56.
        Assert.InRange(Blood.alpha, 0.53f, 0.56f);
        Play.PM.PlayerTakeDamage(0.01f);
        Play.Click("MainMenu");
        // Leaving through MainMenu clears the overlay with no frame stepped, even right after a
        // hit.
        Assert.Equal(0f, Blood.alpha);
    }
}
