using UnityEngine;

/// <summary>
/// Plays the interface's one-shot sounds (warning beeps, mission drum) on one AudioSource.
/// </summary>
public class SetSFX : MonoBehaviour
{
    public static SetSFX Instance;

    public enum AudioClips { Beep, MissionStartDrum }

    public AudioSource SelfAudioSource;

    /// <summary>
    /// One clip per AudioClips value, in the enum's order.
    /// </summary>
    public AudioClip[] Clips;

    void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Plays the clip once at the given pitch (1 is normal).
    /// </summary>
    public void PlaySFX(AudioClips Clip, float Pitch)
    {
        SelfAudioSource.pitch = Pitch;
        SelfAudioSource.PlayOneShot(Clips[(int)Clip]);
    }
}
