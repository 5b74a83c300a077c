/*
 * Describes one tutorial target: the object to highlight, its hint text, its callbacks and how a
 * click on the fade overlay is handled. TutorialUIController keeps these objects. It uses
 * GetScreenRect for the overlay cut-outs and for hint placement, and calls OnClick when a click
 * lands inside that rect. OnClick relays the click to the object's click handlers, ends the
 * highlight, then runs onClick, with the first two steps switchable by flags.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

namespace PrilaVo.Framework.Systems.Tutorial
{
    public class TargetObjectData
    {
        public GameObject gameObject;
        public bool simulateClickOnObject = true;
        public bool compliteOnClick = true;
        /// <summary>
        /// Seconds since highlighting began, advanced each frame by TutorialUIController; a
        /// negative start value delays the hint until it passes zero.
        /// </summary>
        public float lifeTime;
        public string hintText = string.Empty;
        public Action onClick;
        public Action<PointerEventData> onDown;
        public Action<PointerEventData> onDrag;
        public Action<PointerEventData> onUp;

        public void OnClick(PointerEventData eventData)
        {
            if (simulateClickOnObject)
            {
                // Relays the overlay click to every IPointerClickHandler on the object and its
                // children, because the overlay receives the click instead of them.
                var pointerEventDatas = gameObject.GetComponentsInChildren<IPointerClickHandler>();
                foreach (var pointerEventData in pointerEventDatas)
                {
                    pointerEventData.OnPointerClick(eventData);
                }
            }
            
            if (compliteOnClick)
            {
                // Removes this target's highlight and hint before onClick runs.
                TutorialUIController.StopHighLightTargetObject(this);
            }

            if (onClick == null)
            {
                return;
            }
            onClick();
        }

        public void SetComplited()
        {
            TutorialUIController.StopHighLightTargetObject(this);
        }

        public Rect GetScreenRect()
        {
            var rectTransform = gameObject.GetComponent<RectTransform>();
            if (rectTransform != null)
            {
                var rect=new Rect();
                Vector3[] v = new Vector3[4];
                rectTransform.GetWorldCorners(v);

                // World corners run bottom-left, top-left, top-right, bottom-right. Width is the
                // top-right x minus the top-left x, and height is the top-left y minus the
                // bottom-left y. These match screen pixels for a screen-space overlay canvas.
                rect = new Rect(v[0].x,v[0].y, v[2].x - v[1].x, v[1].y - v[0].y);
                return rect;
            }

            var collider = gameObject.GetComponent<Collider>();
            if (collider != null)
            {
                // Projects both bounds corners and takes the componentwise max and min, because
                // projection can swap their order.
                var max = Vector3.Max(Camera.main.WorldToScreenPoint(collider.bounds.max),Camera.main.WorldToScreenPoint(collider.bounds.min));
                var min = Vector3.Min(Camera.main.WorldToScreenPoint(collider.bounds.max),Camera.main.WorldToScreenPoint(collider.bounds.min));
                var w = max.x - min.x;
                var h = max.y - min.y;
                // Size is clamped to between a tenth of the screen and the whole screen, then
                // tripled, and the rect is centred on the object's pivot. For example, on a
                // 1000x800 screen a 50x50 projection becomes 100x80 and then 300x240.
                var minW = Mathf.Clamp(w, Screen.width / 10, Screen.width);
                var minH = Mathf.Clamp(h, Screen.height / 10, Screen.height);
                minW *= 3f;
                minH *= 3f;
                min = Camera.main.WorldToScreenPoint(collider.transform.position);
                min.x -= minW / 2;
                min.y -= minH / 2;
                return new Rect(min.x, min.y, minW, minH);
            }
            // An object with neither a RectTransform nor a Collider gets an empty rect at the
            // origin, which contains no point.
            return new Rect();
        }

    }
}
