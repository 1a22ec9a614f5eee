/*
 * Makes a pool of water act on the objects in it: registered floating objects bob and tilt along a
 * sine wave. The water surface gets its own material copy registered for mirror reflections, and
 * the class keeps pools of water particle effects. Setup waits until the room is seen, through
 * Initialize or the post-initialization callback, and m_IsInit limits it to one run until CleanUp
 * clears it. Update moves objects only after setup. Floating objects and their spin speeds live in
 * two parallel lists kept index-aligned, and each object is dropped when its OnPreDestruction
 * event fires.
 */
using System.Collections.Generic;
using UnityEngine;

public class WaterHandler : RoomBoundObject
{
    #region consts

    /// <summary>
    /// Range of the phase offset added to the wave time, chosen from where an object sits within
    /// one wave width.
    /// </summary>
    protected const float MIN_TIME_TO_ADD_RELATIVE_TO_X_POSITION = -10f;
    protected const float MAX_TIME_TO_ADD_RELATIVE_TO_X_POSITION = 10f;
    /// <summary>
    /// Largest roll in degrees, reached when the wave height y is at ±1.
    /// </summary>
    protected const float MAX_ROTATION_WHILE_WOBBLING = 40f;
    /// <summary>
    /// Spin speed range in degrees per second; the sign is picked at random per object.
    /// </summary>
    protected const float MIN_Y_ROTATION_SPEED = 10f;
    protected const float MAX_Y_ROTATION_SPEED = 20f;
    /// <summary>
    /// Exact size of every registered pool; a type whose prefab fails any of its ten loads gets no
    /// pool.
    /// </summary>
    protected const int PARTICLE_POOL_MAX_SIZE = 10;

    #endregion consts

    #region enums

    public enum eWaterVFXType
    {
        SPLASH_ATTACK,
        DIVE_SPLASH_1
    }

    #endregion enums

    #region nested types

    [System.Serializable]
    public class WaterParticleVFX
    {
        [SerializeField]
        protected eWaterVFXType m_VFXType;
        [SerializeField]
        protected string m_VFXPrefabPath;

        public eWaterVFXType VFXType { get { return m_VFXType; } }

        public string VFXPrefabPath { get { return m_VFXPrefabPath; } }
    }

    #endregion nested types

    #region serialized members

    [SerializeField]
    [Header("Wave Renderering")]
    protected Renderer m_WaterSurfaceRenderer;

    [Header("Floating Object Behaviors")]
    [SerializeField]
    protected Transform m_LeftSurfaceAnchor;
    [SerializeField]
    protected Transform m_RightSurfaceAnchor;
    /// <summary>
    /// Multiplies time inside Mathf.Sin, which takes radians, so a value of 2π gives one bob per
    /// second.
    /// </summary>
    [SerializeField]
    protected float m_Frequency;
    /// <summary>
    /// Peak vertical offset of a floating object from the left anchor's height.
    /// </summary>
    [SerializeField]
    protected float m_Magnitude;
    /// <summary>
    /// Number of waves across the pool width, used to derive m_WaveWidth.
    /// </summary>
    [SerializeField]
    protected float m_PoolWaveCount = 10f;

    /// <summary>
    /// Pools are built only when the device tier for performance-heavy elements is at least this
    /// value.
    /// </summary>
    [SerializeField]
    [Header("Particle effects")]
    protected BDHTierSystemService.eFeatureStatus m_MinimumTierForParticles = BDHTierSystemService.eFeatureStatus.LOW;
    [SerializeField]
    protected List<WaterParticleVFX> m_WaterParticleEffectsPrefabs;

    #endregion serialized members
    #region non-serialized member variables

    /// <summary>
    /// Set by ProcessInternalInitialization and cleared by CleanUp; gates Update and repeated
    /// setup.
    /// </summary>
    protected bool m_IsInit;

    /// <summary>
    /// Index i here matches index i in m_YRotationSpeed; adding and removing keep both lists in
    /// step.
    /// </summary>
    protected List<InteractiveObject> m_FloatingObjects = new List<InteractiveObject>(10);
    protected List<float> m_YRotationSpeed = new List<float>(10);

    /// <summary>
    /// Distance between the two surface anchors and its split into m_PoolWaveCount waves, both
    /// computed during setup.
    /// </summary>
    protected float m_Width;
    protected float m_WaveWidth;

    // VFX
    protected Dictionary<eWaterVFXType, List<ParticleSystem>> m_VFXPool = new Dictionary<eWaterVFXType, List<ParticleSystem>>();

    // material
    protected Material m_WaterMaterial;
    /// <summary>
    /// The renderer's shared material as first seen, before it is replaced by the per-instance
    /// copy.
    /// </summary>
    protected Material m_OriginalWaterMaterial;

    #endregion non-serialized member variables

    #region properties

    public override void Initialize(bool IsCurrentlySeenRoom = false)
    {
        // Rooms not being viewed skip setup here and get it later in
        // ProcessRoomBecomesCurrentlySeenPostInitialization.
        if(IsCurrentlySeenRoom)
        {
            ProcessInternalInitialization();
        }
    }

    public override void ProcessRoomBecomesCurrentlySeenPostInitialization()
    {
        if(!m_IsInit)
        {
            ProcessInternalInitialization();
        }
    }

    /// <summary>
    /// Water Surface's position
    /// </summary>
    public Vector3 WaterPlanePosition { get { return m_WaterSurfaceRenderer.transform.position + new Vector3(0f, -0.4f, 0f); } }

    public Renderer WaterSurfaceRenderer { get { return m_WaterSurfaceRenderer; } }

    #endregion properties
    #region base overrides

    /// <summary>
    /// Destroys only the material copy made in InitializeReflections, never the original shared
    /// material.
    /// </summary>
    protected void OnDestroy()
    {
        m_FloatingObjects.Clear();
        m_YRotationSpeed.Clear();

        if(m_WaterMaterial != null)
        {
            Destroy(m_WaterMaterial);
            m_WaterMaterial = null;
        }
    }

    protected void Update()
    {
        if(m_IsInit)
        {
            UpdateFloatingObjectPositions();
        }
    }

    #endregion base overrides
    #region public methods

    public override void CleanUp()
    {
        // Clearing the flag lets the next setup rebuild the pools and register the material again,
        // while the existing material copy is reused.
        m_IsInit = false;
        CleanUpReflections();
        CleanUpVFXPools();

        // The floating lists are kept here; only their destruction subscriptions are removed.
        for(int i = 0; i < m_FloatingObjects.Count; ++i)
            if(m_FloatingObjects[i] != null)
                m_FloatingObjects[i].OnPreDestruction -= RemoveFloatingObject;
    }

    /// <summary>
    /// Adds an object to the watchlist.
    /// This isn't restricted at all since the recommendation was to make the list invalidated from forgot removal of objects.
    /// Instead, we will perform clean up elswhere.
    /// </summary>
    /// <param name="interactiveObject"></param>
    public void AddFloatingObject(InteractiveObject interactiveObject)
    {
        if (interactiveObject == null)
        {
            return;
        }

        // Objects with a CharacterComponent are refused. There is no duplicate check, so adding an
        // object twice gives it two entries, two speeds and two subscriptions.
        if (IsObjectFloatable(interactiveObject))
        {
            m_FloatingObjects.Add(interactiveObject);
            interactiveObject.OnPreDestruction += RemoveFloatingObject;

            // For example, a draw of 15 becomes -15 half the time, turning the object the other
            // way at 15°/s.
            float yRotationSpeed = UnityEngine.Random.Range(MIN_Y_ROTATION_SPEED, MAX_Y_ROTATION_SPEED);
            if (UnityEngine.Random.Range(0, 2) == 0)
            {
                yRotationSpeed *= -1f;
            }
            m_YRotationSpeed.Add(yRotationSpeed);
        }
    }

    /// <summary>
    /// Safe removal of an object from the list of floating objects.
    /// </summary>
    /// <param name="interactiveObject"></param>
    public void RemoveFloatingObject(InteractiveObject interactiveObject) {
        if (interactiveObject != null && m_FloatingObjects.Contains(interactiveObject))
        {
            // IndexOf is taken before Remove drops the first matching entry, so the speed at that
            // same index goes too and the lists stay aligned.
            int objectIndex = m_FloatingObjects.IndexOf(interactiveObject);
            m_FloatingObjects.Remove(interactiveObject);
            m_YRotationSpeed.RemoveAt(objectIndex);
            interactiveObject.OnPreDestruction -= RemoveFloatingObject;
        }
    }

    public bool ContainsInteractiveObject(InteractiveObject interactiveObject)
    {
        return m_FloatingObjects.Contains(interactiveObject);
    }

    /// <summary>
    /// This is the scalable way to fetch a water object, since the requirement is to be able to create new types easily.
    /// </summary>
    /// <param name="type"></param>
    /// <returns>requested particle from pool if it is possible, null if no water type or all objects are living/alive</returns>
    public ParticleSystem GetWaterVFX(eWaterVFXType type)
    {
        // A type with no pool, because the tier was too low or a prefab failed to load, gives
        // null.
        if(m_VFXPool.ContainsKey(type))
        {
            List<ParticleSystem> list = m_VFXPool[type];
            // Each registered pool holds exactly PARTICLE_POOL_MAX_SIZE systems, so this indexing
            // stays in range; the first system that is no longer alive is handed out for reuse.
            for(int i = 0; i < PARTICLE_POOL_MAX_SIZE; ++i)
            {
                if(!list[i].IsAlive())
                {
                    return list[i];
                }
            }
        }
        return null;
    }

    #endregion public methods
    #region protected helper

    /// <summary>
    /// Ran when the view is being made visible
    /// </summary>
    protected void ProcessInternalInitialization()
    {
        if (!m_IsInit)
        {
            // Captured only once, because after the first setup the renderer's shared material is
            // already the copy.
            if (m_OriginalWaterMaterial == null)
            {
                m_OriginalWaterMaterial = m_WaterSurfaceRenderer.sharedMaterial;
            }

            InitializeReflections();
            InitializeWaterBehavior();
            InitilizeVFXPools();

            m_IsInit = true;
        }
    }

    /// <summary>
    /// Pre Calculate the widths used for wave wobble offset calculation
    /// </summary>
    protected void InitializeWaterBehavior()
    {
        // With the left anchor at x = 0, the right at x = 20 and 10 waves, m_Width is 20 and
        // m_WaveWidth is 2.
        m_Width = m_RightSurfaceAnchor.position.x - m_LeftSurfaceAnchor.position.x;
        m_WaveWidth = m_Width / m_PoolWaveCount;
    }

    /// <summary>
    /// Creates a local instance of the material and registers it for reflection (if the reflection system is on)
    /// </summary>
    protected void InitializeReflections()
    {
        if (m_WaterMaterial == null)
        {
            // The copy means OnDestroy can destroy this material without destroying the shared
            // asset used by other renderers.
            m_WaterMaterial = new Material(m_WaterSurfaceRenderer.sharedMaterial);
            m_WaterSurfaceRenderer.sharedMaterial = m_WaterMaterial;
        }

        // Registration is skipped when the game services or the reflection service are
        // unavailable.
        if (!GameServices.IsInstanceNull && GameServices.Instance.MirrorReflectionService != null)
        {
            GameServices.Instance.MirrorReflectionService.RegisterMaterial(m_WaterMaterial);
        }
    }

    /// <summary>
    /// Loads in the prefabs and Copies them 10 times into the pool data structure
    /// </summary>
    protected void InitilizeVFXPools()
    {
        BDHTierSystemService.eFeatureStatus featureStatus = ApplicationServices.Instance.BDHTierSystem.GetFeatureStatus(BDHTierSystemService.eFeatureID.PERFORMANCE_HEAVY_GAMEPLAY_ELEMENTS);
        // Compares the enum values, so a higher tier than the minimum also qualifies.
        if (featureStatus >= m_MinimumTierForParticles)
        {
            for (int i = 0; i < m_WaterParticleEffectsPrefabs.Count; ++i)
            {
                List<ParticleSystem> particleList = new List<ParticleSystem>(PARTICLE_POOL_MAX_SIZE);
                for(int j = 0; j < PARTICLE_POOL_MAX_SIZE; ++j)
                {
                    // The prefab path is loaded again for each of the ten copies; a null load just
                    // leaves the list short.
                    ParticleSystem instance = Resources.Load<ParticleSystem>(m_WaterParticleEffectsPrefabs[i].VFXPrefabPath);
                    if(instance != null)
                    {
                        ParticleSystem particles = Instantiate(instance);
                        particles.transform.parent = transform;
                        particleList.Add(particles);
                    }
                }
                // Only a full pool is registered, which GetWaterVFX relies on; Dictionary.Add
                // throws if two prefab entries share a VFX type.
                if(particleList.Count == PARTICLE_POOL_MAX_SIZE)
                {
                    m_VFXPool.Add(m_WaterParticleEffectsPrefabs[i].VFXType, particleList);
                }
            }
        }
    }

    /// <summary>
    /// Safe clean up of the particle systems
    /// </summary>
    protected void CleanUpVFXPools()
    {
        var keys = m_VFXPool.Keys;
        foreach (var key in keys)
        {
            List<ParticleSystem> systems = m_VFXPool[key];
            // Destroys each pooled system's game object, skipping any already destroyed, before
            // the dictionary is cleared so the next setup can add the types again.
            for(int i = systems.Count - 1; i >= 0; --i)
            {
                if(systems[i] != null)
                    Destroy(systems[i].gameObject);
            }
            systems.Clear();
            systems = null;
        }
        m_VFXPool.Clear();
    }

    /// <summary>
    /// Unregisters the water surface material if needed
    /// </summary>
    protected void CleanUpReflections()
    {
        if (!GameServices.IsInstanceNull && GameServices.Instance.MirrorReflectionService != null)
        {
            GameServices.Instance.MirrorReflectionService.UnregisterMaterial(m_WaterMaterial);
        }
    }

    /// <summary>
    /// Does the wobble yaw pitch and y shifting owning and controlling all the objects in the water by the water.
    /// This currently tilts from -40 to 40 degrees, pretty basic stuff.
    /// </summary>
    protected void UpdateFloatingObjectPositions()
    {
        for (int i = 0; i < m_FloatingObjects.Count; ++i)
        {
            if (m_FloatingObjects[i] != null)
            {
                Vector3 newPosition = m_FloatingObjects[i].transform.position;
                
                // In the 20-unit example with a wave width of 2, an object 0.5 right of the left
                // anchor gives a remainder of 0.5 and an offset of 0. Mathf.Lerp clamps its factor
                // to 0..1, so remainders of 1 or more give 10, and negative ones left of the
                // anchor give -10.
                float floatingObjPositionX = newPosition.x - m_LeftSurfaceAnchor.position.x;
                float relativeFloatingleObjPositionXNormalized = floatingObjPositionX % m_WaveWidth;
                float timeOffset = Mathf.Lerp(MIN_TIME_TO_ADD_RELATIVE_TO_X_POSITION, MAX_TIME_TO_ADD_RELATIVE_TO_X_POSITION, relativeFloatingleObjPositionXNormalized); //Lerps between -10 and 10.
                
                // Height offset from the left anchor's y, ranging over ±m_Magnitude.
                float y = Mathf.Sin((Time.time + timeOffset) * m_Frequency) * m_Magnitude;
                newPosition.y = m_LeftSurfaceAnchor.position.y + y;

                m_FloatingObjects[i].transform.position = newPosition;

                // Maps y from -1..1 onto 0..1 for the roll: y = 0 gives 0.5 and a 0° roll, and y =
                // 1 gives 40°. With m_Magnitude above 1 the lerp clamps the roll at ±40°.
                float rotationRatio = (y + 1) / 2f;
                float lerpedZRotation = Mathf.Lerp(-MAX_ROTATION_WHILE_WOBBLING, MAX_ROTATION_WHILE_WOBBLING, rotationRatio);
              
                Vector3 euler = m_FloatingObjects[i].transform.localEulerAngles;
              
                // Yaw accumulates each frame at this object's own speed, so in one second a speed
                // of -12 turns it 12° the other way; x is kept as it is.
                m_FloatingObjects[i].transform.localEulerAngles = new Vector3(euler.x, euler.y + m_YRotationSpeed[i] * Time.deltaTime, lerpedZRotation);
            }
        }
    }

    protected bool IsObjectFloatable(InteractiveObject interactiveObject)
    {
        // Any object carrying a CharacterComponent is refused; every other object floats.
        if(interactiveObject.GetInteractiveComponent<CharacterComponent>() != null)
        {
            return false;
        }
        return true;
    }

    #endregion protected helper
}
