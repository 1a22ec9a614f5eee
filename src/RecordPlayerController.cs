/*
 * Runs a record player. Attaching a disc turns the needle in and, if there is no lid component or
 * the lid is open, starts the disc spin and the disc's looping track. Opening and closing the lid
 * start and stop playback. Detaching a disc turns the needle back, stops playback and, unless a
 * swap is in progress, plays the track's end sound on the removed disc.
 */
using System.Collections.Generic;

using DG.Tweening;
using UnityEngine;

public class RecordPlayerController : DiscRotater
{
	private const string                                         RECORD_SFX_KEY = "RadioKey";
	private const float                                          NEEDLE_Y_ROT = 15f;
	private const float                                          NEEDLE_ROT_DURATION = 1f;
	private const string                                         RECORD_END_KEY = "_END";
	
	/// <summary>
	/// Keys are the discs' formatted names; a value plus RECORD_END_KEY names the one-shot played
	/// on detach.
	/// </summary>
	protected static readonly Dictionary<string, string> MUSIC_TRACK_LIST = new Dictionary<string, string>
	{
		{"RecordGold", "BDH_Vinyl_1"},
		{"RecordLime", "BDH_Vinyl_2"},
		{"RecordPink", "BDH_Vinyl_3"},
		{"RecordPurple", "BDH_Vinyl_4"},
		{"RecordTeal", "BDH_Vinyl_5"},
	};

	[SerializeField] private RecordPlayerStackableComponent m_StackableComponent;
	[SerializeField] private TapRotateOpenComponent         m_TapRotateOpenComponent;
	[SerializeField] private Transform                      m_NeedleAnchor;
	[SerializeField] private ParticleVFXComponent           m_ParticleVFX;

	private string                                          m_CurrentDisc;
	/// <summary>
	/// Only one needle tween exists at a time; KillTweens runs before each new one.
	/// </summary>
	private DG.Tweening.Tweener                             m_NeedleTweener;

	////////
	// Unity's Methods
	////////

	private void Awake()
	{
		if (m_StackableComponent != null)
		{
			m_StackableComponent.m_OnAttached += OnAttached;
			m_StackableComponent.m_OnDetached += OnDetached;
		}

		if (m_TapRotateOpenComponent != null)
		{
			m_TapRotateOpenComponent.m_OnOpened += OnOpened;
			m_TapRotateOpenComponent.m_OnClosed += OnClosed;
		}
	}

    private void OnDestroy()
    {
        KillTweens();

        if (m_StackableComponent != null)
        {
            m_StackableComponent.m_OnAttached -= OnAttached;
            m_StackableComponent.m_OnDetached -= OnDetached;
        }

        if (m_TapRotateOpenComponent != null)
        {
            m_TapRotateOpenComponent.m_OnOpened -= OnOpened;
            m_TapRotateOpenComponent.m_OnClosed -= OnClosed;
        }
    }

    ////////

    private void OnAttached(Transform anchor, InteractiveObject interactiveObject)
	{
		m_HasDisc = true;

		m_CurrentDisc = interactiveObject.CachedFormattedName;
		// True when there is no lid component or the lid is already open; a closed lid defers
		// playback to OnOpened.
		if (m_TapRotateOpenComponent == null ||
			(m_TapRotateOpenComponent != null &&
			 m_TapRotateOpenComponent.OpenComponentState == BaseTapOpenComponent.eOpenComponentState.OPENED))
		{
			StartAnimation();
			PlayMusic(m_CurrentDisc);
		}

		KillTweens();
		// Swings the needle to 15 degrees around local Y over one second.
		m_NeedleTweener = m_NeedleAnchor.DOLocalRotate(new Vector3(0, NEEDLE_Y_ROT, 0), NEEDLE_ROT_DURATION);

		// The swap flag is cleared once the new disc is attached.
		m_StackableComponent.IsSwapping = false;
	}

	private void OnDetached(Transform anchor, InteractiveObject interactiveObject)
	{
		m_HasDisc = false;

		StopAnimation();
		StopMusic();

		KillTweens();
		m_NeedleTweener = m_NeedleAnchor.DOLocalRotate(new Vector3(0, 0, 0), NEEDLE_ROT_DURATION);

		// The end sound plays under the removed disc's own transform, and only for a recognized
		// disc that is not being swapped.
		if (!m_StackableComponent.IsSwapping && MUSIC_TRACK_LIST.ContainsKey(m_CurrentDisc))
		{
			ApplicationServices.Instance.AudioService.Play3DSFXUnderTransform(interactiveObject.gameObject,
																			  AudioManager.eSfxType.SFX,
																			  interactiveObject.transform,
																			  MUSIC_TRACK_LIST[m_CurrentDisc] + RECORD_END_KEY,
																			  AudioService.IN_GAME_3D_SFX_DATA);

		}

		// Clearing the name makes a later OnOpened play no music, since PlayMusic ignores empty
		// names.
		m_CurrentDisc = string.Empty;
	}

	private void OnOpened()
	{
		StartAnimation();
		PlayMusic(m_CurrentDisc);
	}

	private void OnClosed()
	{
		StopMusic();
		StopAnimation();
	}

	private void PlayMusic(string name)
	{
		// Names missing from MUSIC_TRACK_LIST start neither music nor particles.
		if(!string.IsNullOrEmpty(name) && MUSIC_TRACK_LIST.ContainsKey(name))
		{
			// Plays a start clip and then the track as a loop, with no end clip; RECORD_SFX_KEY is
			// what lets StopMusic find it.
			ApplicationServices.Instance.AudioService.Play3DLoopingSFXUnderTransform(gameObject,
																					 AudioManager.eSfxType.MUSIC,
																					 transform,
																					 "BDH_PO_Tap_3",
																					 MUSIC_TRACK_LIST[name],
																					 null,
																					 RECORD_SFX_KEY,
																					 AudioService.IN_GAME_3D_SFX_DATA);
			
			if(m_ParticleVFX != null)
			{
				m_ParticleVFX.PlayVFX();
			}
		}
	}

	private void StopMusic()
	{
		if(AudioManager.Instance != null)
		{
			AudioManager.Instance.StopLooping3DSFX(RECORD_SFX_KEY, gameObject);
		}

		if(m_ParticleVFX != null)
		{
			m_ParticleVFX.StopVFX();
		}

	}

    ////////

    private void KillTweens()
    {
        if (m_NeedleTweener != null)
        {
            // Kill(false) stops the tween without jumping it to its end value, so the needle stays
            // where it was.
            m_NeedleTweener.Kill(false);
            m_NeedleTweener = null;
        }
    }
}
