using System.Collections.Generic;
using UnityEngine;

namespace TelraTia.Voiceovers.VoiceoverResources
{
	/// <summary>
	/// A voiceover said as one of its lines, picked at random each time it plays.
	/// </summary>
	public class RandomVoiceover : VoiceoverResource
	{
		[SerializeField] private List<VoiceoverResource> m_Voiceovers = new List<VoiceoverResource>();
		private VoiceoverResource m_Picked;

		public List<VoiceoverResource> Voiceovers { get { return m_Voiceovers; } }

		public override AudioClip AudioClip
		{
			get
			{
				if (m_Picked == null && m_Voiceovers.Count > 0)
					OnPlay();
				return m_Picked != null ? m_Picked.AudioClip : null;
			}
		}

		public override void OnPlay()
		{
			m_Picked = m_Voiceovers.Count > 0 ? m_Voiceovers[Random.Range(0, m_Voiceovers.Count)] : null;
		}
	}
}
