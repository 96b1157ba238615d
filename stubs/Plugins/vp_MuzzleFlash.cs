// Stand-in for vp_MuzzleFlash, a shooter kit's script: the flash at a gun's muzzle, shown for a moment per shot.
using UnityEngine;

/// <summary>A muzzle flash. Its renderer (on this object or below) is hidden except for ShowTime seconds after Shoot.</summary>
public class vp_MuzzleFlash : MonoBehaviour
{
    /// <summary>Seconds of game time the flash stays visible after a shot.</summary>
    public float ShowTime = 0.05f;

    private Renderer Flash;
    private float TimeLeft;

    void Awake()
    {
        Flash = GetComponentInChildren<Renderer>();
        if (Flash != null) Flash.enabled = false;
    }

    /// <summary>Shows the flash; it hides again after ShowTime.</summary>
    public void Shoot()
    {
        TimeLeft = ShowTime;
        if (Flash != null) Flash.enabled = true;
    }

    void Update()
    {
        if (TimeLeft <= 0f) return;
        TimeLeft -= Time.deltaTime;
        if (TimeLeft <= 0f && Flash != null) Flash.enabled = false;
    }
}
