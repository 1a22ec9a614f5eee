using UnityEngine;

/// <summary>
/// Base for tray behaviour; the defaults accept everything and report no action.
/// </summary>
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
	/// Compares screen-space boxes: the object's box is centred on its projected centre, with
	/// half-size equal to centre-to-max in screen space. Depth is zeroed on both centres.
	/// </summary>
	public virtual bool IsWithinBounds(Collider componentUICollider, Collider objectCollider)
	{
		Camera gUICamera = CameraManager.Instance.GUICamera;
		Camera camera = CameraManager.Instance["GameSceneCamera"];
		Vector3 vector = camera.WorldToScreenPoint(objectCollider.bounds.center);
		vector = new Vector3(vector.x, vector.y, 0f);
		Vector3 vector2 = camera.WorldToScreenPoint(new Vector3(objectCollider.bounds.max.x, objectCollider.bounds.max.y, objectCollider.bounds.max.z));
		Vector3 vector3 = vector2 - vector;
		Vector3 vector4 = gUICamera.WorldToScreenPoint(componentUICollider.bounds.center);
		vector4 = new Vector3(vector4.x, vector4.y, 0f);
		Vector3 vector5 = gUICamera.WorldToScreenPoint(componentUICollider.bounds.max) - vector4;
		// The UI box is projected the same way, doubling its offset into a full size.
		Bounds bounds = new Bounds(vector4, vector5 * 2f);
		// Doubling the offset turns a half-extent into a full size.
		Bounds bounds2 = new Bounds(vector, vector3 * 2f);
		return bounds.Intersects(bounds2);
	}

	public virtual bool IsInteractiveObjectAcceptable(InteractiveObject interactiveObject)
	{
		return true;
	}

	public virtual void OnObjectDragOver(InteractiveObject interactiveObject, BaseUISolvableComponent uiSolvableComponent)
	{
	}

	public virtual SolverOutput OnObjectDragMoved(InteractiveObject interactiveObject, BaseUISolvableComponent uiSolvableComponent)
	{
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
