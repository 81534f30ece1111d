using System.IO;
using UnityEngine;

/// <summary>
/// Renders a camera into a texture and saves textures as PNG files.
/// </summary>
public static class ScreenCaptureUtil
{
    /// <summary>
    /// Renders camera into renderTexture (a temporary one when null) and reads rect of it back.
    /// </summary>
    public static Texture2D CaptureCamera(Camera camera, Rect rect, RenderTexture renderTexture = null)
    {
        var target = renderTexture ? renderTexture : new RenderTexture((int)rect.width, (int)rect.height, 24);
        camera.targetTexture = target;
        camera.Render();
        RenderTexture.active = target;
        var texture = new Texture2D((int)rect.width, (int)rect.height, TextureFormat.RGBA32, false);
        texture.ReadPixels(rect, 0, 0);
        texture.Apply();
        camera.targetTexture = null;
        RenderTexture.active = null;
        if (target != renderTexture)
        {
            Object.Destroy(target);
        }
        return texture;
    }

    public static void SaveTexture(Texture2D texture, string folder, string fileName)
    {
        Directory.CreateDirectory(folder);
        File.WriteAllBytes(Path.Combine(folder, fileName), texture.EncodeToPNG());
    }
}
