using UnityEngine;

/// <summary>
/// Shows one screen panel at a time, with overlay panels (Backscreen, Options, AskRate) over it.
/// The Loading screen starts the level once the mode's map is active; LevelComplete saves the
/// unlocked levels. The Escape key (Android's back button) closes the open overlay or asks to quit.
/// </summary>
public class ScreenManager : MonoBehaviour
{
    public static ScreenManager Instance;

    public enum Screens { MainMenu, ModeSelection, LevelSelection, Loading, Ingame, LevelComplete, LevelFailed, ZombieModeEnd, Backscreen, Options, AskRate }

    /// <summary>
    /// One panel per Screens value, in the enum's order.
    /// </summary>
    public GameObject[] ScreenPanels;

    public Screens CurrentScreen { get; private set; }

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        for (int i = (int)Screens.Backscreen; i < ScreenPanels.Length; i++)
        {
            ScreenPanels[i].SetActive(false);
        }
        SetScreen(Screens.MainMenu);
    }

    /// <summary>
    /// Overlays from Backscreen on are opened with SetOverlay; the values before it are screens.
    /// </summary>
    private bool IsOverlay(Screens Value)
    {
        return Value >= Screens.Backscreen;
    }

    /// <summary>
    /// Shows the screen's panel and hides the other screens' panels; open overlays stay open.
    /// </summary>
    public void SetScreen(Screens NewScreen)
    {
        CurrentScreen = NewScreen;
        for (int i = 0; i < ScreenPanels.Length; i++)
        {
            if (!IsOverlay((Screens)i) && i != (int)NewScreen)
            {
                ScreenPanels[i].SetActive(false);
            }
        }

        // The camera goes to the cutscene spot before the panel wakes, so the menu's drag-to-look
        // starts from there.
        switch (NewScreen)
        {
            case Screens.MainMenu:
            case Screens.ModeSelection:
            case Screens.LevelSelection:
                GameCameraManager.Instance.SetCutsceneCamera();
                break;
            case Screens.LevelComplete:
                SaveLevelCompleted();
                break;
        }
        ScreenPanels[(int)NewScreen].SetActive(true);
    }

    /// <summary>
    /// Completing level L unlocks at least L + 1 of the mode (a count of N opens buttons 0..N), and
    /// the first completion asks once for a rating.
    /// </summary>
    private void SaveLevelCompleted()
    {
        GamemodeManager Gamemode = GamemodeManager.Instance;
        int NextLevel = Gamemode.CurrentLevel + 1;
        switch (Gamemode.CurrentMode)
        {
            case GamemodeManager.Modes.Soldier:
                Gamemode.TotalLevelsUnlocked = Mathf.Max(Gamemode.TotalLevelsUnlocked, NextLevel);
                PlayerPrefs.SetInt("LevelsUnlocked", Gamemode.TotalLevelsUnlocked);
                break;
            case GamemodeManager.Modes.Beach:
                Gamemode.TotalBeachLevelsUnlocked = Mathf.Max(Gamemode.TotalBeachLevelsUnlocked, NextLevel);
                PlayerPrefs.SetInt("BeachLevelsUnlocked", Gamemode.TotalBeachLevelsUnlocked);
                break;
        }

        if (!Gamemode.HasBeenAskedRate)
        {
            Gamemode.HasBeenAskedRate = true;
            PlayerPrefs.SetInt("HasBeenAskedRate", 1);
            SetOverlay(Screens.AskRate, true, false);
        }
    }

    /// <summary>
    /// Opens or closes an overlay panel over the current screen. A pausing overlay stops the game
    /// time; closing an overlay lets it run again.
    /// </summary>
    public void SetOverlay(Screens Overlay, bool IsActive, bool PauseGame)
    {
        ScreenPanels[(int)Overlay].SetActive(IsActive);
        if (IsActive && PauseGame)
        {
            Time.timeScale = 0f;
        }
        else if (!IsActive)
        {
            Time.timeScale = 1f;
        }
    }

    /// <summary>
    /// The back key: closes an open overlay, or else asks to quit, paused.
    /// </summary>
    private void Back()
    {
        for (int i = ScreenPanels.Length - 1; i >= (int)Screens.Backscreen; i--)
        {
            if (ScreenPanels[i].activeSelf)
            {
                SetOverlay((Screens)i, false, false);
                return;
            }
        }
        SetOverlay(Screens.Backscreen, true, true);
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Back();
        }

        // The level starts once the map the mode needs is loaded and shown.
        if (CurrentScreen == Screens.Loading && GamemodeManager.Instance.IsCurModeMapActive())
        {
            GamemodeManager.Instance.UpdateBossLevelState();
            PlayerManager.Instance.PlayerEnterLevel();
            SetScreen(Screens.Ingame);
        }
    }
}
