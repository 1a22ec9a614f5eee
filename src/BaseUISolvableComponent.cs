/*
 * Scene-side half of a UI drop target: it holds a BaseUISolvable, links that solvable back to
 * itself, and forwards acceptance, bounds and drag callbacks to it. Initialize must run first,
 * because it sets the link, copies the start-active flag and registers with the interaction
 * manager. StartDestruction unregisters. While the target is inactive, bounds tests fail, so it
 * ignores drags.
 */
using UnityEngine;

public class BaseUISolvableComponent : BaseInteractiveComponent
{
	[SerializeField]
	protected BaseUISolvable m_UISolvable;

	[SerializeField]
	protected bool m_IsActiveAtStart = true;

	[SerializeField]
	protected Collider m_ComponentUICollider;

	/// <summary>
	/// Read by IsWithinBounds. It is seeded from m_IsActiveAtStart in Initialize and toggled
	/// through SetActive, for example by the character tray when it collapses.
	/// </summary>
	private bool m_IsActive;

	public virtual bool IsActive()
	{
		return m_IsActive;
	}

	public virtual void SetActive(bool isActive)
	{
		m_IsActive = isActive;
	}

	public override bool IsInteractiveObjectAcceptable(InteractiveObject interactiveObject, bool ignoreReceivingItemStatus = false)
	{
		// The base rules veto first, so the solvable only judges objects the base already accepts.
		if (!base.IsInteractiveObjectAcceptable(interactiveObject, ignoreReceivingItemStatus))
		{
			return false;
		}
		return m_UISolvable.IsInteractiveObjectAcceptable(interactiveObject);
	}

	public override void Initialize(InteractiveObject interactiveObject)
	{
		base.Initialize(interactiveObject);
		// Gives the solvable the component it calls SetActive on, as the character tray does when
		// it collapses or reopens.
		m_UISolvable.UISolvableComponent = this;
		m_IsActive = m_IsActiveAtStart;
		RegisterToInteractionManager();
	}

	public bool IsWithinBounds(Collider objectCollider)
	{
		// Short-circuits, so an inactive target returns false without projecting anything.
		return IsActive() && m_UISolvable.IsWithinBounds(m_ComponentUICollider, objectCollider);
	}

	public SolverOutput ProcessObjectDragged(InteractiveObject interactiveObject)
	{
		return m_UISolvable.OnObjectDragMoved(interactiveObject, this);
	}

	public SolverOutput OnObjectDropped(InteractiveObject interactiveObject)
	{
		return m_UISolvable.OnObjectDropped(interactiveObject, this);
	}

	public void OnObjectDragOver(InteractiveObject interactiveObject)
	{
		m_UISolvable.OnObjectDragOver(interactiveObject, this);
	}

	public void OnObjectDragOut(InteractiveObject interactiveObject)
	{
		m_UISolvable.OnObjectDragOut(interactiveObject, this);
	}

	public override void StartDestruction(bool detachGameplayDependencies = false)
	{
		base.StartDestruction(detachGameplayDependencies);
		// Unregisters after base teardown so the manager stops offering this target for drops.
		UnregisterToInteractionManager();
	}

	protected virtual void RegisterToInteractionManager()
	{
		GameServices.Instance.InteractionManagerService.RegisterUISolvableComponent(this);
	}

	protected virtual void UnregisterToInteractionManager()
	{
		GameServices.Instance.InteractionManagerService.UnregisterUISolvableComponent(this);
	}
}
