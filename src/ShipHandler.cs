using UnityEngine;

/// <summary>
/// A Beach landing craft. It sails bow first from where it was spawned to its destination
/// (ShipDestinationManager, by ShipID), then lowers its ramps over RampOpenTime seconds. The
/// soldiers on board are its children and ride along.
/// </summary>
public class ShipHandler : MonoBehaviour
{
    /// <summary>
    /// The ship's index in PlayerManager.ActiveShips, set right after it is spawned.
    /// </summary>
    public int ShipID;

    /// <summary>
    /// Where soldiers step off the ship.
    /// </summary>
    public Transform ExitPosition;

    /// <summary>
    /// The ramps, each lowered by turning RampOpenAngle degrees about its local X axis.
    /// </summary>
    public Transform[] Ramps;
    public float RampOpenAngle = 90f;
    public float RampOpenTime = 3f;

    /// <summary>
    /// Units per second.
    /// </summary>
    public float SailSpeed = 10f;

    private Transform Destination;
    private Quaternion[] RampClosedRotations;
    private float RampProgress = 0f;
    private bool HasArrived = false;

    void Awake()
    {
        RampClosedRotations = new Quaternion[Ramps.Length];
        for (int i = 0; i < Ramps.Length; i++)
        {
            RampClosedRotations[i] = Ramps[i].localRotation;
        }
    }

    void Start()
    {
        // ShipID is set after Instantiate, so the destination is looked up here, not in Awake.
        Destination = ShipDestinationManager.Instance.GetDestination(ShipID);
        Vector3 Heading = FlatTarget() - transform.position;
        if (Heading != Vector3.zero)
        {
            transform.rotation = Quaternion.LookRotation(Heading);
        }
    }

    /// <summary>
    /// The destination at the ship's own height: it stays on the water.
    /// </summary>
    private Vector3 FlatTarget()
    {
        return new Vector3(Destination.position.x, transform.position.y, Destination.position.z);
    }

    void Update()
    {
        if (!HasArrived)
        {
            Vector3 ToTarget = FlatTarget() - transform.position;
            float Step = SailSpeed * Time.deltaTime;
            if (ToTarget.magnitude <= Step)
            {
                transform.position = FlatTarget();
                HasArrived = true;
            }
            else
            {
                transform.position += ToTarget.normalized * Step;
            }
        }
        else if (RampProgress < 1f)
        {
            RampProgress = Mathf.Clamp01(RampProgress + Time.deltaTime / RampOpenTime);
            for (int i = 0; i < Ramps.Length; i++)
            {
                Ramps[i].localRotation = RampClosedRotations[i] * Quaternion.Euler(RampOpenAngle * RampProgress, 0f, 0f);
            }
        }
    }

    public bool AreRampsFullyOpen()
    {
        return RampProgress >= 1f;
    }
}
