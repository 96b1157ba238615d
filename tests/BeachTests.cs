/*
 * Drives Beach mode and checks the landing craft, the soldiers they carry, the choice of cover,
 * and the bunker countdown on boss levels. AtCover tells whether a navigation destination sits on
 * one of CoverManager's cover points. Each test enters a level and then advances time with Until,
 * Wait or Frames before asserting on live game objects. The asserts show that level index 3 is a
 * boss level and index 0 is not.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using Modes = GamemodeManager.Modes;
using State = EnemyHandler.AIState;

/// <summary>Job 10: Beach mode's landing craft, soldiers, cover and the bunker rush of boss levels.</summary>
public class BeachTests
{
    /// <summary>
    /// The close-soldiers warning must show this text word for word in NextWaveLabel.
    /// </summary>
    const string Hint = "Careful! Don't get too close to the soldiers or they'll stop and shoot you!";

    static CoverManager Covers { get { return CoverManager.Instance; } }

    static bool AtCover(Vector3 Destination)
    {
        // The 0.01 tolerance counts a destination only when it lies on a cover transform, not
        // merely near one.
        return Covers.CoverInfo.Any(C => Vector3.Distance(C.CoverTransform.position, Destination) < 0.01f);
    }

    [Fact]
    public void ShipsLandTheSoldiersWhoTakeCoverAndFireAndTheHintWarnsOnce()
    {
        Play.Begin();
        Play.Enter(Modes.Beach, 0);
        ShipHandler Ship = Play.PM.ActiveShips[0];
        // Before landing, every soldier is a child of the first ship and has its navigation agent
        // switched off.
        Assert.All(Play.Enemies, E => Assert.True(E.IsAIOnBoat && !E.SelfAgent.enabled && E.transform.parent == Ship.transform));
        Assert.Equal(0.5f, Play.Enemies[0].transform.localScale.x, 3);
        // The open ramps mark arrival, and the ship must then rest on its destination in x and z
        // to two decimals, whatever its height.
        Assert.True(Play.Until(() => Ship.AreRampsFullyOpen(), 25f), "the ramps never opened");
        Vector3 Stop = ShipDestinationManager.Instance.GetDestination(Ship.ShipID).position;
        Assert.Equal(Stop.x, Ship.transform.position.x, 2);
        Assert.Equal(Stop.z, Ship.transform.position.z, 2);

        Assert.True(Play.Until(() => Play.Enemies.All(E => !E.IsAIOnBoat), 15f), "soldiers stayed aboard");
        // Two frames let the landed soldiers detach from the ship and switch their agents on
        // before the checks that follow.
        Play.Frames(2);
        Assert.All(Play.Enemies, E => Assert.True(E.SelfShipHandler == null && E.SelfAgent.enabled));
        // On this level, landed soldiers go straight to SeenPlayer. On the boss level further down
        // they stay Idle and head for the bunker instead.
        Assert.All(Play.Enemies, E => Assert.Equal(State.SeenPlayer, E.CurrentState));
        Assert.True(Play.Until(() => Play.Enemies.All(E => AtCover(E.SelfAgent.destination)), 5f), "no cover taken");

        // The one soldier left, once the player comes within 60 units of it, brings up a hint for its first 10 seconds there.
        Play.Wait(5f);
        EnemyHandler Last = Play.Enemies[0];
        // Killing every soldier but one leaves a single soldier for the range check.
        foreach (EnemyHandler E in Play.Enemies.Skip(1)) E.KillAI();
        Vector3 Toward = Play.PM.PlayerPosition - Last.transform.position;
        // Flattening the direction makes the 55 units a ground distance, inside the 60-unit range,
        // while the player keeps their height.
        Toward.y = 0f;
        Vector3 Spot = Last.transform.position + Toward.normalized * 55f;
        Play.Mover.transform.position = new Vector3(Spot.x, Play.Mover.transform.position.y, Spot.z);
        Assert.True(Play.Until(() => Play.PM.NewWaveCountdown.activeSelf, 1f), "no hint");
        Assert.Equal(Hint, Play.Label("NextWaveLabel"));
        Assert.True(Play.Until(() => !Play.PM.NewWaveCountdown.activeSelf, 60f), "the hint stayed");
        // The timer stops within a frame or so of the hint's 10 seconds.
        Assert.InRange(Play.PM.TimeSinceCloseSoldiers, 10f, 10.1f);
        Assert.True(Play.PM.HasHintedCloseSoldiers);
        // The soldier fires only after the hint has gone, and the countdown label stays hidden
        // because the hint is given once.
        Assert.True(Play.Until(() => Last.SelfGunAudioSource.lastClip == "AIGunFire", 30f), "the soldier never fired");
        Assert.False(Play.PM.NewWaveCountdown.activeSelf);
    }

    [Fact]
    public void CoverIsTheNearestFreeOneTowardThePlayer()
    {
        Play.Begin();
        Play.Enter(Modes.Beach, 0);
        Vector3 Player = Play.PM.PlayerPosition;
        Vector3 Shore = new Vector3(Player.x, 0f, -1295f);
        // From a shore point in line with the player at z -1295, the pick is the cover 15 units
        // further on, at z -1310.
        int Best = Covers.GetNearestCover(Shore, true);
        Assert.Equal(new Vector3(Player.x, 0f, -1310f), Covers.GetTransformByID(Best).position);
        // Taken covers are passed over; of two as near, the first listed wins.
        Covers.SetCoverUseState(Best, true);
        // With Best marked in use, the result is the ID just below it, a cover listed before Best
        // at the same distance. The flag is cleared again so that the later picks in this test can
        // still choose Best.
        Assert.Equal(Best - 1, Covers.GetNearestCover(Shore, true));
        Covers.SetCoverUseState(Best, false);
        // A nearer cover behind does not win over one ahead.
        Assert.Equal(new Vector3(Player.x + 60f, 0f, -1340f), Covers.GetTransformByID(Covers.GetNearestCover(new Vector3(Player.x + 60f, 0f, -1330f), true)).position);
        // Nothing lies nearer the player than the player: none ahead, or the nearest of all when ahead is not asked.
        Assert.Equal(-1, Covers.GetNearestCover(Player, true));
        Assert.Equal(new Vector3(Player.x, 0f, -1340f), Covers.GetTransformByID(Covers.GetNearestCover(Player, false)).position);
        // An unknown ID returns null and logs the message checked next; it does not throw.
        Assert.Null(Covers.GetTransformByID(99));
        Assert.True(Play.Said("GetTransformByID - Cover ID 99 was invalid!"));
    }

    [Fact]
    public void BossSoldiersRushTheBunkerWhoseWarningBarStopsWhenTheyFallOrElseBeepsToFailure()
    {
        Play.Begin();
        Play.Enter(Modes.Beach, 3);
        Assert.True(Play.GM.IsBossLevel);
        // The player keeps well away from the soldiers' path.
        Play.Mover.transform.position = Play.PM.PlayerPosition + new Vector3(100f, 0.5f, 0f);
        Assert.True(Play.Until(() => Play.Enemies.All(E => !E.IsAIOnBoat), 45f), "soldiers stayed aboard");
        // On a boss level, landed soldiers stay Idle, and two frames later every agent targets the
        // bunker's exact position.
        Assert.All(Play.Enemies, E => Assert.Equal(State.Idle, E.CurrentState));
        Play.Frames(2);
        Vector3 Bunker = EnemyManager.Instance.BossLevelTarget.position;
        Assert.All(Play.Enemies, E => Assert.Equal(Bunker, E.SelfAgent.destination));

        WarningBarManager Bar = WarningBarManager.Instance;
        Assert.True(Play.Until(() => Bar.WarningBarContainer.activeSelf, 60f), "nobody reached the bunker");
        Play.Frames(1);
        // One frame after the bar appears, the countdown reads 7, and it drops by whole seconds,
        // reading 5 after two seconds.
        Assert.Equal("Time until failure: 7", Bar.WarningBarTimeRem.text);
        Play.Wait(2f);
        Assert.Equal("Time until failure: 5", Bar.WarningBarTimeRem.text);
        // Only the soldiers within 2.1 units of the bunker are killed. The rest keep coming, and
        // the next phase relies on one of them arriving.
        foreach (EnemyHandler E in Play.Enemies.Where(E => Vector3.Distance(E.transform.position, Bunker) <= 2.1f)) E.KillAI();
        Play.Frames(2);
        Assert.False(Bar.WarningBarContainer.activeSelf);

        // The next one there starts it afresh; unanswered, it beeps seven times, rising, and the mission fails.
        AudioSource Sfx = SetSFX.Instance.SelfAudioSource;
        Assert.True(Play.Until(() => Bar.WarningBarContainer.activeSelf, 60f), "nobody else reached the bunker");
        Play.Frames(1);
        Assert.Equal("Time until failure: 7", Bar.WarningBarTimeRem.text);
        int Beeps = Sfx.playCount;
        float FirstPitch = 0f, T = 0f;
        // Each pass counts one frame as 1/60 s and notes the pitch of the first beep after the
        // baseline. The loop stops once the screen leaves Ingame or after 8 s.
        while (Play.Screen() == "Ingame" && T < 8f)
        {
            Play.Frames(1);
            T += 1f / 60f;
            if (FirstPitch == 0f && Sfx.playCount > Beeps) FirstPitch = Sfx.lastPitch;
        }
        // Failure comes about 7 s in, after seven beeps whose pitch climbs from about 1.0 to about
        // 1.1.
        Assert.InRange(T, 6.9f, 7.1f);
        Assert.Equal("LevelFailed", Play.Screen());
        Assert.Equal("Soldiers invaded the bunker!", Play.GM.LastMissionFailedReason);
        Assert.Equal(7, Sfx.playCount - Beeps);
        Assert.Equal("Beep", Sfx.lastClip);
        Assert.InRange(FirstPitch, 1f, 1.01f);
        Assert.InRange(Sfx.lastPitch, 1.09f, 1.1f);
    }

    [Fact]
    public void TheBunkerCountdownEndsWithItsLevel()
    {
        Play.Begin();
        Play.Enter(Modes.Beach, 3);
        WarningBarManager Bar = WarningBarManager.Instance;
        Play.Mover.transform.position = Play.PM.PlayerPosition + new Vector3(100f, 0.5f, 0f);
        // Left alone, the soldiers reach the bunker and run the countdown out within two minutes.
        Assert.True(Play.Until(() => Play.Screen() == "LevelFailed", 120f), "the bunker never fell");

        // Retry plays on: the clock runs and the bar waits, hidden, for soldiers at the bunker anew.
        Play.Click("RetryLevel");
        Play.Started();
        Play.Wait(2f);
        Assert.Equal("Ingame", Play.Screen());
        // Index 3 has 180 + 200 × 3 / 25 = 204 s, which is 03:24, so 03:22 after two seconds shows
        // the clock running.
        Assert.Equal("Level 4 - Time: 03:22", Play.Label("LevelNumberDisplay"));
        Assert.False(Bar.WarningBarContainer.activeSelf);

        // Leaving mid-countdown: the next level runs past the seven seconds.
        Play.Mover.transform.position = Play.PM.PlayerPosition + new Vector3(100f, 0.5f, 0f);
        Assert.True(Play.Until(() => Bar.WarningBarContainer.activeSelf, 90f), "nobody reached the bunker");
        // Leaving two seconds into the countdown must not carry it over: eight seconds into level
        // 1, past the seven-second limit, play goes on with the bar hidden.
        Play.Wait(2f);
        Play.Click("MainMenu");
        Play.Enter(Modes.Beach, 0);
        Play.Wait(8f);
        Assert.Equal("Ingame", Play.Screen());
        Assert.False(Bar.WarningBarContainer.activeSelf);
    }
}
