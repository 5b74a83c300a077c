/*
 * Draws a full-screen fade over the UI as a low-resolution texture on a RawImage. Each texel is
 * opaque white, except inside any highlighted screen rectangle, where it is transparent; with no
 * rectangles set, the whole texture is transparent. The texture, the areas and the pointer
 * callbacks are static, so HighLight and DrawTexture can be called without an instance. They draw
 * only after an instance's Start has created the texture. Pointer events that hit the overlay are
 * forwarded unchanged to the static actions for other code to route.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace PrilaVo.Framework.Systems.Tutorial
{
    /// <summary>
    /// A screen-space rectangle, in pixels, that DrawTexture leaves see-through.
    /// </summary>
    public class HighLightArea
    {
        public Rect rect;
    }

    public class HighLightController : MonoBehaviour,IPointerClickHandler, IPointerDownHandler, IPointerUpHandler, IDragHandler
    {
        private RawImage _rawImage;
        /// <summary>
        /// Screen pixels covered by one texel of the fade texture; HighLight also adds this as
        /// padding around each area.
        /// </summary>
        private static int pixelMultiplier = 20;
        /// <summary>
        /// Starts empty, so DrawTexture draws a fully transparent overlay until HighLight is
        /// called.
        /// </summary>
        private static HighLightArea[] _areas = new HighLightArea[0];
        private static Texture2D _fadeTexture;
        private static Color defColor;
        private static Color opacitiColor;

        /// <summary>
        /// Static, so subscribers receive pointer events from any instance of this component.
        /// </summary>
        public static Action<PointerEventData> OnClick;
        public static Action<PointerEventData> OnPDown;
        public static Action<PointerEventData> OnPDrag;
        public static Action<PointerEventData> OnPUp;

        public static int PixelMultiplier { get { return pixelMultiplier; } }

        void Start()
        {
            
            _rawImage = GetComponent<RawImage>();
            // One texel covers a 20x20 block of screen pixels; for example, a 1920x1080 screen
            // gives a 96x54 texture, and integer division drops any remainder.
            _fadeTexture = new Texture2D(Screen.width / pixelMultiplier, Screen.height / pixelMultiplier, TextureFormat.BGRA32, false, false);
            // Clamp stops bilinear sampling at one edge from blending in texels from the opposite
            // edge.
            _fadeTexture.wrapMode = TextureWrapMode.Clamp;
            
            defColor = Color.white;
            opacitiColor = Color.black;
            // Texels inside an area get zero alpha, so the overlay is see-through there; all
            // others use opaque white.
            opacitiColor.a = 0;
           
            _rawImage.texture = _fadeTexture;
            // Draws the current areas at once, which is a fully transparent texture if HighLight
            // has not been called yet.
            DrawTexture();
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            // Each handler forwards the event only when something is subscribed; with no
            // subscriber, the event is dropped.
            if (OnClick == null)
            {
                return;
            }
            OnClick(eventData);
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            if (OnPDown == null)
            {
                return;
            }
            OnPDown(eventData);
        }

        public void OnDrag(PointerEventData eventData)
        {
            if (OnPDrag == null)
            {
                return;
            }
            OnPDrag(eventData);
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            if (OnPUp == null)
            {
                return;
            }
            OnPUp(eventData);
        }

        /// <summary>
        /// Mutates the passed rects in place: each gets 20 of padding on every side, e.g.
        /// (100,100,50,50) becomes (80,80,90,90).
        /// </summary>
        public static void HighLight(HighLightArea[] areas)
        {
            // Keeps the caller's array, so later redraws test against the padded rects; passing
            // the same array again pads it a second time.
            _areas = areas;
            foreach (HighLightArea area in _areas)
            {
                area.rect.position = new Vector2(area.rect.position.x - pixelMultiplier, area.rect.position.y - pixelMultiplier);
                area.rect.size = new Vector2(area.rect.size.x + 2 * pixelMultiplier, area.rect.size.y + 2 * pixelMultiplier);
            }
            // If Start has not run yet, the texture is null and DrawTexture returns without
            // drawing.
            DrawTexture();
        }

        public static void DrawTexture()
        {
            if (_fadeTexture == null)
            {
                return;
            }

            for (var x = 0; x < _fadeTexture.width; x++)
            {
                for (var y = 0; y < _fadeTexture.height; y++)
                {
                    // Texel (x, y) is tested by its lower-left screen pixel; for example, texel
                    // (5, 3) samples screen point (100, 60).
                    var usedPixel = new Vector2(x * pixelMultiplier, y * pixelMultiplier);
                    if (_areas.Length == 0)
                    {
                        _fadeTexture.SetPixel(x, y, opacitiColor);
                    }
                    else
                    {
                        // Starts opaque and turns transparent if any area contains the sample
                        // point; overlapping areas just set it transparent again.
                        _fadeTexture.SetPixel(x, y, defColor);
                        foreach (HighLightArea area in _areas)
                        {
                            if (area.rect.Contains(usedPixel))
                            {
                                _fadeTexture.SetPixel(x, y, opacitiColor);
                            }

                        }
                    }
                }
            }

            // Uploads the changed pixels to the GPU without generating mipmaps.
            _fadeTexture.Apply(false);
        }

    }
}
