/*
 * Logs the active scene's name whenever this component awakes.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneLoadedDebugger : MonoBehaviour
{
    private void Awake()
    {
        Debug.Log("Scene loaded: " + SceneManager.GetActiveScene().name);
    }
}
