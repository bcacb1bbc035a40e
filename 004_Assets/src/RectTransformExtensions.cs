/*
 * Turns a pixel rectangle into normalized anchors so the transform fills that area. For example,
 * an area spanning x 0 to 1080 on a 1080-wide screen gives anchor x from 0 to 1.
 */
using UnityEngine;

public static class RectTransformExtensions
{
    public static void ApplySafeArea(this RectTransform rectTransform, Rect area)
    {
        var min = area.position;
        var max = area.position + area.size;
            
        min.x /= Screen.width;
        min.y /= Screen.height;
        max.x /= Screen.width;
        max.y /= Screen.height;

        rectTransform.anchorMin = min;
        rectTransform.anchorMax = max;
    }
}
