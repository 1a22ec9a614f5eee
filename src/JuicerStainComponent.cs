/*
 * Keeps at most one stain under the stain anchor. The first spill creates it, and later spills
 * re-grow the same object instead of making another. While spilling, the stain's colliders are
 * off, its liquid displacement scales up and the splash particles play. Stopping turns the
 * colliders back on, scales the displacement down and stops the particles. The stain prefab names
 * come from GetValidStainList.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections.Generic;

public class JuicerStainComponent : StainComponent
{
	protected readonly Vector3 STAIN_SCALE = new Vector3(1, 1, 1);

	/// <summary>
	/// This list is passed to CreateStainOnSurface whenever a new stain is created.
	/// </summary>
	protected readonly List<GameEnums.eAttributes> FORCED_ATTRIBUTES = new List<GameEnums.eAttributes>{GameEnums.eAttributes.STAINABLE};

	[SerializeField]
	protected Transform m_StainAnchor;

	[SerializeField]
	protected ParticleSystem m_SplashParticles;

	[SerializeField]
	protected ParticleSystem m_SecondarySplashParticles;

	protected InteractiveObject m_CurrentStainInteractiveObject;

	protected Tweener m_VisualBehaviourComponentScaleUpTweener;

	protected Tweener m_DisplacementTweener;

	protected float m_CurrentDisplacementRatio;

	#region Properties

	public ParticleSystem SplashParticles
	{
		get { return m_SplashParticles;}
	}

	public ParticleSystem SecondarySplashParticles
	{
		get { return m_SecondarySplashParticles;}
	}

	/// <summary>
	/// This exposes the base stain colour so the fruit change component can set it.
	/// </summary>
	public Color Color {
		get { return m_Color; }
		set { m_Color = value; }
	}

	public InteractiveObject CurrentStain
	{
		get { return m_CurrentStainInteractiveObject;}
	}

	#endregion

	#region StainComponent

	protected override void OnDestroy()
	{
		base.OnDestroy();

		m_CurrentStainInteractiveObject = null;

		if (m_VisualBehaviourComponentScaleUpTweener != null)
		{
			m_VisualBehaviourComponentScaleUpTweener.Kill();
			m_VisualBehaviourComponentScaleUpTweener = null;
		}

		if (m_DisplacementTweener != null)
		{
			m_DisplacementTweener.Kill();
			m_DisplacementTweener = null;
		}
	}

	public void OnJuiceStartSpillingOnCounter()
	{
		// A new stain is created only on the first spill; afterwards the same stain is reused.
		if(m_CurrentStainInteractiveObject == null)
		{
			m_IsEnabled = true;

			CreateStainOnSurface(m_StainAnchor, FORCED_ATTRIBUTES );
		}
		else
		{
			// Colliders stay off while the stain grows; OnJuiceStopSpillingOnCounter turns them
			// back on.
			m_CurrentStainInteractiveObject.SetCollidersEnabled(false);
			ScaleUp();
		}

		// m_CurrentStainInteractiveObject is set only in SetStainParent, so creation must pass
		// through it. The stain must also carry a LiquidStainComponent, or this line fails.
		LiquidStainComponent liquidStainComponent = m_CurrentStainInteractiveObject.GetInteractiveComponent<LiquidStainComponent>();
		liquidStainComponent.ScaleUpDisplacement();

		if(m_SplashParticles != null)
		{
			m_SplashParticles.Play();
		}
	}

	public void OnJuiceStopSpillingOnCounter()
	{
		// With no stain yet, only the particles are stopped.
		if(m_CurrentStainInteractiveObject != null)
		{
			// Killing the grow tween freezes the stain at the size it has reached.
			if (m_VisualBehaviourComponentScaleUpTweener != null)
			{
				m_VisualBehaviourComponentScaleUpTweener.Kill ();
				m_VisualBehaviourComponentScaleUpTweener = null;
			}

			m_CurrentStainInteractiveObject.SetCollidersEnabled (true);
			LiquidStainComponent liquidStainComponent = m_CurrentStainInteractiveObject.GetInteractiveComponent<LiquidStainComponent>();
			liquidStainComponent.ScaleDownDisplacement();
		}

		if(m_SplashParticles != null)
		{
			m_SplashParticles.Stop();
		}
	}

	/// <summary>
	/// The stain starts at zero visual scale and then grows in through ScaleUp, so it appears to
	/// spread instead of popping in.
	/// </summary>
	protected override void SetStainParent(Transform anchorTransform, InteractiveObject interactiveObject)
	{
		m_CurrentStainInteractiveObject = interactiveObject;
		m_CurrentStainInteractiveObject.SetCollidersEnabled(false);
		m_CurrentStainInteractiveObject.SetParent(anchorTransform, false, false, false);
		m_CurrentStainInteractiveObject.transform.position = anchorTransform.position;
		VisualBehaviourComponent visualBehaviourComponent = m_CurrentStainInteractiveObject.GetInteractiveComponent<VisualBehaviourComponent>();

		if(visualBehaviourComponent != null)
		{
			visualBehaviourComponent.VisualContainer.transform.localScale = Vector3.zero;
		}

		ScaleUp();
	}

	protected void ScaleUp()
	{
		VisualBehaviourComponent visualBehaviourComponent = m_CurrentStainInteractiveObject.GetInteractiveComponent<VisualBehaviourComponent>();

		if(visualBehaviourComponent != null)
		{
			if (m_VisualBehaviourComponentScaleUpTweener != null)
			{
				m_VisualBehaviourComponentScaleUpTweener.Kill();
			}

			// After a 0.1 s delay, the stain grows to full size over 1 s, with OutBack giving a
			// slight overshoot. A running grow tween is killed first.
			m_VisualBehaviourComponentScaleUpTweener = visualBehaviourComponent.VisualContainer.DOScale(STAIN_SCALE, 1).SetDelay (0.1f).SetEase (Ease.OutBack);
		}
	}

	/// <summary>
	/// A new list of candidate stain prefab names is built on every call.
	/// </summary>
	protected override List<string> GetValidStainList()
	{
		return new List<string>()
		{ 
			"LiquidSurfaceStain1",
			"LiquidSurfaceStain2",
			"LiquidSurfaceStain3",
			"LiquidSurfaceStain4"
		};
	}

	#endregion
}
