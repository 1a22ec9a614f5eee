/*
 * OnPlay rewinds to the first line, AudioClip gives the line at m_CurrentIndex, and MoveNext
 * advances after each line heard, as VoiceoverManager does from its Start and Update.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TelraTia.Voiceovers.VoiceoverResources
{
	/// <summary>
	/// Voiceovers heard one after the other; the current one is the line playing.
	/// </summary>
	public class VoiceoverSequence : VoiceoverResource
	{
		[SerializeField] private List<VoiceoverResource> m_Voiceovers = new List<VoiceoverResource>();
		private int m_CurrentIndex;

		public List<VoiceoverResource> Voiceovers { get { return m_Voiceovers; } }

		/// <summary>
		/// Also true for an empty list (0 &gt;= -1), so MoveNext then reports no next line.
		/// </summary>
		public bool IsCurrentLast { get { return m_CurrentIndex >= m_Voiceovers.Count - 1; } }

		public override AudioClip AudioClip
		{
			// An index past the end or a null entry gives no clip.
			get { return m_CurrentIndex < m_Voiceovers.Count && m_Voiceovers[m_CurrentIndex] != null ? m_Voiceovers[m_CurrentIndex].AudioClip : null; }
		}

		public override void OnPlay()
		{
			m_CurrentIndex = 0;
		}

		public override bool MoveNext()
		{
			if (IsCurrentLast)
				return false;
			m_CurrentIndex++;
			return true;
		}
	}
}
