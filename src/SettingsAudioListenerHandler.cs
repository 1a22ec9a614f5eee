using UnityEngine;

/// <summary>
/// Helper to specifically switch off the AudioListener in the GUI camera and switch it on when there is a full-screen UI to allow its listening.
/// </summary>
public class SettingsAudioListenerHandler : MonoBehaviour
{
	[Header("SALH - Components")]
	[SerializeField] private UIButton	m_SettingsButton;

	private AudioListener	m_GUICameraAudioListener;

	/// <summary>
	/// Start caches the listener once and switches it off, so the GUI camera does not listen until
	/// the settings button fires.
	/// </summary>
	private void Start()
	{
		// Cache the GUICamera.
		m_GUICameraAudioListener = CameraManager.Instance.GUICamera.GetComponent<AudioListener>();

		// Then disable it.
		if (m_GUICameraAudioListener != null)
		{
			m_GUICameraAudioListener.enabled = false;
		}

		m_SettingsButton.ButtonFiredResponse += OnSettingsButtonFired;
	}

	private void OnDestroy()
	{
		m_SettingsButton.ButtonFiredResponse -= OnSettingsButtonFired;
	}

	/// <summary>
	/// Only switches the listener on; nothing in this class switches it off again after the
	/// settings screen closes.
	/// </summary>
	private void OnSettingsButtonFired()
	{
		if (m_GUICameraAudioListener != null)
		{
			m_GUICameraAudioListener.enabled = true;
		}
	}
}
