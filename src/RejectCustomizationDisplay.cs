/*
 * Shows and hides a rejection marker that follows a character's anchor, scaling an animation
 * container in and out with DOTween. Initialize binds it to an anchor and a character and
 * subscribes to that character's drag-begin, so starting a drag hides the marker. CleanUp, which
 * also runs on destroy, removes that subscription and stops any tween. SetActive acts only on a
 * real state change: it toggles the anchor follower and runs Show or Hide. Offset mode pushes the
 * sprite forward on z and onto the selected layer, and Hide restores the defaults captured in
 * Awake.
 */
using UnityEngine;
using DG.Tweening;

public class RejectCustomizationDisplay : MonoBehaviour
{
	public enum eRejectionMode
	{
		NORMAL,
		OFFSET
	}

	private const float ANIMATION_DURATION = 0.25f;
	private static readonly Vector3 SHOW_SCALE = Vector3.one;
	private static readonly Vector3 HIDE_SCALE = Vector3.zero;
	private const float REJECTION_DISPLAY_OFFSET = 2.0f;

	[Header("Reject Customization Display - Component")]
	[SerializeField] private TransformAnchorOffsetter m_TransformAnchorOffsetter;
	[SerializeField] private Transform m_AnimationContainer;
	[SerializeField] private Transform m_RejectionSpriteGameObject;

	[Header("Reject Customization Dispaly - Parameters")]
	[SerializeField] private bool m_DisableOnStart = true;

	private bool m_IsActive;
	private CharacterComponent m_AssociatedCharacterComponent;
	private Tweener m_AnimationTweener;
	private int m_RejectGameObjectDefaultLayer;
	private Vector3 m_RejectGameObjectDefaultPosition;
	private eRejectionMode m_CurrentRejectionMode;
	
	#region Mono
	private void Awake()
	{
		// The default layer and local position are captured here so ResetFromOffsetMode can
		// restore them later.
		if(m_RejectionSpriteGameObject != null)
		{
			m_RejectGameObjectDefaultLayer = m_RejectionSpriteGameObject.gameObject.layer;
			m_RejectGameObjectDefaultPosition = m_RejectionSpriteGameObject.localPosition;
		}

		if(m_DisableOnStart)
		{
			// m_IsActive is first set to the opposite of the wanted state, so SetActive's change
			// check passes and the snapped hide actually runs.
			m_IsActive = true;
			SetActive(false, snap: true);
		}
		else
		{
			// The same inversion makes the snapped show run.
			m_IsActive = false;
			SetActive(true, snap: true);
		}
	}

	private void OnDestroy()
	{
		CleanUp();
	}
	#endregion

	#region Public Methods
	public void Initialize(Transform anchorTransform, CharacterComponent associatedCharacterComponent)
	{
		m_TransformAnchorOffsetter.AssignAnchorTransform(anchorTransform);
		m_AssociatedCharacterComponent = associatedCharacterComponent;
		associatedCharacterComponent.InteractiveObject.AddOnObjectDragBeginAction(OnCharacterObjectDragBegin);
	}

	public void CleanUp()
	{
		if(m_AssociatedCharacterComponent != null && m_AssociatedCharacterComponent.InteractiveObject != null)
		{
			m_AssociatedCharacterComponent.InteractiveObject.RemoveOnObjectDragBeginAction(OnCharacterObjectDragBegin);
			m_AssociatedCharacterComponent = null;
		}
		KillAnimationTweener();
	}

	public void SetActive(bool isActive, bool snap = false, eRejectionMode rejectionMode = eRejectionMode.NORMAL)
	{
		// Calls that repeat the current state are ignored, including their rejectionMode. Calling
		// SetActive(true, mode: OFFSET) while already active applies no offset; SetHighlightMode
		// does that.
		if(m_IsActive != isActive)
		{
			m_IsActive = isActive;
			m_TransformAnchorOffsetter.SetActive(m_IsActive);
			
			if(m_IsActive)
			{	
				Show(snap);

				if(rejectionMode == eRejectionMode.OFFSET)
				{
					ApplyOffsetMode();
				}
			}
			else
			{
				Hide(snap);
			}
		}
	}

	public void ResetFromOffsetMode()
	{
		if(m_RejectionSpriteGameObject != null)
		{
			m_RejectionSpriteGameObject.gameObject.layer = m_RejectGameObjectDefaultLayer;
			m_RejectionSpriteGameObject.transform.localPosition = m_RejectGameObjectDefaultPosition;
			m_CurrentRejectionMode = eRejectionMode.NORMAL;
		}
	}

	public void SetHighlightMode(bool isHighlight)
	{
		if(isHighlight)
		{
			ApplyOffsetMode();
		}
		else
		{
			ResetFromOffsetMode();
		}
	}

	private void ApplyOffsetMode()
	{
		// The offset adds to the current z, not the default. For example, z 0 becomes 2, and a
		// second call without a reset gives 4.
		m_RejectionSpriteGameObject.transform.localPosition = new Vector3(
			m_RejectionSpriteGameObject.transform.localPosition.x,
			m_RejectionSpriteGameObject.transform.localPosition.y,
			m_RejectionSpriteGameObject.transform.localPosition.z + REJECTION_DISPLAY_OFFSET);

		m_RejectionSpriteGameObject.gameObject.layer = GameConstants.LayerInfo.Layers.SELECTED_LAYER;
		m_CurrentRejectionMode = eRejectionMode.OFFSET;
	}
	#endregion

	#region Private Method
	private void KillAnimationTweener()
	{
		if(m_AnimationTweener != null)
		{
			// Kill(false) stops the tween without completing it, so a pending hide's OnComplete
			// never fires.
			m_AnimationTweener.Kill(false);
			m_AnimationTweener = null;
		}
	}

	private void Show(bool snap)
	{
		// Killing first stops an unfinished hide tween from deactivating the container after this
		// show.
		KillAnimationTweener();

		//Should always show animation container so that child animations can always be animated
		m_AnimationContainer.gameObject.SetActive(true);

		if(!snap)
		{
			m_AnimationTweener = m_AnimationContainer.DOScale(SHOW_SCALE, ANIMATION_DURATION);
		}
		else
		{
			m_AnimationContainer.localScale = SHOW_SCALE;
		}
	}

	private void Hide(bool snap)
	{
		KillAnimationTweener();

		if(!snap)
		{
			// When animated, the container stays active until it reaches zero scale;
			// OnRejectDisplayHidden then deactivates it.
			m_AnimationTweener = m_AnimationContainer.DOScale(HIDE_SCALE, ANIMATION_DURATION).OnComplete(OnRejectDisplayHidden);
		}
		else
		{
			m_AnimationContainer.gameObject.SetActive(false);
			m_AnimationContainer.localScale = HIDE_SCALE;
		}

		// The offset is undone at once, even while the shrink animation is still running.
		if(m_CurrentRejectionMode == eRejectionMode.OFFSET)
		{
			ResetFromOffsetMode();
		}
	}

	protected void OnRejectDisplayHidden()
	{
		m_AnimationContainer.gameObject.SetActive(false);
	}

	private void OnCharacterObjectDragBegin(InteractiveObject interactiveObject)
	{
		// Starting a drag on the character hides the marker with the animation, not a snap.
		if(m_IsActive)
		{
			SetActive(isActive: false);
		}
	}
	#endregion
}
