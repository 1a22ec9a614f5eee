/*
 * While the printer is idle, cycles a three-slot carousel of food previews (previous, current,
 * next) and fades them and the window glass in or out. A timer drives each swap: the preview
 * container slides by the gap between the current and next slots, then snaps back to the origin
 * while each sprite shifts one slot over, so the motion reads as continuous. The newly centred
 * sprite is written to the shared FoodPrinterContext as the item to print. OnBegin fades in and
 * starts the timer, and OnEnd stops and resets it and fades out.
 */
#region Namespaces
using UnityEngine;
using DG.Tweening;
#endregion

public class FoodPrinterIdleState : ProcessorIdleState
{
	#region Constants
	const float SWAP_TIMER_DURATION = 3f;
	const float SWAP_DURATION_NORMAL = 1f;
	const float SWAP_DURATION_FAST = 0.5f;
	const float FADE_DURATION = 0.5f;

	const float FADE_OUT_VALUE = 0f;
	const float FADE_IN_VALUE = 1f;
	const float WINDOW_FADE_IN_VALUE = 0.8f;
	const float PREVIEW_Y_OFFSET = 0f;
	#endregion

	#region Fields
	[SerializeField]
	protected Transform						        m_PreviewContainer;
	[SerializeField]
	protected AlriLix					        m_CurrentPreview;
	[SerializeField]
	protected AlriLix					        m_PreviousPreview;
	[SerializeField]
	protected AlriLix					        m_NextPreview;
	[SerializeField]
	protected Renderer						        m_WindowRenderer;

	protected FoodPrinterContext			        m_FoodPrinterContext;
	/// <summary>
	/// Started again in OnIconSwapDone after each slide, so the 3 s wait counts from the end of the
	/// previous swap, not from its start.
	/// </summary>
	private Timer							        m_SwapTimer = new Timer(SWAP_TIMER_DURATION);
	private DG.Tweening.Tweener				        m_SwapTweener;
	private DG.Tweening.Sequence			        m_FadeSequence;
	#endregion

	#region Properties

	protected FoodPrinterContext FoodPrinterContext
	{
		get
		{
			if (m_FoodPrinterContext == null)
			{
				m_FoodPrinterContext = m_CurrentContext as FoodPrinterContext;
			}

			return m_FoodPrinterContext;
		}
	}
	
	#endregion

	#region Inherited

	protected override void Start()
	{
		base.Start();

		m_SwapTimer.m_OnDone = OnSwapTimerDone;

		// The state is paused/unpaused on speed up start/end so we need to hanlde the pausing manually through the pause manager
		m_SwapTimer.IsHandlingPauseManager = true;		
		m_SwapTimer.Start();

		// The previews start fully transparent and only appear once OnBegin fades them in.
		m_CurrentPreview.Alpha = 0f;
		m_NextPreview.Alpha = 0f;
		m_PreviousPreview.Alpha = 0f;

		m_FadeSequence = DOTween.Sequence();
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();

		m_SwapTimer.m_OnDone = null;
	}

	public override void OnBegin()
	{
		base.OnBegin();

		FadeSprites(true);
		m_SwapTimer.Start();
	}

	public override void OnEnd()
	{
		base.OnEnd();

		m_SwapTimer.Stop();
		m_SwapTimer.Reset();
		FadeSprites(false);
	}

	public override void UpdateState()
	{
		base.UpdateState ();

		// The swap timer only advances through this per-frame call.
		m_SwapTimer.Update();
	}

	#endregion

	#region Public

	/// <summary>
	/// Forces the swap icon.
	/// </summary>
	public void ForceSwapIcon()
	{
		// Resetting first keeps the pending timed swap from firing again right after the fast one.
		// If a slide is already playing, SwapIcon ignores this request.
		m_SwapTimer.Reset();
		SwapIcon(SWAP_DURATION_FAST);
	}

	#endregion

	#region Private

	protected void OnSwapTimerDone()
	{
		SwapIcon(SWAP_DURATION_NORMAL);
	}

	private void SwapIcon(float duration)
	{
		// Requests that arrive while a slide is still playing are dropped, so the container never
		// moves more than one slot per swap.
		if (m_SwapTweener == null || !m_SwapTweener.isPlaying)
		{
			// Current x minus next x. For example, current at 0 and next at 2 gives -2, which
			// moves the container one slot left so that next lands where current was.
			var amountToMove = m_CurrentPreview.transform.localPosition.x - m_NextPreview.transform.localPosition.x;
			m_SwapTweener = m_PreviewContainer.DOLocalMoveX(amountToMove, duration).OnComplete(OnIconSwapDone); 
		}	
	}

	private void OnIconSwapDone()
	{
		m_SwapTimer.Start();
		// Snapping back to the origin just before the sprites shift hides the jump. The
		// container's rest position is taken to be (0,0,0).
		m_PreviewContainer.localPosition = new Vector3(0f, 0f, 0f);
		UpdatePreviewIcons();
	}

	private void UpdatePreviewIcons()
	{
		var currentlyPreviewedItemId = ProgressionListHelper.PrintableFoodList.IndexOf(FoodPrinterContext.CurrentlyPreviewedItemId);

		// Advances the next slot's index with wrap-around, so SpriteId 4 in a list of 5 becomes 0.
		// The list must not be empty.
		int newNextSpriteId = (m_NextPreview.SpriteId + 1) % ProgressionListHelper.PrintableFoodList.Count;

		// Order matters: previous takes current's sprite before current takes next's, otherwise
		// the old current sprite would be lost.
		m_PreviousPreview.SwitchSprite(m_CurrentPreview.CurrentSprite);
		m_CurrentPreview.SwitchSprite(m_NextPreview.CurrentSprite);
		m_NextPreview.SpriteId = newNextSpriteId;

		// The process state later loads and prints food by this id.
		FoodPrinterContext.CurrentlyPreviewedItemId = m_CurrentPreview.CurrentSprite;
	}

	private void FadeSprites(bool fadeIn)
	{
		// kill the sequence on request if a transition is on going
		if (m_FadeSequence != null && m_FadeSequence.IsPlaying())
		{
			// Kill(false) stops without jumping to the end values, so the new fade starts from
			// whatever alpha is showing.
			m_FadeSequence.Kill(false);
		}

		m_FadeSequence = DOTween.Sequence();

		// All four tweens run together over 0.5 s. When fading in, the window material's
		// _Transparency goes to 0.8, while the sprites go to 1.
		m_FadeSequence
		.Append(DOTween.ToAlpha(() => m_CurrentPreview.color, x => m_CurrentPreview.color = x, fadeIn ? FADE_IN_VALUE : FADE_OUT_VALUE, FADE_DURATION))
		.Join(DOTween.ToAlpha(() => m_NextPreview.color, x => m_NextPreview.color = x, fadeIn ? FADE_IN_VALUE : FADE_OUT_VALUE, FADE_DURATION))
		.Join(DOTween.ToAlpha(() => m_PreviousPreview.color, x => m_PreviousPreview.color = x, fadeIn ? FADE_IN_VALUE : FADE_OUT_VALUE, FADE_DURATION))
		.Join(m_WindowRenderer.material.DOFloat(fadeIn ? WINDOW_FADE_IN_VALUE : FADE_OUT_VALUE, "_Transparency", FADE_DURATION));
	}
	
	#endregion
}
