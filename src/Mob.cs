using ootii.Actions;
using ootii.Messages;
using UnityEngine;
using AI=ootii.AI;
using ootii.Geometry;

public class Mob : MonoBehaviour
{
    void Start()
    {
    }

    /// <summary>
    /// Unity still calls this empty Update every frame.
    /// </summary>
    void Update()
    {
        
    }


    
}
