using UnityEngine;
using UnityEngine.Video;

namespace TelraTia.Videos.Output.Video
{
	/// <summary>
	/// Shows a video through a render texture: the player draws into it and the object carrying it
	/// is scaled to the video's proportions (height 1).
	/// </summary>
	public class RenderTextureVideoTarget : MonoBehaviour
	{
		[SerializeField] private RenderTexture m_RenderTexture = null;

		public void Attach(VideoPlayer player)
		{
			player.renderMode = VideoRenderMode.RenderTexture;
			player.targetTexture = m_RenderTexture;
			if (m_RenderTexture != null && m_RenderTexture.height > 0)
				SetScaledSize(new Vector2((float)m_RenderTexture.width / m_RenderTexture.height, 1f));
		}

		protected virtual void SetScaledSize(Vector2 size)
		{
			transform.localScale = new Vector3(size.x, size.y, transform.localScale.z);
		}
	}
}
