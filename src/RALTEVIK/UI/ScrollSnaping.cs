/*
 * Snaps a ScrollRect to one of dataCount evenly spaced items, item i sitting at normalized
 * position i/(dataCount-1). While no drag is active, Update writes currentPosition to the scroll
 * view and moves it toward the current item. OnEndDrag picks the nearest item and starts the glide
 * from where the drag was released. ScrollTo sets the target, and can jump to it at once.
 * SetDataCount must supply the item count first; with a count of zero, Update does nothing.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
namespace RALTEVIK.UI
{
    [RequireComponent(typeof(ScrollRect))]
    public class ScrollSnaping : MonoBehaviour, IBeginDragHandler, IEndDragHandler, IDragHandler
    {
         private float lastVelocity;
        private bool isDragging;
        private float currentPosition;

        private int dataCount;
        private int currentIndex;

        public int CurrentIndex => currentIndex;
        
        private ScrollRect scrollRect;
        private void Awake()
        {
            scrollRect = GetComponent<ScrollRect>();
        }

        private void Update()
        {
            if (isDragging || dataCount == 0)
            {
                return;
            }

            if (scrollRect.horizontal)
            {
                scrollRect.normalizedPosition = new Vector2(currentPosition, scrollRect.normalizedPosition.y);
            }

            if (scrollRect.vertical)
            {
                scrollRect.normalizedPosition = new Vector2(scrollRect.normalizedPosition.x, currentPosition);
            }

            // At a rate of one unit per second, the whole 0..1 range takes one second; with 5
            // items one step of 0.25 takes a quarter second. The value is applied before it is
            // moved, so each step shows in the next frame.
            currentPosition = Mathf.MoveTowards(currentPosition, dataCount > 1 ? (float) currentIndex / (dataCount - 1) : 0, 1 * Time.deltaTime);
            currentPosition = Mathf.Clamp01(currentPosition);
        }

        public void OnBeginDrag(PointerEventData eventData)
        {
            isDragging = true;
        }

        public void OnDrag(PointerEventData eventData)
        {
            
        }

        public void OnEndDrag(PointerEventData eventData)
        {
            isDragging = false;

            if (scrollRect.horizontal)
            {
                // The nearest item: with 4 items at i/3, 0.2 gives index 1 and 0.6 gives index 2.
                currentIndex = Mathf.RoundToInt(Mathf.Clamp01(scrollRect.normalizedPosition.x) * (dataCount - 1));
            }
            if (scrollRect.vertical)
            {
                currentIndex = Mathf.RoundToInt(Mathf.Clamp01(scrollRect.normalizedPosition.y) * (dataCount - 1));
            }
            
            // Keeps the index at zero when dataCount is 0, where the multiplier above is -1 and
            // can give a negative index.
            currentIndex = Mathf.Clamp(currentIndex, 0, Mathf.Max(dataCount - 1, 0));

            if (scrollRect.horizontal)
            {
                // Starting from the released position makes Update glide to the item instead of
                // jumping to it.
                currentPosition = scrollRect.normalizedPosition.x;
                currentPosition = Mathf.Clamp01(currentPosition);
            }

            if (scrollRect.vertical)
            {
                currentPosition = scrollRect.normalizedPosition.y;
                currentPosition = Mathf.Clamp01(currentPosition);
            }
        }

        public void ScrollTo(int index, bool force = false)
        {
            // Out-of-range indexes are clamped, e.g. 7 with 5 items becomes 4.
            currentIndex = Mathf.Clamp(index, 0, Mathf.Max(dataCount - 1, 0));
            lastVelocity = 1000;

            if (force)
            {
                // With force the view jumps straight to the item, e.g. index 4 of 5 gives 4/4 = 1.
                currentPosition = dataCount > 1 ? (float) currentIndex / (dataCount - 1) : 0;
                currentPosition = Mathf.Clamp01(currentPosition);
                if (scrollRect.horizontal)
                {
                    scrollRect.normalizedPosition = new Vector2(currentPosition, scrollRect.normalizedPosition.y);
                }
                if (scrollRect.vertical)
                {
                    scrollRect.normalizedPosition = new Vector2(scrollRect.normalizedPosition.x, currentPosition);
                }
            }
        }

        public void SetDataCount(int count)
        {
            dataCount = count;
        }
    }
}
