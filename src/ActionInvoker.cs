using PeldaTia;
using UnityEngine;

/// <summary>
/// Raises OnStart once, in Start, the first frame the component is active.
/// </summary>
public class ActionInvoker : MonoBehaviour
{
    public UnityEngine.Events.UnityEvent OnStart = new UnityEngine.Events.UnityEvent();

    private void Start()
    {
        this.TriggerEvent(OnStart);
    }
}
