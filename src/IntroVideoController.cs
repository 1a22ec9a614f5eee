/*
 * Controls an intro video's on-screen frame: it shows or hides the video object, moves and scales
 * it between three anchor transforms with DOTween, and fades the alpha of a letterbox border.
 * Awake hides everything by snapping, subscribes to the player's prepare-completed and
 * playback-started events, and gives the border renderer its own material copy. The voiceover
 * starts only once both events have fired, in either order. Each new move or fade kills the
 * previous tween of its kind first, so at most one of each runs. OnDestroy unsubscribes, kills
 * both tweens and destroys the material copy.
 */
using UnityEngine;
using UnityEngine.Video;
using TelraTia.Videos;
using TelraTia.Videos.VideoResources;
using DG.Tweening;
public class IntroVideoController : MonoBehaviour
{
	[Header("Anchors")]
	[SerializeField] private Transform m_FullScreenAnchor;
	[SerializeField] private Transform m_ReducedSizeAnchor;
	[SerializeField] private Transform m_MinimizedAnchor;

	[Header("Components")]
	[SerializeField] private Transform m_VideoTransform;
	[SerializeField] private LandanoVideoPlayer m_LandanoVideoPlayer;
	[SerializeField] private VideoResource m_VideoResource;
	[SerializeField] private Renderer m_LetterBoxBorderRenderer;

	/// <summary>
	/// Per-instance copy of the border material, made in Awake and destroyed in OnDestroy; every
	/// color write below goes to it through sharedMaterial.
	/// </summary>
	private Material m_DuplicatedLetterBoxBordersMaterial;
	private Sequence m_TransitionSequence;
	private Tweener m_LetterBoxBorderTweener;

	private const float LETTER_BOX_BORDER_TRANSITION_DURATION = 0.5f;
	private const float FULL_TRANSPARENCY_INDEX = 1f;
	private const float ZERO_TRANSPARENCY_INDEX = 0f;
	
	/// <summary>
	/// Both flags must be true before TryPlayIntroVideoVoiceover plays anything; the shown code
	/// only ever sets them to true.
	/// </summary>
	private bool m_HasPlaybackStarted;
	private bool m_HasPreparationCompleted;

	private void Awake()
	{
		SetEnabled(false, false);

		m_LandanoVideoPlayer.PrepareCompleted += OnVideoPreparationCompleted;
		m_LandanoVideoPlayer.PlaybackStarted += OnPlaybackStarted;

		// Cloning the asset material and assigning the clone back means the color writes and
		// DOColor tweens change only this renderer, not other objects that use the same material.
		m_DuplicatedLetterBoxBordersMaterial = new Material(m_LetterBoxBorderRenderer.sharedMaterial);
		m_LetterBoxBorderRenderer.sharedMaterial = m_DuplicatedLetterBoxBordersMaterial;
	}

	private void OnDestroy()
	{
		if (m_LandanoVideoPlayer != null)
		{
			m_LandanoVideoPlayer.PrepareCompleted -= OnVideoPreparationCompleted;
			m_LandanoVideoPlayer.PlaybackStarted -= OnPlaybackStarted;

		}

		KillTransitionSequence();
		KillLetterBoxBordersTweener();

		if (m_DuplicatedLetterBoxBordersMaterial != null)
		{
			Destroy(m_DuplicatedLetterBoxBordersMaterial);
		}
	}

	/// <summary>
	/// Activation is immediate. The full-screen move passes snap true, so position and scale jump
	/// without a tween, and the border alpha snaps to match the enabled state.
	/// </summary>
	public void SetEnabled(bool isEnabled, bool setToFullScreenIfEnabled = false)
	{
		m_VideoTransform.gameObject.SetActive(isEnabled);

		if (isEnabled && setToFullScreenIfEnabled)
		{
			TransitionToAnchor(m_FullScreenAnchor, LETTER_BOX_BORDER_TRANSITION_DURATION, true);
		}

		SetLetterBoxBordersActive(isEnabled, true);
	}

	[ContextMenu("Play")]
	public void PlayIntro()
	{
		m_LandanoVideoPlayer.Play(m_VideoResource);
	}

	[ContextMenu("Stop")]
	public void StopIntro()
	{
		m_LandanoVideoPlayer.Stop();
	}

	[ContextMenu("TransitionToFullScreen")]
	public void TransitionToFullScreen()
	{
		TransitionToAnchor(m_FullScreenAnchor, LETTER_BOX_BORDER_TRANSITION_DURATION);
	}

	[ContextMenu("TransitionToReducedSize")]
	public void TransitionToReducedSize()
	{
		TransitionToAnchor(m_ReducedSizeAnchor, LETTER_BOX_BORDER_TRANSITION_DURATION);
	}

	[ContextMenu("TransitionToMinimized")]
	public void TransitionToMinimized()
	{
		TransitionToAnchor(m_MinimizedAnchor, LETTER_BOX_BORDER_TRANSITION_DURATION);
	}

	/// <summary>
	/// Kills any running fade first so two tweens never fight over the color. The current color is
	/// read so RGB is kept and only alpha changes, to 1 when active and 0 when not; snap writes it
	/// at once, otherwise DOColor tweens it over 0.5 seconds.
	/// </summary>
	public void SetLetterBoxBordersActive(bool isActive, bool snap = false)
	{
		KillLetterBoxBordersTweener();

		Color color = m_LetterBoxBorderRenderer.sharedMaterial.color;

		if (isActive)
		{
			color.a = FULL_TRANSPARENCY_INDEX;

			if (snap)
			{
				m_LetterBoxBorderRenderer.sharedMaterial.color = color;
			}
			else
			{
				m_LetterBoxBorderTweener =
					m_LetterBoxBorderRenderer.sharedMaterial.DOColor(color, LETTER_BOX_BORDER_TRANSITION_DURATION);
			}
		}
		else
		{
			color.a = ZERO_TRANSPARENCY_INDEX;

			if (snap)
			{
				m_LetterBoxBorderRenderer.sharedMaterial.color = color;
			}
			else
			{
				m_LetterBoxBorderTweener =
					m_LetterBoxBorderRenderer.sharedMaterial.DOColor(color, LETTER_BOX_BORDER_TRANSITION_DURATION);
			}
		}
	}

	private void OnPlaybackStarted(VideoResource videoResource)
	{
		m_HasPlaybackStarted = true;
		TryPlayIntroVideoVoiceover();
	}

	private void OnVideoPreparationCompleted(VideoResource videoResource)
	{
		m_HasPreparationCompleted = true;
		TryPlayIntroVideoVoiceover();       
	}

	/// <summary>
	/// Both event handlers call this, so it works in either order and does nothing until the second
	/// one arrives. The second check avoids restarting the voiceover when that same key is already
	/// playing.
	/// </summary>
	private void TryPlayIntroVideoVoiceover()
	{
		if (!m_HasPlaybackStarted
			|| !m_HasPreparationCompleted)
		{
			return;
		}

		if (!VOController.IsPlaying || VOController.CurrentVoiceOver != "BDH_INTRO")
		{
			VOController.PlayVoiceOver("BDH_INTRO");
		}
	}

	/// <summary>
	/// Kill helpers null their field so later calls see that nothing is running and skip the Kill.
	/// </summary>
	private void KillTransitionSequence()
	{
		if (m_TransitionSequence != null)
		{
			m_TransitionSequence.Kill();
			m_TransitionSequence = null;
		}
	}

	private void KillLetterBoxBordersTweener()
	{
		if (m_LetterBoxBorderTweener != null)
		{
			m_LetterBoxBorderTweener.Kill();
			m_LetterBoxBorderTweener = null;
		}
	}

	/// <summary>
	/// Local position and scale are copied, so the video lands on the anchor only when both share
	/// the same parent space. With snap the values jump; otherwise move and scale run in parallel
	/// over duration.
	/// </summary>
	private void TransitionToAnchor(Transform anchor, float duration = LETTER_BOX_BORDER_TRANSITION_DURATION,
		bool snap = false)
	{
		KillTransitionSequence();

		if (snap)
		{
			m_VideoTransform.localPosition = anchor.localPosition;
			m_VideoTransform.localScale = anchor.localScale;
		}
		else
		{
			m_TransitionSequence = DOTween.Sequence();
			m_TransitionSequence.Append(m_VideoTransform.DOLocalMove(anchor.localPosition, duration));
			m_TransitionSequence.Join(m_VideoTransform.DOScale(anchor.localScale, duration));
		}
	}

}
