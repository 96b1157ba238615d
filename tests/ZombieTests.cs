/*
 * Plays Zombie mode through the Play harness and checks waves, chasing, biting, scoring and the
 * saved highscore. The first test runs inside a preferences file, so Play.Begin can restart with
 * the same file and read back the highscore written on leaving. The second test kills zombies as
 * they appear so it can count each wave's total, the peak number alive and the agent speed.
 * AllDead tells it when a wave is finished.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using Modes = GamemodeManager.Modes;
using State = EnemyHandler.AIState;

/// <summary>Job 9: Zombie mode's waves, chase, attack, score and highscore.</summary>
public class ZombieTests
{
    /// <summary>
    /// All returns true on an empty list, so callers also check the enemy count.
    /// </summary>
    static bool AllDead() { return Play.Enemies.All(E => E.CurrentState == State.Dead); }

    [Fact]
    public void ZombiesChaseAndBiteHeadshotsScoreAndTheHighscoreIsKept()
    {
        Play.WithPrefsFile(Prefs =>
        {
            Play.Begin(7, Prefs);
            Play.Enter(Modes.Zombie);
            Assert.Equal("Undead Slain: 0 - Score: 0", Play.Label("TargetsDisplay"));
            Assert.True(Play.Until(() => Play.Enemies.Count == 2, 1f));
            Play.Frames(2);
            EnemyHandler Shot = Play.Enemies[0], Biter = Play.Enemies[1];
            Assert.All(Play.Enemies, E => Assert.Equal(State.SeenPlayer, E.CurrentState));
            Assert.Equal(Play.PM.PlayerPosition, Biter.SelfAgent.destination);
            float Gap = Vector3.Distance(Biter.transform.position, Play.PM.PlayerPosition);
            Play.Wait(2f);
            // The biter must close more than 4 units in 2 s; at wave 1 its speed is 1/3 + 2.5 ≈
            // 2.83 units a second.
            Assert.True(Vector3.Distance(Biter.transform.position, Play.PM.PlayerPosition) < Gap - 4f);
            // Zombie mode's clock counts up.
            Assert.Equal("Wave 1 - Time: 00:03", Play.Label("LevelNumberDisplay"));

            // Aiming at the head before firing gives the 100 points checked below.
            Play.Cam.transform.LookAt(Shot.HeadTransform.position);
            Play.Click("FireWeapon");
            Assert.True(Play.Until(() => Shot.CurrentState == State.Dead, 5f));
            Assert.Equal("Undead Slain: 1 - Score: 100", Play.Label("TargetsDisplay"));

            // Allows up to 30 s for the second zombie to reach the player. It must then be playing
            // its attack clip within stopping distance plus 0.5.
            Assert.True(Play.Until(() => Play.PM.PlayerHealth < 1f, 30f), "no bite");
            Assert.True(Biter.IsPlayingAnimation("attack01"));
            Assert.True(Vector3.Distance(Biter.transform.position, Play.PM.PlayerPosition) <= Biter.SelfAgent.stoppingDistance + 0.5f);

            Play.PM.PlayerTakeDamage(1f);
            Assert.StartsWith("ZombieModeEnd", Play.Screen());
            Play.Click("TwitterShare");
            Assert.True(Play.Said("OpenURL https://twitter.com/intent/tweet?text=I%20just%20got%20a%20score%20of%20100%20and%20killed%201%20undead%20in%20Sniper%20Shooting%203D!&url=https://play.google.com/store/apps/details?id=com.example.snipershooter"));
            Play.Click("MainMenu");
            Assert.Equal(100, Play.GM.ZombieHighscore);

            // A lower score leaves the highscore alone; it is there after a restart.
            Play.Enter(Modes.Zombie);
            Play.Click("MainMenu");
            Assert.Equal(100, PlayerPrefs.GetInt("ZombieHighscore", 0));
            // Restarting with the same preferences file must load the 100 back.
            Play.Begin(7, Prefs);
            Assert.Equal(100, Play.GM.ZombieHighscore);
        });
    }

    [Fact]
    public void EachWaveBringsTwiceItsNumberWithTheAliveCapGrowingEveryFourWaves()
    {
        Play.Begin();
        Play.Enter(Modes.Zombie);
        // Leaving in a wave's countdown: the next game shows none, and its first wave's zombies stay.
        Assert.True(Play.Until(() => Play.Enemies.Count == 2, 1f));
        // Clearing wave 1 makes the countdown to wave 2 appear.
        Play.KillAll();
        Assert.True(Play.Until(() => Play.PM.NewWaveCountdown.activeSelf, 1f));
        Play.Click("MainMenu");
        Play.Enter(Modes.Zombie);
        Assert.False(Play.PM.NewWaveCountdown.activeSelf);
        Assert.True(Play.Until(() => Play.Enemies.Count == 2, 1f));
        EnemyHandler First = Play.Enemies[0];
        Play.Wait(3f);
        // The same first zombie 3 s later shows the abandoned game's countdown did not start a new
        // wave.
        Assert.Same(First, Play.Enemies[0]);
        for (int Wave = 1; Wave <= 4; Wave++)
        {
            // Cap uses integer division: 3 for waves 1 to 3, and 3 × 2 = 6 from wave 4.
            int Cap = 3 * (1 + Wave / 4), Most = 0;
            Assert.Equal(Wave, Play.PM.CurZombieWave);
            // Zombies come one a frame; one is shot whenever none has come for a few frames.
            for (int Guard = 0, Seen = 0, Still = 0; Guard < 300 && !(Play.Enemies.Count == 2 * Wave && AllDead()); Guard++)
            {
                Play.Frames(1);
                Most = Mathf.Max(Most, EnemyManager.Instance.TotalAliveEnemies);
                if (Play.Enemies.Count > Seen) { Seen = Play.Enemies.Count; Still = 0; }
                else if (++Still >= 3)
                {
                    Still = 0;
                    EnemyHandler Alive = Play.Enemies.FirstOrDefault(E => E.CurrentState != State.Dead);
                    if (Alive != null) Alive.KillAI();
                }
            }
            Assert.Equal(2 * Wave, Play.Enemies.Count);
            // The peak alive count is the smaller of cap and wave size: wave 1 gives min(3, 2) =
            // 2, wave 2 gives min(3, 4) = 3, and wave 4 gives min(6, 8) = 6.
            Assert.Equal(Mathf.Min(Cap, 2 * Wave), Most);
            // Speed grows by a third each wave from 2.5, so wave 3 gives 3.5.
            Assert.Equal(Wave / 3f + 2.5f, Play.Enemies[0].SelfAgent.speed, 3);

            Play.Frames(2);
            Assert.Equal(Wave + 1, Play.PM.CurZombieWave);
            Assert.Equal("Next wave starting in [dd6666]3[-]", Play.Label("NextWaveLabel"));
            Play.Wait(1.05f);
            Assert.Equal("Next wave starting in [dd6666]2[-]", Play.Label("NextWaveLabel"));
            Play.Frames(5);
            // Five frames into the countdown the list still holds only the finished wave's 2 ×
            // Wave zombies, so the next wave has not spawned.
            Assert.Equal(2 * Wave, Play.Enemies.Count);
            Assert.True(Play.Until(() => !Play.PM.NewWaveCountdown.activeSelf, 2.5f));
            Assert.StartsWith("Wave " + (Wave + 1) + " - Time: ", Play.Label("LevelNumberDisplay"));
        }
    }
}
