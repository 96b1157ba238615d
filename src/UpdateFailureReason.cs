/*
 * Each time this object is enabled, it copies the game mode manager's last mission-failure reason
 * into a label.
 */
using UnityEngine;

public class UpdateFailureReason : MonoBehaviour {

    public UILabel SelfLabel;


    void OnEnable()
    {
        SelfLabel.text = GamemodeManager.Instance.LastMissionFailedReason;
    }

}
