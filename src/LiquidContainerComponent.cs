/*
 * Manages a stack of liquid layers drawn from a fixed pool of LiquidContent objects. Fill takes
 * the first free pool entry, stacks it on the last layer and grows it. When the stack exceeds
 * m_MaxLayerCount, the bottom layer shrinks away at the same time. m_IsFilling stays true until
 * both the add callback and the remove callback have fired, which blocks overlapping fills.
 * Consume drains layers from the bottom, and each completion callback removes a layer and starts
 * the next. m_LiquidContents and m_LiquidRenderers are kept index-aligned.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Liquid container component.
/// This component can store several different liquid layers.
/// Each layer are visually stacked behind the other
/// A layer can't partially fill the container or partially consume a liquid. (this is done behind the scene using height and size)
/// </summary>
public class LiquidContainerComponent : BaseInteractiveComponent
{
    protected const float FILL_DURATION = 0.75f;
	protected const float CONSUMPTION_DURATION = .5f;

    [SerializeField]
    protected List<LiquidContent> m_LiquidContentsPool = new List<LiquidContent>();

    protected StainGroupComponent m_StainGroupComponent = null;

	protected bool m_IsFilling = false;
    protected bool m_IsAddingTopLayer = false;
    protected bool m_IsRemovingBottomLayer = false;
    protected int m_MaxLayerCount = 0;

	protected List<LiquidContent> m_LiquidContents = new List<LiquidContent>();
	protected List<Renderer> m_LiquidRenderers = new List<Renderer>();

    public virtual bool IsEmpty
    {
        get { return m_LiquidContents.Count == 0; }
    }

    public List<Renderer> LiquidRenderers
    {
        get { return m_LiquidRenderers; }
    }

    public override void Initialize(InteractiveObject interactiveObject)
    {
		base.Initialize(interactiveObject);
        for (int i = 0; i < m_LiquidContentsPool.Count; i++)
        {
            if (m_LiquidContentsPool[i] != null)
            {
                m_LiquidContentsPool[i].Init();
            }
        }
        // One pool entry is kept spare so a new top can grow while the bottom drains. For example,
        // a pool of 4 allows 3 layers, and a fourth Fill uses the spare and then removes the
        // bottom layer.
        m_MaxLayerCount = m_LiquidContentsPool.Count - 1;
        m_StainGroupComponent = InteractiveObject.GetInteractiveComponent<StainGroupComponent>();
    }

	public override void Reset()
	{
		base.Reset ();
		// A reset drops every layer instantly, with no consumption callbacks.
		AutoCompleteConsumption ();
	}

    public virtual void Fill(Color color)
    {
        if (!m_IsFilling)
        {
            if (m_StainGroupComponent != null && m_StainGroupComponent.LinkedStains.Count > 0)
            {
                m_StainGroupComponent.RemoveAllStains();
            }

            m_IsFilling = true;
            m_IsAddingTopLayer = true;

            // Add new top layer
            LiquidContent newLiquidContent = GetNextAvailableLiquidContent();
            newLiquidContent.IsAvailable = false;
            LiquidContent previousLiquidContent = GetLastLiquidContent();
            if (previousLiquidContent != null)
            {
                newLiquidContent.SetLiquidContentBelow(previousLiquidContent);
            }
            else
            {
                // No layer below this one, set the default position
                newLiquidContent.LiquidTransform.localPosition = Vector3.zero;
            }
            m_LiquidContents.Add(newLiquidContent);
            // Plain assignment replaces any fill callback left on a reused pool entry.
            newLiquidContent.m_OnFillCompleted = OnLayerFillCompleted;
            newLiquidContent.Fill(color, FILL_DURATION);
            m_LiquidRenderers.Add(newLiquidContent.LiquidRenderer);

            // Remove bottom layer
            if (m_LiquidContents.Count > m_MaxLayerCount)
            {
                m_IsRemovingBottomLayer = true;
                m_LiquidContents[0].m_OnConsumptionComplete += OnLayerRemoved;
                // The bottom shrinks over the same FILL_DURATION as the top grows, so both flag
                // callbacks arrive together.
                m_LiquidContents[0].Consume(FILL_DURATION);
            }
        }
    }

    public virtual void Consume()
	{
        if (m_LiquidContents.Count > 0)
        {
            m_LiquidContents[0].m_OnConsumptionComplete += OnLayerConsumptionCompleted;
            // The time per layer is CONSUMPTION_DURATION divided by the maximum. With 3 layers
            // each drains in about 0.167 seconds, so a full container empties in about 0.5
            // seconds.
            m_LiquidContents[0].Consume(CONSUMPTION_DURATION / m_MaxLayerCount);

            // Stains are added when the last remaining layer starts draining, using that layer's
            // color.
            if (m_StainGroupComponent != null && m_LiquidContents.Count == 1)
            {
                m_StainGroupComponent.AddStains(m_LiquidContents[0].LiquidColor);
            }
        }
    }

    public virtual void AutoCompleteConsumption()
    {
        if (m_LiquidContents.Count > 0)
        {
            // Handlers are only ever attached to index 0, so only index 0 needs unsubscribing
            // before the instant clear.
            m_LiquidContents[0].m_OnConsumptionComplete -= OnLayerConsumptionCompleted;
            m_LiquidContents[0].m_OnConsumptionComplete -= OnLayerRemoved;
        }

        for (int i = 0; i < m_LiquidContents.Count; i++)
        {
            m_LiquidContents[i].AutoCompleteConsumption();
        }
        m_LiquidContents.Clear();
        m_LiquidRenderers.Clear();

        m_IsFilling = false;
        m_IsAddingTopLayer = false;
        m_IsRemovingBottomLayer = false;
    }

    /// <summary>
    /// The fill ends only when both the top layer's growth and any bottom removal have completed.
    /// </summary>
    protected void OnLayerFillCompleted()
	{
		m_IsAddingTopLayer = false;
		if (!m_IsRemovingBottomLayer)
		{
			m_IsFilling = false;
		}
	}

	protected void OnLayerRemoved()
	{
		m_IsRemovingBottomLayer = false;
		if (!m_IsAddingTopLayer)
		{
			m_IsFilling = false;
		}

		m_LiquidContents[0].m_OnConsumptionComplete -= OnLayerRemoved;
		// Returns the drained layer to the pool and removes it from both aligned lists at index 0.
		m_LiquidContents[0].IsAvailable = true;
        m_LiquidRenderers.RemoveAt(0);
		m_LiquidContents.RemoveAt(0);
		if (m_LiquidContents.Count > 0)
		{
			// The new bottom detaches from the removed layer, so it no longer snaps to that
			// layer's top anchor.
			m_LiquidContents[0].SetAsBottomLayer();
		}
	}

    protected void OnLayerConsumptionCompleted()
    {
        m_LiquidContents[0].m_OnConsumptionComplete -= OnLayerConsumptionCompleted;
        OnLayerRemoved();
        // Consume starts again on the new bottom, so the layers drain one after another until the
        // list is empty.
        Consume();
    }

    protected LiquidContent GetNextAvailableLiquidContent()
	{
		for (int i = 0; i < m_LiquidContentsPool.Count; i++)
		{
			if (m_LiquidContentsPool[i].IsAvailable)
			{
				return m_LiquidContentsPool[i];
			}
		}
		return null;
	}

	protected LiquidContent GetLastLiquidContent()
	{
		if (m_LiquidContents.Count == 0)
		{
			return null;
		}
		return m_LiquidContents[m_LiquidContents.Count - 1];
	}
}
