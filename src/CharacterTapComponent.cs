/*
 * Forwards taps to the CharacterComponent found on the same interactive object during dependency
 * setup. If none was found, taps get only the base handling.
 */
using UnityEngine;

public class CharacterTapComponent : BaseTapComponent 
{
    // REFS
    private CharacterComponent m_CharacterComponent; 
	
	// FUNCTIONS
	public override void InitializeDependencies()
	{
        base.InitializeDependencies();
        m_CharacterComponent = m_InteractiveObject.GetInteractiveComponent<CharacterComponent>();
    }

    // When this object is tapped
    public override void OnTapped()
	{
        base.OnTapped();

        if(m_CharacterComponent != null)
        {
            m_CharacterComponent.OnTapped();
        }
    }
}
