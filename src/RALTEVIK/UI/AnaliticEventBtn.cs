/*
 * Each click sends one analytics event named by the inspector-set textData string.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace raltevik.ui
{
    public class AnaliticEventBtn : MonoBehaviour, IPointerClickHandler
    {
        [SerializeField] private string textData = "Open_Armory";
        public void OnPointerClick(PointerEventData eventData)
        {
            MediatorUnityAnalytics.SendEvent(textData);
        }
    }
}
