/*
 * Fills a label with the objective text for the current game mode, and for the beach mode also for
 * the current level, then plays an entry tween and a start sound. The text is chosen again every
 * time the object is enabled, and ShowMissionBrief can also be called through the static Instance
 * set in Awake. HideMissionBrief plays the same tween backwards, so showing and hiding share one
 * tween whose forward end is the visible state. Modes or levels with no text case leave whatever
 * the label last held.
 */
using UnityEngine;

/// <summary>
/// Shows mission objectives at the start of each level
/// </summary>
public class MissionBriefManager : MonoBehaviour
{
    /// <summary>
    /// The gameobject handler instance
    /// </summary>
    public static MissionBriefManager Instance;

    /// <summary>
    /// Linked label to show the objective on
    /// </summary>
    public UILabel BriefLabel;

    /// <summary>
    /// Linked UITween to use for showing the object on the screen
    /// </summary>
    public UITweener BriefTween;

    /// <summary>
    /// Runs when the script is initialized
    /// </summary>
    void Awake()
    {
        // If several of these components exist, the one whose Awake runs last is the one other
        // scripts reach through Instance.
        Instance = this;
    }

    /// <summary>
    /// Runs when the gameobject is enabled
    /// </summary>
    void OnEnable()
    {
        // Each enable re-reads the mode and level, so reactivating the object after either has
        // changed shows the matching text and replays the tween and sound.
        ShowMissionBrief();
    }

    /// <summary>
    /// Shows the mission brief of the current gamemode/level set
    /// </summary>
    public void ShowMissionBrief()
    {
        // Modes.None has no case, so in that mode the label keeps its previous text while the
        // tween and sound below still play.
        switch (GamemodeManager.Instance.CurrentMode)
        {
            // Soldier text is the same for every level; CurrentLevel is not read in this mode.
            case GamemodeManager.Modes.Soldier:
                BriefLabel.text = "Mission: Take down all targets!";
                break;
            case GamemodeManager.Modes.Zombie:
                // The string carries NGUI inline formatting tags for italics and colour, each
                // closed by [-]; the + only joins the trailing scoring hint onto the same label
                // text.
                BriefLabel.text = "[i]We're glad you're finally here to save us![/i]\n\n[FFFF00]The zombie outbreak is out of control! Help defend against the onslaught. Don't let them get close or you'll be their next snack![-]" +
                    "\n\n\n[FF7700]Extra points are earned from headshots![-]";
                break;
            case GamemodeManager.Modes.Beach:
                {
                    // Beach text depends on CurrentLevel: levels 3, 4, 7, 11, 16 and 21 get the
                    // bunker warning, levels 0 to 2, 5, 6, 8 to 10 and 12 to 14 get the plain
                    // defend line, and levels 15, 17 to 20 and 22 to 24, like any level outside 0
                    // to 24, set nothing.
                    switch (GamemodeManager.Instance.CurrentLevel)
                    {
                        case 0:
                            BriefLabel.text = "Mission: Defend the beach from the attack!";
                            break;
                        case 1:
                            BriefLabel.text = "Mission: Defend the beach from the attack!";
                            break;
                        case 2:
                            BriefLabel.text = "Mission: Defend the beach from the attack!";
                            break;
                        case 3:
                            // This exact string is repeated in every bunker case below, so a
                            // wording change has to be made in each copy for those levels to stay
                            // alike.
                            BriefLabel.text = "[i]Important information about your next mission![/i]\n\n[FFFF00]Incoming attack on our frontline bunker! Keep the soldiers away at all costs, we don't want them getting their hands on our weapons and equipment![-]" +
                                    "\n\n\n[FF7700]You will fail this mission if soldiers enter the bunker - it has been marked with an '[FF0000]![-]'[-]";
                            break;
                        case 4:
                            BriefLabel.text = "[i]Important information about your next mission![/i]\n\n[FFFF00]Incoming attack on our frontline bunker! Keep the soldiers away at all costs, we don't want them getting their hands on our weapons and equipment![-]" +
                                    "\n\n\n[FF7700]You will fail this mission if soldiers enter the bunker - it has been marked with an '[FF0000]![-]'[-]";
                            break;
                        case 5:
                            BriefLabel.text = "Mission: Defend the beach from the attack!";
                            break;
                        case 6:
                            BriefLabel.text = "Mission: Defend the beach from the attack!";
                            break;
                        case 7:
                            BriefLabel.text = "[i]Important information about your next mission![/i]\n\n[FFFF00]Incoming attack on our frontline bunker! Keep the soldiers away at all costs, we don't want them getting their hands on our weapons and equipment![-]" +
                                    "\n\n\n[FF7700]You will fail this mission if soldiers enter the bunker - it has been marked with an '[FF0000]![-]'[-]";
                            break;
                        case 8:
                            BriefLabel.text = "Mission: Defend the beach from the attack!";
                            break;
                        case 9:
                            BriefLabel.text = "Mission: Defend the beach from the attack!";
                            break;
                        case 10:
                            BriefLabel.text = "Mission: Defend the beach from the attack!";
                            break;
                        case 11:
                            BriefLabel.text = "[i]Important information about your next mission![/i]\n\n[FFFF00]Incoming attack on our frontline bunker! Keep the soldiers away at all costs, we don't want them getting their hands on our weapons and equipment![-]" +
                                    "\n\n\n[FF7700]You will fail this mission if soldiers enter the bunker - it has been marked with an '[FF0000]![-]'[-]";
                            break;
                        case 12:
                            BriefLabel.text = "Mission: Defend the beach from the attack!";
                            break;
                        case 13:
                            BriefLabel.text = "Mission: Defend the beach from the attack!";
                            break;
                        case 14:
                            BriefLabel.text = "Mission: Defend the beach from the attack!";
                            break;
                        case 15:
                            // Empty case: the label keeps whatever it showed before, so after
                            // playing level 14 it would still show the plain defend line.
                            break;
                        case 16:
                            BriefLabel.text = "[i]Important information about your next mission![/i]\n\n[FFFF00]Incoming attack on our frontline bunker! Keep the soldiers away at all costs, we don't want them getting their hands on our weapons and equipment![-]" +
                                    "\n\n\n[FF7700]You will fail this mission if soldiers enter the bunker - it has been marked with an '[FF0000]![-]'[-]";
                            break;
                        case 17:
                            break;
                        case 18:
                            break;
                        case 19:
                            break;
                        case 20:
                            break;
                        case 21:
                            BriefLabel.text = "[i]Important information about your next mission![/i]\n\n[FFFF00]Incoming attack on our frontline bunker! Keep the soldiers away at all costs, we don't want them getting their hands on our weapons and equipment![-]" +
                                    "\n\n\n[FF7700]You will fail this mission if soldiers enter the bunker - it has been marked with an '[FF0000]![-]'[-]";
                            break;
                        case 22:
                            break;
                        case 23:
                            break;
                        case 24:
                            break;
                    }
                    // This break leaves the outer Beach case; the breaks inside the level switch
                    // only leave that inner switch.
                    break;
                }
        }
        // Runs after the switch in every mode, including the cases that set no text, so the popup
        // always appears.
        BriefTween.PlayForward(); //Play mission brief tween
        SetSFX.Instance.PlaySFX(SetSFX.AudioClips.MissionStartDrum, 1); //Play mission start sound
    }

    /// <summary>
    /// Hides the mission brief popup
    /// </summary>
    public void HideMissionBrief()
    {
        // Plays the show tween backwards to hide the popup; the label text is not cleared and
        // stays until the next ShowMissionBrief sets it.
        BriefTween.PlayReverse();
    }
}
