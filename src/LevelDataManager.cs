using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Holds the level data sets of all gamemodes
/// </summary>
[System.Serializable]
public class LevelDataManager : MonoBehaviour
{

    /// <summary>
    /// The gameobject handler instance
    /// </summary>
    public static LevelDataManager Instance;

    /// <summary>
    /// List of all level data objects
    /// </summary>
    public List<LevelDataModes> LevelDataStore = new List<LevelDataModes>();

    /// <summary>
    /// Runs when script is being loaded
    /// </summary>
    void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Find NPC spawn transforms from current level data set
    /// </summary>
    /// <returns>The list of level data handler (spawn zones) for current gamemode+level set</returns>
    public List<LevelDataHandler> GetCurrentLevelTransforms()
    {
        // Maps the mode to an index into LevelDataStore, so the store must be ordered Soldier,
        // Zombie, Beach to match.
        int ModeID = -1;
        switch (GamemodeManager.Instance.CurrentMode)
        {
            case GamemodeManager.Modes.None:
                ModeID = -1;
                break;
            case GamemodeManager.Modes.Soldier:
                ModeID = 0;
                break;
            case GamemodeManager.Modes.Zombie:
                ModeID = 1;
                break;
            case GamemodeManager.Modes.Beach:
                ModeID = 2;
                break;
        }

        // CurrentLevel indexes the mode's level list directly, so level numbers are zero-based and
        // each mode needs an entry for every playable level.
        return LevelDataStore[ModeID].GetLevel[GamemodeManager.Instance.CurrentLevel].GetSpawn;
    }

    /// <summary>
    /// Gets the next "safest" patrol point from list of visited points
    /// </summary>
    /// <param name="CurPos">Current NPC position</param>
    /// <param name="VisitedPoints">List of all points visited by NPC</param>
    /// <returns>The next nearest point</returns>
    public Vector3 GetNearestPatrolPoint(Vector3 CurPos, List<Vector3> VisitedPoints)
    {
        int ModeID = -1;
        switch (GamemodeManager.Instance.CurrentMode)
        {
            case GamemodeManager.Modes.None:
                ModeID = -1;
                break;
            case GamemodeManager.Modes.Soldier:
                ModeID = 0;
                break;
            case GamemodeManager.Modes.Zombie:
                ModeID = 1;
                break;
            case GamemodeManager.Modes.Beach:
                ModeID = 2;
                break;
        }

        // A negative MinDist means no candidate yet, so the first unvisited point is taken
        // whatever its distance.
        float MinDist = -1;
        Vector3 MinVec = Vector3.zero;
        foreach (AIPatrolHandler PD in LevelDataStore[ModeID].GetPatrolData)
        {
            bool PointVisited=false;
            if (!PD.isHidingSpot)
            {
                foreach (Vector3 PV in VisitedPoints)
                {
                    // Visited points are matched by position, so they must be recorded from these
                    // transforms' positions; a point that has since moved no longer counts as
                    // visited.
                    if (PD.transform.position == PV) PointVisited = true;
                }
                if (!PointVisited)
                {
                    float TestDist = Vector3.Distance(PD.transform.position, CurPos);
                    // The comparison is strict, so on equal distances the point earlier in the
                    // list wins.
                    if (TestDist < MinDist || MinDist < 0)
                    {
                        MinDist = TestDist;
                        MinVec = PD.transform.position;
                    }
                }
            }
        }

        // If every non-hiding point was visited, or there are none, Vector3.zero comes back, which
        // looks the same as a real point at the origin.
        return MinVec;
    }

    /// <summary>
    /// Gets the next safest nearest hiding point
    /// </summary>
    /// <param name="CurPos">Current NPC position</param>
    /// <returns>The nearest safe point</returns>
    public Vector3 GetNearestHidingPoint(Vector3 CurPos)
    {
        int ModeID = -1;
        switch (GamemodeManager.Instance.CurrentMode)
        {
            case GamemodeManager.Modes.None:
                ModeID = -1;
                break;
            case GamemodeManager.Modes.Soldier:
                ModeID = 0;
                break;
            case GamemodeManager.Modes.Zombie:
                ModeID = 1;
                break;
            case GamemodeManager.Modes.Beach:
                ModeID = 2;
                break;
        }

        float MinDist = -1;
        Vector3 MinVec = Vector3.zero;
        foreach (AIPatrolHandler PD in LevelDataStore[ModeID].GetPatrolData)
        {
            if (PD.isHidingSpot)
            {
                float TestDist = Vector3.Distance(PD.transform.position, CurPos);
                if (TestDist < MinDist || MinDist < 0)
                {
                    MinDist = TestDist;
                    MinVec = PD.transform.position;
                }
            }
        }

        // With no hiding spots in the list this returns Vector3.zero.
        return MinVec;
    }
}
