/*
 * Nudges a target ScrollRect sideways when this object is clicked. Right adds 0.2 to its
 * horizontal normalized position and Left subtracts 0.2, so 0.5 becomes 0.7 or 0.3; None does
 * nothing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.EventSystems;
namespace RALTEVIK.UI
{
    public class ScrollButton : MonoBehaviour, IPointerClickHandler
    {
        private enum TypeButton
        {
            None,
            Right,
            Left
        }

        [SerializeField] private TypeButton type;
        [SerializeField] private ScrollRect currentScroll;
        private Button currentButton;

        void Start()
        {
            if (currentButton == null)
                currentButton = GetComponent<Button>();
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            switch (type)
            {
                case TypeButton.None: break;
                case TypeButton.Right:
                    StartCoroutine(ChangeScrollRect(0.2f));
                    break;
                case TypeButton.Left:
                    StartCoroutine(ChangeScrollRect(-0.2f));
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Waits for the end of the frame, activates the scroll view's object and then applies the
        /// offset.
        /// </summary>
        private IEnumerator ChangeScrollRect(float offer)
        {
            yield return new WaitForEndOfFrame();
            currentScroll.gameObject.SetActive(true);
            currentScroll.horizontalNormalizedPosition += offer;
        }
    }
}
