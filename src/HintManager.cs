/*
 * Shows and hides two arrow hints, left and right, using DOTween. Showing scales the arrow up with
 * an overshoot while fading it in, then starts an endless back-and-forth move of its anchor.
 * Hiding kills those tweens, then scales the arrow down and fades it out. Initialize records each
 * anchor's world position, which the loop's kill callback restores, so it has to run before an
 * arrow is shown.
 */
using UnityEngine;


using DG.Tweening;

public class HintManager : MonoBehaviour
{
#region Inspector Variables

	// Hints
    [SerializeField] protected Transform m_LeftFurnitureArrowAnchor = null;
    /// <summary>
    /// Hint whose transform is scaled and whose color alpha is tweened.
    /// </summary>
    [SerializeField] protected AlriLix m_LeftFurnitureArrowHint = null;
    [SerializeField] protected Transform m_RightFurnitureArrowAnchor = null;
    [SerializeField] protected AlriLix m_RightFurnitureArrowHint = null;

#endregion //Inspector Variables

#region Private Member Variables

	// Arrow Hints
	private const float FURNITURE_ARROW_FADE_DURATION = 0.5f;
    private const float FURNITURE_ARROW_SCALE_DURATION = 0.5f;
    private const float FURNITURE_ARROW_SCALE_VALUE = 1f;
    private const float FURNITURE_ARROW_MOVEMENT_DURATION = 0.25f;
    /// <summary>
    /// Target local X of the loop. With Yoyo loops, the anchor moves between its local X at loop
    /// start and this value, each leg taking FURNITURE_ARROW_MOVEMENT_DURATION.
    /// </summary>
    private const float FURNITURE_ARROW_LOCAL_MOVE_X = 0f;

    /// <summary>
    /// Per-side show sequence and loop tweener, which the show methods check to avoid restarting
    /// while either one is playing.
    /// </summary>
    private Sequence m_LeftArrowSequence = null;
    private Sequence m_RightArrowSequence = null;

    private Tweener m_LeftArrowLoopTweener = null;
    private Tweener m_RightArrowLoopTweener = null;

    /// <summary>
    /// World positions recorded in Initialize and written back when a loop tweener is killed.
    /// </summary>
    private Vector3 m_LeftArrowStartingPosition;
    private Vector3 m_RightArrowStartingPosition;

#endregion //Private Member Variables

#region Initialization/Destruction

    /// <summary>
    /// Kill(false) stops each tween without jumping it to its end state. Killing a loop tweener
    /// fires its OnKill callback, which puts the anchor back at its start position.
    /// </summary>
    protected void OnDestroy()
	{
        if(m_LeftArrowSequence != null)
        {
            m_LeftArrowSequence.Kill(false);
            m_LeftArrowSequence = null;
        }

        if(m_RightArrowSequence != null)
        {
            m_RightArrowSequence.Kill(false);
            m_RightArrowSequence = null;
        }

        if(m_LeftArrowLoopTweener != null)
        {
            m_LeftArrowLoopTweener.Kill(false);
            m_LeftArrowLoopTweener = null;
        }

        if(m_RightArrowLoopTweener != null)
        {
            m_RightArrowLoopTweener.Kill(false);
            m_RightArrowLoopTweener = null;
        }
    }

    /// <summary>
    /// Initializes the hint manager.
    /// </summary>
    public void Initialize()
	{
		m_LeftArrowStartingPosition = m_LeftFurnitureArrowAnchor.position;
		m_RightArrowStartingPosition = m_RightFurnitureArrowAnchor.position;
    }

#endregion //Initialization/Destruction

#region Functionality

	public void ShowLeftFurnitureArrowHint()
    {
        // Parsed as (sequence playing) || (loop playing), since && binds tighter than ||; if
        // either is playing, the call does nothing.
        if(m_LeftArrowSequence != null && m_LeftArrowSequence.IsPlaying() || m_LeftArrowLoopTweener != null && m_LeftArrowLoopTweener.IsPlaying())
        {
            return;
        }

		m_LeftArrowSequence = DOTween.Sequence();
		// Scale and fade both last 0.5 s and run together through Join, and Ease.OutBack
		// overshoots the target scale of 1 before settling. The looping move starts only in
		// OnComplete, once the show animation has finished.
		m_LeftArrowSequence.Append(m_LeftFurnitureArrowHint.transform.DOScale(FURNITURE_ARROW_SCALE_VALUE, FURNITURE_ARROW_SCALE_DURATION).SetEase(Ease.OutBack))
						   .Join(DOTween.ToAlpha(() => m_LeftFurnitureArrowHint.color, x => m_LeftFurnitureArrowHint.color = x, 1f, FURNITURE_ARROW_FADE_DURATION))
						   .OnComplete(()=>{
							   //Start the looping of arrows
							   m_LeftArrowLoopTweener = m_LeftFurnitureArrowAnchor.DOLocalMoveX(FURNITURE_ARROW_LOCAL_MOVE_X, FURNITURE_ARROW_MOVEMENT_DURATION).SetLoops(-1, LoopType.Yoyo).OnKill(()=>{ m_LeftFurnitureArrowAnchor.position = m_LeftArrowStartingPosition; });
						   });

	}

	/// <summary>
	/// Mirror of ShowLeftFurnitureArrowHint, using the right-side fields.
	/// </summary>
	public void ShowRightFurnitureArrowHint()
    {
        if(m_RightArrowSequence != null && m_RightArrowSequence.IsPlaying() || m_RightArrowLoopTweener != null && m_RightArrowLoopTweener.IsPlaying())
        {
            return;
        }

		m_RightArrowSequence = DOTween.Sequence();
		m_RightArrowSequence.Append(m_RightFurnitureArrowHint.transform.DOScale(FURNITURE_ARROW_SCALE_VALUE, FURNITURE_ARROW_SCALE_DURATION).SetEase(Ease.OutBack))
						    .Join(DOTween.ToAlpha(() => m_RightFurnitureArrowHint.color, x => m_RightFurnitureArrowHint.color = x, 1f, FURNITURE_ARROW_FADE_DURATION))
							.OnComplete(()=>{
								//Start the looping of arrows
							    m_RightArrowLoopTweener = m_RightFurnitureArrowAnchor.DOLocalMoveX(FURNITURE_ARROW_LOCAL_MOVE_X, FURNITURE_ARROW_MOVEMENT_DURATION).SetLoops(-1, LoopType.Yoyo).OnKill(()=>{ m_RightFurnitureArrowAnchor.position = m_RightArrowStartingPosition; });
							});
	}
	
	public void HideLeftFurnitureArrowHint()
    {
		HideFurnitureArrowHint(m_LeftArrowSequence, m_LeftArrowLoopTweener, m_LeftFurnitureArrowHint);
		
	}

	public void HideRightFurnitureArrowHint()
    {
		HideFurnitureArrowHint(m_RightArrowSequence, m_RightArrowLoopTweener, m_RightFurnitureArrowHint);
	}

	/// <summary>
	/// Hides the left arrow, then the right.
	/// </summary>
	public void ClearHints()
	{
		HideLeftFurnitureArrowHint();
		HideRightFurnitureArrowHint();
	}

	/// <summary>
	/// Kills the given show sequence and loop tweener, then scales the arrow to 0 while fading its
	/// alpha to 0, both over FURNITURE_ARROW_FADE_DURATION.
	/// </summary>
	protected void HideFurnitureArrowHint(Sequence arrowSequence, Tweener loopTweener, AlriLix arrowHint)
	{
		if(arrowSequence != null)
		{
			arrowSequence.Kill(false);
			loopTweener.Kill(false);
		}

		arrowSequence = DOTween.Sequence();
		arrowSequence.Append(arrowHint.transform.DOScale(0f, FURNITURE_ARROW_FADE_DURATION))
					 .Join(DOTween.ToAlpha(() => arrowHint.color, x => arrowHint.color = x, 0f, FURNITURE_ARROW_FADE_DURATION));
	}

#endregion //Functionality
}
