/*
 * Animates a stain's shader displacement with DOTween and scales its visual in from zero.
 * Initialize swaps in a copy of the renderer's material, so the displacement and random modifier
 * written to it affect only this stain. CleanUp runs on both pre-destruction and OnDestroy,
 * killing the displacement tween, destroying the material copy and stopping the scale tween.
 */
using DG.Tweening;

using UnityEngine;

public class LiquidStainComponent : BaseInteractiveComponent
{
	protected const string DISPLACEMENT_SHADER_KEY = "_Displacement";
	/// <summary>
	/// The displacement ratio is multiplied by this before it reaches the shader.
	/// </summary>
	protected const float MAX_DISPLACEMENT = 0.75f;

	protected const float DISPLACEMENT_CHANGE_DURATION = 1.0f;

	protected const string RANDOM_DISPLACEMENT_MODIFIER_SHADER_KEY = "_RandomFloatModifier";
	protected const float MIN_RANDOM_DISPLACEMENT_MODIFIER = 0.8f;
	protected const float MAX_RANDOM_DISPLACEMENT_MODIFIER = 1.2f;

	protected static readonly Vector3 SCALE_FROM_ZERO_INITIAL_SCALE = Vector3.zero;

	#region Variables
	[SerializeField]
	protected MeshRenderer m_StainRenderer;

	/// <summary>
	/// Ratio from 0 (none) to 1 (full) that the tweens drive; OutBack easing can briefly push it
	/// past either end.
	/// </summary>
	protected float m_CurrentDisplacementRatio;

	protected Tweener m_DisplacementTweener;

	protected Material m_DuplicatedStainMaterial;

	protected Tweener m_VisualScaleTweener;
	#endregion

	#region Properties
	/// <summary>
	/// The setter writes the scaled value straight to the material. Example: ratio 1 sends 0.75 to
	/// _Displacement, and ratio 0.5 sends 0.375.
	/// </summary>
	public float CurrentDisplacementRatio
	{
		set
		{
			m_CurrentDisplacementRatio = value;
			m_StainRenderer.sharedMaterial.SetFloat(DISPLACEMENT_SHADER_KEY, value * MAX_DISPLACEMENT);
		}

		get { return m_CurrentDisplacementRatio; }
	}
	#endregion

	#region Initialization
	protected override void OnDestroy()
	{
		base.OnDestroy();

		CleanUp();
	}

	public override void Initialize(InteractiveObject interactiveObject)
	{
		base.Initialize(interactiveObject);

		// Copying the material before assignment keeps SetFloat calls from changing other
		// renderers that share the original.
		m_DuplicatedStainMaterial = new Material(m_StainRenderer.sharedMaterial);
		m_StainRenderer.sharedMaterial = m_DuplicatedStainMaterial;
	}

	public override void StartPreDestruction(bool detachGameplayDependencies = false)
	{
		base.StartPreDestruction(detachGameplayDependencies);

		CleanUp();
	}
	#endregion

	#region API
	/// <summary>
	/// Kills any running displacement tween first, so the two directions never fight over the
	/// ratio.
	/// </summary>
	public void ScaleUpDisplacement()
	{
		if (m_DisplacementTweener != null)
		{
			m_DisplacementTweener.Kill();
		}

		m_DisplacementTweener =
			DOTween.To(() => CurrentDisplacementRatio,
						x => CurrentDisplacementRatio = x, 1.0f, DISPLACEMENT_CHANGE_DURATION)
					.SetEase(Ease.OutBack);

		SetRandomDisplacementModifier();
	}

	public void ScaleDownDisplacement()
	{
		if (m_DisplacementTweener != null)
		{
			m_DisplacementTweener.Kill();
		}

		m_DisplacementTweener = DOTween.To(() => CurrentDisplacementRatio,
										x => CurrentDisplacementRatio = x, 0.0f, DISPLACEMENT_CHANGE_DURATION)
									.SetEase(Ease.OutBack);
	}

	/// <summary>
	/// Does nothing if the object has no VisualBehaviourComponent. Otherwise it holds the given
	/// displacement while the visual container grows from zero to its initial local scale, then
	/// sets displacement to 0 and runs the callback when the tween completes.
	/// </summary>
	public void ScaleStainFromZero(float duration, float displacementRatioWhileScaling, System.Action onCompleteCallback = null)
	{
		var visualBehaviourComponent = m_InteractiveObject.GetInteractiveComponent<VisualBehaviourComponent>();
		if (visualBehaviourComponent != null)
		{
			m_VisualScaleTweener.Destroy();
			CurrentDisplacementRatio = displacementRatioWhileScaling;
			SetRandomDisplacementModifier();
			visualBehaviourComponent.VisualContainer.localScale = SCALE_FROM_ZERO_INITIAL_SCALE;
			m_VisualScaleTweener = visualBehaviourComponent.VisualContainer.DOScale(visualBehaviourComponent.InitialVisualContainerLocalScale, duration);
			m_VisualScaleTweener.OnComplete(() =>
			{
				CurrentDisplacementRatio = 0.0f;

				if (onCompleteCallback != null)
				{
					onCompleteCallback();
				}
			});
		}
	}

	/// <summary>
	/// Stops the scale tween with the Destroy extension and drops displacement to 0 directly.
	/// </summary>
	public void StopScaling()
	{
		m_VisualScaleTweener.Destroy();
		CurrentDisplacementRatio = 0.0f;
	}
	#endregion

	#region Protected Methods
	protected void CleanUp()
	{
		if (m_DisplacementTweener != null)
		{
			m_DisplacementTweener.Kill();
			m_DisplacementTweener = null;
		}

		if (m_DuplicatedStainMaterial != null)
		{
			Destroy(m_DuplicatedStainMaterial);
			m_DuplicatedStainMaterial = null;
		}

		m_VisualScaleTweener.Destroy();
	}

	/// <summary>
	/// Picks a new modifier in [0.8, 1.2] each call, so stains differ from one another.
	/// </summary>
	protected void SetRandomDisplacementModifier()
	{
		m_StainRenderer.sharedMaterial.SetFloat(RANDOM_DISPLACEMENT_MODIFIER_SHADER_KEY, Random.Range(MIN_RANDOM_DISPLACEMENT_MODIFIER, MAX_RANDOM_DISPLACEMENT_MODIFIER));
	}
	#endregion
}
