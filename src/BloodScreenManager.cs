/*
 * Drives a full-screen blood overlay's alpha, which hits raise and time fades, through a singleton
 * set in Awake.
 */
using UnityEngine;

public class BloodScreenManager : MonoBehaviour {
    public static BloodScreenManager Instance;

    public UISprite BloodScreen;
    private float Intensity;

    void Awake() {
        Instance = this;
    }

    public void BloodScreenHit() {
        // Adds half the remaining gap to 1, giving 0 → 0.5 → 0.75, so it never reaches 1.
        Intensity += 0.5f - (Intensity * 0.5f);
    }

    public void ClearScreen() {
        Intensity = 0;
        BloodScreen.alpha = Intensity;
    }

    // Update is called once per frame
    void Update() {
        BloodScreen.alpha = Intensity;

        Intensity -= Time.deltaTime * 0.2f;
        if(Intensity < 0f) {
            Intensity = 0f;
        }
    }
}
