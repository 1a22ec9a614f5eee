/*
 * Represents one liquid layer whose transform's Y scale is tweened from 0 to 1 to fill and back to
 * 0 to consume. Each scale step runs OnScaleChanged. That snaps this layer onto the top anchor of
 * the layer below, moves an optional whipped cream anchor to this layer's top, and raises
 * m_OnScaleChange so the layer above follows in turn. This chain keeps stacked layers touching
 * while they resize. Only one scale tween exists at a time, because KillTweens runs before each
 * new one.
 */
using DG.Tweening;
using System;
using UnityEngine;

public class LiquidContent : MonoBehaviour
{
    protected const string TINT_COLOR = "_TintColor";

    public Action m_OnFillCompleted;
    public Action m_OnConsumptionComplete;
    public Action m_OnScaleChange;

    [SerializeField]
    protected Renderer m_Renderer = null;
	[SerializeField]
	protected MeshFilter m_MeshFilter = null;
	[SerializeField]
    protected Transform m_LiquidTransform = null;
    [SerializeField]
    protected Transform m_TopAnchor = null;

    protected LiquidContent m_LiquidContentBelow = null;
	protected Transform m_WhippedCreamAnchor = null;
	protected Color m_CurrentColor;
	protected Tweener m_ScaleTweener = null;

	/// <summary>
	/// Pool flag. The container clears it when it takes this layer, and removal or
	/// AutoCompleteConsumption sets it again.
	/// </summary>
	protected bool m_IsAvailable = true;

	public bool IsAvailable
	{
		get { return m_IsAvailable; }
		set { m_IsAvailable = value; }
	}

    public Renderer LiquidRenderer
    {
        get { return m_Renderer; }
    }

    public Transform LiquidTransform
    {
        get { return m_LiquidTransform; }
    }

    /// <summary>
    /// The top of the layer.
    /// </summary>
    /// <value>The top anchor.</value>
    public Transform TopAnchor
    {
        get { return m_TopAnchor; }
    }

	public Color LiquidColor
	{
		get { return m_CurrentColor; }
	}

	protected void OnDestroy()
    {
        m_OnFillCompleted = null;
        m_OnConsumptionComplete = null;
        m_OnScaleChange = null;
        m_LiquidContentBelow = null;
		m_MeshFilter = null;

		KillTweens();
	}

	public void Init()
	{
		m_LiquidTransform.localScale = Vector3.zero;
	}

	public void Fill(Color color, float fillDuration)
	{
		m_CurrentColor = color;
		ApplicationServices.Instance.ColorationService.SetColor(m_MeshFilter, color, false);

		KillTweens();
		// X and Z start at full size and Y at zero, so a fill grows vertically only.
		m_LiquidTransform.localScale = new Vector3(1.0f, 0.0f, 1.0f);
        // A duration of zero or less takes the instant path, which fires the update and completion
        // callbacks before Fill returns.
        if (fillDuration > 0.0f)
        {
            m_ScaleTweener = m_LiquidTransform.DOScaleY(1.0f, fillDuration)
                .SetEase(Ease.Linear)
                .OnUpdate(OnFillUpdate)
                .OnComplete(OnFillCompleted);
        }
        else
        {
            m_LiquidTransform.localScale = Vector3.one;
            if (m_WhippedCreamAnchor != null)
            {
                m_WhippedCreamAnchor.position = m_TopAnchor.position;
            }
            OnFillUpdate();
            OnFillCompleted();
        }
	}

	public void Consume(float duration)
	{
		KillTweens();
		// Only exactly zero takes the instant path; any other value builds a tween.
		if (duration == 0.0f)
		{
			// Only Y is flattened here; X and Z keep their values.
			m_LiquidTransform.localScale = new Vector3(m_LiquidTransform.localScale.x, 0.0f, m_LiquidTransform.localScale.z);
			OnConsumptionUpdate();
            OnConsumptionCompleted();
        }
		else
		{
			m_ScaleTweener = m_LiquidTransform.DOScaleY(0.0f, duration)
				.SetEase(Ease.Linear)
				.OnUpdate(OnConsumptionUpdate)
				.OnComplete(OnConsumptionCompleted);
		}
	}

	public void AutoCompleteConsumption()
	{
        KillTweens();
		// Unlike Consume, this raises no callbacks. It only resets the scale, frees the entry and
		// drops the link to the layer below.
		m_LiquidTransform.localScale = Vector3.zero;
		m_IsAvailable = true;
        if (m_LiquidContentBelow != null)
        {
            m_LiquidContentBelow.m_OnScaleChange -= OnScaleChanged;
            m_LiquidContentBelow = null;
        }
	}

    /// <summary>
    /// Sets the teletransport anchor on the layer on the bottomm
    /// </summary>
    /// <param name="liquidContent">Liquid content.</param>
    public void SetLiquidContentBelow(LiquidContent liquidContent)
    {
        m_LiquidContentBelow = liquidContent;
        // This subscription is removed again by SetAsBottomLayer or AutoCompleteConsumption.
        m_LiquidContentBelow.m_OnScaleChange += OnScaleChanged;
        // Place ourself correctly in the start of the scaling up.
        m_LiquidTransform.position = m_LiquidContentBelow.TopAnchor.position;
	}

	public void SetAsBottomLayer()
	{
		if (m_LiquidContentBelow != null)
		{
			m_LiquidContentBelow.m_OnScaleChange -= OnScaleChanged;
			m_LiquidContentBelow = null;
		}
	}

	public void SetWhippedCream(Transform whippedCream)
	{
		m_WhippedCreamAnchor = whippedCream;
	}

    protected void OnFillUpdate()
    {
        OnScaleChanged();
    }

    protected void OnConsumptionUpdate()
    {
        OnScaleChanged();
    }

    protected void OnScaleChanged()
	{
		// Copies the position in world space so the base of this layer sits on the top of the
		// layer below.
		if (m_LiquidTransform != null && m_LiquidContentBelow != null && m_LiquidContentBelow.TopAnchor != null)
		{
			m_LiquidTransform.position = m_LiquidContentBelow.TopAnchor.position;
		}

		if (m_WhippedCreamAnchor != null)
		{
            m_WhippedCreamAnchor.position = m_TopAnchor.position;
		}

		if (m_OnScaleChange != null)
		{
			m_OnScaleChange();
		}
	}

	protected void OnFillCompleted()
	{
		if (m_OnFillCompleted != null)
		{
			m_OnFillCompleted();
		}
	}

	protected void OnConsumptionCompleted()
	{
		// All axes go to zero here, and the next Fill restores the scale to (1, 0, 1) before
		// growing.
		m_LiquidTransform.localScale = Vector3.zero;
		if (m_OnConsumptionComplete != null)
		{
			m_OnConsumptionComplete();
		}
	}

	protected void KillTweens()
	{
		if (m_ScaleTweener != null)
		{
			m_ScaleTweener.Kill();
			m_ScaleTweener = null;
		}
	}
}
