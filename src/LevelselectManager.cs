using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Manages unlocking levels in the levelselect screen
/// </summary>
public class LevelselectManager : MonoBehaviour
{

    /// <summary>
    /// The gameobject handler instance
    /// </summary>
    public static LevelselectManager Instance;

    /// <summary>
    /// List of level select images (used for changing their color when enabled/disabled)
    /// </summary>
    public List<UISprite> LevelButtonSprites;

    /// <summary>
    /// List of level lock sprites (the background behind a lock)
    /// </summary>
    public List<UISprite> LevelLockSprites;

    /// <summary>
    /// Color of an unlocked level
    /// </summary>
    public Color UnlockedColor;

    /// <summary>
    /// Color of a locked level
    /// </summary>
    public Color LockedColor;

    /// <summary>
    /// Runs when script is being loaded
    /// </summary>
    void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Update the level select screen to show the current level button colors.
    /// </summary>
    public void UpdateScreen()
    {
        // Every mode except Soldier reads the beach unlock count, Zombie included.
        int TotalLevels;

        if (GamemodeManager.Instance.CurrentMode == GamemodeManager.Modes.Soldier) TotalLevels = GamemodeManager.Instance.TotalLevelsUnlocked;
        else TotalLevels = GamemodeManager.Instance.TotalBeachLevelsUnlocked;
        
        for (int i = 0; i < LevelButtonSprites.Count; i++)
        {
            // The check is <=, so an unlock count of N opens buttons 0 to N. For example, a count
            // of 0 still opens the first level.
            if (i <= TotalLevels)
            {
                // Soldier buttons from index 25 on stay locked whatever the unlock count.
                if (GamemodeManager.Instance.CurrentMode == GamemodeManager.Modes.Soldier && i >= 25)
                {
                    // Disabling the collider blocks presses as well as greying the button.
                    // LevelLockSprites must be at least as long as LevelButtonSprites.
                    LevelButtonSprites[i].collider2D.enabled = false;
                    LevelButtonSprites[i].color = LockedColor;
                    LevelLockSprites[i].enabled = true;
                    continue;
                }
                LevelButtonSprites[i].collider2D.enabled = true;
                LevelButtonSprites[i].color = UnlockedColor;
                LevelLockSprites[i].enabled = false;
            }
            else
            {
                LevelButtonSprites[i].collider2D.enabled = false;
                LevelButtonSprites[i].color = LockedColor;
                LevelLockSprites[i].enabled = true;
            }
        }
    }
}
