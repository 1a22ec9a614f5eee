/*
 * Represents a refillable pitcher that tracks its liquid as a list of colors in m_Content,
 * separate from the base layer visuals. Fill recolors the existing entries and tops the list up to
 * m_MaxAmount. Consume pops one entry from the end. Emptiness and the last color are both read
 * from that list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// This class is used for liquid container that can be refilled.
/// </summary>
public class LiquidPitcherTransformationComponent : LiquidContainerTransformationComponent
{
	[SerializeField]
	protected int m_MaxAmount = 0;
	[SerializeField]
	protected bool m_StartsFull = false;
	[SerializeField]
	protected Color m_StartColor;

	protected List<Color> m_Content = new List<Color>();

	public override bool IsEmpty
	{
		get { return m_Content.Count == 0; }
	}

	public override void Initialize(InteractiveObject interactiveObject)
	{
		base.Initialize(interactiveObject);
		// Replaces the base value of pool count minus one, so the start-full loop below adds
		// m_MaxAmount entries.
		m_MaxLayerCount = m_MaxAmount;
		if (m_StartsFull)
		{
			for (int i = 0; i < m_MaxLayerCount; i++)
			{
				m_Content.Add(m_StartColor);
			}
		}
	}

	public override void Fill(Color color, bool instant)
	{
		if (m_CanHaveStains && m_StainGroupComponent != null && m_StainGroupComponent.LinkedStains.Count > 0)
		{
			m_StainGroupComponent.RemoveAllStains();
		}

		// Existing entries are recolored first. For example, one red entry plus Fill(blue) with a
		// maximum of 3 gives three blue entries.
		for (int i = 0; i < m_Content.Count; i++)
		{
			m_Content[i] = color;
		}

		if (m_Content.Count < m_MaxAmount)
		{
			// The count is captured before the loop because Add grows m_Content while it runs.
			int remainingSize = m_Content.Count;
			for (int i = 0; i < m_MaxAmount - remainingSize; i++)
			{
				m_Content.Add(color);
			}
		}
	}

    public override void ConsumeAll(float customDuration = -1)
    {
		m_Content.Clear();
    }

    public override void Consume()
	{
		if (m_Content.Count > 0)
		{
			// The stain check reads the base layer list, not m_Content.
			if (m_CanHaveStains && m_StainGroupComponent != null && m_LiquidContents.Count == 1)
			{
				m_StainGroupComponent.AddStains(GetLastLiquidContent().LiquidColor);
			}

			m_Content.RemoveAt(m_Content.Count - 1);
		}
	}

	public override void AutoCompleteConsumption()
	{
		// Only clears m_Content; it does not call the base, so the base layers are left as they
		// are.
		ConsumeAll();
	}

	public override Color GetLastLiquidContentColor()
	{
		if (m_Content.Count == 0)
		{
			// Should not be called in this case.
			return Color.black;
		}

		return m_Content[m_Content.Count - 1];
	}

	public override void Reset()
	{
		base.Reset();
		if (m_StartsFull)
		{
			// Uses m_MaxLayerCount, which a subclass may lower after the base Initialize has run.
			for (int i = 0; i < m_MaxLayerCount; i++)
			{
				m_Content.Add(m_StartColor);
			}
		}
	}
}
