using UnityEngine;

/// <summary>
/// Scales the target relative to its scale at first press: a down scale of (0.9, 0.9, 1) on an
/// initial (2, 2, 1) gives (1.8, 1.8, 1).
/// </summary>
public class UIButtonScaleEffect : UIButtonEffect
{
	#region member fields
	// Inspector members	
	public Vector3 m_DownScale = Vector3.one;
	public Vector3 m_UpScale = Vector3.one;
	public Vector3 m_FireScale = Vector3.one;
	
	// Protected members
	protected Vector3 m_InitialScale;
	/// <summary>
	/// Set on the first press so the initial scale is captured once, before any effect changes it.
	/// </summary>
	protected bool m_ScaleInitialized;
	#endregion

	#region observer
	protected override void OnButtonDown ()
	{
		if (m_ScaleInitialized == false) 
		{
			// Reads the target's own scale, which may differ from this object's when
			// m_GameObjectToEffect points elsewhere.
			m_InitialScale = m_GameObjectToEffect.transform.localScale;
			m_ScaleInitialized = true;
		}
		// Set the local scale of the game object to the down scale values
		m_GameObjectToEffect.transform.localScale = new Vector3(m_DownScale.x * m_InitialScale.x, m_DownScale.y * m_InitialScale.y, m_DownScale.z * m_InitialScale.z);
	}
	
	/// <summary>
	/// Before the first press m_InitialScale is still zero, so a release or cancel arriving first
	/// sets the target's scale to zero.
	/// </summary>
	protected override void OnButtonUp ()
	{
		// Restore the initial local scale of the game object
		m_GameObjectToEffect.transform.localScale = m_InitialScale;
	}
	
	protected override void OnButtonFire ()
	{
		// Uses the scale captured on the first press; if fire comes before any press, this
		// multiplies by zero.
		m_GameObjectToEffect.transform.localScale = new Vector3(m_FireScale.x * m_InitialScale.x, m_FireScale.y * m_InitialScale.y, m_FireScale.z * m_InitialScale.z);
	}

	/// <summary>
	/// Cancel restores the same scale as a release.
	/// </summary>
	protected override void OnButtonCancel ()
	{
		OnButtonUp ();
	}
	#endregion
}
