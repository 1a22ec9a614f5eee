/*
 * Loads a particle prefab from Resources during Initialize, places an instance under this object,
 * and plays it with an optional sound when a drag begins, stopping both when the drag ends. Sound
 * data comes from a static table keyed by the object's CachedFormattedName. Entries with a looping
 * particle but a one-shot sound get a Timer whose callback replays a random one-shot each time it
 * fires, while looping-sound entries play a start, loop and end set under a fixed id. The timer
 * advances only from Update, and OnDestroy unhooks it and stops any sound. Drag playback can be
 * suppressed when the object is held in a hand or sits on a parent stackable.
 */
using System.Collections.Generic;
using UnityEngine;

public class ParticleSystemComponent : BaseInteractiveComponent
{
    [SerializeField]
    protected string m_ParticleSystemPrefabPath;

    /// <summary>
    /// When true, a drag plays only if the object has a StackableComponent with no parent; any
    /// other case, including having no StackableComponent at all, plays nothing.
    /// </summary>
    [SerializeField]
    protected bool m_DisableParticleSystemInsideStackOnDrag;

    /// <summary>
    /// When true, a drag that starts while an InHandSpecificationsComponent reports a hands manager
    /// plays nothing.
    /// </summary>
    [SerializeField]
    protected bool m_DisableParticleSystemInHandOnDrag;

    /// <summary>
    /// When true, SetupPosition moves the particle transform toward the game camera.
    /// </summary>
    [SerializeField]
    protected bool m_UseOffset = true;

    [Tooltip("If set to false, remove the ParticleSystemComponent from the interactive object entirely, because it is useless to have it if set to false")]
    [Header("Conditions")]
    [SerializeField]
    protected bool m_PlayOnDrag = true;

    /// <summary>
    /// Created only for entries with a looping particle and a one-shot sound; otherwise it stays
    /// null and Update skips it.
    /// </summary>
    protected Timer m_ParticleSFXTimer;

    private const string LOOPING_SFX_ID = "LoopingSFX";

    /// <summary>
    /// Looping-sound entries use their three names in order as start, loop and end. Other entries
    /// pick one name at random each time a sound is played.
    /// </summary>
    private static readonly Dictionary<string, ParticleSFXData> ON_DRAG_PARTICLE_SFX_DICTIONARY = new Dictionary<string, ParticleSFXData>
    {
        { "WindowCleaner", new ParticleSFXData(new List<string> { "BDH_HI_Spray_1", "BDH_HI_Spray_2", "BDH_HI_Spray_3" }, true, false, 1.3f)},
        { "ShampooBottle", new ParticleSFXData(new List<string> { "BDH_Bath_Shampoo_START", "BDH_Bath_Shampoo_LOOP", "BDH_Bath_Shampoo_END" }, true, true) },
        { "ConditionerBottle", new ParticleSFXData(new List<string> { "BDH_Bath_Shampoo_START", "BDH_Bath_Shampoo_LOOP", "BDH_Bath_Shampoo_END" }, true, true) },
        { "Soap01", new ParticleSFXData(new List<string> { "BDH_Bath_Soap_START", "BDH_Bath_Soap_LOOP", "BDH_Bath_Soap_END" }, true, true) },
        { "Soap02", new ParticleSFXData(new List<string> { "BDH_Bath_Soap_START", "BDH_Bath_Soap_LOOP", "BDH_Bath_Soap_END" }, true, true) },
        { "Soap03", new ParticleSFXData(new List<string> { "BDH_Bath_Soap_START", "BDH_Bath_Soap_LOOP", "BDH_Bath_Soap_END" }, true, true) }
    };

    private ParticleSystem m_ParticleSystem;
    /// <summary>
    /// Set and cleared by the hand callbacks below.
    /// </summary>
    private bool m_InCharacterHands;

    private ParticleSFXData m_CurrentParticleSFXData = null;
    /// <summary>
    /// Name of the one-shot now playing, kept so StopSFX can stop that exact sound; null when none
    /// is playing.
    /// </summary>
    private string m_CurrentPlayingSFX = null;

    /// <summary>
    /// Read-only description of a table entry. The constructor copies the names into its own list,
    /// so later changes to the list passed in don't reach it.
    /// </summary>
    private class ParticleSFXData
    {
        protected bool m_LoopingParticle;
        protected bool m_LoopingSFX;
        protected float m_ParticleDuration;

        private List<string> m_SfxNames = new List<string>();

        public ParticleSFXData(List<string> sfxNames, bool loopingParticle = false, bool loopingSFX = false, float particleDuration = 0.0f)
        {
            for (int i = 0; i < sfxNames.Count; i++)
            {
                m_SfxNames.Add(sfxNames[i]);
            }
            m_LoopingParticle = loopingParticle;
            m_LoopingSFX = loopingSFX;
            m_ParticleDuration = particleDuration;
        }

        public List<string> SfxNames
        {
            get
            {
                return m_SfxNames;
            }
        }

        public bool LoopingParticle
        {
            get
            {
                return m_LoopingParticle;
            }
        }

        public bool LoopingSFX
        {
            get
            {
                return m_LoopingSFX;
            }
        }

        public float ParticleDuration
        {
            get
            {
                return m_ParticleDuration;
            }
        }
    }

    private void Update()
    {
        if (m_ParticleSFXTimer != null)
        {
            m_ParticleSFXTimer.Update();
        }
    }

    private void OnDestroy()
    {
        if (m_ParticleSFXTimer != null)
        {
            m_ParticleSFXTimer.m_OnDone -= PlaySFX;
            m_ParticleSFXTimer.Stop();
        }
        StopSFX();
    }

    public override void Initialize(InteractiveObject interactiveObject)
    {
        base.Initialize(interactiveObject);

        var newParticleSystem = Resources.Load<ParticleSystem>(m_ParticleSystemPrefabPath);

        if (newParticleSystem != null)
        {
            m_ParticleSystem = Instantiate<ParticleSystem>(newParticleSystem, transform);
            // The lookup runs only when the prefab loaded, so an object listed in the table but
            // missing its prefab gets no sound data.
            if (ON_DRAG_PARTICLE_SFX_DICTIONARY.ContainsKey(this.InteractiveObject.CachedFormattedName))
            {
                m_CurrentParticleSFXData = ON_DRAG_PARTICLE_SFX_DICTIONARY[this.InteractiveObject.CachedFormattedName];
            }

            // For example, the entry built with (true, false, 1.3f) gets a timer that fires after
            // 1.3, and each firing plays a random name from its list of three and restarts the
            // timer.
            if (m_CurrentParticleSFXData != null && m_CurrentParticleSFXData.LoopingParticle && !m_CurrentParticleSFXData.LoopingSFX)
            {
                m_ParticleSFXTimer = new Timer(m_CurrentParticleSFXData.ParticleDuration, false);
                m_ParticleSFXTimer.m_OnDone += PlaySFX;
                m_ParticleSFXTimer.IsHandlingPauseManager = true;
            }
            // Runs only once the instance exists, so it is moved together with its parent
            // transform.
            SetupPosition();
        }
    }

    public override void OnDragBegin()
    {
        if (m_PlayOnDrag)
        {
            StackableComponent stackableComponent = m_InteractiveObject.GetInteractiveComponent<StackableComponent>();
            InHandSpecificationsComponent inHandSpecificationsComponent = m_InteractiveObject.GetInteractiveComponent<InHandSpecificationsComponent>();

            if (m_DisableParticleSystemInHandOnDrag && inHandSpecificationsComponent != null)
            {
                CharacterHandsManager handsManager = inHandSpecificationsComponent.CurrentCharacterHandsManager;
                if (handsManager != null)
                {
                    // Held in a hand: return before either the particle or the sound starts.
                    return;
                }
            }

            if (m_DisableParticleSystemInsideStackOnDrag == true)
            {
                // A parentless stackable plays; a stacked one, or an object without a
                // StackableComponent, returns silently.
                if (stackableComponent != null && stackableComponent.ParentStackableComponent == null)
                {
                    PlayParticle();
                    return;
                }
                else
                {
                    return;
                }
            }

            PlayParticle();
        }

    }

    public override void OnDragEnd()
    {
        if (m_PlayOnDrag)
        {
            if (m_ParticleSystem != null)
            {
                // Stop is called only while the particle system is playing.
                if (m_ParticleSystem.isPlaying)
                {
                    m_ParticleSystem.Stop();
                }
            }

            if (m_ParticleSFXTimer != null)
            {
                // Stopping the timer first prevents a new one-shot from starting after the drag
                // ends.
                m_ParticleSFXTimer.Stop();
            }
            StopSFX();
        }

    }

    public override void MovedToCharacterHand(CharacterComponent characterComponent)
    {
        base.MovedToCharacterHand(characterComponent);
        m_InCharacterHands = true;
    }

    public override void RemovedFromCharacterHand()
    {
        base.RemovedFromCharacterHand();
        m_InCharacterHands = false;
    }

    private void SetupPosition()
    {
        VisualBehaviourComponent visualBehaviourComponent = this.InteractiveObject.GetInteractiveComponent<VisualBehaviourComponent>();
        if (visualBehaviourComponent != null && m_UseOffset == true)
        {
            // The camera is looked up by name, and the move is the negated forward vector scaled
            // by the first mesh's bounds extents. For example, extents of (0.3,0.4,0) have a
            // magnitude of 0.5, so the transform moves 0.5 units toward the camera. At least one
            // MeshFilter is required.
            Camera gameCamera = CameraManager.Instance["GameSceneCamera"];
            Vector3 dir = -gameCamera.transform.forward;
            transform.localPosition += dir * visualBehaviourComponent.MeshFilters[0].mesh.bounds.extents.magnitude;
        }
    }

    private void PlayParticle()
    {
        if (m_ParticleSystem != null)
        {
            m_ParticleSystem.Play();
        }
        // The sound is tried even when no particle system loaded, but without sound data nothing
        // plays.
        PlaySFX();
    }

    private void PlaySFX()
    {
        if (m_CurrentParticleSFXData != null)
        {
            var sfxNames = m_CurrentParticleSFXData.SfxNames;
            if (m_CurrentParticleSFXData.LoopingSFX == false)
            {
                // The int overload of Random.Range excludes the upper bound, so three names give
                // index 0, 1 or 2.
                m_CurrentPlayingSFX = sfxNames[Random.Range(0, sfxNames.Count)];
                AudioManager.Instance.Play3DSFXUnderTransform(gameObject, AudioManager.eSfxType.SFX, transform, m_CurrentPlayingSFX, AudioService.IN_GAME_3D_SFX_DATA);

                if (m_CurrentParticleSFXData.LoopingParticle == true && m_ParticleSFXTimer != null)
                {
                    // Restarting here makes the cycle repeat: the timer calls PlaySFX again, which
                    // plays a new one-shot and restarts the timer, until OnDragEnd stops it.
                    m_ParticleSFXTimer.Start();
                }
            }
            else
            {
                // Reads indices 0 to 2, so looping-sound entries need at least three names.
                AudioManager.Instance.Play3DLoopingSFXUnderTransform(gameObject, AudioManager.eSfxType.SFX, transform, sfxNames[0], sfxNames[1], sfxNames[2], LOOPING_SFX_ID, AudioService.IN_GAME_3D_SFX_DATA);
            }
        }
    }

    private void StopSFX()
    {
        // Nothing is stopped when there is no sound data or no AudioManager instance exists.
        if (m_CurrentParticleSFXData != null && !AudioManager.IsInstanceNull)
        {
            if (m_CurrentPlayingSFX != null && !m_CurrentParticleSFXData.LoopingSFX)
            {
                AudioManager.Instance.Stop3DSFX(m_CurrentPlayingSFX, gameObject);
                m_CurrentPlayingSFX = null;
            }

            // The looping id is checked for every entry type, and the sound is stopped only when
            // one is playing on this object.
            if (AudioManager.Instance.IsLooping3DSFXPlaying(LOOPING_SFX_ID, gameObject))
            {
                AudioManager.Instance.StopLooping3DSFX(LOOPING_SFX_ID, gameObject);
            }
        }
    }
}
