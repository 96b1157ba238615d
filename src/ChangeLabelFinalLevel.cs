/*
 * Whenever the end-of-level panel is enabled, relabels its next button and, in Soldier mode, swaps
 * which extra buttons show, depending on whether the level just played is the last.
 */
using UnityEngine;

public class ChangeLabelFinalLevel : MonoBehaviour {
    public UILabel ButtonLabel;
    public GameObject ButtonFinal;
    public GameObject ButtonNext;
    public GameObject MoreGames;
    public GameObject ReplayButton;
    public GameObject MoreNewButton;

    void OnEnable() {
        switch(GamemodeManager.Instance.CurrentMode) {
            case GamemodeManager.Modes.Soldier:
            // Levels are indexed 0 to 24, so level 24 gives 25 and counts as the last; modes other
            // than Soldier and Beach leave the panel unchanged.
            if(GamemodeManager.Instance.CurrentLevel + 1 >= 25) {
                ButtonLabel.text = "Thanks for playing!";
                MoreGames.SetActive(false);
                ReplayButton.SetActive(false);
                MoreNewButton.SetActive(true);
            } else {
                ButtonLabel.text = "Next Level";
                MoreGames.SetActive(true);
                ReplayButton.SetActive(true);
                MoreNewButton.SetActive(false);
            }
            break;
            case GamemodeManager.Modes.Beach:
            if(GamemodeManager.Instance.CurrentLevel + 1 >= 25) {
                ButtonLabel.text = "All beach mode missions completed!";
            } else {
                ButtonLabel.text = "Next Level";
            }
            break;
        }
    }
}
