using UnityEngine;

/// <summary>
/// Solvable to manage the uncollapse of the character tray if an object goes over its area.
/// </summary>
public class CharacterTrayUpperAreaUISolvable : BaseUISolvable
{
	#region Members
    /// <summary>
    /// Tray that is uncollapsed when a dragged object enters or leaves this area.
    /// </summary>
    [SerializeField]
    protected CharacterTrayUISolvable m_CharacterTrayUISolvable = null;
	#endregion


	#region Functions
	/// <summary>
	/// Entering the area deactivates the detector, so this only fires on the first drag over until
	/// it is activated again.
	/// </summary>
	public override void OnObjectDragOver(InteractiveObject interactiveObject, BaseUISolvableComponent uiSolvableComponent)
	{
		base.OnObjectDragOver(interactiveObject, uiSolvableComponent);

		// Deactivate first time detector.
		uiSolvableComponent.SetActive(false);

		// Uncollapse the tray if not uncollapsed manually yet.
		m_CharacterTrayUISolvable.UncollapseTray();
	}


    /// <summary>
    /// Complete interaction.
    /// </summary>
	public override void OnObjectDragOut(InteractiveObject interactiveObject, BaseUISolvableComponent uiSolvableComponent)
	{
		// Dragging out does the same as dragging over, so the tray still opens if the over event
		// was missed.
		base.OnObjectDragOut(interactiveObject, uiSolvableComponent);

		// Deactivate first time detector.
		uiSolvableComponent.SetActive(false);

		// Uncollapse the tray if not uncollapsed manually yet.
		m_CharacterTrayUISolvable.UncollapseTray();
	}
	#endregion
}
