/*
 * Reacts to a custom animation action, named by CHANGE_HAIR_ACTION, on the character holding this
 * item, and changes that character's hair according to m_HairToolType. ChangeCharacterHair is
 * subscribed to the animation controller's OnTriggerCustomAnimationAction when the item is
 * assigned to a character. It is unsubscribed on unassignment, pre-destruction and destruction. A
 * colorer applies a texture looked up by the item's name, and a dryer asks the character to dry
 * its hair. Any other tool swaps to a hair customization mapped per character and per tool. Each
 * path plays a transformation effect at the head only when the hair actually changed.
 */
using UnityEngine;

/// <summary>
/// Hair brush particle in hand specification component.
/// Should only be used on particle in hand to be used for the hair brush bag.
/// This specific script should only be used because we need to re-color the hair of the character.
/// </summary>
public class HairBrushParticleInHandSpecificationComponent : ParticleInHandSpecificationComponent
{
    #region Constants

    /// <summary>
    /// Action name compared in ChangeCharacterHair; every other custom animation action is ignored.
    /// </summary>
    protected const string CHANGE_HAIR_ACTION = "ChangeHair";

    #endregion //Constants

    #region Inspector Fields

    /// <summary>
    /// Selects the branch in ChangeCharacterHair. HAIR_COLORER and HAIR_DRYER have their own paths,
    /// and any other value is looked up in the per-character hair table.
    /// </summary>
    [SerializeField]
    protected GameEnums.eHairToolType m_HairToolType;

    #endregion //Inspector Fields


    #region Initialization

    /// <summary>
    /// Removing a handler that was never added does nothing for a C# event, so repeating the
    /// unsubscribe here, in StartPreDestruction and in OnUnassignedFromCharacter is harmless.
    /// </summary>
    protected override void OnDestroy()
    {
        if (m_CharacterAnimationController != null)
        {
            m_CharacterAnimationController.OnTriggerCustomAnimationAction -= ChangeCharacterHair;
        }
        base.OnDestroy();
    }

    /// <summary>
    /// Unsubscribes before the base pre-destruction, so later custom actions from the controller no
    /// longer reach this item while it is torn down.
    /// </summary>
    public override void StartPreDestruction(bool detachGameplayDependencies = false)
    {
        if (m_CharacterAnimationController != null)
        {
            m_CharacterAnimationController.OnTriggerCustomAnimationAction -= ChangeCharacterHair;
        }
        base.StartPreDestruction(detachGameplayDependencies);
    }

    protected override void OnAssignedToCharacter()
    {
        base.OnAssignedToCharacter();
        // The handler is subscribed only when a controller is present after the base assignment;
        // with none, this item never reacts to hair actions.
        if (m_CharacterAnimationController != null)
        {
            m_CharacterAnimationController.OnTriggerCustomAnimationAction += ChangeCharacterHair;
        }
    }

    protected override void OnUnassignedFromCharacter()
    {
        // Unsubscribes before calling the base, so it detaches from the same controller it
        // subscribed to in OnAssignedToCharacter.
        if (m_CharacterAnimationController != null)
        {
            m_CharacterAnimationController.OnTriggerCustomAnimationAction -= ChangeCharacterHair;
        }
        base.OnUnassignedFromCharacter();
    }


    #endregion //Initialization


    #region Private Methods

    /// <summary>
    /// Handler for the controller's custom animation actions, where name is the action name. Only
    /// CHANGE_HAIR_ACTION does anything, and only while a hands manager is set.
    /// </summary>
    protected void ChangeCharacterHair(string name)
    {
        if (m_CurrentCharacterHandsManager != null && name == CHANGE_HAIR_ACTION)
        {
            CharacterComponent characterComponent = m_CurrentCharacterHandsManager.CharacterComponent;
            if (m_HairToolType == GameEnums.eHairToolType.HAIR_COLORER && characterComponent != null)
            {
                if (!ApplicationServices.IsInstanceNull)
                {
                    // The texture is looked up by this item's formatted name. A null result leaves
                    // the hair untouched and plays no effect.
                    Texture texture = ApplicationServices.Instance.CharacterHairColorationService.GetHairTexture(m_InteractiveObject.CachedFormattedName);
                    if (texture != null)
                    {
                        bool changed = false;
                        // The base and highlight textures are checked separately, and each calls
                        // HairColorHasChanged before its field is overwritten. If both differ, it
                        // is called twice. Example: base already equal, highlight different → one
                        // call, and changed becomes true.
                        if (characterComponent.CharacterCustomizations.HairBaseTexture != texture)
                        {
                            characterComponent.CharacterCustomizations.HairColorHasChanged(texture);
                            characterComponent.CharacterCustomizations.HairBaseTexture = texture;
                            changed = true;
                        }
                        if (characterComponent.CharacterCustomizations.HairHighlightTexture != texture)
                        {
                            characterComponent.CharacterCustomizations.HairColorHasChanged(texture);
                            characterComponent.CharacterCustomizations.HairHighlightTexture = texture;
                            changed = true;
                        }
                        if (changed)
                        {
                            // The effect, the service update and the activity check run once, even
                            // when both textures changed.
                            ParticleSystem particle = GameServices.Instance.GameVFXService.GetVFX("GenericTransformation", false);
                            particle.transform.position = characterComponent.HeadBoneTransform.position;
                            particle.Play();
                            characterComponent.UpdateCharacterService();

                            // m_ForceCompleteActivity is validated only for a character carrying
                            // the m_ForceCompleteActivityCondition attribute.
                            if (InteractiveObjectHelper.HasAttribute(characterComponent.InteractiveObject, m_ForceCompleteActivityCondition))
                            {
                                characterComponent.WishReceiver.ForceValidateActivityWish(m_ForceCompleteActivity);
                            }
                        }
                    }
                }
            }
            else if (m_HairToolType == GameEnums.eHairToolType.HAIR_DRYER && characterComponent != null)
            {
                // Stays empty when the HAIR slot is missing or null, so gaining hair from no hair
                // also counts as a change below.
                string oldHairTypeName = string.Empty;
                if (characterComponent.CharacterCustomizations.CurrentCustomizationsDictionary.ContainsKey(GameEnums.eCharacterCustomizationBodyParts.HAIR) && characterComponent.CharacterCustomizations.CurrentCustomizationsDictionary[GameEnums.eCharacterCustomizationBodyParts.HAIR] != null)
                {
                    oldHairTypeName = characterComponent.CharacterCustomizations.CurrentCustomizationsDictionary[GameEnums.eCharacterCustomizationBodyParts.HAIR].InteractiveObject.CachedFormattedName;
                }

                // The dryer's result is judged by comparing the hair's formatted name before and
                // after this call. This path only plays the effect, with no service update or
                // activity validation.
                characterComponent.MakeHairDry(false);

                if (characterComponent.CharacterCustomizations.CurrentCustomizationsDictionary.ContainsKey(GameEnums.eCharacterCustomizationBodyParts.HAIR) && characterComponent.CharacterCustomizations.CurrentCustomizationsDictionary[GameEnums.eCharacterCustomizationBodyParts.HAIR] != null && oldHairTypeName != characterComponent.CharacterCustomizations.CurrentCustomizationsDictionary[GameEnums.eCharacterCustomizationBodyParts.HAIR].InteractiveObject.CachedFormattedName)
                {
                    ParticleSystem particle = GameServices.Instance.GameVFXService.GetVFX("GenericTransformation", false);
                    particle.transform.position = characterComponent.HeadBoneTransform.position;
                    particle.Play();
                }
            }
            else if (characterComponent != null && GameConstants.Character.CHARACTER_TO_HAIR_FROM_TOOL.ContainsKey(characterComponent.CharacterName))
            {
                string hairType = string.Empty;
                // TryGetValue leaves hairType null when this tool has no entry for the character,
                // and the IsNullOrEmpty check then skips the change.
                GameConstants.Character.CHARACTER_TO_HAIR_FROM_TOOL[characterComponent.CharacterName].TryGetValue(m_HairToolType, out hairType);
                if (!string.IsNullOrEmpty(hairType))
                {
                    string oldHairTypeName = string.Empty;
                    if (characterComponent.CharacterCustomizations.CurrentCustomizationsDictionary.ContainsKey(GameEnums.eCharacterCustomizationBodyParts.HAIR) && characterComponent.CharacterCustomizations.CurrentCustomizationsDictionary[GameEnums.eCharacterCustomizationBodyParts.HAIR] != null)
                    {
                        oldHairTypeName = characterComponent.CharacterCustomizations.CurrentCustomizationsDictionary[GameEnums.eCharacterCustomizationBodyParts.HAIR].InteractiveObject.CachedFormattedName;
                    }
                    // If the same hair is already worn, nothing is removed and no effect plays.
                    if (hairType != oldHairTypeName)
                    {
                        // Accessories incompatible with the target hair are removed before the new
                        // hair is applied.
                        characterComponent.CharacterCustomizations.RemoveIncompatibleAccessoryForHair(hairType);
                        characterComponent.CustomizeCharacterByCustomizationName(hairType);

                        ParticleSystem particle = GameServices.Instance.GameVFXService.GetVFX("GenericTransformation", false);
                        particle.transform.position = characterComponent.HeadBoneTransform.position;
                        particle.Play();
                    }
                }
            }
        }
    }

    #endregion //Private Methods
}
