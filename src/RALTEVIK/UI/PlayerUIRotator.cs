/*
 * Rotates the shared avatar horizontally while the pointer is pressed on this UI element,
 * converting mouse movement since the previous frame into a fraction of the screen width.
 * Releasing the pointer or leaving the element ends the drag.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace RALTEVIK.UI
{
    public class PlayerUIRotator : MonoBehaviour, IPointerDownHandler,
        IPointerUpHandler, IPointerExitHandler
    {
        private bool mouseDrag;
        Vector3 prevMousePos = Vector3.zero;

        private float deltaMultilier = 1f;

        private void OnEnable()
        {
            mouseDrag = false;
            // Recomputed on each enable: dragging 540 px on a 1080 px wide screen adds 0.5 to
            // HorizontalRotate.
            deltaMultilier = 1f / Screen.width;
        }

        private void Update()
        {
            if (mouseDrag)
            {
                OnMouseDrag();
            }
        }

        void OnMouseDrag()
        {
            Vector3 mouseDelta = Input.mousePosition - prevMousePos;
            PlayerVisualizator.HorizontalRotate += mouseDelta.x * deltaMultilier;
            prevMousePos = Input.mousePosition;
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            mouseDrag = true;
            // Resetting the baseline makes the first drag frame's delta zero instead of a jump
            // from an old position.
            prevMousePos = Input.mousePosition;
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            mouseDrag = false;
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            mouseDrag = false;
        }
    }
}
