/*
 * Drives an object held in a character's hands that emits particles and sounds during character
 * animations. Assignment to hands records the character, places the object on an animation anchor
 * (a per-character override or the default), applies blend-tree floats, subscribes to three
 * animation-controller events, and looks up sound data by the object's formatted name. The
 * particle event plays every mapped particle system whose trigger matches, tinted with the
 * configured colour, then plays the sound. The idle events switch anchors, fire triggers and
 * regrip the object. Unassignment, pre-destruction and destruction unsubscribe from the
 * controller.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ParticleInHandSpecificationComponent : InHandSpecificationsComponent {
    /// <summary>
    /// Used only as the scale duration in SetAnimationAnchor.
    /// </summary>
    protected const float SWITCH_ANCHOR_ANIMATION_DURATION = 0.5f;

    /// <summary>
    /// Keyed by the interactive object's cached formatted name. For looping entries, the three
    /// names serve as start, loop and end clips. For non-looping entries, one name is picked at
    /// random on each particle event.
    /// </summary>
    private static readonly Dictionary<string, AnimationSFXData> ANIMATION_PARTICLE_SFX_DICTIONARY = new Dictionary<string, AnimationSFXData>()
    {
        { "ToothBrush01", new AnimationSFXData(new List<string> { "BDH_Bath_HandToothBrush_START", "BDH_Bath_HandToothBrush_LOOP", "BDH_Bath_HandToothBrush_END"}, true) },
        { "ToothBrush02", new AnimationSFXData(new List<string> { "BDH_Bath_HandToothBrush_START", "BDH_Bath_HandToothBrush_LOOP", "BDH_Bath_HandToothBrush_END"}, true) },
        { "ToothBrush03", new AnimationSFXData(new List<string> { "BDH_Bath_HandToothBrush_START", "BDH_Bath_HandToothBrush_LOOP", "BDH_Bath_HandToothBrush_END"}, true) },
        { "ToothBrush04", new AnimationSFXData(new List<string> { "BDH_Bath_HandToothBrush_START", "BDH_Bath_HandToothBrush_LOOP", "BDH_Bath_HandToothBrush_END"}, true) },
        { "ToothBrush05", new AnimationSFXData(new List<string> { "BDH_Bath_HandToothBrush_START", "BDH_Bath_HandToothBrush_LOOP", "BDH_Bath_HandToothBrush_END"}, true) },
        { "ToothBrushElectric01", new AnimationSFXData(new List<string> { "BDH_Bath_ToothBrush_START", "BDH_Bath_ToothBrush_LOOP", "BDH_Bath_ToothBrush_END"}, true) },
        { "ToothBrushElectric02", new AnimationSFXData(new List<string> { "BDH_Bath_ToothBrush_START", "BDH_Bath_ToothBrush_LOOP", "BDH_Bath_ToothBrush_END"}, true) },
        { "ToothBrushElectric03", new AnimationSFXData(new List<string> { "BDH_Bath_ToothBrush_START", "BDH_Bath_ToothBrush_LOOP", "BDH_Bath_ToothBrush_END"}, true) },
        { "ToothBrushElectric04", new AnimationSFXData(new List<string> { "BDH_Bath_ToothBrush_START", "BDH_Bath_ToothBrush_LOOP", "BDH_Bath_ToothBrush_END"}, true) },
        { "ToothBrushElectric05", new AnimationSFXData(new List<string> { "BDH_Bath_ToothBrush_START", "BDH_Bath_ToothBrush_LOOP", "BDH_Bath_ToothBrush_END"}, true) },
        { "Perfume_01_InteractiveObject", new AnimationSFXData(new List<string> { "BDH_HI_Spray_1", "BDH_HI_Spray_2", "BDH_HI_Spray_3" }, false) },
        { "Perfume_02_InteractiveObject", new AnimationSFXData(new List<string> { "BDH_HI_Spray_1", "BDH_HI_Spray_2", "BDH_HI_Spray_3" }, false) },
        { "Perfume_03_InteractiveObject", new AnimationSFXData(new List<string> { "BDH_HI_Spray_1", "BDH_HI_Spray_2", "BDH_HI_Spray_3" }, false) },
        { "Perfume_05_InteractiveObject", new AnimationSFXData(new List<string> { "BDH_HI_Spray_1", "BDH_HI_Spray_2", "BDH_HI_Spray_3" }, false) },
        { "HairSprayBlondeInteractiveObject", new AnimationSFXData(new List<string> { "BDH_HI_Spray_1", "BDH_HI_Spray_2", "BDH_HI_Spray_3" }, false) },
        { "HairSprayBlueInteractiveObject", new AnimationSFXData(new List<string> { "BDH_HI_Spray_1", "BDH_HI_Spray_2", "BDH_HI_Spray_3" }, false) },
        { "HairSprayBrownInteractiveObject", new AnimationSFXData(new List<string> { "BDH_HI_Spray_1", "BDH_HI_Spray_2", "BDH_HI_Spray_3" }, false) },
        { "HairSprayGreenInteractiveObject", new AnimationSFXData(new List<string> { "BDH_HI_Spray_1", "BDH_HI_Spray_2", "BDH_HI_Spray_3" }, false) },
        { "HairSprayInteractiveObject", new AnimationSFXData(new List<string> { "BDH_HI_Spray_1", "BDH_HI_Spray_2", "BDH_HI_Spray_3" }, false) },
        { "HairSprayPinkInteractiveObject", new AnimationSFXData(new List<string> { "BDH_HI_Spray_1", "BDH_HI_Spray_2", "BDH_HI_Spray_3" }, false) },
        { "HairSprayPurpleInteractiveObject", new AnimationSFXData(new List<string> { "BDH_HI_Spray_1", "BDH_HI_Spray_2", "BDH_HI_Spray_3" }, false) },
        { "HairDryerInteractiveObject", new AnimationSFXData(new List<string> { "BDH_BRoom_Hairdryer_Loop_Start", "BDH_BRoom_Hairdryer_Loop", "BDH_BRoom_Hairdryer_Loop_End" }, true) },
    };

    /// <summary>
    /// Id under which the looping sound is registered on this game object, so StopAnimationSFX can
    /// find and stop that one sound.
    /// </summary>
    private const string ANIMATION_LOOPING_SFX_ID = "AnimationLoopingSFX";

    #region Static Methods
    // None.
    #endregion

    #region Unity Methods
    // None.
    #endregion

    #region Fields/Properties
    [HeaderAttribute("Particle In Hand Component - Parameters")]
    [SerializeField]
    protected Color m_ParticleColor;

    /// <summary>
    /// When true, each call to GetNextCharacterAnimationTrigger re-places the object on the
    /// animation anchor, and the normal idle event moves it back to the idle hand offset.
    /// </summary>
    [SerializeField]
    protected bool m_DynamicAnchorSwitching = false;

    /// <summary>
    /// Default anchor, used when no per-character override applies; it may be empty, and callers
    /// skip it then.
    /// </summary>
    [SerializeField]
    protected Transform m_AnchorDuringAnimation = null;

    /// <summary>
    /// Copied into the per-character dictionary by Initialize; for a repeated character, only the
    /// first entry is used.
    /// </summary>
    [SerializeField]
    protected List<ParticleInHandSpecificationOverride> m_ParticleInHandSpecificationOverrides = new List<ParticleInHandSpecificationOverride>();

    // Protected members.
    protected CharacterAnimationController m_CharacterAnimationController = null;
    /// <summary>
    /// Filled by Initialize, then cleared and set to null in OnDestroy.
    /// </summary>
    protected Dictionary<GameEnums.eCharacters, ParticleInHandSpecificationOverride> m_ParticleSpecificationOverridesDictionnary = new Dictionary<GameEnums.eCharacters, ParticleInHandSpecificationOverride>();

    // Private members.
    private AnimationSFXData m_CurrentAnimationSFXData = null;
    /// <summary>
    /// Set on assignment; while it is NONE, GetNextCharacterAnimationTrigger does no anchor
    /// switching. Unassignment leaves it unchanged.
    /// </summary>
    private GameEnums.eCharacters m_CurrentCharacter = GameEnums.eCharacters.NONE;
    /// <summary>
    /// The current character's right-hand offset, restored by the normal idle event when dynamic
    /// anchor switching is on.
    /// </summary>
    private Transform m_IdleInHandOffset = null;

    /// <summary>
    /// Several entries may share one trigger name; every match plays.
    /// </summary>
    [SerializeField]
    private List<ParticleMap> m_Particles = new List<ParticleMap>();
    #endregion

    #region Main Methods
    /// <summary>
    /// Unsubscribes from the controller in the same way as StartPreDestruction, and also stops the
    /// looping sound.
    /// </summary>
    protected override void OnDestroy()
    {
        base.OnDestroy();

        m_ParticleSpecificationOverridesDictionnary.Clear();
        m_ParticleSpecificationOverridesDictionnary = null;

        if (m_CharacterAnimationController != null)
        {
            m_CharacterAnimationController.OnPlayParticleAction -= PlayParticle;
            m_CharacterAnimationController.OnPlaySpecialIdleAnimationOverride -= PlaySpecialIdleAnimationOverride;
            m_CharacterAnimationController.OnPlayNormalIdleAnimationOverride -= PlayNormalIdleAnimationOverride;
            m_CharacterAnimationController = null;
        }

        StopAnimationSFX();
    }

    public override void Initialize(InteractiveObject interactiveObject)
    {
        base.Initialize(interactiveObject);

        // Capacity comes from the inspector list. A repeated character is skipped without error,
        // so the earlier entry wins.
        m_ParticleSpecificationOverridesDictionnary = new Dictionary<GameEnums.eCharacters, ParticleInHandSpecificationOverride>(m_ParticleInHandSpecificationOverrides.Count);
        for (int i = 0; i < m_ParticleInHandSpecificationOverrides.Count; i++)
        {
            ParticleInHandSpecificationOverride specificationOverride = m_ParticleInHandSpecificationOverrides[i];
            GameEnums.eCharacters characterName = m_ParticleInHandSpecificationOverrides[i].m_CharacterName;
            if (!m_ParticleSpecificationOverridesDictionnary.ContainsKey(characterName))
            {
                m_ParticleSpecificationOverridesDictionnary.Add(characterName, specificationOverride);
            }
        }
    }

    /// <summary>
    /// Detaches from the controller's events so that animation callbacks no longer reach this
    /// object; unlike OnDestroy, it leaves any looping sound playing.
    /// </summary>
    public override void StartPreDestruction(bool detachGameplayDependencies = false)
    {
        base.StartPreDestruction(detachGameplayDependencies);

        if (m_CharacterAnimationController != null)
        {
            m_CharacterAnimationController.OnPlayParticleAction -= PlayParticle;
            m_CharacterAnimationController.OnPlaySpecialIdleAnimationOverride -= PlaySpecialIdleAnimationOverride;
            m_CharacterAnimationController.OnPlayNormalIdleAnimationOverride -= PlayNormalIdleAnimationOverride;
            m_CharacterAnimationController = null;
        }
    }

    public override void SetCurrentCharacterHandsManager(CharacterHandsManager characterHandsManager)
    {
        base.SetCurrentCharacterHandsManager(characterHandsManager);

        // A null hands manager means the object has left a character's hands. The base call runs
        // first, so OnAssignedToCharacter can read the new manager.
        if (characterHandsManager == null)
        {
            OnUnassignedFromCharacter();
        }
        else
        {
            OnAssignedToCharacter();
        }
    }

    public override void OnDragBegin()
    {
        base.OnDragBegin();

        // Picking the object up stops the looping sound, and the character drops both arms when a
        // controller is attached.
        StopAnimationSFX();

        if (m_CharacterAnimationController != null)
            m_CharacterAnimationController.LowerBothArms();
    }

    public override GameEnums.eCharacterAnimationTriggers GetNextCharacterAnimationTrigger(bool increaseIndex)
    {
        // Re-anchoring runs before the base picks the next trigger, and only when switching is on
        // and a character is known.
        if (m_DynamicAnchorSwitching && m_CurrentCharacter != GameEnums.eCharacters.NONE)
        {
            Transform anchor = TryGetAnimationAnchorOverride(m_CurrentCharacter);
            if(anchor != null)
            {
                SetAnimationAnchor(anchor);
            }
        }

        // Reapplying the blend floats here rolls the random values again for each trigger.
        if(m_CharacterAnimationController != null)
            ApplyBlendTreeOverride();

        return base.GetNextCharacterAnimationTrigger(increaseIndex);
    }

    /// <summary>
    /// Subscribed to the controller's particle event. The name must equal the trigger string
    /// exactly, and the sound plays even when no particle system matched.
    /// </summary>
    protected void PlayParticle(string name)
    {
        int count = m_Particles.Count;
        for (int i = 0; i < count; ++i)
        {
            if(m_Particles[i].m_ParticleTrigger == name)
            {
                // MainModule is a struct that writes through to its particle system, so setting
                // startColor on this copy changes the system itself.
                ParticleSystem.MainModule mainModule = m_Particles[i].m_ParticleSystem.main;
                mainModule.startColor = m_ParticleColor;
                m_Particles[i].m_ParticleSystem.Play();
            }
        }

        PlayAnimationSFX();
    }

    protected virtual void OnAssignedToCharacter()
    {
        // Relies on the base SetCurrentCharacterHandsManager having stored the manager before this
        // runs.
        m_CurrentCharacter = m_CurrentCharacterHandsManager.CharacterComponent.CharacterName;
        m_IdleInHandOffset = GetHandOffset(m_CurrentCharacter, GameEnums.eCharacterHand.RIGHT);

        Transform anchor = TryGetAnimationAnchorOverride(m_CurrentCharacter);
        if (anchor != null)
        {
            SetAnimationAnchor(anchor);
        }

        m_CharacterAnimationController = m_CurrentCharacterHandsManager.CharacterComponent.CharacterAnimationController;
        if (m_CharacterAnimationController != null)
        {
            ApplyBlendTreeOverride();
            m_CharacterAnimationController.OnPlayParticleAction += PlayParticle;
            m_CharacterAnimationController.OnPlaySpecialIdleAnimationOverride += PlaySpecialIdleAnimationOverride;
            m_CharacterAnimationController.OnPlayNormalIdleAnimationOverride += PlayNormalIdleAnimationOverride;
        }

        // The sound data is replaced only when the name is in the table; otherwise the earlier
        // value stays, which is null at first, so no sound plays.
        if(ANIMATION_PARTICLE_SFX_DICTIONARY.ContainsKey(m_InteractiveObject.CachedFormattedName))
        {
            m_CurrentAnimationSFXData = ANIMATION_PARTICLE_SFX_DICTIONARY[m_InteractiveObject.CachedFormattedName];
        }
    }

    protected virtual void OnUnassignedFromCharacter()
    {
        // Guarded so that a second unassignment does nothing to the controller.
        if (m_CharacterAnimationController != null)
        {
            m_CharacterAnimationController.OnPlayParticleAction -= PlayParticle;
            m_CharacterAnimationController.OnPlaySpecialIdleAnimationOverride -= PlaySpecialIdleAnimationOverride;
            m_CharacterAnimationController.OnPlayNormalIdleAnimationOverride -= PlayNormalIdleAnimationOverride;
            m_CharacterAnimationController = null;
        }

        StopAnimationSFX();
    }

    protected void PlaySpecialIdleAnimationOverride()
    {
        if (m_CharacterAnimationController != null)
        {
            // GetNextCharacterAnimationTrigger already applies the blend floats; the call after it
            // rolls the random values again, so the values set here are the ones in effect.
            GameEnums.eCharacterAnimationTriggers animTrigger = GetNextCharacterAnimationTrigger(true);
            ApplyBlendTreeOverride();

            // With no trigger, nothing plays and the object is not regripped.
            if (animTrigger != GameEnums.eCharacterAnimationTriggers.NONE)
            {
                m_CharacterAnimationController.PlayTrigger(animTrigger, true);
                m_CharacterAnimationController.CatchObjectWithBothHands(InteractiveObject);
            }
        }
    }

    protected void PlayNormalIdleAnimationOverride()
    {
        // Stops the looping sound before idle starts, so it does not carry over into the idle
        // animation.
        StopAnimationSFX();

        if (m_CharacterAnimationController != null)
        {
            if(m_IdleInHandOffset != null && m_DynamicAnchorSwitching)
            {
                SetAnimationAnchor(m_IdleInHandOffset);
            }

            m_CharacterAnimationController.PlayTrigger(GameEnums.eCharacterAnimationTriggers.IDLE, true);
            bool isInLeftHand = false;
            bool isInRightHand = false;
            m_CurrentCharacterHandsManager.IsObjectHeldInHand(m_InteractiveObject, out isInLeftHand, out isInRightHand);
            // If the object is reported in both hands, the left-hand grip wins because it is
            // checked first.
            if (isInLeftHand)
            {
                m_CharacterAnimationController.CatchObjectWithLeftHand(m_InteractiveObject);
            }
            else if (isInRightHand)
            {
                m_CharacterAnimationController.CatchObjectWithRightHand(m_InteractiveObject);
            }
        }
    }

    /// <summary>
    /// Position is assigned at once, while rotation goes through RotateTo. Scale uses only the
    /// anchor's x component; for example, an anchor scale of (2, 1, 1) gives a factor of 2.
    /// </summary>
    protected void SetAnimationAnchor(Transform anchor)
    {
        m_InteractiveObject.transform.localPosition = anchor.localPosition;
        m_InteractiveObject.RotateTo(anchor.localEulerAngles);
        m_InteractiveObject.ScaleByFactor(anchor.localScale.x, Vector3.one, SWITCH_ANCHOR_ANIMATION_DURATION);
    }

    /// <summary>
    /// Each override sets its key either to a random pick from RandomValues or to its fixed Value.
    /// Random.Range with int bounds excludes the maximum, so three values give index 0, 1 or 2.
    /// Callers make sure a controller is present first.
    /// </summary>
    protected void ApplyBlendTreeOverride()
    {
        int count = m_BlendTreeOverrides.Count;
        for (int i = 0; i < count; ++i)
        {
            if(m_BlendTreeOverrides[i].UseRandomValue && m_BlendTreeOverrides[i].RandomValues.Count > 0)
            {
                int randomIndex = UnityEngine.Random.Range(0, m_BlendTreeOverrides[i].RandomValues.Count);
                m_CharacterAnimationController.SetAnimatorFloat(m_BlendTreeOverrides[i].Key, m_BlendTreeOverrides[i].RandomValues[randomIndex]);
            }
            else
            {
                m_CharacterAnimationController.SetAnimatorFloat(m_BlendTreeOverrides[i].Key, m_BlendTreeOverrides[i].Value);
            }
        }
    }

    private void PlayAnimationSFX(bool isLooping = false)
    {
        // Empty or missing sound data plays nothing.
        if (m_CurrentAnimationSFXData != null && m_CurrentAnimationSFXData.SfxNames.Count > 0)
        {
            if (m_CurrentAnimationSFXData.IsSFXLooping)
            {
                List<string> sfxNames = m_CurrentAnimationSFXData.SfxNames;
                // Reads indexes 0 to 2, so a looping entry needs at least three names; every
                // looping entry in the table has exactly three.
                AudioManager.Instance.Play3DLoopingSFXUnderTransform(gameObject, AudioManager.eSfxType.SFX, transform, sfxNames[0], sfxNames[1], sfxNames[2], ANIMATION_LOOPING_SFX_ID, AudioService.IN_GAME_3D_SFX_DATA);
            }
            else if (m_CurrentAnimationSFXData.SfxNames.Count > 1)
            {
                // With two or more names, one is chosen at random; with exactly one, the else
                // branch plays it directly.
                AudioManager.Instance.TryPlayRandom3DSFXUnderTransform(m_CurrentAnimationSFXData.SfxNames.ToArray(), gameObject, AudioManager.eSfxType.SFX, transform);
            }
            else
            {
                AudioManager.Instance.TryPlay3DSFXUnderTransform(gameObject, AudioManager.eSfxType.SFX, transform, m_CurrentAnimationSFXData.SfxNames[0]);
            }
        }
    }

    private void StopAnimationSFX()
    {
        // Checking IsInstanceNull first means nothing happens when no audio manager exists, such
        // as during teardown.
        if (!AudioManager.IsInstanceNull && AudioManager.Instance.IsLooping3DSFXPlaying(ANIMATION_LOOPING_SFX_ID, gameObject))
        {
            AudioManager.Instance.StopLooping3DSFX(ANIMATION_LOOPING_SFX_ID, gameObject);
        }
    }

    /// <summary>
    /// Returns the override anchor only when the character is known, is in the dictionary, and its
    /// entry sets the override flag. Otherwise it returns the default anchor, which may be null.
    /// </summary>
    private Transform TryGetAnimationAnchorOverride(GameEnums.eCharacters character)
    {
        if (character != GameEnums.eCharacters.NONE && m_ParticleSpecificationOverridesDictionnary.ContainsKey(character))
        {
            ParticleInHandSpecificationOverride specificationOverride = m_ParticleSpecificationOverridesDictionnary[character];
            if (specificationOverride.m_OverrideAnchorDuringAnimation == true)
            {
                return m_ParticleSpecificationOverridesDictionnary[character].m_AnchorDuringAnimation;
            }
        }
        return m_AnchorDuringAnimation;
    }

    #endregion

    #region Classes/Structs/Enums
    /// <summary>
    /// Links a trigger name, matched against PlayParticle's argument, to the particle system that
    /// it starts.
    /// </summary>
    [Serializable]
    public class ParticleMap
    {
        [SerializeField]
        public string m_ParticleTrigger = null;
        [SerializeField]
        public ParticleSystem m_ParticleSystem = null;
    }

    /// <summary>
    /// Per-character inspector entry; its anchor is used only when m_OverrideAnchorDuringAnimation
    /// is true.
    /// </summary>
    [Serializable]
    public class ParticleInHandSpecificationOverride
    {
        public GameEnums.eCharacters m_CharacterName;
        public bool m_OverrideAnchorDuringAnimation;
        public Transform m_AnchorDuringAnimation;
    }

    private class AnimationSFXData
    {
        /// <summary>
        /// Stores the given list itself rather than a copy.
        /// </summary>
        public AnimationSFXData(List<string> sfxNames, bool isSFXLooping)
        {
            m_SfxNames = sfxNames;
            m_IsSFXLooping = isSFXLooping;
        }

        /// <summary>
        /// Copies the names into the field's own list; IsSFXLooping stays false.
        /// </summary>
        public AnimationSFXData(List<string> sfxNames)
        {
            int count = sfxNames.Count;
            for(int i = 0; i < count; ++ i)
            {
                m_SfxNames.Add(sfxNames[i]);
            }
        }

        public List<string> SfxNames
        {
            get
            {
                return m_SfxNames;
            }
        }

        public bool IsSFXLooping {  get { return m_IsSFXLooping; } }

        #region Private members
        private bool m_IsSFXLooping = false;
        private List<string> m_SfxNames = new List<string>();
        #endregion
    }
    #endregion
}
