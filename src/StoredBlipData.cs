/*
 * Per-enemy radar record, edited in place by RadarManager, which changes its colour, scale and
 * visibility; building one marks it active.
 */
using UnityEngine;

public class StoredBlipData
{
    public int BlipID = 0;
    public EnemyHandler BlipEnemyHandler = null;
    public GameObject BlipObject;
    public Color BlipColor;
    public float BlipScale = 0.0f;

    public bool BlipActive = false;
    
    public StoredBlipData( int inBlipID, EnemyHandler inBlipEnemyHandler, GameObject inBlipObject )
    {
        BlipID = inBlipID;
        BlipEnemyHandler = inBlipEnemyHandler;
        BlipObject = inBlipObject;
        BlipActive = true;
    }
}
