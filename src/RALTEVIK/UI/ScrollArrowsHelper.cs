/*
 * Shows the scroll arrows of a ScrollRect on the same object while its content is larger than the
 * viewport, and tints the arrow for the direction the content is moving. FixedUpdate records how
 * far the content moved since the last fixed step, and Update reads that value.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
namespace RALTEVIK.UI
{
    public class ScrollArrowsHelper : MonoBehaviour
    {
        [SerializeField] private Image upArrow;
        [SerializeField] private Image downArrow;
        [SerializeField] private Image leftArrow;
        [SerializeField] private Image rightArrow;

        [SerializeField] private Color normalColor;
        [SerializeField] private Color dragColor;

        private ScrollRect scrollRect;
        private Vector3 previousPosition;
        private Vector3 velocity;

        void Awake()
        {
            scrollRect = GetComponent<ScrollRect>();
        }

        private void FixedUpdate()
        {
            // Previous minus current, so a positive value means the position decreased: y going
            // from 100 to 98 gives velocity.y 2.
            velocity = previousPosition - scrollRect.content.position;
            previousPosition = scrollRect.content.position;
        }

        void Update()
        {
            // Compares diagonal lengths, not each axis: content of 300x100 against a 200x200
            // viewport gives about 316 against 283, so the arrows are shown.
            var isContentGreater = scrollRect.content.rect.size.magnitude > scrollRect.viewport.rect.size.magnitude;

            if (scrollRect.vertical)
            {
                upArrow.gameObject.SetActive(isContentGreater);
                downArrow.gameObject.SetActive(isContentGreater);

                // Movement under 0.01 per fixed step counts as still, and both arrows get the
                // normal color.
                if (Math.Abs(velocity.y) < 0.01f)
                {
                    upArrow.color = normalColor;
                    downArrow.color = normalColor;
                }
                else
                {
                    // A positive y means the content moved down, and the up arrow is tinted.
                    var isUp = velocity.y > 0;
                    upArrow.color = isUp ? dragColor : normalColor;
                    downArrow.color = isUp ? normalColor : dragColor;
                }
            }

            if (scrollRect.horizontal)
            {
                leftArrow.gameObject.SetActive(isContentGreater);
                rightArrow.gameObject.SetActive(isContentGreater);
                if (Math.Abs(velocity.x) < 0.01f)
                {
                    rightArrow.color = normalColor;
                    leftArrow.color = normalColor;
                }
                else
                {
                    // A positive x means the content moved left, and the right arrow is tinted.
                    var isLeft = velocity.x > 0;
                    rightArrow.color = isLeft ? dragColor : normalColor;
                    leftArrow.color = isLeft ? normalColor : dragColor;
                }
            }
        }
    }
}
