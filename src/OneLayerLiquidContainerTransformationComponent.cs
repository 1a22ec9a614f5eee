/*
 * Represents a single-layer pitcher that shows m_TopVisual while it holds liquid and stores an
 * emptiness flag in its save. Initialize sets m_MaxLayerCount to 1 after the base has already
 * filled m_Content with m_MaxAmount entries, so only refills on Reset use the value 1. Load hides
 * the top visual for an empty save and turns off m_StartsFull.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// This class is used for liquid container that only have one layer. (Ex: the drip coffee machine)
/// </summary>
public class OneLayerLiquidContainerTransformationComponent : LiquidPitcherTransformationComponent
{
	protected const string SAVE_EMPTY = "SAVE_IS_EMPTY";

	[SerializeField, Header("To hide on empty")]
	protected GameObject m_TopVisual = null;

	public override void Initialize(InteractiveObject interactiveObject)
	{
		base.Initialize(interactiveObject);
		m_MaxLayerCount = 1;
	}


	public override Hashtable Save()
	{
		Hashtable supersave = base.Save();
		if (supersave == null)
		{
			supersave = new Hashtable();
		}

		// The saved flag comes from IsEmpty, which a subclass may override.
		supersave.Add(SAVE_EMPTY, IsEmpty);
		return supersave;
	}

	public override void Load(Hashtable content)
	{
		base.Load(content);
		bool loadEmpty = SerializationHelper.DeSerializeBool(content[SAVE_EMPTY]);
		m_TopVisual.SetActive(!loadEmpty);
		if (loadEmpty)
		{
			// Clearing m_StartsFull keeps Reset from refilling a container that was saved empty.
			m_StartsFull = false;
		}
	}
    
    public override void Fill(Color color, bool instant)
    {
        base.Fill(color, instant);
        m_TopVisual.SetActive(true);
	}

	/// <summary>
	/// Shows the top visual only; m_Content is not changed.
	/// </summary>
	public void Fill()
	{
		if (IsEmpty)
		{
			m_TopVisual.SetActive(true);
		}
	}

}
