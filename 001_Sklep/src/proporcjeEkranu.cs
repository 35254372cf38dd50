using UnityEngine;

/// <summary>
/// Utility for forcing a specific aspect with non-native devices.
/// </summary>
[RequireComponent(typeof(Camera))]
public class proporcjeEkranu : MonoBehaviour
{
    /// <summary>
    /// 16:9, about 1.778.
    /// </summary>
    private const float KEEP_ASPECT = 1600f / 900f;

    void Start()
    {
        // set the desired aspect ratio (hard-coded for 16:9)
        float targetaspect = KEEP_ASPECT;

        // determine the game window's current aspect ratio
        float windowaspect = (float)Screen.width / (float)Screen.height;

        // The fraction of the height to trim. A 4:3 window gives 1 - 1.333/1.778 = 0.25, so the
        // view is centred with 12.5% bars at top and bottom. On windows wider than 16:9 this value
        // is negative.
        float scaleheight = 1.0f - (windowaspect / targetaspect);

        // obtain camera component so we can modify its viewport
        Camera camera = GetComponent<Camera>();

        // Only applied once at start, so later window resizes keep the old rectangle.
        Rect rect = camera.rect;

        if (scaleheight >= 0.0f)
        {
            rect.x = 0;
            rect.y = scaleheight / 2.0f;
            rect.width = 1.0f;
            rect.height = 1.0f - scaleheight;
        }
        else
        {
            float scalewidth = targetaspect / windowaspect;
            rect.x = (1.0f - scalewidth) / 2.0f;
            rect.y = 0;
            rect.width = scalewidth;
            rect.height = 1.0f;
        }

        camera.rect = rect;

    }
}
