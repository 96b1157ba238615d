using UnityEngine;
using System.Collections.Generic; //List

[System.Serializable]
public class CoverData
{
	public Transform CoverTransform;
	public bool CoverInUse{get;set;}
}

/// <summary>
/// Registry of cover spots; an index into CoverInfo is the cover ID used by the other methods.
/// </summary>
public class CoverManager : MonoBehaviour {
	
	public static CoverManager Instance;
	
	public List<CoverData> CoverInfo=new List<CoverData>();
	
	void Awake()
	{
		Instance = this;	
	}
	
	/// <summary>
	/// Gets the nearest cover from the Transform position, in front of Player; returns number corresponding to registry.
	/// </summary>
	/// <param name="Position"> Starting location. </param> 
	/// <param name="RequireForward"> If true, cover will need to be in front of player to qualify </param> 
	public int GetNearestCover(Vector3 Position, bool RequireForward=true)
	{
		// -1 means no free cover qualified, including when the list is empty.
		int ReturnNumber=-1;
		float BestDistance=-1;
		
		for (int c=0; c<CoverInfo.Count; c++)
		{
			if (CoverInfo[c].CoverInUse) //Skip if in use
			{
				continue;
			}
			float CurrentDistance = Vector3.Distance(Position,CoverInfo[c].CoverTransform.position);
			// Counts as ahead when the cover is closer to the player than the start position is.
			bool IsForward = (Vector3.Distance(CoverInfo[c].CoverTransform.position,PlayerManager.Instance.PlayerPosition)<Vector3.Distance(Position,PlayerManager.Instance.PlayerPosition)) ? (true) : (false);
			
			// Only a cover ahead qualifies when RequireForward is set; the nearest one that qualifies wins.
			if ((IsForward || !RequireForward) && (CurrentDistance<BestDistance || ReturnNumber<0))
			{
				ReturnNumber = c;
				BestDistance = CurrentDistance;
			}
		}
		
		return ReturnNumber;
	}
	
	public Transform GetTransformByID(int ID)
	{
		// Out-of-range or null entries are logged and give null.
		if ((ID>=0 && ID<CoverInfo.Count) && (CoverInfo[ID]!=null))
		{
			return CoverInfo[ID].CoverTransform;
		}
		else
		{
			Debug.Log("GetTransformByID - Cover ID "+ID+" was invalid!");
		}
		return null;
	}
	
	public void SetCoverUseState(int ID, bool IsInUse)
	{
		if ((ID>=0 && ID<CoverInfo.Count) && (CoverInfo[ID]!=null))
		{
			CoverInfo[ID].CoverInUse = IsInUse;
		}
		else
		{
			Debug.Log("SetCoverUseState - Cover ID "+ID+" was invalid!");
		}
		
	}
	
	
	
	
	
}
