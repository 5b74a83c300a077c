using UnityEngine;

public class SetCameraTo3dCanvas : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        var canvas = GetComponent<Canvas>();
        // A camera-space canvas needs a world camera. 900 is the distance at which the canvas
        // plane sits in front of that camera.
        canvas.worldCamera = Camera.main;
        canvas.planeDistance = 900;
    }

    void Update()
    {
        
    }
}
