using DG.Tweening;
using UnityEngine;

/// <summary>
/// A very rough and simple component for controlling a cup's content volume.
/// For visuals control it checks liquid amount internally instead of doing so in stage components
/// </summary>
public class TeaCupLiquidContainerTransformationComponent : OneLayerLiquidContainerTransformationComponent
{
	/// <summary>
	/// Local Y of the liquid top when the cup is empty. Zero is the full level.
	/// </summary>
	protected const float DOWN_Y = -0.126f;
	protected const float DURATION = 0.5f;

	// for non-instant fill/consumption operations
	protected Tweener m_MoveTween;

	[SerializeField]
	private MeshFilter m_FillingMeshFilter;

	protected override void OnDestroy()
	{
		base.OnDestroy();
		KillTweens();
	}

	public override void Initialize(InteractiveObject interactiveObject)
	{
		base.Initialize(interactiveObject);

		// A hidden top means the cup starts empty, so it snaps to the empty height with a
		// zero-length tween.
		if (m_TopVisual.activeSelf == false)
		{
			m_MoveTween = m_TopVisual.transform.DOLocalMoveY(DOWN_Y, 0f);
		}

		ApplicationServices.Instance.ColorationService.SetColor(m_FillingMeshFilter, m_StartColor, false);
	}

	/// <summary>
	/// Will remove liquid over time. Visuals should be set in response
	/// </summary>
	public override void Consume()
	{
		base.Consume();
		SetVisual();
	}

	/// <summary>
	/// Will consume total amount over time. Don't forget to set state in visual transformation components  
	/// </summary>
	public override void AutoCompleteConsumption()
	{
		base.AutoCompleteConsumption();
		SetVisual();
	}

	/// <summary>
	/// If instant equals true will fill container instantly otherwise over time. Visuals should be set in response
	/// </summary>
	/// <param name="color">Color for liquid</param>
	/// <param name="instant">If true will fill container instantly otherwise over time</param>
	public override void Fill(Color color, bool instant)
	{
		base.Fill(color, instant);
		SetVisual();

		ApplicationServices.Instance.ColorationService.SetColor(m_FillingMeshFilter, color, false);
	}

	/// <summary>
	/// Should be used if you want to quickly pour all content from this container. To fill another container after this one call it instead of Consume. Don't forget to set state in visual transformation components 
	/// </summary>
	public override void ConsumeAll(float customDuration = -1)
	{
		base.ConsumeAll(customDuration);
		SetVisual();
	}

	public void Sipped(float sipsLeft, float maxSips)
	{
		// The last sip, or any extra one, goes through ConsumeAll so that the content and visuals
		// end up empty.
		if (sipsLeft <= 0)
		{
			ConsumeAll();
		}
		else
		{
			KillTweens();
			// The height scales linearly with sips used. For example, with 1 of 4 sips left the
			// top sits at 0.75 × -0.126 ≈ -0.0945.
			m_MoveTween = m_TopVisual.transform.DOLocalMoveY((1 - sipsLeft / maxSips) * DOWN_Y, DURATION);
		}
	}

	protected void SetVisual()
	{
		// Only one move tween runs at a time; a new call cancels a fill or drain that is still
		// running.
		KillTweens();
		if (m_Content.Count > 0)
		{
			// The top is shown before it rises, but hidden only after the drain tween ends, so the
			// surface can be seen moving down.
			SetTopState();
			m_MoveTween = m_TopVisual.transform.DOLocalMoveY(0, DURATION);
		}
		else
		{
			m_MoveTween = m_TopVisual.transform.DOLocalMoveY(DOWN_Y, DURATION).OnComplete(SetTopState);
		}
	}

	protected void SetTopState()
	{
		m_TopVisual.SetActive(m_Content.Count > 0);
	}

	protected void KillTweens()
	{
		if (m_MoveTween != null)
		{
			m_MoveTween.Kill();
			m_MoveTween = null;
		}
	}
}
