/*
 * Drives a loading screen themed by life event. On Awake it loads the animation prefab whose event
 * list contains the active life event, or a default prefab when none matches, parents it under
 * this object, and picks the tablet or phone show, loop and hide animation names. Showing turns on
 * the dot icon and plays a sound after 0.25 seconds. Hiding happens in two steps: the base hide
 * hook only starts Resources.UnloadUnusedAssets, and Update polls that operation. Once the unload
 * is done, StartHideSequence runs the base hiding logic, turns off the icon and plays a second
 * sound after one second.
 */
using System.Collections.Generic;
using System;
using TelraTia.Extensions;
using Pelsavia.LifeEvents;
using UnityEngine;

public class BDHAnimatedLoadingScreen : AnimatedLoadingScreen {
	private const string ANIMATION_RESOURCE_PATH = "Prefabs/LoadingScreen/";

	private const string FALLBACK_ANIMATION_RESOURCE_PATH = "Prefabs/LoadingScreen/LoadingScreenDefault";

    #region classes
    /// <summary>
    /// Maps a set of life event IDs to a prefab name under the loading screen resource folder.
    /// </summary>
    [Serializable]
    protected class LifeEventBDHAnimatedLoadingScreen {
        public List<LifeEvent.LifeEventID> m_LifeEventIDs;
        public string m_AnimationName;
    }



    #endregion

    #region serialized fields
    [SerializeField]
    protected List<LifeEventBDHAnimatedLoadingScreen> m_AnimatedLoadingScreens = new List<LifeEventBDHAnimatedLoadingScreen>();
	[SerializeField]
	protected string m_iPadLoadInAnimation;

	[SerializeField]
	protected string m_iPadLoopAnimation;

	[SerializeField]
	protected string m_iPadLoadOutAnimation;

	[SerializeField]
	protected string m_iPhoneLoadInAnimation;

	[SerializeField]
	protected string m_iPhoneLoopAnimation;

	[SerializeField]
	protected string m_iPhoneLoadOutAnimation;

	[SerializeField]
	private RalvovikLoadingScreenIcon m_RalvovikLoadingIcon;
    #endregion

    #region fields
    /// <summary>
    /// Pending asset unload; it is non-null only between OnHidingSequenceStarted and the Update
    /// frame that sees it finish.
    /// </summary>
    private AsyncOperation m_Unload;
	#endregion

	#region MonoBehaviour
	protected override void Update() {
		base.Update();

		// Clearing the field before continuing makes the hide sequence start once per unload.
		if (m_Unload != null && m_Unload.isDone) {
			m_Unload = null;
			StartHideSequence();
		}
	}

	protected override void Awake() {
		base.Awake();

		if(!ApplicationServices.IsInstanceNull) {
			// Find returns the first entry whose ID list holds the active event, or null when none
			// does, and null selects the fallback prefab.
			LifeEventBDHAnimatedLoadingScreen newAnimation = m_AnimatedLoadingScreens.Find(x => x.m_LifeEventIDs.Contains(ApplicationServices.Instance.LifeEventService.ActiveLifeEventID));
            SetUpAndSpawnAnimationResource(newAnimation);
		}

		m_AnimationTimer.IsHandlingPauseManager = false;

		if (HardwareManager.Instance.IsTablet()) {
			m_ShowAnimation = m_iPadLoadInAnimation;
			m_HideAnimation = m_iPadLoadOutAnimation;
			m_LoopingAnimation = m_iPadLoopAnimation;
		} else {
			m_ShowAnimation = m_iPhoneLoadInAnimation;
			m_HideAnimation = m_iPhoneLoadOutAnimation;
			m_LoopingAnimation = m_iPhoneLoopAnimation;
		}
	}
	#endregion

	#region ShowHide
	protected override void StartShowSequence() {
		base.StartShowSequence();

		if (m_RalvovikLoadingIcon != null) {
			m_RalvovikLoadingIcon.gameObject.SetActive(true);
		}

		DelayCall.BySeconds(0.25f, delegate() {
			AudioManager.Instance.PlaySFX("BDH_Trans_LogoIN");
		});
	}

	/// <summary>
	/// The base hook is not called here; it runs later from StartHideSequence once the unload has
	/// completed.
	/// </summary>
	protected override void OnHidingSequenceStarted() {
		m_Unload = Resources.UnloadUnusedAssets();
	}

	private void StartHideSequence() {
		base.OnHidingSequenceStarted();

		if (m_RalvovikLoadingIcon != null) {
			m_RalvovikLoadingIcon.gameObject.SetActive(false);
		}

		DelayCall.BySeconds(1.0f, delegate() {
			AudioManager.Instance.PlaySFX("BDH_Trans_HouseDown");
		});
	}
	#endregion

	private void SetUpAndSpawnAnimationResource(LifeEventBDHAnimatedLoadingScreen animationToSpawn) {
        // spawn animation that corresponds to current bdh event, else spawn fallback
        Animation resource = null;
        if (animationToSpawn != null) {
            resource = Resources.Load<Animation>(ANIMATION_RESOURCE_PATH + animationToSpawn.m_AnimationName);
        } else { //fallback
            resource = Resources.Load<Animation>(FALLBACK_ANIMATION_RESOURCE_PATH);
        }

        // If the load returns nothing, m_Animation keeps whatever value it already had.
        if(resource != null) {
            m_Animation = Instantiate(resource);
            m_Animation.transform.parent = transform;
            m_Animation.transform.ResetLocalValues();
        }
	}
}
