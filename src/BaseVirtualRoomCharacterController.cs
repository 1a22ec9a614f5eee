/*
 * Hosts a character inside a mirror-style scene and restyles it as clothing and hair change.
 * Initialize must run first. It parents the character under the anchor, records the starting
 * clothes and hair textures, and swaps in-game shaders for mirror shaders through a shared
 * MaterialShaderSwapHelper. It also collapses each material's clip range to the anchor height.
 * SwapClothingPiece and RemoveClothingPiece follow one path: change the customization, clear the
 * helper's copies and re-swap shaders, then rebuild that tray's white-flash sequence. They then
 * set clip heights, play a particle burst, and reapply lighting and render queues.
 * StartClipHeightTransition sweeps _PositionTop between the anchor and the top of the character,
 * and OnDestroy kills every tween and particle instance.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// A base class FOR ALL Virtual Mirror and Virtual mirror like scenes.
/// Anything generic goes here. Extend this class for any specific VM functionality.
/// </summary>
public class BaseVirtualRoomCharacterController : MonoBehaviour
{
    /// <summary>
    /// Length of one leg of the white flash. With two Yoyo loops the flash takes 0.7s in total, and
    /// the callback inserted at 0.35s fires at its peak.
    /// </summary>
    protected const float CLOTHING_SWAP_WHITE_EFFECT_DURATION = .35f;
    protected const float CLOTHING_SWAP_WHITE_EFFECT_VALUE = 1f;
    protected const float TWEEN_ROTATE_DURATION = 1f;
    protected const float TWEEN_END_ROTATE_DURATION = .2f;
    /// <summary>
    /// Used as a relative Y rotation, so the character turns two full turns from wherever it is
    /// facing.
    /// </summary>
    protected const float TWEEN_ROTATE_AMOUNT = 720f;
    /// <summary>
    /// Used as an absolute local Y target with FastBeyond360 and no SetRelative, so the end angle
    /// does not depend on the start angle.
    /// </summary>
    protected const float TWEEN_PET_ROTATE_AMOUNT = 864f;
    /// <summary>
    /// Absolute local Y angle that RotateCharacterForward tweens to.
    /// </summary>
    protected const float TWEEN_ROTATE_END = 180f;

    /// <summary>
    /// Float driven on the helper's copy materials from its current value up to
    /// CLOTHING_SWAP_WHITE_EFFECT_VALUE and back.
    /// </summary>
    protected const string CLOTHING_SWAP_WHITE_EFFECT_SHADER_PROPERTY = "_ColorationOverride";
    /// <summary>
    /// Any material whose helper id contains this text is left out of the white flash.
    /// </summary>
    protected const string SKIN_MATERIAL_STRING = "Skin";

    /// <summary>
    /// Set to COLOR_BOOST_PROPERTY_VALUE by OnShaderSwap on swapped materials, except those that
    /// came from the ArrayLight3Lights shader.
    /// </summary>
    protected const string COLOR_BOOST_PROPERTY_NAME = "_ColorBoost";
    protected const float COLOR_BOOST_PROPERTY_VALUE = 1f;
    protected const float COLOR_BOOST_PROPERTY_VALUE_NO_TEXTURE = .7f;

    /// <summary>
    /// Glow alpha reached at the start of a clip transition. It fades back to 0 at the end.
    /// </summary>
    protected const float CLIP_HEIGHT_TRANSITION_GLOW_FADE = 1f;
    /// <summary>
    /// Seconds for each glow fade. The fade-out is inserted at duration minus this, so it finishes
    /// exactly when the sweep ends.
    /// </summary>
    protected const float CLIP_HEIGHT_TRANSITION_GLOW_FADE_DURATION = .05f;
    protected const string HEAD_FIND = "_Head";
    protected const string EYELASH_FIND = "Eyelash";
    /// <summary>
    /// One past Unity's Transparent queue of 3000. Eyelash materials and materials on the
    /// transparent mirror shader draw after other transparent geometry.
    /// </summary>
    protected const int EYELASH_RENDER_QUEUE = 3001;
    protected const float PET_DEFAULT_ROTATION = .6f;

    [SerializeField]
    protected RalvovikUISlider m_CharacterRotationSlider;
    [SerializeField]
    protected Transform m_CharacterAnchor;
    [SerializeField]
    protected VirtualMirrorParticleSystem m_ParticleSystemPrefabCopy;
    [SerializeField]
    protected ParticleSystem m_ClipHeightTransitionParticleSystem;
    /// <summary>
    /// Its alpha is zeroed in Initialize and faded in and out by StartClipHeightTransition.
    /// </summary>
    [SerializeField]
    protected AlriLix m_ClipHeightTransitionGlow;
    [SerializeField]
    protected Light m_Light;

    /// <summary>
    /// Assigned in Initialize. Most methods dereference it without a null check, so Initialize has
    /// to run before them.
    /// </summary>
    protected InteractiveObject m_Character;
    /// <summary>
    /// Clone-stripped names worn at Initialize, the baseline for GetChangedClothesCount.
    /// </summary>
    protected List<string> m_InitialClothes;
    protected Texture m_InitialPrimaryHairColor;
    protected Texture m_InitialSecondaryHairColor;
    protected MaterialShaderSwapHelper m_ShaderSwapHelper;

    /// <summary>
    /// Set true by a successful swap or removal. This class never clears it.
    /// </summary>
    protected bool m_HasChangedClothing;
    protected bool m_HasChangedHairColor;
    /// <summary>
    /// World Y of the top of the clip range, computed in InitializeCharacterAnchor. With the
    /// WishReceiver at y 150 and the default extra height of 20 it is 170.
    /// </summary>
    protected float m_TopOfCharacterPosition;
    [SerializeField]
    protected float m_TopOfCharacterExtraHeight = 20;
    [SerializeField]
    protected float m_BottomOfCharacterExtraHeight = -5;

    /// <summary>
    /// Only one rotation tween exists at a time. Each spin calls KillTween before assigning a new
    /// one.
    /// </summary>
    protected DG.Tweening.Tweener m_RotationTween = default(DG.Tweening.Tweener);

    /// <summary>
    /// Holds the latest sequence from StartClipHeightTransition. OnDestroy kills whichever one is
    /// stored.
    /// </summary>
    protected DG.Tweening.Sequence m_ClipHeightTransition;
    /// <summary>
    /// One reusable, non-auto-killing sequence per tray. Swap and remove kill the tray's entry and
    /// replace it.
    /// </summary>
    protected Dictionary<GameEnums.eTrayType, DG.Tweening.Sequence> m_ClothingVFXSequenceDictionary;
    /// <summary>
    /// Several trays map to the same particle instance, so one burst can serve many trays.
    /// </summary>
    protected Dictionary<GameEnums.eTrayType, VirtualMirrorParticleSystem> m_ClothingParticleSystemDictionary;
    /// <summary>
    /// Cached in Initialize. SwapClothingPiece and RemoveClothingPiece do nothing when it is null.
    /// </summary>
    protected CharacterComponent m_characterComponent;
    /// <summary>
    /// Last customization touched by a swap or removal. The flash callback reads it when it fires,
    /// not when it was scheduled, so a later swap changes what gets animated.
    /// </summary>
    protected CharacterCustomizationComponent m_characterCustomizationComponent;
    /// <summary>
    /// When false, the flash callback still runs but skips the animation hook in
    /// OnClothingSwapWhiteEffectDone.
    /// </summary>
    protected bool m_TriggerAnimationPostClothingChange = true;

    public InteractiveObject Character
    {
        get
        {
            return m_Character;
        }
    }

    public bool HasChangedClothing
    {
        get
        {
            return m_HasChangedClothing;
        }
    }

    public bool HasChangedHairColor
    {
        get
        {
            return m_HasChangedHairColor;
        }
        set
        {
            m_HasChangedHairColor = value;
        }
    }

    public bool TriggerAnimationOnClothingChange
    {
        set
        {
            m_TriggerAnimationPostClothingChange = value;
        }
    }

    /// <summary>
    /// Bottom of the clip sweep: anchor Y plus m_BottomOfCharacterExtraHeight. For example, 0 +
    /// (-5) = -5.
    /// </summary>
    public virtual float CharacterAnchorPositionY
    {
        get
        {
            return m_CharacterAnchor.position.y + m_BottomOfCharacterExtraHeight;
        }
    }

    public CharacterCustomizationComponent CurrentCharacterCustomizationComponent
    {
        get
        {
            return m_characterCustomizationComponent;
        }
    }

    /// <summary>
    /// Tears down everything Initialize created. Each dictionary's values are copied to a list,
    /// killed, then cleared. Shared particle instances receive Kill more than once, because several
    /// trays point at the same clone.
    /// </summary>
    protected virtual void OnDestroy()
    {
        if (m_ClothingVFXSequenceDictionary != null)
        {
            List<DG.Tweening.Sequence> sequenceValues = m_ClothingVFXSequenceDictionary.Values.ToList();
            for (int i = 0; i < sequenceValues.Count; i++)
            {
                sequenceValues[i].Kill();
            }

            m_ClothingVFXSequenceDictionary.Clear();
            m_ClothingVFXSequenceDictionary = null;
        }

        if (m_ClothingParticleSystemDictionary != null)
        {
            List<VirtualMirrorParticleSystem> particleSystems = m_ClothingParticleSystemDictionary.Values.ToList();
            for (int i = 0; i < particleSystems.Count; i++)
            {
                particleSystems[i].Kill();
            }

            m_ClothingParticleSystemDictionary.Clear();
            m_ClothingParticleSystemDictionary = null;
        }

        // Completes and kills any running spin, so the anchor is left at its target rotation.
        KillTween();

        if (m_InitialClothes != null)
        {
            m_InitialClothes.Clear();
        }
        m_InitialClothes = null;
        m_Character = null;

        // Null when Initialize never ran. The helper's Cleanup is skipped then.
        if (m_ShaderSwapHelper != null)
        {
            m_ShaderSwapHelper.Cleanup();
        }

        if (m_ClipHeightTransition != null)
        {
            m_ClipHeightTransition.Kill();
        }
    }

    /// <summary>
    /// Order matters here. The dictionaries and anchor come first, because the anchor step computes
    /// m_TopOfCharacterPosition. The baseline clothes and hair are read before any change.
    /// OnShaderSwap is registered with the helper before the first SwapRendererMaterials call.
    /// </summary>
    public virtual void Initialize(InteractiveObject character)
    {
        m_Character = character;
        // The mirror character is made non-interactable while it is on display.
        m_Character.IsInteractable = false;

        // The glow stays hidden until a clip transition fades it in.
        m_ClipHeightTransitionGlow.Alpha = 0;
        m_ShaderSwapHelper = new MaterialShaderSwapHelper();

        InitializeDictionaries();
        InitializeCharacterAnchor();

        m_InitialClothes = GetCurrentClothesList();
        m_InitialPrimaryHairColor = GetCurrentPrimaryHairColor();
        m_InitialSecondaryHairColor = GetCurrentSecondaryHairColor();

        m_ShaderSwapHelper.AddOnObjectDragBeginAction(OnShaderSwap);

        List<Renderer> renderers = GetCharacterRenderers();
        // Stays 0 unless the GLASSES slot holds a MaskCharacterCustomizationComponent, in which
        // case it becomes 1. It only applies below to materials that have both _SecondTex and
        // _RampTex set.
        float opacityValue = 0f;
        m_characterComponent = m_Character.GetInteractiveComponent<CharacterComponent>();

        if (m_characterComponent != null && m_characterComponent.CharacterCustomizations.CurrentCustomizationsDictionary.ContainsKey(GameEnums.eCharacterCustomizationBodyParts.GLASSES))
        {
            CharacterCustomizationComponent component = m_characterComponent.CharacterCustomizations.CurrentCustomizationsDictionary[GameEnums.eCharacterCustomizationBodyParts.GLASSES];

            if (component is MaskCharacterCustomizationComponent)
            {
                opacityValue = 1f;
            }
        }

        // Five shader pairs are swapped here. The ArrayLight3Lights pair appears only in
        // Initialize; the later re-swaps in UpdateHairMaterial, SwapClothingPiece and
        // RemoveClothingPiece use the other four.
        m_ShaderSwapHelper.SwapRendererMaterials(renderers, "Ralvovik/InGame/CharacterSingleUV", "Ralvovik/UI/VirtualMirrorCharacterSingleUVUI");
        m_ShaderSwapHelper.SwapRendererMaterials(renderers, "Ralvovik/InGame/ArrayLightTransparent", "Ralvovik/UI/VirtualMirrorArrayLightShaderTransparentUI");
        m_ShaderSwapHelper.SwapRendererMaterials(renderers, "Ralvovik/InGame/CharacterUV2", "Ralvovik/UI/VirtualMirrorCharacterUV2UISets");
        m_ShaderSwapHelper.SwapRendererMaterials(renderers, "Ralvovik/InGame/ArrayLightShadowsColoredHair", "Ralvovik/Custom3Lights/VirtualMirror3LightsCharacterHair");
        m_ShaderSwapHelper.SwapRendererMaterials(renderers, "Ralvovik/InGame/ArrayLight3Lights", "Ralvovik/UI/VirtualMirrorArrayLightShaderTransparentUI");
        for (int i = 0; i < renderers.Count; i++)
        {
            foreach (Material material in renderers[i].sharedMaterials)
            {
                // Top and bottom both start at the anchor Y, a zero-height range, until
                // StartClipHeightTransition tweens _PositionTop upward.
                material.SetFloat("_PositionTop", m_CharacterAnchor.position.y);
                material.SetFloat("_PositionBottom", m_CharacterAnchor.position.y);

                if (material.HasProperty("_SecondTex") && material.GetTexture("_SecondTex") != null &&
                    material.HasProperty("_RampTex") && material.GetTexture("_RampTex") != null)
                {
                    //Hedding a robot mask onto the head. Hide the MASK's blue thats not eyes
                    material.SetFloat("_SecondTexOpacity", opacityValue);
                }

                // Only eyelash materials on an object whose name contains _Head get the later
                // render queue.
                if (renderers[i].gameObject.name.Contains(HEAD_FIND) && material.name.Contains(EYELASH_FIND))
                {
                    material.renderQueue = EYELASH_RENDER_QUEUE;
                }
            }
        }

        if (m_characterComponent != null)
        {
            // The light's direction and colour are encoded from m_Light and pushed into the
            // character's materials.
            m_characterComponent.SetLighting(LightEncoderHelper.EncodeLightDirection(m_Light), LightEncoderHelper.EncodeLightColor(m_Light), true);
        }

        // Runs after the swaps, because the render-queue check matches the mirror shader name the
        // swaps install.
        UpdateCustomizationRenderQueues();
    }

    /// <summary>
    /// With isStartTransition true, the sweep runs from CharacterAnchorPositionY up to
    /// m_TopOfCharacterPosition; when false, it runs from the top down. With anchor -5 and top 170,
    /// a start transition moves from -5 to 170 and an end transition from 170 to -5. The variables
    /// named top and bottom hold the start and end of the sweep.
    /// </summary>
    public virtual void StartClipHeightTransition(float duration, bool isStartTransition)
    {
        try
        {
            float topPosition = isStartTransition ? CharacterAnchorPositionY : m_TopOfCharacterPosition;
            float bottomPosition = isStartTransition ? m_TopOfCharacterPosition : CharacterAnchorPositionY;

            // The particle emitter starts at the sweep's start height, level with the anchor in X
            // and Z.
            m_ClipHeightTransitionParticleSystem.gameObject.transform.position = new Vector3(m_CharacterAnchor.position.x, topPosition, m_CharacterAnchor.position.z);
            m_ClipHeightTransitionParticleSystem.Play();

            m_ClipHeightTransition = DG.Tweening.DOTween.Sequence();
            // Glow fades in over 0.05s from time 0. With duration 1, the fade-out runs from 0.95
            // to 1.0.
            m_ClipHeightTransition.Insert(0, DG.Tweening.DOTween.ToAlpha(() => m_ClipHeightTransitionGlow.color, x => m_ClipHeightTransitionGlow.color = x, CLIP_HEIGHT_TRANSITION_GLOW_FADE, CLIP_HEIGHT_TRANSITION_GLOW_FADE_DURATION));
            m_ClipHeightTransition.Insert(duration - CLIP_HEIGHT_TRANSITION_GLOW_FADE_DURATION, DG.Tweening.DOTween.ToAlpha(() => m_ClipHeightTransitionGlow.color, x => m_ClipHeightTransitionGlow.color = x, 0, CLIP_HEIGHT_TRANSITION_GLOW_FADE_DURATION));
            // The emitter moves linearly to the end height and stops itself when its move
            // completes. The trailing SetEase applies to the whole sequence.
            m_ClipHeightTransition.Insert(0, m_ClipHeightTransitionParticleSystem.transform.DOMoveY(bottomPosition, duration).SetEase(DG.Tweening.Ease.Linear).OnComplete(m_ClipHeightTransitionParticleSystem.Stop)).SetEase(DG.Tweening.Ease.Linear);

            List<Renderer> renderers = GetCharacterRenderers();

            for (int i = 0; i < renderers.Count; i++)
            {
                foreach (Material material in renderers[i].sharedMaterials)
                {
                    // Each material is snapped to the start height, then its _PositionTop tween is
                    // inserted at time 0. Every material and the emitter therefore move in
                    // lockstep over the same duration.
                    material.SetFloat("_PositionTop", topPosition);
                    m_ClipHeightTransition.Insert(0, material.DOFloat(bottomPosition, "_PositionTop", duration).SetEase(DG.Tweening.Ease.Linear));
                }
            }
        }
        catch (NullReferenceException nre)
        {
            string message = string.Empty;

            if (m_CharacterAnchor == null)
            {
                message += " m_CharacterAnchor";
            }
            if (m_ClipHeightTransitionParticleSystem == null)
            {
                message += " m_ClipHeightTransitionParticleSystem";
            }
            if (m_Character == null)
            {
                message += " m_Character";
            }

            if (!string.IsNullOrEmpty(nre.Message) && !string.IsNullOrEmpty(message))
            {
                Debudge.LogException(new NullReferenceException("Error message: " + nre.Message + " Null Objects: " + message));
            }
        }
    }

    /// <summary>
    /// Returns the names of the worn customizations with "(Clone)" removed, so instantiated objects
    /// compare equal to plain names. The list is empty when the character has no
    /// CharacterComponent.
    /// </summary>
    public virtual List<string> GetCurrentClothesList()
    {
        List<string> names = new List<string>();

        CharacterComponent characterComponent = m_Character.GetInteractiveComponent<CharacterComponent>();
        if (characterComponent != null)
        {
            List<CharacterCustomizationComponent> clothes = characterComponent.CharacterCustomizations.CurrentCustomizationsDictionary.Values.ToList();

            for (int i = 0; i < clothes.Count; i++)
            {
                names.Add(clothes[i].InteractiveObject.CachedName.Replace("(Clone)", string.Empty));
            }
        }

        return names;
    }

    /// <summary>
    /// Counts names worn now that were not worn at Initialize; items taken off are not counted.
    /// Initial [A, B] and current [A, C] give 1.
    /// </summary>
    public virtual int GetChangedClothesCount()
    {
        List<string> currentClothes = GetCurrentClothesList();
        currentClothes.RemoveAll(x => m_InitialClothes.Contains(x));

        return currentClothes.Count;
    }

    /// <summary>
    /// Compares texture references, not pixels, and yields 0, 1 or 2.
    /// </summary>
    public virtual int GetChangedColorCount()
    {
        int colorChangedCount = 0;
        if (m_InitialPrimaryHairColor != GetCurrentPrimaryHairColor())
        {
            colorChangedCount++;
        }

        if (m_InitialSecondaryHairColor != GetCurrentSecondaryHairColor())
        {
            colorChangedCount++;
        }

        return colorChangedCount;
    }

    /// <summary>
    /// Hands the current renderers back to the helper to restore the materials it swapped.
    /// </summary>
    public virtual void RevertCharacterShaders()
    {
        m_ShaderSwapHelper.RevertMaterialChange(GetCharacterRenderers());
    }

    /// <summary>
    /// Clears the helper's copy dictionary before re-swapping the current renderers. It then
    /// refreshes clips, lighting and render queues only when a CharacterComponent exists.
    /// </summary>
    public virtual void UpdateHairMaterial()
    {
        m_ShaderSwapHelper.ClearCopyDictionary();

        List<Renderer> renderers = GetCharacterRenderers();
        m_ShaderSwapHelper.SwapRendererMaterials(renderers, "Ralvovik/InGame/ArrayLightShadowsColoredHair", "Ralvovik/Custom3Lights/VirtualMirror3LightsCharacterHair");
        m_ShaderSwapHelper.SwapRendererMaterials(renderers, "Ralvovik/InGame/CharacterSingleUV", "Ralvovik/UI/VirtualMirrorCharacterSingleUVUI");
        m_ShaderSwapHelper.SwapRendererMaterials(renderers, "Ralvovik/InGame/ArrayLightTransparent", "Ralvovik/UI/VirtualMirrorArrayLightShaderTransparentUI");
        m_ShaderSwapHelper.SwapRendererMaterials(renderers, "Ralvovik/InGame/CharacterUV2", "Ralvovik/UI/VirtualMirrorCharacterUV2UISets");

        CharacterComponent component = m_Character.GetInteractiveComponent<CharacterComponent>();
        if (component != null)
        {
            UpdateClips(renderers);

            component.SetLighting(LightEncoderHelper.EncodeLightDirection(m_Light), LightEncoderHelper.EncodeLightColor(m_Light), true);
            UpdateCustomizationRenderQueues();
        }
    }

    /// <summary>
    /// Ignores pieces without a CharacterCustomizationComponent. Otherwise it equips the piece,
    /// re-swaps every renderer and flashes the new piece's non-skin materials white. It then
    /// refreshes clips, plays the tray's particle at the piece's first body part, and reapplies
    /// lighting and render queues.
    /// </summary>
    public virtual void SwapClothingPiece(InteractiveObject newClothingPiece, GameEnums.eTrayType associatedTray)
    {
        if (m_characterComponent != null)
        {
            m_characterCustomizationComponent = newClothingPiece.GetInteractiveComponent<CharacterCustomizationComponent>();

            if (m_characterCustomizationComponent != null)
            {
                m_HasChangedClothing = true;
                m_characterComponent.TryCustomizeCharacter(newClothingPiece, false, true);

                // Cleared before the swaps so the copy materials looked up below come from this
                // round of swaps.
                m_ShaderSwapHelper.ClearCopyDictionary();

                List<Renderer> renderers = GetCharacterRenderers();
                m_ShaderSwapHelper.SwapRendererMaterials(renderers, "Ralvovik/InGame/CharacterSingleUV", "Ralvovik/UI/VirtualMirrorCharacterSingleUVUI");
                m_ShaderSwapHelper.SwapRendererMaterials(renderers, "Ralvovik/InGame/ArrayLightTransparent", "Ralvovik/UI/VirtualMirrorArrayLightShaderTransparentUI");
                m_ShaderSwapHelper.SwapRendererMaterials(renderers, "Ralvovik/InGame/CharacterUV2", "Ralvovik/UI/VirtualMirrorCharacterUV2UISets");
                m_ShaderSwapHelper.SwapRendererMaterials(renderers, "Ralvovik/InGame/ArrayLightShadowsColoredHair", "Ralvovik/Custom3Lights/VirtualMirror3LightsCharacterHair");

                // Each tray owns one paused sequence with auto-kill off, which is replaced with a
                // fresh one on every swap. A tray type missing from InitializeDictionaries throws a
                // KeyNotFoundException here.
                DG.Tweening.Sequence clothingTween = m_ClothingVFXSequenceDictionary[associatedTray];
                // Rewinding resets any half-played white flash before the old sequence is killed
                // and a new one receives the tweens and the callback for this swap.
                clothingTween.Rewind(true);
                clothingTween.Kill();
                clothingTween = DG.Tweening.DOTween.Sequence().SetAutoKill(false).Pause();
                m_ClothingVFXSequenceDictionary[associatedTray] = clothingTween;
                clothingTween.InsertCallback(CLOTHING_SWAP_WHITE_EFFECT_DURATION, () =>
                {
                    if (m_TriggerAnimationPostClothingChange)
                    {
                        OnClothingSwapWhiteEffectDone();
                    }
                });

                // Only the new piece's renderers get the flash. Its VisualBehaviourComponent is
                // used without a null check.
                List<Renderer> newClothingRenderers = m_characterCustomizationComponent.InteractiveObject.GetInteractiveComponent<VisualBehaviourComponent>().Renderers;
                if (newClothingRenderers.Count > 0)
                {
                    for (int i = 0; i < newClothingRenderers.Count; i++)
                    {
                        Renderer newRenderer = newClothingRenderers[i];

                        foreach (Material material in newRenderer.sharedMaterials)
                        {
                            // The new piece gets the full clip range from top to anchor, so it
                            // shows whole rather than waiting for a sweep.
                            material.SetFloat("_PositionTop", m_TopOfCharacterPosition);
                            material.SetFloat("_PositionBottom", m_CharacterAnchor.position.y);

                            string materialId = m_ShaderSwapHelper.GetMaterialId(newRenderer, material);
                            if (!materialId.Contains(SKIN_MATERIAL_STRING))
                            {
                                Material copyMaterial = m_ShaderSwapHelper.GetCopyMaterial(materialId);
                                // Every flash tween is inserted at 0 and runs in parallel, going
                                // up over 0.35s and back over 0.35s. The trailing SetEase applies
                                // to the sequence.
                                clothingTween.Insert(0, copyMaterial.DOFloat(CLOTHING_SWAP_WHITE_EFFECT_VALUE, CLOTHING_SWAP_WHITE_EFFECT_SHADER_PROPERTY, CLOTHING_SWAP_WHITE_EFFECT_DURATION).SetLoops(2, DG.Tweening.LoopType.Yoyo)).SetEase(DG.Tweening.Ease.Linear);
                            }
                        }
                    }

                    // Clips are refreshed and the sequence played only when the piece has
                    // renderers. A piece with none leaves the sequence paused, so its callback
                    // never fires.
                    UpdateClips(renderers);
                    clothingTween.Play();
                }

                // Plays even when the piece has no renderers. It needs a particle entry for the
                // tray and at least one body part on the piece.
                PlayParticle(m_characterComponent, associatedTray, m_characterCustomizationComponent);

                // Lighting and render queues are reapplied last, after the materials have been
                // re-swapped.
                m_characterComponent.SetLighting(LightEncoderHelper.EncodeLightDirection(m_Light), LightEncoderHelper.EncodeLightColor(m_Light), true);
                UpdateCustomizationRenderQueues();
            }
        }
    }

    /// <summary>
    /// Acts only if the piece is worn. When TryRemoveCustomization returns customizations, the
    /// first becomes the current one, their renderers are swapped with the flag set and given the
    /// white flash, and a particle plays at each one's first body part. When it returns none, only
    /// the hair shader pair is re-swapped and the clip range is reset.
    /// </summary>
    public virtual void RemoveClothingPiece(InteractiveObject refClothingPiece, GameEnums.eTrayType associatedTray)
    {
        if (m_characterComponent != null)
        {
            m_characterCustomizationComponent = refClothingPiece.GetInteractiveComponent<CharacterCustomizationComponent>();

            if (m_characterCustomizationComponent != null)
            {
                List<CharacterCustomizationComponent> childCustomizations = new List<CharacterCustomizationComponent>();

                if (m_characterComponent.CharacterCustomizations.IsWearingCustomization(m_characterCustomizationComponent))
                {
                    m_HasChangedClothing = true;
                    childCustomizations = m_characterComponent.TryRemoveCustomization(refClothingPiece, true);
                    m_ShaderSwapHelper.ClearCopyDictionary();
                    List<Renderer> renderers = GetCharacterRenderers();

                    if (childCustomizations.Count > 0)
                    {
                        m_characterCustomizationComponent = childCustomizations[0];

                        List<Renderer> addedRenderers = new List<Renderer>();
                        for (int i = 0; i < childCustomizations.Count; i++)
                        {
                            addedRenderers.AddRange(childCustomizations[i].InteractiveObject.GetInteractiveComponent<VisualBehaviourComponent>().Renderers);
                        }

                        // Renderers that belong to the returned customizations are swapped with
                        // the last argument set to true. Those are the renderers flashed below.
                        for (int i = 0; i < renderers.Count; i++)
                        {
                            if (renderers[i] != null)
                            {
                                bool currentlyPlayingVFX = false;

                                if (addedRenderers.Contains(renderers[i]))
                                {
                                    currentlyPlayingVFX = true;
                                }

                                m_ShaderSwapHelper.SwapRendererMaterials(renderers[i], "Ralvovik/InGame/CharacterSingleUV", "Ralvovik/UI/VirtualMirrorCharacterSingleUVUI", currentlyPlayingVFX);
                                m_ShaderSwapHelper.SwapRendererMaterials(renderers[i], "Ralvovik/InGame/ArrayLightTransparent", "Ralvovik/UI/VirtualMirrorArrayLightShaderTransparentUI", currentlyPlayingVFX);
                                m_ShaderSwapHelper.SwapRendererMaterials(renderers[i], "Ralvovik/InGame/CharacterUV2", "Ralvovik/UI/VirtualMirrorCharacterUV2UISets", currentlyPlayingVFX);
                                m_ShaderSwapHelper.SwapRendererMaterials(renderers[i], "Ralvovik/InGame/ArrayLightShadowsColoredHair", "Ralvovik/Custom3Lights/VirtualMirror3LightsCharacterHair", currentlyPlayingVFX);
                            }
                        }

                        // Same per-tray replacement as in SwapClothingPiece. A tray without an
                        // entry throws KeyNotFoundException here.
                        DG.Tweening.Sequence clothingTween = m_ClothingVFXSequenceDictionary[associatedTray];
                        clothingTween.Rewind(true);
                        clothingTween.Kill();
                        clothingTween = DG.Tweening.DOTween.Sequence().SetAutoKill(false).Pause();
                        m_ClothingVFXSequenceDictionary[associatedTray] = clothingTween;
                        clothingTween.InsertCallback(CLOTHING_SWAP_WHITE_EFFECT_DURATION, () =>
                        {
                            if (m_TriggerAnimationPostClothingChange)
                            {
                                OnClothingSwapWhiteEffectDone();
                            }
                        });

                        // Gathers the same renderers as addedRenderers, for the flash loop.
                        List<Renderer> childRenderers = new List<Renderer>(1);
                        for (int i = 0; i < childCustomizations.Count; i++)
                        {
                            childRenderers.AddRange(childCustomizations[i].InteractiveObject.GetInteractiveComponent<VisualBehaviourComponent>().Renderers);
                        }

                        if (childRenderers.Count > 0)
                        {
                            for (int i = 0; i < childRenderers.Count; i++)
                            {
                                Renderer childRenderer = childRenderers[i];
                                if (childRenderer != null)
                                {
                                    foreach (Material material in childRenderer.sharedMaterials)
                                    {
                                        if (material != null)
                                        {
                                            string materialId = m_ShaderSwapHelper.GetMaterialId(childRenderer, material);
                                            if (!materialId.Contains(SKIN_MATERIAL_STRING))
                                            {
                                                Material copyMaterial = m_ShaderSwapHelper.GetCopyMaterial(materialId);
                                                clothingTween.Insert(0, copyMaterial.DOFloat(CLOTHING_SWAP_WHITE_EFFECT_VALUE, CLOTHING_SWAP_WHITE_EFFECT_SHADER_PROPERTY, CLOTHING_SWAP_WHITE_EFFECT_DURATION).SetLoops(2, DG.Tweening.LoopType.Yoyo)).SetEase(DG.Tweening.Ease.Linear);
                                            }

                                            // Clip values are set on the original shared
                                            // materials. The flash works on the helper's copy
                                            // materials.
                                            material.SetFloat("_PositionTop", m_TopOfCharacterPosition);
                                            material.SetFloat("_PositionBottom", m_CharacterAnchor.position.y);
                                        }
                                    }
                                }
                            }

                            // Plays only when the returned customizations have renderers.
                            clothingTween.Play();
                        }

                        // Each returned customization triggers the same tray particle instance at
                        // its own first body part.
                        for (int i = 0; i < childCustomizations.Count; i++)
                        {
                            Transform bodyPartAnchor = m_characterComponent.CharacterCustomizations.GetBodyPartVFXAnchor(childCustomizations[i].BodyParts[0]);
                            m_ClothingParticleSystemDictionary[associatedTray].Play(bodyPartAnchor.position);
                        }
                    }
                    else
                    {
                        // The else path re-swaps only the hair shader pair, and it sets clips only
                        // on materials that have both clip properties.
                        m_ShaderSwapHelper.SwapRendererMaterials(renderers, "Ralvovik/InGame/ArrayLightShadowsColoredHair", "Ralvovik/Custom3Lights/VirtualMirror3LightsCharacterHair");

                        for (int i = 0; i < renderers.Count; i++)
                        {
                            foreach (Material material in renderers[i].sharedMaterials)
                            {
                                if (material != null && material.HasProperty("_PositionTop") && material.HasProperty("_PositionBottom"))
                                {
                                    material.SetFloat("_PositionTop", m_TopOfCharacterPosition);
                                    material.SetFloat("_PositionBottom", m_CharacterAnchor.position.y);
                                }

                            }
                        }
                    }
                }
            }

            // Runs whenever m_characterComponent exists, even when nothing was removed.
            m_characterComponent.SetLighting(LightEncoderHelper.EncodeLightDirection(m_Light), LightEncoderHelper.EncodeLightColor(m_Light), true);
            UpdateCustomizationRenderQueues();
        }
    }

    /// <summary>
    /// Picks one of two reaction triggers with equal odds: a roll above 0.5 plays reaction 1,
    /// otherwise reaction 2. The CharacterComponent is used without a null check.
    /// </summary>
    public void DoHairColorReactionAnimation()
    {
        CharacterComponent component = m_Character.GetInteractiveComponent<CharacterComponent>();
        if (UnityEngine.Random.Range(0f, 1f) > 0.5f)
        {
            component.CharacterAnimationController.PlayTrigger(GameEnums.eCharacterAnimationTriggers.HAIRCOLOR_REACTION_1, true);
        }
        else
        {
            component.CharacterAnimationController.PlayTrigger(GameEnums.eCharacterAnimationTriggers.HAIRCOLOR_REACTION_2, true);
        }
    }

    /// <summary>
    /// Both branches take 1 second. The pet branch tweens to an absolute 864 degrees and sets the
    /// slider, when assigned, to 864 / 6 = 144. The other branch adds a relative 720 degrees.
    /// </summary>
    public virtual void Do720Spin(bool isPetVM = false)
    {
        KillTween();
        if (isPetVM)
        {
            m_RotationTween =  m_CharacterAnchor.DOLocalRotate(new Vector3(0, TWEEN_PET_ROTATE_AMOUNT, 0), TWEEN_ROTATE_DURATION, DG.Tweening.RotateMode.FastBeyond360);
            if (m_CharacterRotationSlider != null)
            {
                m_CharacterRotationSlider.CurrentValue = (TWEEN_PET_ROTATE_AMOUNT / 6);
            }
        }
        else
        {
            m_RotationTween = m_CharacterAnchor.DOLocalRotate(new Vector3(0, TWEEN_ROTATE_AMOUNT, 0), TWEEN_ROTATE_DURATION, DG.Tweening.RotateMode.FastBeyond360).SetRelative();
        }
    }

    /// <summary>
    /// Stops any spin, then tweens the anchor to local Y 180 in 0.2s. Without FastBeyond360 the
    /// tween takes the shortest path.
    /// </summary>
    public void RotateCharacterForward()
    {
        KillTween();
        m_RotationTween = m_CharacterAnchor.DOLocalRotate(new Vector3(0, TWEEN_ROTATE_END, 0), TWEEN_END_ROTATE_DURATION);
    }

    /// <summary>
    /// Kill(true) completes the tween before killing it, so the anchor jumps to the end rotation
    /// instead of stopping part-way.
    /// </summary>
    protected void KillTween()
    {
        if (m_RotationTween != null)
        {
            m_RotationTween.Kill(true);
            m_RotationTween = null;
        }
    }

    /// <summary>
    /// Plays the tray's shared particle at the VFX anchor of the customization's first body part. A
    /// tray with no particle entry throws KeyNotFoundException.
    /// </summary>
    protected virtual void PlayParticle(CharacterComponent characterComponent, GameEnums.eTrayType associatedTray, CharacterCustomizationComponent characterCustomizationComponent)
    {
        Transform bodyPartAnchor = characterComponent.CharacterCustomizations.GetBodyPartVFXAnchor(characterCustomizationComponent.BodyParts[0]);
        m_ClothingParticleSystemDictionary[associatedTray].Play(bodyPartAnchor.position);
    }

    /// <summary>
    /// Gives every worn material on the transparent mirror shader the eyelash queue, so those
    /// materials draw after default transparent geometry.
    /// </summary>
    protected virtual void UpdateCustomizationRenderQueues()
    {
        CharacterCustomizations customizations = m_Character.GetInteractiveComponent<CharacterComponent>().CharacterCustomizations;

        if (customizations != null)
        {
            List<CharacterCustomizationComponent> clothes = customizations.CurrentCustomizationsDictionary.Values.ToList();

            for (int i = 0; i < clothes.Count; i++)
            {
                List<Renderer> renderers = clothes[i].InteractiveObject.GetInteractiveComponent<VisualBehaviourComponent>().Renderers;

                for (int j = 0; j < renderers.Count; j++)
                {
                    Material[] mats = renderers[j].sharedMaterials;

                    for (int k = 0; k < mats.Length; k++)
                    {
                        if (mats[k].shader.name == "Ralvovik/UI/VirtualMirrorArrayLightShaderTransparentUI")
                        {
                            mats[k].renderQueue = EYELASH_RENDER_QUEUE;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Gives each material the full clip range, from m_TopOfCharacterPosition down to the anchor Y.
    /// Null renderers and null materials are skipped.
    /// </summary>
    protected virtual void UpdateClips(List<Renderer> renderers)
    {
        for (int i = 0; i < renderers.Count; i++)
        {
            Renderer renderer = renderers[i];

            if (renderer != null)
            {
                foreach (Material material in renderer.sharedMaterials)
                {
                    if (material != null)
                    {
                        material.SetFloat("_PositionTop", m_TopOfCharacterPosition);
                        material.SetFloat("_PositionBottom", m_CharacterAnchor.position.y);
                    }
                }
            }
        }
    }

    /// <summary>
    /// The character is placed at the anchor with zero local rotation and unit scale. The top
    /// height is read only after that, so the WishReceiver's world Y reflects the new placement.
    /// </summary>
    protected virtual void InitializeCharacterAnchor()
    {
        m_Character.transform.parent = m_CharacterAnchor;
        m_Character.transform.position = m_CharacterAnchor.position;
        m_Character.transform.localEulerAngles = Vector3.zero;
        m_Character.transform.localScale = Vector3.one;

        m_TopOfCharacterPosition = m_Character.GetInteractiveComponent<CharacterComponent>().WishReceiver.transform.position.y + m_TopOfCharacterExtraHeight;
    }

    /// <summary>
    /// Builds a fresh list of face renderers plus the renderers of each worn customization. It
    /// returns an empty list when there is no CharacterComponent.
    /// </summary>
    protected virtual List<Renderer> GetCharacterRenderers()
    {
        List<Renderer> renderers = new List<Renderer>();

        CharacterComponent characterComponent = m_Character.GetInteractiveComponent<CharacterComponent>();
        if (characterComponent == null)
        {
            return renderers;
        }

        CharacterCustomizations customizations = characterComponent.CharacterCustomizations;

        renderers.AddRange(customizations.CharacterFaceRenderers);
        List<CharacterCustomizationComponent> customs = customizations.CurrentCustomizationsDictionary.Values.ToList();
        for (int i = 0; i < customs.Count; i++)
        {
            renderers.AddRange(customs[i].InteractiveObject.GetInteractiveComponent<VisualBehaviourComponent>().Renderers);
        }

        return renderers;
    }

    /// <summary>
    /// Every swapped material gets a colour boost of 1, except those whose previous shader was
    /// ArrayLight3Lights.
    /// </summary>
    protected virtual void OnShaderSwap(Material material, string oldShader)
    {
        if (oldShader != "Ralvovik/InGame/ArrayLight3Lights")
        {
            material.SetFloat(COLOR_BOOST_PROPERTY_NAME, COLOR_BOOST_PROPERTY_VALUE);
        }
    }

    /// <summary>
    /// Creates 24 paused, non-auto-killing sequences and four particle clones that 22 tray keys
    /// share. The main and secondary hair colour trays have sequences but no particle entry, so
    /// PlayParticle or a removal with child customizations throws for them.
    /// </summary>
    protected virtual void InitializeDictionaries()
    {
        m_ClothingVFXSequenceDictionary = new Dictionary<GameEnums.eTrayType, DG.Tweening.Sequence>
        {
            { GameEnums.eTrayType.VIRTUAL_MIRROR_ACCESSORIES_TRAY, DG.Tweening.DOTween.Sequence().SetAutoKill(false).Pause() },
            { GameEnums.eTrayType.VIRTUAL_MIRROR_TOPS_TRAY, DG.Tweening.DOTween.Sequence().SetAutoKill(false).Pause() },
            { GameEnums.eTrayType.VIRTUAL_MIRROR_BOTTOMS_TRAY, DG.Tweening.DOTween.Sequence().SetAutoKill(false).Pause() },
            { GameEnums.eTrayType.VIRTUAL_MIRROR_SHOES_TRAY, DG.Tweening.DOTween.Sequence().SetAutoKill(false).Pause() },

            { GameEnums.eTrayType.VIRTUAL_MIRROR_KEN_ACCESSORIES_TRAY, DG.Tweening.DOTween.Sequence().SetAutoKill(false).Pause() },
            { GameEnums.eTrayType.VIRTUAL_MIRROR_KEN_TOPS_TRAY, DG.Tweening.DOTween.Sequence().SetAutoKill(false).Pause() },
            { GameEnums.eTrayType.VIRTUAL_MIRROR_KEN_BOTTOMS_TRAY, DG.Tweening.DOTween.Sequence().SetAutoKill(false).Pause() },
            { GameEnums.eTrayType.VIRTUAL_MIRROR_KEN_SHOES_TRAY, DG.Tweening.DOTween.Sequence().SetAutoKill(false).Pause() },

            { GameEnums.eTrayType.HAIR_STYLING_HAIR_TRAY, DG.Tweening.DOTween.Sequence().SetAutoKill(false).Pause() },
            { GameEnums.eTrayType.HAIR_STYLING_MAIN_COLOR_TRAY, DG.Tweening.DOTween.Sequence().SetAutoKill(false).Pause() },
            { GameEnums.eTrayType.HAIR_STYLING_SECONDARY_COLOR_TRAY, DG.Tweening.DOTween.Sequence().SetAutoKill(false).Pause() },

            { GameEnums.eTrayType.HAIR_STYLING_KEN_HAIR_TRAY, DG.Tweening.DOTween.Sequence().SetAutoKill(false).Pause() },

            { GameEnums.eTrayType.HAIR_STYLING_CHELSEA_HAIR_TRAY, DG.Tweening.DOTween.Sequence().SetAutoKill(false).Pause() },
            { GameEnums.eTrayType.HAIR_STYLING_DAISY_HAIR_TRAY, DG.Tweening.DOTween.Sequence().SetAutoKill(false).Pause() },
            { GameEnums.eTrayType.HAIR_STYLING_NIKKI_HAIR_TRAY, DG.Tweening.DOTween.Sequence().SetAutoKill(false).Pause() },
            { GameEnums.eTrayType.HAIR_STYLING_RENEE_HAIR_TRAY, DG.Tweening.DOTween.Sequence().SetAutoKill(false).Pause() },
            { GameEnums.eTrayType.HAIR_STYLING_SKIPPER_HAIR_TRAY, DG.Tweening.DOTween.Sequence().SetAutoKill(false).Pause() },
            { GameEnums.eTrayType.HAIR_STYLING_STACIE_HAIR_TRAY, DG.Tweening.DOTween.Sequence().SetAutoKill(false).Pause() },
            { GameEnums.eTrayType.HAIR_STYLING_TERESA_HAIR_TRAY, DG.Tweening.DOTween.Sequence().SetAutoKill(false).Pause() },

            { GameEnums.eTrayType.VIRTUAL_MIRROR_HAT_TRAY, DG.Tweening.DOTween.Sequence().SetAutoKill(false).Pause() },
            { GameEnums.eTrayType.VIRTUAL_MIRROR_HAT_KEN_TRAY, DG.Tweening.DOTween.Sequence().SetAutoKill(false).Pause() },

            { GameEnums.eTrayType.PET_VIRTUAL_MIRROR_CLOTHING_TRAY, DG.Tweening.DOTween.Sequence().SetAutoKill(false).Pause() },
            { GameEnums.eTrayType.PET_VIRTUAL_MIRROR_HEAD_ACCESSORIES_TRAY, DG.Tweening.DOTween.Sequence().SetAutoKill(false).Pause() },
            { GameEnums.eTrayType.PET_VIRTUAL_MIRROR_NECK_ACCESSORIES_TRAY, DG.Tweening.DOTween.Sequence().SetAutoKill(false).Pause() }
        };
        
        // Each clone is parented under this object, so it is destroyed with the controller.
        VirtualMirrorParticleSystem accessoryParticles = Instantiate(m_ParticleSystemPrefabCopy, transform);
        VirtualMirrorParticleSystem clothingParticles = Instantiate(m_ParticleSystemPrefabCopy, transform);
        VirtualMirrorParticleSystem bottomParticles = Instantiate(m_ParticleSystemPrefabCopy, transform);
        VirtualMirrorParticleSystem shoeParticles = Instantiate(m_ParticleSystemPrefabCopy, transform);

        m_ClothingParticleSystemDictionary = new Dictionary<GameEnums.eTrayType, VirtualMirrorParticleSystem>()
        {
            { GameEnums.eTrayType.VIRTUAL_MIRROR_ACCESSORIES_TRAY, accessoryParticles },
            { GameEnums.eTrayType.VIRTUAL_MIRROR_TOPS_TRAY, clothingParticles },
            { GameEnums.eTrayType.VIRTUAL_MIRROR_BOTTOMS_TRAY, bottomParticles },
            { GameEnums.eTrayType.VIRTUAL_MIRROR_SHOES_TRAY, shoeParticles },

            { GameEnums.eTrayType.VIRTUAL_MIRROR_KEN_ACCESSORIES_TRAY, accessoryParticles },
            { GameEnums.eTrayType.VIRTUAL_MIRROR_KEN_TOPS_TRAY, clothingParticles },
            { GameEnums.eTrayType.VIRTUAL_MIRROR_KEN_BOTTOMS_TRAY, bottomParticles },
            { GameEnums.eTrayType.VIRTUAL_MIRROR_KEN_SHOES_TRAY, shoeParticles },

            { GameEnums.eTrayType.HAIR_STYLING_HAIR_TRAY, accessoryParticles },
            { GameEnums.eTrayType.HAIR_STYLING_KEN_HAIR_TRAY, accessoryParticles },

            { GameEnums.eTrayType.HAIR_STYLING_CHELSEA_HAIR_TRAY, accessoryParticles },
            { GameEnums.eTrayType.HAIR_STYLING_DAISY_HAIR_TRAY, accessoryParticles },
            { GameEnums.eTrayType.HAIR_STYLING_NIKKI_HAIR_TRAY, accessoryParticles },
            { GameEnums.eTrayType.HAIR_STYLING_RENEE_HAIR_TRAY, accessoryParticles },
            { GameEnums.eTrayType.HAIR_STYLING_SKIPPER_HAIR_TRAY, accessoryParticles },
            { GameEnums.eTrayType.HAIR_STYLING_STACIE_HAIR_TRAY, accessoryParticles },
            { GameEnums.eTrayType.HAIR_STYLING_TERESA_HAIR_TRAY, accessoryParticles },

            { GameEnums.eTrayType.VIRTUAL_MIRROR_HAT_TRAY, accessoryParticles },
            { GameEnums.eTrayType.VIRTUAL_MIRROR_HAT_KEN_TRAY, accessoryParticles },

            { GameEnums.eTrayType.PET_VIRTUAL_MIRROR_CLOTHING_TRAY, clothingParticles },
            { GameEnums.eTrayType.PET_VIRTUAL_MIRROR_HEAD_ACCESSORIES_TRAY, accessoryParticles },
            { GameEnums.eTrayType.PET_VIRTUAL_MIRROR_NECK_ACCESSORIES_TRAY, accessoryParticles }
        };
    }

    /// <summary>
    /// Returns the hair base texture, compared by reference in GetChangedColorCount. It returns
    /// null without a CharacterComponent.
    /// </summary>
    protected virtual Texture GetCurrentPrimaryHairColor()
    {
        CharacterComponent component = m_Character.GetInteractiveComponent<CharacterComponent>();
        if (component != null)
        {
            return component.CharacterCustomizations.HairBaseTexture;
        }

        return null;
    }

    protected virtual Texture GetCurrentSecondaryHairColor()
    {
        CharacterComponent component = m_Character.GetInteractiveComponent<CharacterComponent>();
        if (component != null)
        {
            return component.CharacterCustomizations.HairHighlightTexture;
        }

        return null;
    }

    /// <summary>
    /// Called from a flash sequence's callback. It tells the animation controller about whichever
    /// customization m_characterCustomizationComponent holds at that moment.
    /// </summary>
    private void OnClothingSwapWhiteEffectDone()
    {
        if (m_characterComponent != null && m_characterCustomizationComponent != null)
        {
            m_characterComponent.CharacterAnimationController.OnNewCustomizationAdded(m_characterCustomizationComponent);
        }
    }
}
