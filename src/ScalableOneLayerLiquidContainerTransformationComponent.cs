/*
 * Represents a one-layer container whose top visual slides down as liquid is used. After each
 * fill, Consume or ConsumeAll, SetVisual tweens the visual's local Y to 0 when m_Content has
 * entries, or to DownY when it is empty. The visual is hidden only after the downward move ends.
 * Sipped moves it part of the way, and the filling mesh is tinted with the liquid color.
 * KillTweens runs first, so at most one move tween is alive.
 */
using DG.Tweening;
using UnityEngine;

public class ScalableOneLayerLiquidContainerTransformationComponent : OneLayerLiquidContainerTransformationComponent
{
    protected const float DOWN_Y = -0.126f;

	protected const float DURATION = 0.5f;

    [SerializeField]
    protected MeshFilter m_FillingMeshFilter = null;
    [SerializeField]
    protected bool m_RefillOnReset = false;

    protected Tweener m_MoveTween = null;

    protected virtual float DownY
    {
        get { return DOWN_Y; }
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        KillTweens();
    }

    public override void Initialize(InteractiveObject interactiveObject)
	{
		base.Initialize(interactiveObject);
        InitializeVisuals();
    }

	public override void Consume()
    {
        base.Consume();
        SetVisual();
	}

    public override void Reset()
    {
        base.Reset();
        if (m_RefillOnReset)
        {
            InitializeVisuals();
            // Refills with the start color after InitializeVisuals has reset the visual position
            // and tint.
            Fill(m_StartColor, true);
        }
    }

    public override void AutoCompleteConsumption()
    {
        base.AutoCompleteConsumption();
        SetVisual();
    }

    public override void Fill(Color color, bool instant)
    {
        base.Fill(color, instant);

		SetVisual();
		ApplicationServices.Instance.ColorationService.SetColor(m_FillingMeshFilter, color, false);
	}

    public override void ConsumeAll(float customDuration = -1)
    {
        base.ConsumeAll(customDuration);

		SetVisual();
	}

	public void Sipped(float sipsLeft, float maxSips)
	{
		// With no sips left, ConsumeAll clears the content and lowers and hides the visual.
		if (sipsLeft <= 0)
		{
			ConsumeAll();
		}
		else
		{
			KillTweens();
			// The visual drops in proportion to the sips used. For example, 1 of 4 sips left gives
			// (1 - 0.25) * -0.126 = -0.0945.
			m_MoveTween = m_TopVisual.transform.DOLocalMoveY((1f - sipsLeft / maxSips) * DownY, DURATION);
		}
	}

	protected void SetVisual()
    {
		KillTweens();
		if (m_Content.Count > 0)
		{
			// The visual is activated before it rises, so it is seen moving up. On the empty path
			// it is hidden only after it has moved down.
			SetTopState();
			m_MoveTween = m_TopVisual.transform
				.DOLocalMoveY(0.0f, DURATION)
				.OnComplete(OnFillingAnimationComplete);
		}
		else
        {
			m_MoveTween = m_TopVisual.transform
                .DOLocalMoveY(DownY, DURATION)
                .OnComplete(SetTopState);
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

	protected virtual void OnFillingAnimationComplete() { }

    private void InitializeVisuals()
    {
        if (!m_TopVisual.activeSelf)
        {
            // Move the unused visual just a little down so we can see it (instead of hidden by the geometry).
            m_MoveTween = m_TopVisual.transform.DOLocalMoveY(DownY, 0.0f);
        }
		
		ApplicationServices.Instance.ColorationService.SetColor(m_FillingMeshFilter, m_StartColor, false);
    }
}
