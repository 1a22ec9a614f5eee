using UnityEngine;

namespace TelraTia.Drawing
{
	public static class DrawingHelper
	{
		/// <summary>
		/// Copies a render texture's pixels into a new texture of its size.
		/// </summary>
		public static Texture2D RenderTextureToTexture2D(RenderTexture renderTexture)
		{
			Texture2D texture = new Texture2D(renderTexture.width, renderTexture.height, TextureFormat.RGBA32, false);
			RenderTexture current = RenderTexture.active;
			RenderTexture.active = renderTexture;
			texture.ReadPixels(new Rect(0, 0, renderTexture.width, renderTexture.height), 0, 0);
			texture.Apply();
			RenderTexture.active = current;
			return texture;
		}
	}
}
