using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using static GameEnums;

/// <summary>
/// Pool water surface that drops characters in with a splash, dresses them in swimwear and tracks
/// one entry tween per character.
/// </summary>
public class PoolSurfaceComponent : WaterSurfaceComponent
{
    // Local Constants
    private readonly string[] HUMAN_POOL_IN_SFX = new string[] { "BDH_Patio_HumanPoolIN_1", "BDH_Patio_HumanPoolIN_2" };
    private const float POOL_DROP_DOWN_Y_OFFSET = -3.0f;
    private const float POOL_DROP_DOWN_DURATION = 0.5f;
    private const float POOL_RESURFACE_DURATION = 0.75f;

    // Private Members.
    private Dictionary<InteractiveObject, Sequence> m_AttachingSequenceDictionary = new Dictionary<InteractiveObject, Sequence>();

    // Protected members.
    protected WardrobeDistributorComponent m_WardrobeDistributorComponent;

    // Local Variable
    private Vector3 m_SplashPosition = Vector3.zero;

    /// <summary>
    /// Attaches an interactive object to the attachment point and parents it to that object.
    /// </summary>
    /// <param name="attachingObject">The object to attach.</param>
    /// <param name="snap">Should we instantaneously snap to the attachment point instead of using a transition?</param>
    /// <returns>True if the object was successfully attached to the attachment point, false otherwise.</returns>
    public override bool AttachObject(InteractiveObject attachingObject, bool snap = false)
    {
        Vector3 attachPosition;

        // Effects run only after the base accepted the attachment, and only for characters; other
        // objects attach silently.
        bool isAttached = base.AttachObject(attachingObject, out attachPosition, snap);

        if (isAttached)
        {
            CharacterComponent character = attachingObject.GetInteractiveComponent<CharacterComponent>();
            if (character != null)
            {
                ProcessCharacterAttached(character, attachPosition);

                TriggerOnEnterWaterEffects(attachingObject, snap);
            }
        }

        return isAttached;
    }

    /// <summary>
    /// Detaches an interactive object from the attachment it is currently attached to. Does nothing if object is not attached.
    /// </summary>
    /// <param name="detachingObject">The object to detach.</param>
    public override void DetachObject(InteractiveObject detachingObject)
    {
        CharacterComponent character = detachingObject.GetInteractiveComponent<CharacterComponent>();
        if (character != null)
        {
            ProcessCharacterDetached(character);
        }

        // Dripping is switched on for every detaching object, not only characters, so objects
        // leaving the pool keep a wet trail.
        SetWaterDrippingStatus(detachingObject, true);

        // Call parent implementation.
        base.DetachObject(detachingObject);
    }

    /// <summary>
    /// Triggers destruction of the interactive object to which the interactive component is attached.
    /// This accounts for the ownership removal and reclaiming of the fixture for furniture.
    /// </summary>
    public override void StartPreDestruction(bool detachGameplayDependencies = false)
    {
        base.StartPreDestruction(detachGameplayDependencies);
        // Killing the tweens stops their OnComplete callbacks from running on characters after the
        // pool is gone.
        foreach (KeyValuePair<InteractiveObject, Sequence> animationPair in m_AttachingSequenceDictionary)
        {
            if (animationPair.Value != null)
            {
                animationPair.Value.Kill();
            }
        }
        m_AttachingSequenceDictionary.Clear();
    }

    /// <summary>
    /// Triggers when an object enters the water.
    /// </summary>
    /// <param name="attachingObject"></param>
    /// <param name="snap"></param>
    protected virtual void TriggerOnEnterWaterEffects(InteractiveObject attachingObject, bool snap)
    {
        // Play wet/splash VFX.
        if (!snap && attachingObject != null)
        {
            // Play Splash VFX
            ParticleSystem splashVFX = m_WaterHandler.GetWaterVFX(WaterHandler.eWaterVFXType.DIVE_SPLASH_1);
            if (splashVFX != null)
            {
                Vector3 attachingObjectPosition = attachingObject.transform.position;
                Vector3 waterPlanePosition = m_WaterHandler.WaterPlanePosition;

                m_SplashPosition.x = attachingObjectPosition.x;
                // The splash sits at the character's X/Z but at the water plane height, not at the
                // character's own height.
                m_SplashPosition.y = waterPlanePosition.y;
                m_SplashPosition.z = attachingObjectPosition.z;

                splashVFX.transform.position = m_SplashPosition;
                splashVFX.Play();
            }
        }

        SetWaterDrippingStatus(attachingObject, false);
    }

    /// <summary>
    /// Sets the water-drip status for the attaching interactive object.
    /// </summary>
    /// <param name="interactiveObject"></param>
    protected virtual void SetWaterDrippingStatus(InteractiveObject interactiveObject, bool active)
    {
        if (interactiveObject != null)
        {
            WaterDrippingStainComponent waterDrippingComponent = interactiveObject.GetInteractiveComponent<WaterDrippingStainComponent>();
            if (waterDrippingComponent != null)
            {
                waterDrippingComponent.SetActive(active);
            }
        }
    }

    /// <summary>
    /// Initializes the water handler with room bound events.
    /// </summary>
    protected override void InitializeWaterHandler()
    {
        base.InitializeWaterHandler();

        // Get Wardrobe data from RoofTerrace room.
        Room room = GameServices.Instance.HouseService.GetRoomById("RoomRoofTerrace");
        if (room != null)
        {
            PoolWardrobeRoomBoundObject poolWardrobeRoomBoundObject = room.GetRoomStaticObject<PoolWardrobeRoomBoundObject>("PoolWardrobe");

            // Assumes the room always contains a "PoolWardrobe" object; only a missing room is
            // logged.
            m_WardrobeDistributorComponent = poolWardrobeRoomBoundObject.WardrobeDistributorComponent;

            // Play loop SFX.
            AudioManager.AudioSourceData audioSource = new AudioManager.AudioSourceData(false, 1.0f, 1.0f, 1.0f, 100f, AudioRolloffMode.Linear);
            audioSource.m_VolumeRolloffMode = AudioRolloffMode.Linear;
            audioSource.m_MaxDistance = 25f;
            audioSource.m_MinDistance = 0f;

            AudioManager.Instance.Play3DLoopingSFXUnderTransform(gameObject, AudioManager.eSfxType.SFX, transform, "BDH_Patio_Pool_Amb", "BDH_Patio_Pool_Amb", "BDH_Patio_Pool_Amb", 
                "PoolAmbienceSFX", audioSource);
        }
        else
        {
            Debug.LogError("[Base Pool Activity FEC] Cannot find WaterHandler, initialization failed.");
        }
    }

    /// <summary>
    /// Processes character attaching and assigns animations and customizations.
    /// </summary>
    /// <param name="characterComponent"></param>
    /// <param name="attachingPosition"></param>
    protected virtual void ProcessCharacterAttached(CharacterComponent characterComponent, Vector3 attachingPosition)
    {
        characterComponent.CharacterCustomizations.TrySelfDestroyCurrentCustomizations(GameEnums.eCharacterCustomizationSelfDestructionCondition.WATER);
        characterComponent.DropObjects(null, false);
        // Order matters: held objects are dropped and water-sensitive customizations removed
        // before the swim outfit is applied.
        ChangeCharacterClothingInPool(characterComponent);

        //Check for wet hair requirement
        if (!characterComponent.CharacterCustomizations.IsCharacterWearingWetHair())
        {
            characterComponent.MakeHairWet();
        }

        StartAttachAnimationSequence(characterComponent, attachingPosition);

        // Characters missing from the species table get no entry sound but are otherwise handled
        // normally.
        if (GameConstants.CHARACTER_TO_SPECIES.ContainsKey(characterComponent.CharacterName))
        {
            GameEnums.eSpeciesType speciesType = GameConstants.CHARACTER_TO_SPECIES[characterComponent.CharacterName];

            if (speciesType == GameEnums.eSpeciesType.DOG)
            {
                AudioManager.Instance.Play3DSFXUnderTransform(characterComponent.gameObject, AudioManager.eSfxType.SFX, characterComponent.transform, "BDH_Patio_PuppyPoolIN", null);
            }
            else if (speciesType == GameEnums.eSpeciesType.CAT)
            {
                AudioManager.Instance.Play3DSFXUnderTransform(characterComponent.gameObject, AudioManager.eSfxType.SFX, characterComponent.transform, "BDH_Patio_CatPoolIN", null);
            }
            else if (speciesType == GameEnums.eSpeciesType.HUMAN)
            {
                AudioManager.Instance.PlayRandom3DSFXUnderTransform(HUMAN_POOL_IN_SFX, characterComponent.gameObject, AudioManager.eSfxType.SFX, characterComponent.transform, null);
            }
        }
    }

    /// <summary>
    /// Processes character detachment to revert some actions.
    /// </summary>
    /// <param name="characterComponent"></param>
    protected virtual void ProcessCharacterDetached(CharacterComponent characterComponent)
    {
        // Kills an in-progress entry tween so a character pulled out mid-dive is not moved back
        // into the water and its resurface callback never re-enables it.
        if (m_AttachingSequenceDictionary.ContainsKey(characterComponent.InteractiveObject))
        {
            Sequence currentAttacingTween = m_AttachingSequenceDictionary[characterComponent.InteractiveObject];
            if (currentAttacingTween != null)
            {
                currentAttacingTween.Kill();
                m_AttachingSequenceDictionary[characterComponent.InteractiveObject] = null;
            }

            m_AttachingSequenceDictionary.Remove(characterComponent.InteractiveObject);
        }

        characterComponent.InteractiveObject.IsInteractable = true;
        characterComponent.CharacterCustomizations.RemoveActivityCustomizations();
        characterComponent.CharacterAnimationController.SetPoolLayerWeightStatus(false);

        if (GameConstants.CHARACTER_TO_SPECIES.ContainsKey(characterComponent.CharacterName))
        {
            GameEnums.eSpeciesType speciesType = GameConstants.CHARACTER_TO_SPECIES[characterComponent.CharacterName];

            if (speciesType == GameEnums.eSpeciesType.DOG)
            {
                AudioManager.Instance.Play3DSFXUnderTransform(characterComponent.gameObject, AudioManager.eSfxType.SFX, characterComponent.transform, "BDH_Patio_PuppyPoolOUT", null);
            }
            else if (speciesType == GameEnums.eSpeciesType.CAT)
            {
                AudioManager.Instance.Play3DSFXUnderTransform(characterComponent.gameObject, AudioManager.eSfxType.SFX, characterComponent.transform, "BDH_Patio_CatPoolOUT", null);
            }
            else if (speciesType == GameEnums.eSpeciesType.HUMAN)
            {
                AudioManager.Instance.Play3DSFXUnderTransform(characterComponent.gameObject, AudioManager.eSfxType.SFX, characterComponent.transform, "BDH_Patio_HumanPoolOUT", null);
            }
        }
    }

    /// <summary>
    /// Responsible on changing the character's clothing once dropped on the pool.
    /// </summary>
    /// <param name="characterComponent"></param>
    protected virtual void ChangeCharacterClothingInPool(CharacterComponent characterComponent)
    {
        // Animals keep their outfit; only non-animals lose a hat and get swimwear.
        if (InteractiveObjectHelper.HasAttribute(characterComponent.InteractiveObject, eAttributes.ANIMAL))
        {
            return;
        }

        if (characterComponent.CharacterCustomizations.CurrentCustomizationsDictionary.ContainsKey(eCharacterCustomizationBodyParts.HAT) &&
           characterComponent.CharacterCustomizations.CurrentCustomizationsDictionary[eCharacterCustomizationBodyParts.HAT] != null)
        {
            CharacterCustomizationComponent currentHatCustomization = characterComponent.CharacterCustomizations.CurrentCustomizationsDictionary[eCharacterCustomizationBodyParts.HAT];

            // Remove the hat customization from character and register it to the wardrobe distributor for donation.
            characterComponent.CharacterCustomizations.RemoveCustomizationOnBodyPart(GameEnums.eCharacterCustomizationBodyParts.HAT, true);
            // The removed hat goes to the wardrobe distributor instead of being discarded.
            m_WardrobeDistributorComponent.AddCustomization(currentHatCustomization, true);
        }

        // Add swimming outfit to the character.
        characterComponent.CharacterCustomizations.TrySetActivityOutfit(eCharacterActivityOutfitType.SWIMMING, m_WardrobeDistributorComponent,
            false, null);
    }

    /// <summary>
    /// Executes Sequence of Events for the Character Attaching.
    /// </summary>
    /// <param name="characterComponent"></param>
    /// <param name="attachingPosition"></param>
    protected virtual void StartAttachAnimationSequence(CharacterComponent characterComponent, Vector3 attachingPosition)
    {
        Vector3 targetAttachingPosition = attachingPosition;

        // Trigger jump animation
        characterComponent.CharacterAnimationController.PlayTrigger(eCharacterAnimationTriggers.SWIM_IN_TRANSITION, true);

        Sequence characterAttachingTween = DOTween.Sequence();
        // Drops 3 units below the attach point over 0.5s, then rises back to the exact attach
        // point over 0.75s while the resurface animation plays.
        characterAttachingTween.Append(characterComponent.InteractiveObject.transform.DOMoveY(targetAttachingPosition.y + POOL_DROP_DOWN_Y_OFFSET, POOL_DROP_DOWN_DURATION));
        characterAttachingTween.AppendCallback(() => { TriggerResurfaceAnimation(characterComponent); });
        // Joined to the callback, the rise starts right after the drop; the whole sequence lasts
        // 1.25s.
        characterAttachingTween.Join(characterComponent.InteractiveObject.transform.DOMove(targetAttachingPosition, POOL_RESURFACE_DURATION));
        characterAttachingTween.OnComplete(() => { OnCharacterResurfaceCompleted(characterComponent); });
        // The character stays non-interactable until the resurface completes or it is detached.
        characterComponent.InteractiveObject.IsInteractable = false;

        // A duplicate attach keeps the first registered tween, so the new tween runs untracked and
        // cannot be killed on detach.
        if (m_AttachingSequenceDictionary.ContainsKey(characterComponent.InteractiveObject))
        {
            Debug.LogErrorFormat("[Pool Area Error] Object {0} already has an attaching sequence, attaching sequence cannot be registered.", characterComponent.InteractiveObject.CachedName);
        }
        else
        {
            m_AttachingSequenceDictionary.Add(characterComponent.InteractiveObject, characterAttachingTween);
        }
    }

    /// <summary>
    /// Triggers the resurfacing animation.
    /// </summary>
    /// <param name="characterComponent"></param>
    protected virtual void TriggerResurfaceAnimation(CharacterComponent characterComponent)
    {
        characterComponent.CharacterAnimationController.PlayTrigger(eCharacterAnimationTriggers.SWIM_IDLE_RESURFACE, true);
    }

    /// <summary>
    /// Triggers changes after the character is popped to the pool surface.
    /// </summary>
    /// <param name="characterComponent"></param>
    protected virtual void OnCharacterResurfaceCompleted(CharacterComponent characterComponent)
    {
        characterComponent.CharacterAnimationController.SetPoolLayerWeightStatus(true);
        characterComponent.InteractiveObject.IsInteractable = true;
    }
}
