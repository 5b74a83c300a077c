/*
 * Fits the canvas's RectTransform to the device safe area and sets the canvas sorting order as an
 * offset from a root value. Nothing runs on its own: a caller must invoke UpdateCanvasProperty,
 * and it must be called again if the screen or safe area changes.
 */
using UnityEngine;

[RequireComponent(typeof(Canvas)), RequireComponent(typeof(RectTransform))]
public class CanvasPropertyOverrider : MonoBehaviour
{
    [SerializeField] public int additionalSortingOrder         = 0;
    [SerializeField] public bool isSafeCanvas = true;

    
    public void UpdateCanvasProperty (int rootSortingOrder)
    {
        Canvas canvas = GetComponent<Canvas>();
        RectTransform rectTransform = GetComponent<RectTransform>();
        Rect safeAreaRect = Screen.safeArea;
        Vector2 screenSize = new Vector2(Screen.width, Screen.height);
        
        if (isSafeCanvas)
        {
            Vector2 anchorMin;
            // Safe-area pixels become anchors as fractions of the screen. For example, a 1080x2400
            // screen with a safe area at y=100 and height 2200 gives anchorMin.y = 100/2400 ≈
            // 0.042 and anchorMax.y = 2300/2400 ≈ 0.958.
            anchorMin.x = safeAreaRect.x/screenSize.x;
            anchorMin.y = safeAreaRect.y / screenSize.y;
            
            Vector2 anchorMax;
            anchorMax.x = (safeAreaRect.x + safeAreaRect.width) /screenSize.x;
            anchorMax.y = (safeAreaRect.y + safeAreaRect.height) / screenSize.y;

            rectTransform.anchorMin = anchorMin;
            rectTransform.anchorMax = anchorMax;
        }
        
        // The sorting order is applied whether or not isSafeCanvas is set. For example, root 10
        // plus additional 2 gives 12.
        canvas.sortingOrder = rootSortingOrder + additionalSortingOrder;
    }
}
