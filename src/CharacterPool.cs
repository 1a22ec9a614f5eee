/*
 * Parks character objects in the scene anchors of this pool and keeps their lighting matched to
 * one serialized light. AddCharacter places a character at the first anchor whose transform has no
 * children, then lights it. Lookups by character name scan the stored object of each anchor in
 * list order. A customization update runs three steps in order: copy the new look, relight the
 * character, then take a tray camera snapshot.
 */
using UnityEngine;
using System.Collections.Generic;

public class CharacterPool : MonoBehaviour 
{
	[System.Serializable]
	public class PoolAnchor
	{
		[SerializeField] private Transform m_Transform;
		[SerializeField] private InteractiveObject m_CharacterObject;

		/// <summary>
		/// An anchor counts as occupied whenever its transform has any child, whether or not that
		/// child was attached through AttachToAnchor.
		/// </summary>
		public bool IsOccupied { get { return m_Transform.childCount > 0; } }
		public InteractiveObject CharacterObject { get { return m_CharacterObject; } }
		public Transform Transform { get { return m_Transform; } set { m_Transform = value; } }
		
		public void AttachToAnchor(InteractiveObject characterObject)
		{
			if(characterObject != null)
			{
				// Reparenting happens before zeroing localPosition, so the zero offset is measured
				// from the anchor and the character sits exactly on the anchor's origin.
				characterObject.transform.parent = m_Transform;
				characterObject.transform.localPosition = Vector3.zero;
				m_CharacterObject = characterObject;
			}
		}
	}

	[SerializeField] private Light m_Light;
	[SerializeField] private List<PoolAnchor> m_Anchors = new List<PoolAnchor>();

	public void AddCharacter(InteractiveObject characterObject)
	{
		PoolAnchor availableAnchor = null;
		
		//Search for next available anchor
		for(int i = 0; i < m_Anchors.Count; ++i)
		{
			// The first free anchor in list order wins; if every anchor is occupied, the character
			// is not attached and no lighting is applied.
			if(!m_Anchors[i].IsOccupied)
			{
				availableAnchor = m_Anchors[i];
				break;
			}
		}

		if(availableAnchor != null)
		{
			availableAnchor.AttachToAnchor(characterObject);

			CharacterComponent characterComponent = characterObject.GetInteractiveComponent<CharacterComponent>();
			
			if(characterComponent != null)
			{
				UpdateLighting(characterComponent);
			}
		}
	}

	public void UpdateCharacterCustomizations(GameEnums.eCharacters characterName, CharacterCustomizations customizations)
	{
		CharacterComponent characterComponent = GetCharacterComponent(characterName);

		// Nothing happens without a tray camera. Lighting is reapplied after the customizations
		// are copied and before the snapshot, so the captured render texture shows both.
		if(characterComponent != null && characterComponent.TrayCamera != null)
		{
			//Swap the character to customize to
			characterComponent.CopyCustomizations(customizations);
			
			//Update lighting
			UpdateLighting(characterName);

			//Snapshot render texture
			characterComponent.TrayCamera.TakeSnapshot();
		}
	}

	public void UpdateLighting(GameEnums.eCharacters characterName)
	{
		CharacterComponent characterComponent = GetCharacterComponent(characterName);

		if(characterComponent != null)
		{
			UpdateLighting(characterComponent);
		}
	}

	/// <summary>
	/// Returns the first match in anchor order, or null when no stored object carries a
	/// CharacterComponent with that name; anchors with no stored object or no such component are
	/// skipped.
	/// </summary>
	public CharacterComponent GetCharacterComponent(GameEnums.eCharacters characterName)
	{
		for(int i = 0; i < m_Anchors.Count; ++i)
		{
			if(m_Anchors[i].CharacterObject != null)
			{
				CharacterComponent characterComponent = m_Anchors[i].CharacterObject.GetInteractiveComponent<CharacterComponent>();

				if(characterComponent != null && characterComponent.CharacterName == characterName)
				{
					return characterComponent;
				}
			}
		}
		return null;
	}

	/// <summary>
	/// Marks the character as a UI character, then passes it the light's direction and colour as
	/// encoded by LightEncoderHelper. The character must be non-null; the public callers check this
	/// first.
	/// </summary>
	protected void UpdateLighting(CharacterComponent character)
	{
		character.SetAsUICharacter();

		character.SetLighting(
			LightEncoderHelper.EncodeLightDirection(m_Light),
			LightEncoderHelper.EncodeLightColor(m_Light));
	}
}
