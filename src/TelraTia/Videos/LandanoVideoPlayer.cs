/*
 * Play takes a VideoResource; the Player property creates the engine player on first use and
 * routes its prepare, start and loop-point callbacks to the three events, which all report
 * m_Current, the last resource Play accepted.
 */
using System;
using TelraTia.Videos.Output.Video;
using TelraTia.Videos.VideoResources;
using UnityEngine;
using UnityEngine.Video;

namespace TelraTia.Videos
{
	/// <summary>
	/// Plays VideoResources on the engine's video player, into its render texture target, and tells
	/// when a video is prepared, starts and reaches its end.
	/// </summary>
	public class LandanoVideoPlayer : MonoBehaviour
	{
		[SerializeField] private RenderTextureVideoTarget m_Target = null;
		private VideoPlayer m_Player;
		private VideoResource m_Current;

		public event Action<VideoResource> PrepareCompleted;
		public event Action<VideoResource> PlaybackStarted;
		public event Action<VideoResource> PlaybackCompleted;

		private VideoPlayer Player
		{
			get
			{
				if (m_Player == null)
				{
					m_Player = GetComponent<VideoPlayer>() ?? gameObject.AddComponent<VideoPlayer>();
					m_Player.playOnAwake = false;
					m_Player.prepareCompleted += p => Raise(PrepareCompleted);
					m_Player.started += p => Raise(PlaybackStarted);
					// The loop point is each end of the clip, so a looping video raises
					// PlaybackCompleted once per pass.
					m_Player.loopPointReached += p => Raise(PlaybackCompleted);
					if (m_Target != null)
						m_Target.Attach(m_Player);
				}
				return m_Player;
			}
		}

		public void Play(VideoResource resource)
		{
			if (resource == null)
				return;
			VideoPlayer player = Player;
			// A new resource stops playback and swaps the clip; replaying the same one only
			// reapplies looping and calls Play.
			if (m_Current != resource)
			{
				player.Stop();
				player.clip = resource.Clip;
				m_Current = resource;
			}
			player.isLooping = resource.IsLooping;
			player.Play();
		}

		public void Stop()
		{
			Player.Stop();
		}

		private void Raise(Action<VideoResource> handler)
		{
			if (handler != null)
				handler(m_Current);
		}
	}
}
