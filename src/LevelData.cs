/*
 * Invisible marker objects flag player or ship spawn points in a level and hide their meshes on
 * Awake. The serializable containers group these markers by level, and group levels with AI patrol
 * handlers by mode, so the lists can be filled in the Unity inspector.
 */
using UnityEngine;
using System.Collections.Generic;

public class LevelDataHandler : MonoBehaviour
{
	//---------------------------------------------------------------//
	
	#region Variables

	//---------------------------------------------------------------//
	
	public bool IsPlayerSpawn;
	
	public bool IsShipSpawn;
	
	public int ParentShipID = -1;
	
	//---------------------------------------------------------------//
	
	#endregion
		
	#region Awake
	
	void Awake()
	{
		//---------------------------------------------------------------//
		//HIDE ON AWAKE
		
		GetComponent<MeshRenderer>().enabled = false;
		
		//---------------------------------------------------------------//
	}
	
	#endregion
}

[System.Serializable]
public class LevelDataLevels
{
	public List<LevelDataHandler> GetSpawn = new List<LevelDataHandler>();
}

[System.Serializable]
public class LevelDataModes
{
	public List<LevelDataLevels> GetLevel = new List<LevelDataLevels>();
	
	public List<AIPatrolHandler> GetPatrolData = new List<AIPatrolHandler>();

}
