using UnityEngine;
using DG.Tweening;

public class CookingPanVFXComponent : CookingVFXComponent
{
	/// <summary>
	/// Initial rotation of the cooking pan.
	/// </summary>
	protected const float COOKING_ROTATION_Y = 720f;

	/// <summary>
	/// Shaking strength of the cooking tool.
	/// </summary>
	protected const float COOKING_TOOL_SHAKE_STRENGTH = 7.5f;

	/// <summary>
	/// Jump power for the ingrediant itens.
	/// </summary>
	protected const float INGREDIENTS_JUMP_POWER = 0.5f;

	/// <summary>
	/// Number of jumps in total for the ingrediant itens.
	/// </summary>
	protected const int NUMBER_OF_JUMPS_INGREDIENTS = 3;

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
		// The steam and splash start at once, before the movement tweens are built.
		m_ParticleSplash.Play();

		// Create new sequence to move cooking pat object.
		m_CookingToolSequence = DOTween.Sequence();
		// The shake loops forever inside the sequence, and the jump is delayed to end with the
		// shake's first pass. With a duration of 3, the 1 second jump starts at 2. The squash and
		// restore steps then follow, and the final poof plays when the squash step completes.
		m_CookingToolSequence.
			Append(m_CookingTool.DOShakeRotation(m_AnimationDuration, COOKING_TOOL_SHAKE_STRENGTH, 10, 90f).
			SetLoops(-1, LoopType.Yoyo).SetEase(Ease.Linear)).
			Join(m_CookingTool.DOLocalJump(m_CookingTool.localPosition, COOKING_TOOL_JUMP_POWER, NUMBER_OF_JUMPS_TOOL,
			COOKING_TOOL_JUMP_DURATION, false).SetEase(Ease.Flash).SetDelay(m_AnimationDuration - COOKING_TOOL_JUMP_DURATION)).
			Append(m_InteractiveObject.transform.DOScaleX(SQUASH_SCALING_X_DOWN, SQUASH_SCALING_DURATION).SetEase(Ease.OutQuad)).
			Join(m_InteractiveObject.transform.DOScaleY(SQUASH_SCALING_Y_DOWN, SQUASH_SCALING_DURATION).SetEase(Ease.OutQuad).
			OnStepComplete(PlayFinalPoof)).
			Append(m_InteractiveObject.transform.DOScaleX(SQUASH_SCALING_X_ORIGINAL, SQUASH_SCALING_DURATION)).
			Join(m_InteractiveObject.transform.DOScaleY(SQUASH_SCALING_Y_ORIGINAL, SQUASH_SCALING_DURATION)).OnComplete(OnVFXAnimationDone);


		// Rotate the parent of the anchors.
		m_AnchorParentTweener = m_AnchorsParent.DOLocalRotate(new Vector3(0f, COOKING_ROTATION_Y, 0f), m_AnimationDuration, RotateMode.Fast).SetRelative();


		// Create a sequence for each anchor.
		for (int i = 0; i < m_IngredientAnchors.Count; i++)
		{
			// Calculate delay for current object.
			float delay = (i % 3 == 0) ? 0f : 0.5f;

			// Create new tween sequence.
			m_IngredientsAnchorSequences.Add(m_IngredientAnchors[i].DOLocalJump(m_IngredientAnchors[i].localPosition, INGREDIENTS_JUMP_POWER, NUMBER_OF_JUMPS_INGREDIENTS, m_AnimationDuration - delay, false).SetDelay(delay).SetEase(Ease.Flash));
		}
	}
	#endregion
}
