/*
 * Each frame sets the orthographic size so a width-by-height design area stays fully visible: the
 * height grows on narrower screens and never drops below size.
 */
using UnityEngine;

public class CameraSizeFitter : MonoBehaviour
{
    public int width;
    public int height;

    public Camera _camera;


    public float size;

    void Update()
    {
        // Example: design 1080x1920, size 5, screen 1080x2400 gives 5 * (1080*2400)/(1920*1080) =
        // 6.25.
        float out_height = size * (width * Screen.height * 1.0f / (height * Screen.width * 1.0f));
        _camera.orthographicSize = Mathf.Max(size, out_height);
    }
}
