using UnityEngine;

/// <summary>
/// Holds where the Beach landing craft sail to, one destination per ShipID.
/// </summary>
public class ShipDestinationManager : MonoBehaviour
{
    public static ShipDestinationManager Instance;

    /// <summary>
    /// A ship sails to Destinations[ShipID], wrapping round when there are more ships.
    /// </summary>
    public Transform[] Destinations;

    /// <summary>
    /// A destination's X is moved at most this far either side of where it started.
    /// </summary>
    public float XRange = 20f;

    private float[] StartX;

    void Awake()
    {
        Instance = this;
        StartX = new float[Destinations.Length];
        for (int i = 0; i < Destinations.Length; i++)
        {
            StartX[i] = Destinations[i].position.x;
        }
    }

    /// <summary>
    /// Moves each destination to a random X within XRange of its starting X, so repeated calls
    /// don't drift.
    /// </summary>
    public void RandomizeXCoords()
    {
        for (int i = 0; i < Destinations.Length; i++)
        {
            Vector3 Position = Destinations[i].position;
            Destinations[i].position = new Vector3(StartX[i] + Random.Range(-XRange, XRange), Position.y, Position.z);
        }
    }

    public Transform GetDestination(int ShipID)
    {
        return Destinations[ShipID % Destinations.Length];
    }
}
