using UnityEngine;

/// <summary>
/// Shows the sky of one mode and hides the others.
/// </summary>
public class SkyboxManager : MonoBehaviour
{
    public static SkyboxManager Instance;

    public enum SkyboxModes { Normal, Spooky, Beach }

    /// <summary>
    /// One sky object per SkyboxModes value, in the enum's order.
    /// </summary>
    public GameObject[] Skyboxes;

    void Awake()
    {
        Instance = this;
    }

    public void SetSkybox(SkyboxModes Mode)
    {
        for (int i = 0; i < Skyboxes.Length; i++)
        {
            Skyboxes[i].SetActive(i == (int)Mode);
        }
    }
}
