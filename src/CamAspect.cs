using UnityEngine;

public class CamAspect : MonoBehaviour {

    void Start()
    {
        float targetaspect = 16.0f / 9.0f;

        // determine the game window's current aspect ratio
        float windowaspect = (float)Screen.width / (float)Screen.height;

        // current viewport height should be scaled by this amount
        float scaleheight = windowaspect / targetaspect;

        // obtain camera component so we can modify its viewport
        Camera cam = GetComponent<Camera>();

        // if scaled height is less than current height, add letterbox
        Rect rect = cam.rect;

        // A screen narrower than 16:9 gets bars top and bottom, e.g. 4:3 gives scale 0.75 with
        // 12.5% bars each.
        if (scaleheight < 1.0f)
        {
            rect.height = scaleheight;
            rect.y = (1.0f - scaleheight) / 2.0f;
        }
        else if (scaleheight > 1.0f)
        {
            // A wider screen gets bars left and right, e.g. 2560x1080 gives width 0.75 with 12.5% bars each.
            rect.width = 1.0f / scaleheight;
            rect.x = (1.0f - rect.width) / 2.0f;
        }
        cam.rect = rect;
    }
}
