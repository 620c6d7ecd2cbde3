/*
 * A MonoBehaviour that keeps a target SpawnLane and a target Vector3 position in private fields.
 */
using UnityEngine;

public class PopupDebris : MonoBehaviour
{
    SpawnLane targetLane;
    Vector3 targetPos;

    void Start()
    {      
        
    }

    void Update()
    {        

    }    
}
