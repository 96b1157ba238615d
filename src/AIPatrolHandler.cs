using UnityEngine;

/// <summary>
/// A patrol point marker listed in the level data; its transform gives the point, and a hiding
/// spot is where soldiers take shelter rather than patrol.
/// </summary>
public class AIPatrolHandler : MonoBehaviour
{
    public bool isHidingSpot;
}
