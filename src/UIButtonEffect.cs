using UnityEngine;

/// <summary>
/// Base for effects that react to UIButton notifications; subclasses override the down, up, fire
/// and cancel hooks.
/// </summary>
public abstract class UIButtonEffect : Observer
{
    #region Member Fields
    // Inspector members
	public GameObject m_GameObjectToEffect;
	
	// Protected members
	protected UIButton m_Button;
	#endregion
	
	#region Unity Methods
	public void Awake ()
	{
		// Get the UIButton component
		UIButton button = gameObject.GetComponent<UIButton>();
		
		// If this object has a UIButton, and it's not already in the subjects list, add it
		if (button != null && m_SubjectsList.Contains(button) == false)
		{
			m_SubjectsList.Add(button);
		}
		
		// If no game object was targeted for this effect, use this game object
		if (m_GameObjectToEffect == null)
		{
			m_GameObjectToEffect = gameObject;
		}
	}
	#endregion
	
	#region observer implementation
	public override void OnNotify (ISubject subject, object args)
	{
		// Base handling runs first, then only UIButton subjects are dispatched.
		base.OnNotify(subject, args);
		// Subject is a UI Button
		if (subject is UIButton)
		{
			// Set the subject as the UIButton
			m_Button = subject as UIButton;

			// If our subject is pressed down
			if(m_Button.IsDown(subject, args)) 
			{
				// Call the OnButtonDown method
				OnButtonDown();
			}
			// Otherwise if our subject is released
			else if(m_Button.IsUp(subject, args)) 
			{
				// Call the OnButtonUp method
				OnButtonUp();
			}
			else if (m_Button.IsFired (subject, args)) 
			{
				OnButtonFire ();
			}
			else if (m_Button.IsCanceled (subject, args)) 
			{
				OnButtonCancel ();
			}
		}
	}
	
	// Reactive method for when the button is pressed down
	protected virtual void OnButtonDown()
	{
	}
	
	// Reactive method for when the button is released
	protected virtual void OnButtonUp()
	{
	}

	protected virtual void OnButtonFire()
	{
	}

	protected virtual void OnButtonCancel()
	{
	}
	#endregion
}
