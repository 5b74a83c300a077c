/*
 * UI shortcuts that show or hide a CanvasGroup or a Button in one call. The file also declares
 * serializable UnityEvent subclasses with fixed argument types, which lets events of these
 * signatures appear and be wired in the Inspector.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace PeldaTia
{
    public static class UIExtensions
    {
        public static void SwitchCanvasGroup(this CanvasGroup group, bool state = true)
        {
            // Unity's bool conversion treats a destroyed object like null, so a null or destroyed
            // group returns early.
            if (!group)
                return;

            // Only alpha and interactable change; the group's other flags stay as they were.
            group.alpha = state ? 1 : 0;
            group.interactable = state;
        }

        public static void SwitchButton(this Button button, bool state = true)
        {
            if (!button)
                return;

            // All three flags follow state, so false deactivates the object and also leaves the
            // button disabled and non-interactable until true is passed.
            button.gameObject.SetActive(state);
            button.enabled = state;
            button.interactable = state;
        }
    }

    /// <summary>
    /// This class defines UnityEvents with deifferent kind of arguments to handle
    /// single events for defferent types of objects.
    /// </summary>
    [System.Serializable] public class EventWithStringArg : UnityEvent<string> { }
    [System.Serializable] public class EventWithFloatArgs : UnityEvent<float, float> { }
    [System.Serializable] public class EventWithIntArgs : UnityEvent<int, int> { }
    [System.Serializable] public class EventWithIntArg : UnityEvent<int> { }
    [System.Serializable] public class EventWithFloatArg : UnityEvent<float> { }
    [System.Serializable] public class EventWithBoolArg : UnityEvent<bool> { }
}
