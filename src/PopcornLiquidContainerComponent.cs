using UnityEngine;

/// <summary>
/// This class is used for determing the visual & state of the popcorn container. The container do not have a liquid color to it, the only state is the side parent gameobject that is disable OR enable
/// </summary>
public class PopcornLiquidContainerComponent : OneLayerLiquidContainerTransformationComponent
{
	/// <summary>
	/// Empty is defined only by whether the top visual is shown; without one it always counts as
	/// empty.
	/// </summary>
	public override bool IsEmpty
	{
		get 
		{
			if (m_TopVisual != null)
			{
				return !m_TopVisual.activeSelf;
			}
			return true;
		}
	}

	public override void Fill(Color color, bool instant)
	{
		Fill();
	}

	public override void ConsumeAll(float customDuration = -1)
	{
		if (m_TopVisual != null)
		{
			m_TopVisual.SetActive(false);
		}
	}

	public override void AutoCompleteConsumption()
	{
		ConsumeAll();
	}
}
