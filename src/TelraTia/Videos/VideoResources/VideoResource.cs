using UnityEngine;
using UnityEngine.Video;

namespace TelraTia.Videos.VideoResources
{
	/// <summary>
	/// A video to play (a Resources asset): its clip and whether it loops.
	/// </summary>
	public class VideoResource : ScriptableObject
	{
		[SerializeField] private VideoClip m_Clip = null;
		[SerializeField] private bool m_IsLooping = false;

		public VideoClip Clip { get { return m_Clip; } }
		public bool IsLooping { get { return m_IsLooping; } }
	}
}
