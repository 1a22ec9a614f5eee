using UnityEngine;

/// <summary>
/// Elevator button that shows a pressed look on tap; something else must call ResetVisuals to
/// release it.
/// </summary>
public class ElevatorButtonTapComponent : BaseTapComponent 
{
	[Header("Elevator Buton TC - Components")]
	[SerializeField]
	protected ActivityButtonVisualHandler m_ActivityButtonVisualHandler;

	/**
	* @brief Initializes the script.
	* @param interactiveObject Holds references to behaviors in this object.
	*/
	public override void Initialize(InteractiveObject interactiveObject)
	{
		base.Initialize(interactiveObject);

		// The handler is set up in the released state.
		m_ActivityButtonVisualHandler.Initialize(true);
	}

	/**
	* @brief Shows the button as pressed.
	*/
	public override void OnTapped()
	{
		base.OnTapped();
		m_ActivityButtonVisualHandler.SetToPressedState();
	}

	/**
	* @brief Shows the button as released again.
	*/
	public void ResetVisuals()
	{
		m_ActivityButtonVisualHandler.SetToReleasedState();
	}
}
