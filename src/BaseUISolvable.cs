/*
 * Base class for drop targets drawn in the GUI layer that world objects can be dragged onto. It
 * decides whether a dragged object's screen rectangle overlaps its UI collider, and it supplies
 * drag callbacks that do nothing until a subclass overrides them. A BaseUISolvableComponent holds
 * one instance, gives it a back-reference through UISolvableComponent, and forwards each drag
 * event to it, passing itself along.
 */
using UnityEngine;

public abstract class BaseUISolvable : MonoBehaviour
{
	protected BaseUISolvableComponent m_UISolvableComponent;

	public BaseUISolvableComponent UISolvableComponent
	{
		get
		{
			return m_UISolvableComponent;
		}
		set
		{
			m_UISolvableComponent = value;
		}
	}

	/// <summary>
	/// Both colliders are projected to screen space and then compared as screen boxes: the object
	/// through the game scene camera and the UI through the GUI camera. Example: an object centre
	/// at (400, 300) with its max corner at (450, 340) gives a half size of (50, 40), so the box
	/// spans x 350–450 and y 260–340.
	/// </summary>
	public virtual bool IsWithinBounds(Collider componentUICollider, Collider objectCollider)
	{
		Camera guiCamera = CameraManager.Instance.GUICamera;
		Camera gameSceneCamera = CameraManager.Instance["GameSceneCamera"];
		Vector3 objectScreenCenter = gameSceneCamera.WorldToScreenPoint(objectCollider.bounds.center);
		// Dropping depth puts both centres at z = 0. The max corner keeps its depth, which only
		// affects the z extent.
		objectScreenCenter = new Vector3(objectScreenCenter.x, objectScreenCenter.y, 0f);
		Vector3 objectScreenMax = gameSceneCamera.WorldToScreenPoint(new Vector3(objectCollider.bounds.max.x, objectCollider.bounds.max.y, objectCollider.bounds.max.z));
		Vector3 objectScreenHalfSize = objectScreenMax - objectScreenCenter;
		Vector3 uiScreenCenter = guiCamera.WorldToScreenPoint(componentUICollider.bounds.center);
		uiScreenCenter = new Vector3(uiScreenCenter.x, uiScreenCenter.y, 0f);
		Vector3 uiScreenHalfSize = guiCamera.WorldToScreenPoint(componentUICollider.bounds.max) - uiScreenCenter;
		// The UI box is projected the same way, doubling its offset into a full size.
		Bounds uiScreenBounds = new Bounds(uiScreenCenter, uiScreenHalfSize * 2f);
		Bounds objectScreenBounds = new Bounds(objectScreenCenter, objectScreenHalfSize * 2f);
		return uiScreenBounds.Intersects(objectScreenBounds);
	}

	/// <summary>
	/// By default every object is accepted. The component applies its own base rules before it asks
	/// this.
	/// </summary>
	public virtual bool IsInteractiveObjectAcceptable(InteractiveObject interactiveObject)
	{
		return true;
	}

	public virtual void OnObjectDragOver(InteractiveObject interactiveObject, BaseUISolvableComponent uiSolvableComponent)
	{
	}

	public virtual SolverOutput OnObjectDragMoved(InteractiveObject interactiveObject, BaseUISolvableComponent uiSolvableComponent)
	{
		// The default outputs report that no action was taken.
		return new SolverOutput(false);
	}

	public virtual SolverOutput OnObjectDropped(InteractiveObject interactiveObject, BaseUISolvableComponent uiSolvableComponent)
	{
		return new SolverOutput(false);
	}

	public virtual void OnObjectDragOut(InteractiveObject interactiveObject, BaseUISolvableComponent uiSolvableComponent)
	{
	}
}
