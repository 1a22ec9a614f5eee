/*
 * Collider that forwards touches to its owning CharacterInteractableComponent, first marking its
 * own TouchableComponent as the active one so the owner knows which collider was touched. Init
 * must run before any touch, since it sets the owner and registers the touch handler; OnDestroy
 * releases that registration.
 */
using UnityEngine;

public class InteractableComponentCollider : MonoBehaviour, ITouchable
{
	[SerializeField] protected Collider m_Collider = null;
	[SerializeField] protected string m_BoneName = null;
	[SerializeField] protected Vector3 m_PositionOffset = Vector3.zero;
	[SerializeField] protected Vector3 m_RotationOffset = Vector3.zero;

	protected TouchableComponent m_TouchableComponent = null;
	protected CharacterInteractableComponent m_CharacterInteractableComponent = null;

	public Collider Collider { get { return m_Collider; } }
	public string BoneName { get { return m_BoneName; } }
	public Vector3 PositionOffset { get { return m_PositionOffset; } }
	public Vector3 RotationOffset { get { return m_RotationOffset; } }

	protected void OnDestroy()
	{
		TouchableComponentExtensions.CleanUp(m_TouchableComponent);
	}

	public void Init(CharacterInteractableComponent characterInteractableComponent, TouchHandler.Priority priority)
	{
		m_CharacterInteractableComponent = characterInteractableComponent;
		RegisterTouchableComponent(priority);
	}

	public virtual void SetIsReceivingTouch(bool isReceivingTouch)
	{
		// Touch reception is toggled only through the collider's enabled flag; the touch
		// registration stays in place.
		m_Collider.enabled = isReceivingTouch;
	}

	public bool OnTouchBegan(TouchEvent evt)
	{
		m_CharacterInteractableComponent.SetActiveTouchableComponent(m_TouchableComponent);
		m_CharacterInteractableComponent.OnTouchBegan(evt);
		// Always reports the touch as handled.
		return true;
	}

	public void OnTouchMoved(TouchEvent evt)
	{
		m_CharacterInteractableComponent.SetActiveTouchableComponent(m_TouchableComponent);
		m_CharacterInteractableComponent.OnTouchMoved(evt);
	}

	public void OnTouchEnded(TouchEvent evt)
	{
		m_CharacterInteractableComponent.SetActiveTouchableComponent(m_TouchableComponent);
		m_CharacterInteractableComponent.OnTouchEnded(evt);
	}

	protected void RegisterTouchableComponent(TouchHandler.Priority priority)
	{
		// Releases any earlier registration, so a second Init does not leave two handlers
		// registered.
		TouchableComponentExtensions.CleanUp(m_TouchableComponent);

		m_TouchableComponent = new TouchableComponent(this, true);
		// Lets the handler take more than one touch at once.
		m_TouchableComponent.getTouchHandler().m_HandleMultipleTouch = true;

		m_TouchableComponent.RegisterTouchComponent(priority);
	}
}
