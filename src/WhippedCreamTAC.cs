/*
 * Animates an icing bag as a pouring liquid. DoPourTween tilts and moves the container into place,
 * then triggers PlayParticle, which squeezes the bag along X and plays a sound. DoEndTween tilts
 * and moves it back. Each step calls KillTween before reassigning m_PourTween, so only one of
 * these sequences is held at a time.
 */
using UnityEngine;
using DG.Tweening;

public class WhippedCreamTAC : BaseLiquidTransformationAnimationComponent
{
	#region Constants

	protected const float SQUISH_IN_X = 0.5f;
	protected const float SQUISH_OUT_X = 1;

	#endregion Constants

	#region Properties

	protected override float Duration { get { return 0.75f; } }

	protected override float RotateDuration { get { return 0.25f; } }

	#endregion Properties

	#region Exposed - Fields

	[SerializeField]
	protected Transform m_IcingBagSquish = null;

	#endregion Exposed - Fields

	#region Public - Methods

	public override void Play(TransformationAnimationData currentData, TransformationComponent playingTransformComponent)
	{
		base.Play(currentData, playingTransformComponent);

		// Remembered for DoEndTween, which sends the object back to the spawn buffer only when it
		// was dropped onto the transformation.
		m_WasDroppedOnTransformation = currentData.ActionType == GameEnums.eActionType.DROPPED_ON;
	}

	#endregion Public - Methods

	#region Protected - Methods

	protected override void PlayParticle()
	{
		base.PlayParticle();

		KillTween();

		// Two RotateDuration steps of 0.25 seconds each, X scale to 0.5 and then back to 1, so the
		// squeeze lasts 0.5 seconds.
		m_PourTween = DOTween.Sequence()
			.Append(m_IcingBagSquish.DOScaleX(SQUISH_IN_X, RotateDuration))
			.Append(m_IcingBagSquish.DOScaleX(SQUISH_OUT_X, RotateDuration))
			;

		AudioManager.Instance.Play3DSFXUnderTransform(gameObject, AudioManager.eSfxType.SFX, transform, "BDH_FI_JuicyEat", AudioService.IN_GAME_3D_SFX_DATA);
	}

	protected override void DoPourTween()
	{
		// Saved as a local position because DoEndTween returns with DOLocalMove, while the pour
		// itself moves in world space. DoPourTween must therefore run before DoEndTween, or the
		// return target is zero.
		m_DefaultPosition = m_LiquidContainer.transform.localPosition;

		KillTween();

		// Rotation and move both start at time 0 and last 0.25 seconds; the particle and squeeze
		// only begin once both have finished.
		m_PourTween = DOTween.Sequence()
			.Insert(0, m_LiquidContainer.DOLocalRotate(m_EndRotation, RotateDuration, RotateMode.Fast))
			.Insert(0, m_LiquidContainer.DOMove(m_OtherPos + m_PouringPosition, RotateDuration, false))
			.OnComplete(() =>
			{
				PlayParticle();
			})
			;
	}

	protected override void DoEndTween()
	{
		KillTween();

		m_PourTween = DOTween.Sequence()
			.Insert(0, m_LiquidContainer.DOLocalRotate(m_StartRotation, RotateDuration, RotateMode.Fast))
			.Insert(0, m_LiquidContainer.DOLocalMove(m_DefaultPosition, RotateDuration, false))
			;

		if (m_WasDroppedOnTransformation)
		{
			// Put this object back into the pool so it restart at its spawn location
			GameServices.Instance.InteractionManagerService.RegisterToSpawnedObjectBuffer(m_VisualBehaviorComponent.InteractiveObject, false, -1f, -1f);
		}
	}

	#endregion Protected - Methods

	#region Private - Non-Serialized Fields

	protected Vector3 m_DefaultPosition = Vector3.zero;
	protected bool m_WasDroppedOnTransformation = false;

	#endregion Private - Non-Serialized Fields
}
