/*
 * Walks through starting, completing, failing and timing out levels in Soldier, Zombie and Beach
 * modes, checking maps, skyboxes, spawns, HUD text and end screens. OnPanel finds a component
 * beneath the ScreenManager panel at the Screens enum's index, and FailureReason and the
 * final-level checks read labels through it. Sky checks that only the skybox for a given mode is
 * active. Level indexes in Enter and CurrentLevel start at zero, while the HUD shows them one
 * higher.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using Modes = GamemodeManager.Modes;
using Screens = ScreenManager.Screens;

/// <summary>Jobs 3 and 7: starting a level and how it ends, with each mode's time limit.</summary>
public class LevelTests
{
    static T OnPanel<T>(Screens Panel) where T : Component
    {
        // The enum value is cast to an index, so ScreenPanels must follow the order of Screens.
        return ScreenManager.Instance.ScreenPanels[(int)Panel].GetComponentInChildren<T>();
    }

    static string FailureReason() { return OnPanel<UpdateFailureReason>(Screens.LevelFailed).SelfLabel.text; }

    static void Sky(SkyboxManager.SkyboxModes Mode)
    {
        GameObject[] Skies = SkyboxManager.Instance.Skyboxes;
        // Only the skybox at the mode's index may be active, so Skyboxes must follow the order of
        // SkyboxModes.
        for (int i = 0; i < Skies.Length; i++) Assert.Equal(i == (int)Mode, Skies[i].activeSelf);
    }

    [Fact]
    public void StartingALevelLoadsItsMapSpawnsAndShowsTheHud()
    {
        Play.Begin();
        Play.Enter(Modes.Soldier, 0);
        Assert.True(Play.GM.MapZone1.activeInHierarchy);
        Sky(SkyboxManager.SkyboxModes.Normal);
        List<LevelDataHandler> Markers = LevelDataManager.Instance.GetCurrentLevelTransforms();
        // Each marker that is not the player spawn yields one enemy, and all of them count as
        // alive.
        Assert.Equal(Markers.Count(M => !M.IsPlayerSpawn), Play.Enemies.Count);
        Assert.Equal(Play.Enemies.Count, EnemyManager.Instance.TotalAliveEnemies);
        LevelDataHandler Spawn = Markers.First(M => M.IsPlayerSpawn);
        // The player starts 1.5 units above the spawn marker along the marker's own up axis.
        Assert.Equal(Spawn.transform.position + Spawn.transform.up * 1.5f, Play.PM.LevelStartPosition);
        Assert.Equal("Health: 100%", Play.Label("HealthDisplay"));
        Assert.Equal("Targets: 0 / " + Play.Enemies.Count, Play.Label("TargetsDisplay"));
        Assert.Equal("Level 1 - Time: 02:00", Play.Label("LevelNumberDisplay"));
        Assert.Equal("Mission: Take down all targets!", Play.Label("BriefLabel"));
        Play.Run("call MissionBriefManager HideMissionBrief");
        Play.Wait(0.6f);
        // Hiding the brief tweens it to 0 within 0.6 s. In Zombie mode below, the brief stays up
        // with its tween at 1.
        Assert.Equal(0f, MissionBriefManager.Instance.BriefTween.tweenFactor);

        // Each level start rebuilds the pools: the old impact particle goes with them.
        GameObject OldImpact = GunManager.Instance.BulletImpactData.BulletImpactDust;
        Play.Click("MainMenu");
        Play.Enter(Modes.Zombie);
        // The comparison uses Unity's overloaded ==, because a destroyed object is not a C# null
        // and Assert.Null would not see it as one.
        Assert.True(OldImpact == null);
        Sky(SkyboxManager.SkyboxModes.Spooky);
        Assert.Contains("The zombie outbreak is out of control!", Play.Label("BriefLabel"));
        Play.Wait(0.6f);
        Assert.Equal(1f, MissionBriefManager.Instance.BriefTween.tweenFactor);

        Play.Click("MainMenu");
        Play.Enter(Modes.Beach, 1);
        Assert.True(Play.GM.MapZone2.activeInHierarchy);
        Assert.False(Play.GM.MapZone1.activeInHierarchy);
        Sky(SkyboxManager.SkyboxModes.Beach);
        Markers = LevelDataManager.Instance.GetCurrentLevelTransforms();
        // Beach markers are ship spawns, the player spawn or soldier spots, and every soldier
        // still aboard rides one of this level's ships.
        Assert.Equal(Markers.Count(M => M.IsShipSpawn), Play.PM.ActiveShips.Count);
        Assert.Equal(Markers.Count(M => !M.IsShipSpawn && !M.IsPlayerSpawn), Play.Enemies.Count);
        foreach (EnemyHandler E in Play.Enemies.Where(E => E.IsAIOnBoat))
            Assert.Contains(E.SelfShipHandler, Play.PM.ActiveShips);
        Assert.Equal("Mission: Defend the beach from the attack!", Play.Label("BriefLabel"));
        Assert.False(Play.GM.AlertObj.activeSelf);
    }

    [Fact]
    public void RadarIsOfflineOnLevel12AndTheBunkerAlertShowsOnBeachBossLevels()
    {
        Play.Begin();
        // Index 11 is level 12, where the radar shows as offline; the next level restores it.
        Play.Enter(Modes.Soldier, 11);
        RadarManager R = RadarManager.Instance;
        Assert.True(R.RadarOfflineLabel.enabled);
        Assert.False(R.RadarPlayer.enabled);
        Assert.Equal("MinimapDot", R.RadarInner.spriteName);
        Play.Complete();
        Play.Click("NextLevel");
        Play.Started();
        Assert.False(R.RadarOfflineLabel.enabled);
        Assert.True(R.RadarPlayer.enabled);
        Assert.Equal("RadarInner", R.RadarInner.spriteName);

        Play.Click("MainMenu");
        foreach (int Level in new[] { 3, 4 })
        {
            Play.Enter(Modes.Beach, Level);
            // Beach index 3 is a boss level with the bunker alert shown, and index 4 is neither.
            Assert.Equal(Level != 4, Play.GM.IsBossLevel);
            Assert.Equal(Level != 4, Play.GM.AlertObj.activeInHierarchy);
            Play.Click("MainMenu");
        }
    }

    [Fact]
    public void AllTargetsDownCompletesTheLevelAfterTwoSecondsThenRetryNextAndMainMenu()
    {
        Play.Begin();
        Play.Enter(Modes.Soldier, 0);
        int Targets = Play.Enemies.Count;
        Play.KillAll();
        Assert.Equal("Targets: " + Targets + " / " + Targets, Play.Label("TargetsDisplay"));
        Play.Wait(1.8f);
        Assert.Equal("Ingame", Play.Screen());
        // Completion comes 2 s after the last kill: the level is still Ingame at 1.8 s and on
        // LevelComplete by 2.3 s.
        Assert.True(Play.Until(() => Play.Screen().StartsWith("LevelComplete"), 0.5f));
        Assert.Equal("Next Level", OnPanel<ChangeLabelFinalLevel>(Screens.LevelComplete).ButtonLabel.text);

        Play.Click("RetryLevel");
        Play.Started();
        // Retry keeps the level index, brings every enemy back alive and resets the kill count.
        Assert.Equal(0, Play.GM.CurrentLevel);
        Assert.Equal(Targets, Play.Enemies.Count);
        Assert.All(Play.Enemies, E => Assert.NotEqual(EnemyHandler.AIState.Dead, E.CurrentState));
        Assert.Equal(0, Play.PM.TotalAIKilled);

        Play.Complete();
        Play.Click("NextLevel");
        Play.Started();
        Assert.Equal(1, Play.GM.CurrentLevel);

        // Leaving puts the map's movable objects back and clears the enemies.
        ResetObjectPerLevel Prop = Play.GM.MapZone1.GetComponentsInChildren<ResetObjectPerLevel>()[0];
        Vector3 Start = Prop.transform.position;
        Prop.transform.position += new Vector3(3f, 2f, 1f);
        Play.Complete();
        Play.Click("MainMenu");
        // A ResetObjectPerLevel prop moved by (3, 2, 1) is put back once the player leaves for the
        // menu.
        Assert.Equal(Start, Prop.transform.position);
        Assert.Empty(Play.Enemies);
        Assert.Equal(0, EnemyManager.Instance.TotalAliveEnemies);
    }

    [Fact]
    public void TheLastLevelEndsTheSeries()
    {
        Play.Begin();
        Play.Enter(Modes.Soldier, 24);
        Play.Complete();
        ChangeLabelFinalLevel Final = OnPanel<ChangeLabelFinalLevel>(Screens.LevelComplete);
        Assert.Equal("Thanks for playing!", Final.ButtonLabel.text);
        Assert.False(Final.ReplayButton.activeSelf);
        Assert.True(Final.MoreNewButton.activeSelf);
        Play.Click("NextLevel");
        // On the last level, index 24, Next Level does not advance: it logs Play.Developer's text
        // and stays at 24.
        Assert.True(Play.Said(Play.Developer));
        Assert.Equal(24, Play.GM.CurrentLevel);

        Play.Click("MainMenu");
        Play.Enter(Modes.Beach, 24);
        Play.Complete();
        // Beach's final level shows its own closing label.
        Assert.Equal("All beach mode missions completed!", Final.ButtonLabel.text);
    }

    [Fact]
    public void DeathFailsSoldierAndBeachLevelsAndEndsZombieModeButNotAfterCompletion()
    {
        Play.Begin();
        Play.Enter(Modes.Soldier, 0);
        Play.PM.PlayerTakeDamage(1f);
        Assert.Equal("LevelFailed", Play.Screen());
        Assert.Equal("You died!", FailureReason());
        Assert.Equal("Health: 0%", Play.PM.HealthDisplay.text);

        // All targets down: a death in the two seconds before the end screen doesn't count.
        Play.Click("RetryLevel");
        Play.Started();
        Play.KillAll();
        Play.PM.PlayerTakeDamage(1f);
        // After every kill, a fatal hit during the 2 s delay is ignored: play stays Ingame and
        // reaches LevelComplete within 3 s.
        Assert.Equal("Ingame", Play.Screen());
        Assert.True(Play.Until(() => Play.Screen().StartsWith("LevelComplete"), 3f));

        Play.Click("MainMenu");
        Play.Enter(Modes.Beach, 0);
        Play.PM.PlayerTakeDamage(1f);
        Assert.StartsWith("LevelFailed", Play.Screen());

        Play.Click("MainMenu");
        Play.Enter(Modes.Zombie);
        Play.PM.PlayerTakeDamage(1f);
        // Beach fails on death just as Soldier does, while Zombie mode goes to its own end screen.
        Assert.StartsWith("ZombieModeEnd", Play.Screen());
    }

    [Fact]
    public void SoldierLevelsLastTwoMinutes()
    {
        Play.Begin();
        Play.Enter(Modes.Soldier, 0);
        Play.Fast(60f);
        Assert.Equal("Level 1 - Time: 01:00", Play.Label("LevelNumberDisplay"));
        Play.Fast(59f);
        Assert.Equal("Ingame", Play.Screen());
        // After 119 s the level is still running and it fails within 1.5 s more, which fits a 120
        // s limit.
        Assert.True(Play.Until(() => Play.Screen() == "LevelFailed", 1.5f));
        Assert.Equal("You ran out of time!", FailureReason());
    }

    [Fact]
    public void BeachLevelsGainTimeWithTheirNumber()
    {
        Play.Begin();
        Play.Enter(Modes.Beach, 5);
        // 180 s and 200 s more spread over 25 levels: 220 s for the sixth.
        Assert.Equal("Level 6 - Time: 03:40", Play.Label("LevelNumberDisplay"));
        // The soldiers are put away so only the clock can end the level.
        foreach (EnemyHandler E in Play.Enemies) E.gameObject.SetActive(false);
        // Skipping 219 of the 220 s leaves 00:01 on the clock, and the last second runs out within
        // 1.5 s.
        Play.Fast(219f);
        Assert.Equal("Ingame", Play.Screen());
        Assert.Equal("Level 6 - Time: 00:01", Play.Label("LevelNumberDisplay"));
        Assert.True(Play.Until(() => Play.Screen() == "LevelFailed", 1.5f));
        Assert.Equal("You ran out of time!", FailureReason());
    }
}
