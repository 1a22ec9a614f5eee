using UnityEngine;
using DG.Tweening;

/// <summary>
/// Sauce pan variant: ingredients bob between 0.25 and MOVE_TO_MAX, then settle at MOVE_TO_INITIAL.
/// </summary>
public class SaucePanVFXComponent : CookingVFXComponent
{
	/// <summary>
	/// Initial rotation of the cooking pan.
	/// </summary>
	protected const float COOKING_ROTATION_Y = -720f;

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

    // Ingredient itens vertical move constants.
    private const float MOVE_TO_MIN = 0.25f;
    private const float MOVE_TO_INITIAL = 0.45f;
    private const float MOVE_TO_MAX = 0.55f;

	#region Abstract Implementation
	/// <summary>
	/// Implement animation.
	/// </summary>
	public override void PlayVFX()
	{
		// Kill previous tweens.
		KillTweens();

		// Play mixing VFXs at first.
		PlaySteam();
		m_ParticleSplash.Play();

		// Create new sequence to move cooking pat object.
		m_CookingToolSequence = DOTween.Sequence();
		m_CookingToolSequence.
			Append(m_CookingTool.DOShakeRotation(m_AnimationDuration, COOKING_TOOL_SHAKE_STRENGTH, 10, 90f).
			SetLoops(-1, LoopType.Yoyo).SetEase(Ease.Linear)).
			Join(m_CookingTool.DOLocalJump(m_CookingTool.localPosition, COOKING_TOOL_JUMP_POWER, NUMBER_OF_JUMPS_TOOL,
			COOKING_TOOL_JUMP_DURATION, false).SetEase(Ease.Flash).SetDelay(m_AnimationDuration - COOKING_TOOL_JUMP_DURATION)).
			Append(m_InteractiveObject.transform.DOScaleX(SQUASH_SCALING_X_DOWN, 0.25f).SetEase(Ease.OutQuad)).
			Join(m_InteractiveObject.transform.DOScaleY(SQUASH_SCALING_Y_DOWN, 0.25f).SetEase(Ease.OutQuad).
			OnStepComplete(PlayFinalPoof)).
			Append(m_InteractiveObject.transform.DOScaleX(1f, 0.25f)).
			Join(m_InteractiveObject.transform.DOScaleY(1f, 0.25f)).OnComplete(OnVFXAnimationDone);


		// Rotate the parent of the anchors.
		m_AnchorParentTweener = m_AnchorsParent.DOLocalRotate(new Vector3(0f, COOKING_ROTATION_Y, 0f), m_AnimationDuration, RotateMode.Fast).SetRelative();

		// As in the other cooking effects, anchors 0, 3, 6... start at once and the rest start 0.5
		// later. Five steps of a fifth each make up the full duration, plus the delay.
		for (int i = 0; i < m_IngredientAnchors.Count; i++)
		{
			float delay = (i % 3 == 0) ? 0f : 0.5f;
			var sequence = DOTween.Sequence();
			sequence.Append(m_IngredientAnchors[i].DOLocalMoveY(0.25f, m_AnimationDuration / 5, false))
				.Append(m_IngredientAnchors[i].DOLocalMoveY(MOVE_TO_MAX, m_AnimationDuration / 5, false))
				.Append(m_IngredientAnchors[i].DOLocalMoveY(0.25f, m_AnimationDuration / 5, false))
				.Append(m_IngredientAnchors[i].DOLocalMoveY(MOVE_TO_MAX, m_AnimationDuration / 5, false))
				.Append(m_IngredientAnchors[i].DOLocalMoveY(MOVE_TO_INITIAL, m_AnimationDuration / 5, false)).SetDelay(delay);

			m_IngredientsAnchorSequences.Add(sequence);
		}
	}
	#endregion
}
