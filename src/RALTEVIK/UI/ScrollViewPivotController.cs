/*
 * Keeps a ScrollRect's content aligned each frame. On each axis enabled at Awake, content larger
 * than the viewport is pivoted to its left or top edge. Content that fits is centered with a 0.5
 * pivot and its normalized position held at 0.
 */
using UnityEngine;
using UnityEngine.UI;
namespace raltevik.ui
{
    public class ScrollViewPivotController : MonoBehaviour
    {
        private ScrollRect scrollRect;
        private bool horizontal;
        private bool vertical;

        private void Awake()
        {
            scrollRect = GetComponent<ScrollRect>();
            // The axes are read once here, so later changes to the ScrollRect's horizontal or
            // vertical flags have no effect.
            horizontal = scrollRect.horizontal;
            vertical = scrollRect.vertical;
        }

        private void Update()
        {
            if (horizontal)
            {
                if (scrollRect.content.rect.width > scrollRect.viewport.rect.width)
                {
                    scrollRect.content.pivot = new Vector2(0, scrollRect.content.pivot.y);
                }
                else
                {
                    scrollRect.content.pivot = new Vector2(0.5f, scrollRect.content.pivot.y);
                    // Setting the position to 0 every frame holds content that fits in place.
                    scrollRect.horizontalNormalizedPosition = 0;
                }
            }

            if (vertical)
            {
                if (scrollRect.content.rect.height > scrollRect.viewport.rect.height)
                {
                    scrollRect.content.pivot = new Vector2(scrollRect.content.pivot.x, 1);
                }
                else
                {
                    scrollRect.content.pivot = new Vector2(scrollRect.content.pivot.x, 0.5f);
                    scrollRect.verticalNormalizedPosition = 0;
                }
            }
        }
    }
}
