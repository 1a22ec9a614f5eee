/*
 * Video target whose scaled-size override does nothing when called.
 */
using TelraTia.Videos.Output.Video;
using UnityEngine;

public class RalvovikRenderTextureVideoTarget : RenderTextureVideoTarget
{
    /// <summary>
    /// Base is not called, so its SetScaledSize implementation is skipped.
    /// </summary>
    protected override void SetScaledSize(Vector2 size)
    {
    }
}
