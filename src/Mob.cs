/*
 * A Unity component whose Start and Update callbacks currently do nothing.
 */
using UnityEngine;

public class Mob : MonoBehaviour
{
    void Start()
    {
    }

    void Update()
    {
        
    }


    
}
