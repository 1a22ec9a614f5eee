using System;
using System.Collections.Generic;
using TelraTia.Voiceovers.VoiceoverResources;
using UnityEngine;

namespace TelraTia.Voiceovers
{
	/// <summary>
	/// Plays one voiceover at a time. A new one cuts the current one (whose interrupt callback runs)
	/// unless it is queueable, then it waits its turn. onEnd runs after each line heard (every line
	/// of a sequence) and when the voiceover is stopped.
	/// </summary>
	public class VoiceoverManager : SingletonComponent<VoiceoverManager>
	{
		private class Entry
		{
			public VoiceoverResource m_Voiceover;
			public Action<VoiceoverResource> m_OnStart, m_OnEnd, m_OnInterrupt;
		}

		private readonly List<Entry> m_Queue = new List<Entry>();
		private Entry m_Current;
		private AudioSource m_Source;

		public bool IsEnabled { get { return AudioManager.Instance.IsVOEnabled; } }

		public bool IsPlaying { get { return m_Current != null; } }

		public void Play(VoiceoverResource voiceover, Action<VoiceoverResource> onStart = null, Action<VoiceoverResource> onEnd = null, Action<VoiceoverResource> onInterrupt = null)
		{
			if (voiceover == null || !IsEnabled)
				return;
			Entry entry = new Entry { m_Voiceover = voiceover, m_OnStart = onStart, m_OnEnd = onEnd, m_OnInterrupt = onInterrupt };
			if (m_Current != null && voiceover.IsQueueable)
			{
				m_Queue.Add(entry);
				return;
			}
			if (m_Current != null)
			{
				Entry interrupted = m_Current;
				m_Current = null;
				Source.Stop();
				if (interrupted.m_OnInterrupt != null)
					interrupted.m_OnInterrupt(interrupted.m_Voiceover);
			}
			Start(entry);
		}

		/// <summary>
		/// Ends the current voiceover and moves on to the next queued one.
		/// </summary>
		public void StopCurrent()
		{
			if (m_Current == null)
				return;
			Entry stopped = m_Current;
			m_Current = null;
			Source.Stop();
			if (stopped.m_OnEnd != null)
				stopped.m_OnEnd(stopped.m_Voiceover);
			PlayNext();
		}

		public void Stop()
		{
			m_Queue.Clear();
			StopCurrent();
		}

		public void Stop(VoiceoverResource voiceover)
		{
			m_Queue.RemoveAll(e => e.m_Voiceover == voiceover);
			if (m_Current != null && m_Current.m_Voiceover == voiceover)
				StopCurrent();
		}

		public void Pause() { Source.Pause(); }

		public void Resume() { Source.UnPause(); }

		/// <summary>
		/// Stops everything; with unloadResources the loaded voiceover assets are released.
		/// </summary>
		public void UnloadAllVoiceovers(bool unloadResources)
		{
			Stop();
			Source.clip = null;
			if (unloadResources)
				Resources.UnloadUnusedAssets();
		}

		private AudioSource Source
		{
			get
			{
				if (m_Source == null)
				{
					m_Source = gameObject.AddComponent<AudioSource>();
					m_Source.playOnAwake = false;
				}
				return m_Source;
			}
		}

		private void Start(Entry entry)
		{
			m_Current = entry;
			entry.m_Voiceover.OnPlay();
			if (entry.m_OnStart != null)
				entry.m_OnStart(entry.m_Voiceover);
			PlayLine();
		}

		private void PlayLine()
		{
			Source.clip = m_Current.m_Voiceover.AudioClip;
			Source.Play();
		}

		private void PlayNext()
		{
			if (m_Current == null && m_Queue.Count > 0)
			{
				Entry next = m_Queue[0];
				m_Queue.RemoveAt(0);
				Start(next);
			}
		}

		private void Update()
		{
			if (m_Current == null || Source.isPlaying || Source.time > 0f)
				return;
			Entry entry = m_Current;
			if (entry.m_OnEnd != null)
				entry.m_OnEnd(entry.m_Voiceover);
			if (m_Current != entry)
				return;
			if (entry.m_Voiceover.MoveNext())
			{
				PlayLine();
				return;
			}
			m_Current = null;
			PlayNext();
		}
	}
}
