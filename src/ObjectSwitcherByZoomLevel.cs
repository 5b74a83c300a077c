/*
 * Shows the GameObjects listed for the camera's current zoom level and hides all the others. It
 * applies the current level once in Start and again on every OnZoomChanged until destroyed.
 */
using UnityEngine;

public class ObjectSwitcherByZoomLevel : MonoBehaviour
{
    [System.Serializable]
    public struct ObsForLevel
    {
        [SerializeField]
        public MainMenuCameraController.ZoomLevels level;
        [SerializeField]
        public GameObject[] objects;
    }

    [SerializeField]
    private ObsForLevel[] _data;

    
    // Start is called before the first frame update
    void Start()
    {
        MainMenuCameraController.OnZoomChanged += OnZoomChanged;
        OnZoomChanged(MainMenuCameraController.CurrentZoomLevel);
    }

    private void OnDestroy()
    {
        MainMenuCameraController.OnZoomChanged -= OnZoomChanged;
    }

    private void OnZoomChanged(MainMenuCameraController.ZoomLevels level)
    {
        foreach (var zoomdata in _data)
        {
            foreach (var obj in zoomdata.objects)
            {
                // If an object appears under more than one level, the last entry in _data decides
                // its state.
                obj.SetActive(zoomdata.level == level);
            }
        }
    }
}
