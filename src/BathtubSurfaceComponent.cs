using UnityEngine;

/// <summary>
/// Component that contains the surface behaviours for bathtub.
/// </summary>
public class BathtubSurfaceComponent : SurfaceComponent
{
	#region Exposed fields

	[Header("Bathtub - Parameters")]
	[SerializeField]
	protected WaterHandler m_WaterHandler = null;

	#endregion

	#region Overriden methods

	/// <summary>
	/// Called when class is going to destroyed.
	/// </summary>
	protected override void OnDestroy()
	{
		base.OnDestroy();

		// Cleared on destroy so the flag set in Initialize does not outlive the object.
		m_DisableSurface = false;
	}

	/// <summary>
	/// Initializes the interactive surface. This is the base initialization implementation and must be extended.
	/// </summary>
	public override void Initialize(InteractiveObject interactiveObject)
	{
		base.Initialize(interactiveObject);

		// Mark as disable on very first load. Until it has been filled.
		m_DisableSurface = true;

		// Initialize water handler.
		if(m_WaterHandler != null)
		{
			m_WaterHandler.Initialize(false);
		}
		else
		{
			Debug.LogError("Cannot find WaterHandler, initialization failed.");
		}
	}

    /// <summary>
    /// Checks the interactive object if it can be accepted 
    /// </summary>
    /// <returns><c>true</c>, if InteractiveObject successfully added, <c>false</c> otherwise.</returns>
    /// <param name="interactiveObject">InteractiveObject.</param>
    /// <param name="ignoreReceivingItemStatus">If set to <c>true</c> ignore receiving item status.</param>
	public override bool IsInteractiveObjectAcceptable(InteractiveObject interactiveObject, bool ignoreReceivingItemStatus = false)
	{
		return !m_DisableSurface && base.IsInteractiveObjectAcceptable(interactiveObject, ignoreReceivingItemStatus);
	}

	/// <summary>
    /// Attaches an InteractiveObject to this surface.
    /// </summary>
    /// <returns><c>true</c>, if InteractiveObject attached, <c>false</c> otherwise.</returns>
    /// <param name="attachingObject">Attaching object.</param>
    /// <param name="snap">If set to <c>true</c> snap.</param>
	public override bool AttachObject(InteractiveObject attachingObject, bool snap = false)
	{
		Vector3 intendedLocalPosition = Vector3.zero;

		// Check if item actually attached/added.
		bool isAttached = base.AttachObject(attachingObject, out intendedLocalPosition, snap);
		if(isAttached && m_WaterHandler != null)
		{
			// Add into handler.
			m_WaterHandler.AddFloatingObject(attachingObject);
		}

		return isAttached;
	}

	/// <summary>
	/// Detaches an InterativeObject from this surface.
	/// </summary>
	/// <param name="detachingObject">Detaching object.</param>
	public override void DetachObject(InteractiveObject detachingObject)
	{
		// Remove from handler.
		if(m_WaterHandler != null)
		{
			m_WaterHandler.RemoveFloatingObject(detachingObject);
		}

		base.DetachObject(detachingObject);
	}

    /// <summary>
    /// Called before the interactive component is getting ready for destruction. Not yet destroyed.
    /// </summary>
	public override void StartPreDestruction(bool detachGameplayDependencies = false)
	{
		base.StartPreDestruction(detachGameplayDependencies);

		// Dropped here so later attach or detach calls during destruction skip the handler.
		m_WaterHandler = null;
	}

	#endregion
}
