using UnityEngine;

namespace TelraTia.Voiceovers.VoiceoverResources
{
	/// <summary>
	/// One voiceover line (a Resources asset). With AudioManager.UseLocalizedVO the clip of the same
	/// name in Resources/Audio/VO/{LANGUAGE} is played when there is one.
	/// </summary>
	public class VoiceoverResource : ScriptableObject
	{
		[SerializeField] protected AudioClip m_AudioClip = null;

		public string Name { get { return name; } }

		public bool IsQueueable { get; set; }

		public virtual AudioClip AudioClip
		{
			get
			{
				if (!AudioManager.IsInstanceNull && AudioManager.Instance.UseLocalizedVO && !LocalizationManager.IsInstanceNull)
				{
					AudioClip localized = Resources.Load<AudioClip>("Audio/VO/" + LocalizationManager.Instance.Language + "/" + name);
					if (localized != null)
						return localized;
				}
				return m_AudioClip;
			}
		}

		public float PlaybackDuration { get { AudioClip clip = AudioClip; return clip != null ? clip.length : 0f; } }

		/// <summary>
		/// Called when the voiceover starts playing.
		/// </summary>
		public virtual void OnPlay()
		{
		}

		/// <summary>
		/// Moves to the line after the one just heard; false when there is none.
		/// </summary>
		public virtual bool MoveNext()
		{
			return false;
		}
	}
}
