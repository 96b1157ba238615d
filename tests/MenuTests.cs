/*
 * Drives the example scene through Play's host commands to check menu navigation, level-button
 * locking, unlock saving, the back key's overlays and the one-time rating prompt. Each test starts
 * from a scene rebuilt by Play.Begin. Within a test, every click acts on whatever screen the
 * previous step left open, so the order of steps matters.
 */
using UnityEngine;
using Xunit;
using Modes = GamemodeManager.Modes;

/// <summary>Jobs 1, 2 and 15: the menus, level selection and the overlays.</summary>
public class MenuTests
{
    [Fact]
    public void PlayLeadsThroughModeSelectionIntoLevelsAndMainMenuComesBack()
    {
        Play.Begin();
        Assert.Equal("MainMenu", Play.Screen());
        Play.Click("EnterModeSelection");
        Assert.Equal("ModeSelection", Play.Screen());
        Play.Click("Beach");
        Assert.Equal("LevelSelection", Play.Screen());
        // The mode is set as soon as its button is clicked, before any level is chosen, and
        // returning to the main menu resets it to None.
        Assert.Equal(Modes.Beach, Play.GM.CurrentMode);
        Play.Click("MainMenu");
        Assert.Equal("MainMenu", Play.Screen());
        Assert.Equal(Modes.None, Play.GM.CurrentMode);

        // Nothing unlocked: Soldier skips the level list and starts level 1 at once.
        Play.Click("EnterModeSelection");
        Play.Click("Soldier");
        Assert.Equal("Loading", Play.Screen());
        Play.Started();
        Assert.Equal("Ingame", Play.Screen());
        // CurrentLevel counts from zero, so level 1 reads as 0.
        Assert.Equal(0, Play.GM.CurrentLevel);

        Play.Click("MainMenu");
        Assert.Equal("MainMenu", Play.Screen());
        Assert.False(Play.GM.isInGame);
        Assert.Empty(Play.Enemies);
        // Leaving a level parks the main camera at the cutscene camera's position.
        Assert.Equal(GameCameraManager.Instance.CutsceneCamPos.position, Play.Cam.transform.position);

        // Zombie mode has no level list either.
        Play.Click("EnterModeSelection");
        Play.Click("Zombie");
        Play.Started();
        Assert.Equal(Modes.Zombie, Play.GM.CurrentMode);

        // The zombies MainMenu clears are gone before another frame: none lives on to alert the next level's soldiers.
        Play.Wait(1f);
        Assert.NotEmpty(Play.Enemies);
        Play.Click("MainMenu");
        // Enter with level 5 takes the level-list path: it raises TotalLevelsUnlocked to 5, clicks
        // Soldier, then Level6.
        Play.Enter(Modes.Soldier, 5);
        // Every new enemy still being Idle shows that no leftover zombie alerted them.
        Assert.All(Play.Enemies, E => Assert.Equal(EnemyHandler.AIState.Idle, E.CurrentState));
    }

    [Fact]
    public void LevelButtonsOpenUpToTheUnlockedCountOfTheirMode()
    {
        Play.Begin();
        LevelselectManager L = LevelselectManager.Instance;
        Play.GM.TotalLevelsUnlocked = 3;
        Play.Click("EnterModeSelection");
        Play.Click("Soldier");
        Assert.Equal("LevelSelection", Play.Screen());
        for (int i = 0; i < L.LevelButtonSprites.Count; i++)
        {
            // With an unlocked count of 3, buttons 0 to 3 open (four of them), so button 4 is the
            // first locked one.
            bool Open = i <= 3;
            Assert.Equal(Open, L.LevelButtonSprites[i].collider2D.enabled);
            Assert.Equal(Open ? L.UnlockedColor : L.LockedColor, L.LevelButtonSprites[i].color);
            Assert.Equal(!Open, L.LevelLockSprites[i].enabled);
        }
        // The list scrolls back to its start each time it opens.
        Play.Run("set ResetScrollViewOnEnable 0.8");

        // Beach counts its own levels: nothing unlocked there still opens the first.
        Play.Click("MainMenu");
        Play.Click("EnterModeSelection");
        Play.Click("Beach");
        Assert.Equal(0f, Play.Get<UIScrollBar>("ResetScrollViewOnEnable").value);
        Assert.True(L.LevelButtonSprites[0].collider2D.enabled);
        Assert.False(L.LevelButtonSprites[1].collider2D.enabled);
    }

    [Fact]
    public void CompletingALevelUnlocksTheNextOfItsModeAndSavesIt()
    {
        Play.Begin();
        Play.Enter(Modes.Soldier, 0);
        Play.Complete();
        // Completing level index 0 raises the count to 1 (index plus one) and writes it to
        // LevelsUnlocked.
        Assert.Equal(1, Play.GM.TotalLevelsUnlocked);
        Assert.Equal(1, PlayerPrefs.GetInt("LevelsUnlocked", 0));

        // Replaying an earlier level never lowers the count.
        Play.GM.TotalLevelsUnlocked = 5;
        Play.Click("RetryLevel");
        Play.Started();
        Play.Complete();
        Assert.Equal(5, PlayerPrefs.GetInt("LevelsUnlocked", 0));

        Play.Click("MainMenu");
        Play.Enter(Modes.Beach, 2);
        Play.Complete();
        // Beach level index 2 gives a Beach count of 3, and the Soldier count is left alone.
        Assert.Equal(3, Play.GM.TotalBeachLevelsUnlocked);
        Assert.Equal(3, PlayerPrefs.GetInt("BeachLevelsUnlocked", 0));
        Assert.Equal(5, Play.GM.TotalLevelsUnlocked);
    }

    [Fact]
    public void BackKeyAsksToQuitPausedAndClosesWhatIsOpen()
    {
        Play.Begin();
        Play.Click("Options");
        Assert.Equal("MainMenu + Options", Play.Screen());
        // The options overlay pauses the game, and Back closes it and sets timeScale back to 1.
        Assert.Equal(0f, Time.timeScale);
        Play.Back();
        Assert.Equal("MainMenu", Play.Screen());
        Assert.Equal(1f, Time.timeScale);
        Play.Click("MoreGames");
        Assert.True(Play.Said(Play.Developer));

        // With nothing open, Back opens the quit-confirmation overlay instead.
        Play.Back();
        Assert.Equal("MainMenu + Backscreen", Play.Screen());
        Assert.Equal(0f, Time.timeScale);
        Play.Click("BackscreenNo");
        Assert.Equal("MainMenu", Play.Screen());
        Assert.Equal(1f, Time.timeScale);

        Play.Back();
        Play.Click("BackscreenRate");
        Assert.True(Play.Said(Play.Store));
        // Rate opens the store page without quitting, and only Yes requests the quit.
        Assert.False(Engine.QuitRequested);
        Play.Click("BackscreenYes");
        Assert.True(Play.Said("Quit"));
        Assert.True(Engine.QuitRequested);
    }

    [Fact]
    public void RatingIsAskedOnceAfterTheFirstCompletedLevel()
    {
        Play.Begin();
        Play.Enter(Modes.Soldier, 0);
        Play.Complete();
        Assert.Equal("LevelComplete + AskRate", Play.Screen());
        // The rating prompt does not pause the game, and the asked flag is saved at once.
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(1, PlayerPrefs.GetInt("HasBeenAskedRate", 0));
        Play.Click("AskRateYes");
        Assert.Equal("LevelComplete", Play.Screen());
        Assert.True(Play.Said(Play.Store));
        Assert.Contains(Play.Requests(), R => R.Contains("&ec=AskRateResponse&ea=Yes&"));

        Play.Click("NextLevel");
        Play.Started();
        Assert.Equal(1, Play.GM.CurrentLevel);
        Play.Complete();
        // The second completion does not ask again, because the flag is already set.
        Assert.Equal("LevelComplete", Play.Screen());

        // Not yet asked (as on a fresh install): Close answers No.
        Play.GM.HasBeenAskedRate = false;
        Play.Click("RetryLevel");
        Play.Started();
        Play.Complete();
        Play.Click("CloseAskRate");
        Assert.Equal("LevelComplete", Play.Screen());
        Assert.Contains(Play.Requests(), R => R.Contains("&ec=AskRateResponse&ea=No&"));
    }
}
