/*
 * Runs a countdown bar whose holds are reference-counted: the bar shows on the first start and
 * hides on the last stop. Each frame, Update fills the bar and beeps about once per second. When
 * the bar is full, it resets, records a failure reason and shows the level-failed screen.
 */
using UnityEngine;

public class WarningBarManager : MonoBehaviour {

    /// <summary>
    /// Set in Awake, so the last instance to wake is the one callers reach.
    /// </summary>
    public static WarningBarManager Instance;
    
    public GameObject WarningBarContainer;
    public UISprite WarningBarInnerBG;
    public UILabel WarningBarTimeRem;

    /// <summary>
    /// Seconds the bar takes to go from empty to full.
    /// </summary>
    public float TotalTimeUntilFull = 7.0f;

    /// <summary>
    /// Fill fraction, from 0 to 1.
    /// </summary>
    float PercentageComplete;
    bool IsBarRunning;

    int TotalWarningBarActivators;

	// Use this for initialization
	void Awake () {
        Instance = this;
	}
    /// <summary>
    /// Only the first hold restarts the fill from zero; later holds just add to the count.
    /// </summary>
    public void StartWarningBar()
    {
        if (TotalWarningBarActivators <= 0)
        {
            IsBarRunning = true;
            PercentageComplete = 0;
            WarningBarContainer.SetActive(true);
        }
        TotalWarningBarActivators++;
    }
    public void StopWarningBar()
    {
        // Clamped so that extra stops cannot push the count below zero.
        TotalWarningBarActivators = Mathf.Max(TotalWarningBarActivators - 1, 0);
        if (TotalWarningBarActivators <= 0)
        {
            IsBarRunning = false;
            PercentageComplete = 0;
            WarningBarContainer.SetActive(false);
        }
    }

    /// <summary>
    /// Drops every hold and hides the bar; a level starts with the bar held by nobody.
    /// </summary>
    public void ResetWarningBar()
    {
        TotalWarningBarActivators = 0;
        StopWarningBar();
    }

	// Update is called once per frame
	void Update () {
        if (IsBarRunning)
        {
            
            float OldPercentageComplete = PercentageComplete;
            
            PercentageComplete += Time.deltaTime / TotalTimeUntilFull;
            PercentageComplete = Mathf.Clamp(PercentageComplete, 0, 1);

            // A beep plays when the rounded seconds step up. With 7 seconds, 0.49 rounds to 0 and
            // 0.504 rounds to 1, so beeps fall near each half-second mark. Pitch rises from 1.0 to
            // 1.1 as the bar fills.
            if (Mathf.RoundToInt(PercentageComplete * TotalTimeUntilFull) > Mathf.RoundToInt(OldPercentageComplete * TotalTimeUntilFull))
            {
                SetSFX.Instance.PlaySFX(SetSFX.AudioClips.Beep, 1f + (0.1f * PercentageComplete));
            }
            WarningBarInnerBG.rightAnchor.Set(Mathf.Clamp(PercentageComplete + 0.0225f, 0, 1), -11);
            // For example, at a fill of 0.6 with 7 seconds, 0.4 × 7 = 2.8, shown as 3.
            WarningBarTimeRem.text = "Time until failure: " + Mathf.RoundToInt((1.0f - PercentageComplete) * TotalTimeUntilFull).ToString();
            
            if (PercentageComplete >= 1)
            {
                // Resets before switching screens, so the bar is hidden and no holds carry over.
                ResetWarningBar();
                GamemodeManager.Instance.LastMissionFailedReason = "Soldiers invaded the bunker!";
                ScreenManager.Instance.SetScreen(ScreenManager.Screens.LevelFailed);
            }
           
        }
	}
}
