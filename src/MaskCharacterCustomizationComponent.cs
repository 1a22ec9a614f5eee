using UnityEngine;

/// <summary>
/// This is a subclass of <see cref="CharacterCustomizationComponent"/> used for face masks on <see cref="CharacterComponent"/>.
/// </summary>
/// <remarks>
/// It does not do anything specifically on any <see cref="CharacterComponent"/> 
/// other than passing it's own color ramps to the <see cref="CharacterCustomizations"/>
/// — When a <see cref="MaskCharacterCustomizationComponent"/> has it's 
/// <see cref="AddToCharacter(System.Collections.Generic.Dictionary{string, Transform}, CharacterComponent)"/> 
/// method run, it will call <see cref="CharacterCustomizations.ApplyFaceMask(float, Texture)"/>. When it's 
/// <see cref="RemoveFromCharacter"/> method runs, it will call 
/// <see cref="CharacterCustomizations.RemoveFaceMask(float)"/>.
/// </remarks>

public class MaskCharacterCustomizationComponent : CharacterCustomizationComponent
{
    /// <summary>
    /// Opacity targets handed to ApplyFaceMask and RemoveFaceMask: 1 shows the mask fully, 0 hides
    /// it.
    /// </summary>
    protected const float APPLY_MASK_TARGET_OPACITY = 1f;
	protected const float REMOVE_MASK_TARGET_OPACITY = 0f;

	[Header("Face Mask Properties")]
	[SerializeField] protected Texture m_FaceMaskColorRamp = null;

	public override void AddToCharacter(System.Collections.Generic.Dictionary<string, Transform> characterBones, CharacterComponent characterComponent)
	{
		// Base attach runs first, so the item is on the character before the face mask is tinted.
		base.AddToCharacter(characterBones, characterComponent);

		// Uses the characterComponent argument directly; m_AttachedCharacterComponent is only read
		// on removal.
		characterComponent.CharacterCustomizations.ApplyFaceMask(APPLY_MASK_TARGET_OPACITY, m_FaceMaskColorRamp, characterComponent.IsTrayCharacter);
	}

	public override void RemoveFromCharacter()
	{
		// Null when the mask was never attached, in which case there is no face mask to clear.
		if (m_AttachedCharacterComponent != null)
		{
			m_AttachedCharacterComponent.CharacterCustomizations.RemoveFaceMask(REMOVE_MASK_TARGET_OPACITY, m_AttachedCharacterComponent.IsTrayCharacter);
		}

		// Base removal runs last because it may clear m_AttachedCharacterComponent, which the mask
		// removal above still needs.
		base.RemoveFromCharacter();
	}
}
