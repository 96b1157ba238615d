/*
 * Keeps a scene-wide registry of enemy handlers and a running alive count, exposed through a
 * static Instance set in Awake. Spawning code registers objects through SpawnEnemies, death
 * reports lower the count through EnemyDead, and ClearEnemies destroys and forgets them all. Every
 * frame a countdown picks a random registered enemy and plays a taunt chosen by the current game
 * mode from GamemodeManager.
 */
using UnityEngine;
using System.Collections.Generic;

public class EnemyManager : MonoBehaviour {
	
	public static EnemyManager Instance;
	
	public List<EnemyHandler> Enemies = new List<EnemyHandler>();
	
	public int TotalAliveEnemies {get; private set;}
	
	public Transform BossLevelTarget;
	
	public List<AudioClip> Taunts = new List<AudioClip>();
	public List<AudioClip> ZombieTaunts = new List<AudioClip>();
	
	/// <summary>
	/// Seconds left until the next taunt attempt, re-rolled between 5 and 20 after each attempt.
	/// </summary>
	float LastTaunt;
	
	void Awake () {
		Instance = this;
		LastTaunt = Random.Range(5f, 20f);
	}
	
	void Update() {
		LastTaunt-=Time.deltaTime;
		if(LastTaunt <= 0) {
			// When no enemy is registered the attempt is skipped, but the timer is still re-rolled
			// below.
			if(Enemies.Count > 0) {
				switch(GamemodeManager.Instance.CurrentMode) {
					case GamemodeManager.Modes.Soldier:
						Enemies[Random.Range(0, Enemies.Count)].PlayTaunt(Taunts[Random.Range(0, Taunts.Count)]);
						break;
					case GamemodeManager.Modes.Zombie:
						Enemies[Random.Range(0, Enemies.Count)].PlayTaunt(ZombieTaunts[Random.Range(0, ZombieTaunts.Count)]);
						break;
					case GamemodeManager.Modes.Beach:
						// Beach mode plays no taunt.
						break;
				}
			}
			LastTaunt = Random.Range(5f, 20f);
		}
	}
	
	public void ClearEnemies() {
		foreach(EnemyHandler ThisEnemy in Enemies) {
			
			// fix for tracer parenting issues
			BulletHandler BH = ThisEnemy.GetComponentInChildren<BulletHandler>();
			// The BulletHandler is unparented first so it is not destroyed together with the enemy
			// object.
			if(BH != null) BH.transform.parent = null;
			Destroy(ThisEnemy.gameObject);
		}
		TotalAliveEnemies = 0;
		Enemies.Clear();
		RadarManager.Instance.ClearBlips();
	}
	
	/// <summary>
	/// Decrements with no lower bound, so an extra call for the same enemy pushes the count below
	/// the real number alive.
	/// </summary>
	public void EnemyDead() {
		TotalAliveEnemies-=1;
	}
	
	/// <summary>
	/// Registers an already existing enemy object rather than creating one; the object must carry
	/// an EnemyHandler and a NavMeshAgent.
	/// </summary>
	public void SpawnEnemies(GameObject Enemy, ShipHandler SetShipHandler = null) {
		EnemyHandler EH = Enemy.GetComponent<EnemyHandler>();
		Enemies.Add(EH);
		TotalAliveEnemies+=1;
		EH.SelfShipHandler = SetShipHandler;
		// Boat-borne enemies move with the ship, so their navigation agent is turned off.
		if(SetShipHandler != null) {
			EH.GetComponent<NavMeshAgent>().enabled = false;
			EH.IsAIOnBoat = true;
		}
		else {
			EH.GetComponent<NavMeshAgent>().enabled = true;
			EH.IsAIOnBoat = false;
		}
			
	}
	
	public void AlertNearbyEnemies(Vector3 Position, float Distance, bool FullAlert=false) {
		foreach(EnemyHandler ThisEnemy in Enemies) {
			// Strict comparison: an enemy exactly Distance away is not alerted.
			if(Vector3.Distance(ThisEnemy.transform.position, Position) < Distance) {
				if(FullAlert) {
					ThisEnemy.AlertEnemyFull();
				}
				else {
					ThisEnemy.AlertEnemy();
				}
			}
		}
	}
	
	public EnemyHandler GetEnemyHandler(GameObject HitObject) {
		return HitObject.GetComponentInParent<EnemyHandler>();
	}
	
	public int GetEnemyHandlerID(EnemyHandler inEnemyHandler) {
		for(int i=0;i<Enemies.Count;i++) {
			if(Enemies[i] == inEnemyHandler) {
				return i;
			}
		}
		// -1 means the handler is not registered.
		return -1;
	}
}
