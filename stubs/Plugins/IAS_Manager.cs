// Stand-in for IAS_Manager, the client of the ad and cross-promotion service. Nothing is sent (no network here) and no
// banners exist: requests are printed and banner resets do nothing.
using UnityEngine;

/// <summary>The ad and cross-promotion service's client. Instance is set on Awake.</summary>
public class IAS_Manager : MonoBehaviour
{
    public static IAS_Manager Instance;

    /// <summary>The app's bundle identifier, reported with each analytics hit.</summary>
    public string BundleID = string.Empty;

    /// <summary>The app's version, reported with each analytics hit.</summary>
    public string AppVersion = string.Empty;

    void Awake()
    {
        Instance = this;
    }

    /// <summary>Prints "Request URL"; sends nothing.</summary>
    public void ProcessRequest(string URL)
    {
        Debug.Log("Request " + URL);
    }

    /// <summary>No banners exist here: nothing to reset.</summary>
    public void ResetMainBanners()
    {
    }

    /// <summary>No banners exist here: nothing to reset.</summary>
    public void ResetBackscreenBanners()
    {
    }
}
