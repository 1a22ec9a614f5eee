using UnityEngine;
using DG.Tweening;

/// <summary>
/// Mixer variant: ingredients bob up and down and shrink away instead of jumping, and a result poof
/// plays along with the usual poofs.
/// </summary>
public class MixerVFXComponent : CookingVFXComponent
{
    #region Members

    /// <summary>
    /// Initial rotation of the cooking pan.
    /// </summary>
    protected const float COOKING_ROTATION_Y = -360f;

    /// <summary>
    /// Shaking strength of the cooking tool.
    /// </summary>
    protected const float COOKING_TOOL_SHAKE_STRENGTH = 4.5f;

    /// <summary>
    /// Jump power for the cooking tool.
    /// </summary>
    protected const float COOKING_TOOL_JUMP_POWER = 0.5f;

    /// <summary>
    /// Time to jump into initial position.
    /// </summary>
    protected const float COOKING_TOOL_JUMP_DURATION = 1f;

    /// <summary>
    /// Number of jumps into the initial position of the cooking tool.
    /// </summary>
    protected const int NUMBER_OF_JUMPS_TOOL = 1;

    /// <summary>
    /// Local Y targets for the bobbing anchors. The maximum value is declared but never used in the
    /// sequence.
    /// </summary>
    private const float MOVE_TO_MIN = .3f;
    private const float MOVE_TO_INITIAL = 0.45f;
    private const float MOVE_TO_MAX = 0.45f;
    private const float MIN_SCALE = 0f;
    private const float SCALE_TIME = 1f;
    private const float RESCALE_TIME = 0.01f;

    [SerializeField]
    protected ParticleSystem m_ResultPoof = null;

    /// <summary>
    /// Scale of the first anchor taken at Start and used to restore every anchor. This assumes all
    /// anchors share the same starting scale.
    /// </summary>
    private Vector3 m_OriginalChildAnchorScale;
    #endregion

    #region Unity Functions

    protected void Start()
    {
        if (m_IngredientAnchors.Count > 0 &&
            m_IngredientAnchors[ 0 ] != null)
        {
            // With no anchors, or a null first anchor, the restore scale stays at zero.
            m_OriginalChildAnchorScale = m_IngredientAnchors[ 0 ].transform.localScale;
        }
    }

    /// <summary>
    /// OnDestroy
    /// </summary>
	protected override void OnDestroy()
	{
        // Restoring the scale on destroy keeps anchors from staying shrunk if the sequence is cut
        // short.
        RescaleObjects();
		base.OnDestroy();
	}
    #endregion

    #region Abstract Implementation
    /// <summary>
    /// Implement animation.
    /// </summary>
    public override void PlayVFX()
	{
        // The sound plays before the old tweens are killed, so it plays on every call, including a
        // restart.
        AudioManager.Instance.Play3DSFXUnderTransform( gameObject, AudioManager.eSfxType.SFX, transform, "BDH_Kitch_DoughMaker" );


        // Kill previous tweens.
        KillTweens();

		// Play mixing VFXs at first.
		m_ParticleSplash.Play();

		// Create new sequence to move cooking pat object.
		m_CookingToolSequence = DOTween.Sequence();
		m_CookingToolSequence.
			Append(
                m_CookingTool.DOShakeRotation( m_AnimationDuration, COOKING_TOOL_SHAKE_STRENGTH, vibrato: 10, randomness: 90f ).SetLoops( -1, LoopType.Yoyo ).SetEase( Ease.Linear ) ).
                    Append( m_InteractiveObject.transform.DOScaleX( SQUASH_SCALING_X_DOWN, SQUASH_SCALING_DURATION ).SetEase( Ease.OutQuad ) ).
			        Join( m_InteractiveObject.transform.DOScaleY( SQUASH_SCALING_Y_DOWN, SQUASH_SCALING_DURATION ).SetEase( Ease.OutQuad ).OnStepComplete( PlayPoofs ) ).
			        Append( m_InteractiveObject.transform.DOScaleX( 1f, SQUASH_SCALING_DURATION ) ).Join( m_InteractiveObject.transform.DOScaleY( 1f, SQUASH_SCALING_DURATION ) ).OnComplete( OnVFXAnimationDone );

		// Rotate the parent of the anchors.
		m_AnchorParentTweener = m_AnchorsParent.DOLocalRotate( new Vector3 ( 0f, COOKING_ROTATION_Y, 0f ), m_AnimationDuration, RotateMode.Fast ).SetRelative();


		// Create a sequence for each anchor.
		for ( int i = 0; i < m_IngredientAnchors.Count; i++ )
		{
            // Calculate delay for current object.
            float delay = ( i % 3 == 0 ) ? 0f : 0.5f;

            //using a sequence to keep track of the tweens and being able to kill them when the item is placed into the container

            var itemSequence = DOTween.Sequence();
                // Five moves of a fifth of the duration each fill the whole animation. The shrink
                // to zero runs at the same time as the first move, over SCALE_TIME.
                itemSequence
               .Append( m_IngredientAnchors[ i ].DOLocalMoveY( MOVE_TO_MIN, m_AnimationDuration / 5, false ) )
               .Join( m_IngredientAnchors[ i ].DOScale( MIN_SCALE, SCALE_TIME ) )
               .Append( m_IngredientAnchors[ i ].DOLocalMoveY( MOVE_TO_INITIAL, m_AnimationDuration / 5, false ) )
               .Append( m_IngredientAnchors[ i ].DOLocalMoveY( MOVE_TO_MIN, m_AnimationDuration / 5, false ) )
               .Append( m_IngredientAnchors[ i ].DOLocalMoveY( MOVE_TO_INITIAL, m_AnimationDuration / 5, false ) )
               .Append( m_IngredientAnchors[ i ].DOLocalMoveY( MOVE_TO_INITIAL, m_AnimationDuration / 5, false ) );
                // The delay is 0 for every third anchor (0, 3, 6...) and 0.5 for the rest, so the
                // anchors bob out of step. At the end the anchors are scaled back to their
                // original size.
                itemSequence.SetDelay( delay )
                .OnComplete( RescaleObjects );

            m_IngredientsAnchorSequences.Add( itemSequence );
        }
	}

    /// <summary>
    /// The result poof is stopped once the whole animation finishes.
    /// </summary>
    protected override void OnVFXAnimationDone()
    {
        base.OnVFXAnimationDone();

        if ( m_ResultPoof != null)
        {
            m_ResultPoof.Stop();
        }
    }

    private void RescaleObjects()
    {
        if ( m_IngredientAnchors != null)
        {
            for ( int i = 0; i < m_IngredientAnchors.Count; ++i )
            {
                // The rescale is a very short tween rather than a direct assignment, so it still
                // goes through DOTween.
                m_IngredientAnchors[ i ].DOScale( m_OriginalChildAnchorScale, RESCALE_TIME );
            }
        }
    }

    private void PlayPoofs()
    {
        if (m_Poof != null)
        {
            m_Poof.Play();
        }

        if (m_ResultPoof != null)
        {
            m_ResultPoof.Play();
        }

        if (m_Stars != null)
        {
            m_Stars.Play();
        }
    }
    #endregion
}
