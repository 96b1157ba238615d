using UnityEngine;

/// <summary>
/// Loops the ambience of the current mode on one AudioSource.
/// </summary>
public class SetSoundscapeSFX : MonoBehaviour
{
    public static SetSoundscapeSFX Instance;

    public AudioSource SelfAudioSource;

    /// <summary>
    /// One clip per GamemodeManager.Modes value (None, Soldier, Zombie, Beach), in the enum's order.
    /// </summary>
    public AudioClip[] Soundscapes;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        UpdateSFXSoundscape();
    }

    /// <summary>
    /// Starts looping the current mode's ambience.
    /// </summary>
    public void UpdateSFXSoundscape()
    {
        SelfAudioSource.clip = Soundscapes[(int)GamemodeManager.Instance.CurrentMode];
        SelfAudioSource.loop = true;
        SelfAudioSource.Play();
    }
}
