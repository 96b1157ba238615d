using UnityEngine;

/// <summary>
/// On a soldier's model: each frame it casts down, tilts the model to the ground's normal (keeping
/// the soldier's heading) and caches which beach ground is below it. The boat's deck, or nothing,
/// gives na.
/// </summary>
public class RotateToGroundNormal : MonoBehaviour
{
    public enum CachedWaterTags { na, Water, Sand }

    public CachedWaterTags CurTagUnderAI { get; private set; }

    /// <summary>
    /// The layers the ground and the boat's deck are on.
    /// </summary>
    public LayerMask GroundLayers;

    /// <summary>
    /// The cast starts this far above the model, so a deck it stands on is still found.
    /// </summary>
    private const float CastHeight = 1f;
    private const float CastDistance = 50f;

    void Update()
    {
        RaycastHit Hit;
        if (!Physics.Raycast(transform.position + Vector3.up * CastHeight, -Vector3.up, out Hit, CastDistance, (int)GroundLayers))
        {
            CurTagUnderAI = CachedWaterTags.na;
            return;
        }

        switch (Hit.collider.tag)
        {
            case "Water":
                CurTagUnderAI = CachedWaterTags.Water;
                break;
            case "Sand":
                CurTagUnderAI = CachedWaterTags.Sand;
                break;
            default:
                CurTagUnderAI = CachedWaterTags.na;
                break;
        }

        Vector3 Forward = transform.parent != null ? transform.parent.forward : transform.forward;
        Vector3 Normal = Hit.normal;
        Vector3 Along = Forward - Normal * Vector3.Dot(Forward, Normal);
        if (Along != Vector3.zero)
        {
            transform.rotation = Quaternion.LookRotation(Along, Normal);
        }
    }
}
