/*
 * Fits the camera viewport to a 9:16 portrait shape. Narrower screens get bars at the top and
 * bottom, and wider ones get bars at the sides.
 */
using UnityEngine;

public class CameraController : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {
        float targetRatio = 0.5625f;
        float actualRatio = (float)Screen.width / (float)Screen.height;
        float scaleheight = actualRatio / targetRatio;
        Camera cam = GetComponent<Camera>();

        if (scaleheight < 1.0f)
        {
            Rect rect = cam.rect;

            rect.width = 1.0f;
            // For example, 1080 by 2340 gives a ratio of 0.4615 and a scaleheight of 0.82, so the
            // view is 82 percent tall and starts at y 0.09.
            rect.height = scaleheight;
            rect.x = 0;
            rect.y = (1.0f - scaleheight) / 2.0f;

            cam.rect = rect;
        }
        else // add pillarbox
        {
            float scalewidth = 1.0f / scaleheight;

            Rect rect = cam.rect;

            rect.width = scalewidth;
            rect.height = 1.0f;
            // For example, a 3:4 screen gives a scaleheight of 1.33, a width of 0.75 and an x of
            // 0.125.
            rect.x = (1.0f - scalewidth) / 2.0f;
            rect.y = 0;

            cam.rect = rect;
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
}
