/*
 * Turns UI button clicks into game actions: each button is set up with an action, a mode and an
 * integer, and OnClick passes them to a dispatcher that calls the singleton managers. Starting,
 * advancing and retrying a level all end in the LevelSelected branch, which they reach by calling
 * the dispatcher again, so level loading lives in one place. Choosing a mode takes two steps:
 * SetMode with false only selects the mode, and LevelSelected later calls it again with true after
 * setting the level.
 */
using UnityEngine;

public class ButtonHandler : MonoBehaviour {
    /// <summary>
    /// Unity stores enum fields as their integer value, so inserting or reordering entries changes
    /// the action of buttons already set up in scenes.
    /// </summary>
    public enum ButtonAction { MainMenu, EnterLevelSelect, MoreGames, LevelSelected, FireWeapon, AimWeapon, NextLevel, RetryLevel, BackscreenNo, BackscreenYes, BackscreenRate, Options, TwitterShare, AskRateYes, CloseAskRate, AimZoomIn, AimZoonOut, EnterModeSelection, SetProne, SetCrouch, SetStand, Turn180, Jump, SetNextPos, ForceStartMission };
    public ButtonAction SelectedAction;
    public GamemodeManager.Modes SelectedMode;
    /// <summary>
    /// Level index for LevelSelected, also passed on when Zombie mode starts directly.
    /// </summary>
    public int AdditionalParam;

    void OnClick() {
        RunEvent(SelectedAction, SelectedMode, AdditionalParam);
    }

    private void RunEvent(ButtonAction inSelectedAction, GamemodeManager.Modes inSelectedMode, int inAdditionalParam) {
        switch(inSelectedAction) {
            #region GamemodeManager.Modes Selections
            // The highscore is written only in Zombie mode and only when this run beats it, both
            // in memory and in PlayerPrefs.
            case ButtonAction.MainMenu:
            // Save the highscore, if neccessary!
            if(GamemodeManager.Instance.CurrentMode == GamemodeManager.Modes.Zombie && PlayerManager.Instance.CurLevelScore > GamemodeManager.Instance.ZombieHighscore) {
                // Save the highscore!
                GamemodeManager.Instance.ZombieHighscore = PlayerManager.Instance.CurLevelScore;
                PlayerPrefs.SetInt("ZombieHighscore", PlayerManager.Instance.CurLevelScore);
            }

            // Run ingame cleanup while the mode still names the map to reset
            PlayerManager.Instance.PlayerExitLevel();

            // Turn off mode
            GamemodeManager.Instance.SetMode(GamemodeManager.Modes.None, false);
            SetSoundscapeSFX.Instance.UpdateSFXSoundscape();

            GunManager.Instance.HideGunModel(true);

            // Return to main menu.
            ScreenManager.Instance.SetScreen(ScreenManager.Screens.MainMenu);

            break;
            case ButtonAction.EnterLevelSelect:
            GunManager.Instance.HideGunModel(true);
            GameCameraManager.Instance.ResetAim();

            // Selects the mode without starting it; the level loads later through LevelSelected.
            GamemodeManager.Instance.SetMode(inSelectedMode, false);

            IAS_Manager.Instance.ResetMainBanners();

            switch(inSelectedMode) {
                case GamemodeManager.Modes.Soldier:
                // With no unlocked levels the selection screen is skipped and level 0 starts at
                // once; CurrentMode is Soldier here because it was just set.
                if(GamemodeManager.Instance.TotalLevelsUnlocked <= 0) {
                    RunEvent(ButtonAction.LevelSelected, GamemodeManager.Instance.CurrentMode, 0);
                } else {
                    ScreenManager.Instance.SetScreen(ScreenManager.Screens.LevelSelection);
                    LevelselectManager.Instance.UpdateScreen();
                }
                break;
                case GamemodeManager.Modes.Zombie:
                // Zombie mode has no selection screen and starts with this button's own level
                // index.
                RunEvent(ButtonAction.LevelSelected, inSelectedMode, inAdditionalParam);
                break;
                case GamemodeManager.Modes.Beach:
                ScreenManager.Instance.SetScreen(ScreenManager.Screens.LevelSelection);
                LevelselectManager.Instance.UpdateScreen();
                break;
            }

            break;
            #endregion

            #region Other
            case ButtonAction.MoreGames:
            // Opens the developer's store listing in the browser or store app.
            Application.OpenURL("https://play.google.com/store/apps/developer?id=ExampleStudio");
            break;
            // Reached directly or through EnterLevelSelect, NextLevel and RetryLevel; the mode
            // argument is not read here, and CurrentMode is used instead.
            case ButtonAction.LevelSelected:

            IAS_Manager.Instance.ResetBackscreenBanners();
            IAS_Manager.Instance.ResetMainBanners();

            GunManager.Instance.HideGunModel(false);
            GamemodeManager.Instance.SetLevel(inAdditionalParam);
            GamemodeManager.Instance.SetMode(GamemodeManager.Instance.CurrentMode, true);
            ScreenManager.Instance.SetScreen(ScreenManager.Screens.Loading);
            break;
            case ButtonAction.FireWeapon:
            GunManager.Instance.FireWeapon();
            break;
            case ButtonAction.AimWeapon:
            GameCameraManager.Instance.ToggleAimMode();
            break;
            #endregion

            #region Endlevel
            case ButtonAction.NextLevel:
            // Levels run from 0 to 24: from level 23 this loads 24, but from 24 the sum 25 fails
            // the test and the store page opens instead; ChangeLabelFinalLevel uses the same limit
            // for its label.
            if(GamemodeManager.Instance.CurrentLevel + 1 < 25) {
                RunEvent(ButtonAction.LevelSelected, GamemodeManager.Instance.CurrentMode, GamemodeManager.Instance.CurrentLevel + 1);
                // Banners and aim are reset after the recursive call has already started loading
                // the next level.
                IAS_Manager.Instance.ResetMainBanners();
                IAS_Manager.Instance.ResetBackscreenBanners();
                GameCameraManager.Instance.ResetAim();
            } else {
                Application.OpenURL("https://play.google.com/store/apps/developer?id=ExampleStudio");
            }
            break;
            case ButtonAction.RetryLevel:
            // Reloads the same level index through the LevelSelected branch.
            RunEvent(ButtonAction.LevelSelected, GamemodeManager.Instance.CurrentMode, GamemodeManager.Instance.CurrentLevel);
            GameCameraManager.Instance.ResetAim();
            break;
            #endregion

            #region Backscreen
            case ButtonAction.BackscreenNo:
            // Closes the exit prompt and keeps the game running.
            ScreenManager.Instance.SetOverlay(ScreenManager.Screens.Backscreen, false, false);
            IAS_Manager.Instance.ResetBackscreenBanners();
            IAS_Manager.Instance.ResetMainBanners();
            break;
            case ButtonAction.BackscreenYes:
            Application.Quit();
            IAS_Manager.Instance.ResetBackscreenBanners();
            IAS_Manager.Instance.ResetMainBanners();
            break;
            case ButtonAction.BackscreenRate:
            // Opens the game's store page for rating.
            Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.snipershooter");
            break;
            #endregion

            #region Options
            case ButtonAction.Options:
            ScreenManager.Instance.SetOverlay(ScreenManager.Screens.Options, true, true);
            break;
            #endregion

            #region Twitter Share
            case ButtonAction.TwitterShare:
            // The message is percent-encoded by hand with %20 for spaces; the score and kill count
            // are inserted as digits, which need no encoding.
            Application.OpenURL("https://twitter.com/intent/tweet" +
                "?text=I%20just%20got%20a%20score%20of%20" + PlayerManager.Instance.CurLevelScore + "%20and%20killed%20" + PlayerManager.Instance.TotalAIKilled + "%20undead%20in%20Sniper%20Shooting%203D!" +
                "&url=https://play.google.com/store/apps/details?id=com.example.snipershooter");
            break;
            #endregion

            #region Ask Rate
            case ButtonAction.AskRateYes:
            Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.snipershooter");
            // Both answers close the rating overlay and log the choice as an analytics event with
            // an empty label and value 0.
            ScreenManager.Instance.SetOverlay(ScreenManager.Screens.AskRate, false, false);

            // Google Analytics
            GoogleAnalytics.Instance.LogEvent("AskRateResponse", "Yes", string.Empty, 0);
            break;

            case ButtonAction.CloseAskRate:
            ScreenManager.Instance.SetOverlay(ScreenManager.Screens.AskRate, false, false);

            // Google Analytics
            GoogleAnalytics.Instance.LogEvent("AskRateResponse", "No", string.Empty, 0);

            IAS_Manager.Instance.ResetMainBanners();
            IAS_Manager.Instance.ResetBackscreenBanners();

            break;
            #endregion

            case ButtonAction.EnterModeSelection:
            ScreenManager.Instance.SetScreen(ScreenManager.Screens.ModeSelection);
            IAS_Manager.Instance.ResetMainBanners();
            break;

            case ButtonAction.SetProne:
            PlayerMovementController.Instance.SetProne();
            break;
            case ButtonAction.SetCrouch:
            PlayerMovementController.Instance.SetCrouch();
            break;
            case ButtonAction.SetStand:
            PlayerMovementController.Instance.SetStand();
            break;
            case ButtonAction.Turn180:
            // Turning is handled by the player's draggable camera rather than the movement
            // controller.
            PlayerManager.Instance.DraggableCamera.Turn180();
            break;
            case ButtonAction.Jump:
            PlayerMovementController.Instance.DoJump();
            break;
            case ButtonAction.SetNextPos:
            PlayerMovementController.Instance.SetNextPos();
            break;

            case ButtonAction.ForceStartMission:
            // Goes straight to the in-game screen, with no level or mode change.
            ScreenManager.Instance.SetScreen(ScreenManager.Screens.Ingame);
            break;
        }
    }
}
