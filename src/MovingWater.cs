using UnityEngine;

/// <summary>
/// Attach onto a plane to afflect it's UV position, making it look as if water is "moving"
/// </summary>
public class MovingWater : MonoBehaviour
{

    /// <summary>
    /// The water's material instance
    /// </summary>
    private Material SelfMaterial;

    /// <summary>
    /// The transparency to use on the water
    /// </summary>
    private float Transparency;

    /// <summary>
    /// Total time since the script was initialized (used for sine wave calculations)
    /// </summary>
    private float TotalDeltaTime;
    
    /// <summary>
    /// Cached local scale of the gameobject (used when calculating sine-wave amplitude so rolling waves will look accurate during movement)
    /// </summary>
    private Vector3 CachedLocalScale;

    /// <summary>
    /// When false, the overlay UV offset stays where it last was.
    /// </summary>
    public bool EnableMovingWater = true;

    /// <summary>
    /// The first sinewave's "amplitude" - This changes the maximum height of the "wave"
    /// </summary>
    public Vector2 SineAmplitudeXY = new Vector2(0f, 0.06f);

    /// <summary>
    /// The first sinewave's "period" - This changes the frequency of the wave. Example: A sine wave with a lower frequency will have longer gaps before falling back to zero (AKA a faster sine-wave on the X-Axis than the Y-Axis)
    /// </summary>
    public Vector2 SinePeriodXY = new Vector2(0.2f, 0.28f);

    /// <summary>
    /// The first sinewave's "phase"/"horizontal shift" - This changes how the sine wave begins, for example it allows you to match the troughs with the peaks of a second sine wave to emulate a rolling "wave" (sine1 amplitude is positive min, sine2 amplitude is negative max, but they both have the same period, get it?)
    /// </summary>
    public Vector2 SineOffsetXY = Vector2.zero;

    public bool UseSecondSineWave = true;

    /// <summary>
    /// The second sinewave's "amplitude" - Read documentation comments on variables above these for more detail on what they do
    /// </summary>
    public Vector2 SineAmplitudeXY2 = new Vector2(-0.1f, -0.07f);

    /// <summary>
    /// The second sinewave's "period" - Read documentation comments on variables above these for more detail on what they do
    /// </summary>
    public Vector2 SinePeriodXY2 = new Vector2(0.22f, 0.24f);

    /// <summary>
    /// The second sinewave's "phase"/"horizontal shift" - Read documentation comments on variables above these for more detail on what they do
    /// </summary>
    public Vector2 SineOffsetXY2 = Vector2.zero;

    /// <summary>
    /// Also read in Awake. When false, Update leaves _OverlayTrans untouched.
    /// </summary>
    public bool ChangeTransparency = true;

    /// <summary>
    /// Transparency's "amplitude" - Read documentation comments above some on the above sinewave variables for more detail on what this means.
    /// </summary>
    public float TransparencyAmplitude = 0.074f;
    
    /// <summary>
    /// Transparency's "period" - Read documentation comments above some on the above sinewave variables for more detail on what this means.
    /// </summary>
    public float TransparencyPeriod = 1f;

    /// <summary>
    /// Transparency's "phase"/"horizontal shift" - Read documentation comments above some on the above sinewave variables for more detail on what this means.
    /// </summary>
    public float TransparencyOffset = 0.6f;

    /// <summary>
    /// Runs when the script is initialized
    /// </summary>
    void Awake()
    {
        // Unity's renderer.material gives this object its own material copy, so animating it does
        // not change other objects that share the asset.
        SelfMaterial = renderer.material;
        // Scale is cached once, and amplitudes are divided by it so larger planes shift their UVs
        // less. Later scale changes are ignored.
        CachedLocalScale = transform.localScale;

        if (SelfMaterial)
        {
            if (ChangeTransparency)
            {
                if (SelfMaterial.HasProperty("_OverlayTrans"))
                {
                    // This starting value lasts only until the first Update, which overwrites it
                    // from the sine formula.
                    Transparency = SelfMaterial.GetFloat("_OverlayTrans"); //Keep track of our default transparency
                }
                else
                {
                     Debug.LogWarning("You must be using the BrinolorWater shader to use this version of the MovingWater script!", gameObject);
                }
            }
        }
        else
        {
            Debug.LogWarning("Failed to find a water material for MovingWater!", gameObject);
        }
    }

	/// <summary>
	/// Update runs once per frame
	/// </summary>
	void Update()
    {

        // Without a material nothing animates and time does not accumulate.
        if (!SelfMaterial) return;

        TotalDeltaTime += Time.deltaTime;

        // X uses sin and Y uses cos, so the axes run a quarter cycle apart. The period fields
        // multiply time, so 0.2 means one cycle every 2π / 0.2 ≈ 31.4 s. At scale 1 the defaults
        // move the first wave only on Y, by ±0.06.
        if (EnableMovingWater)
        {
            //Update offset
            Vector2 NewOffset = new Vector2(Mathf.Sin(TotalDeltaTime * SinePeriodXY.x) * (SineAmplitudeXY.x / CachedLocalScale.x) + SineOffsetXY.x,
                                            Mathf.Cos(TotalDeltaTime * SinePeriodXY.y) * (SineAmplitudeXY.y / CachedLocalScale.y) + SineOffsetXY.y);
            //Use Second Sine wave to create a "wavy" pattern by offsettig the first by this value
            if (UseSecondSineWave) NewOffset += new Vector2(Mathf.Sin(TotalDeltaTime * SinePeriodXY2.x) * (SineAmplitudeXY2.x / CachedLocalScale.x) + SineOffsetXY2.x,
                                                            Mathf.Cos(TotalDeltaTime * SinePeriodXY2.y) * (SineAmplitudeXY2.y / CachedLocalScale.y) + SineOffsetXY2.y);

            // Only the overlay texture's offset moves; other textures on the material keep theirs.
            SelfMaterial.SetTextureOffset("_OverlayTex", NewOffset); //Update the water UV
        }

        // With the defaults, transparency swings between 0.526 and 0.674, one cycle every 2π ≈ 6.3
        // s.
        if (ChangeTransparency)
        {
            //Update transparency
            Transparency = Mathf.Sin(TotalDeltaTime * TransparencyPeriod) * TransparencyAmplitude + TransparencyOffset;
            SelfMaterial.SetFloat("_OverlayTrans", Transparency);
        }
    }
}
