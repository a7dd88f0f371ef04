/*
 * The old-TV image effect on the game camera. Each frame it draws the camera's picture through the
 * material that FilterBehavior builds from its shader.
 */
using UnityEngine;

public class OLDTVTube : FilterBehavior
{
    void OnRenderImage(RenderTexture source, RenderTexture destination)
    {
        Graphics.Blit(source, destination, material);
    }
}
