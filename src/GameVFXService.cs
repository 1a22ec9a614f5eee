/*
 * Loads particle-system prefabs from Resources by path, keys them by string, and keeps pools of
 * stopped instances parented under this object, so effects are reused rather than created per use.
 * Init loads a fixed global set with three copies of each, and builds a whipped-cream color to
 * material lookup from the inspector list. ReloadVFXs swaps in the set for a floor, destroying the
 * previous floor's copies and building new ones. Callers take a copy with GetVFX, which searches
 * the global set before the floor set, play it, and hand it back with ReturnVFX, which stops it so
 * it counts as free again.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GameVFXService : MonoBehaviour
{
    /// <summary>
    /// Paths are relative to a Resources folder, as Resources.Load expects. Each path is paired
    /// with one of the keys below in the populate methods.
    /// </summary>
    protected const string GENERIC_TRANSFORMATION_FX_PATH = "Prefabs/Gameplay/Effects/GenericTransformationParticle_Alt";
    protected const string GENERIC_GRAY_TRANSFORMATION_FX_PATH = "Prefabs/Gameplay/Effects/GenericTransformationParticle_Alt_Gray";
    protected const string GENERIC_HOT_STEAM_FX_PATH = "Prefabs/Gameplay/Effects/FoodSteamParticles";
    protected const string EATING_CRUMBS_FX_PATH = "Prefabs/Gameplay/Effects/EatingCrumbsParticleSystem";
    protected const string POPCORN_FX_PATH = "Prefabs/Gameplay/Effects/PopcornFlyParticles";
    protected const string CANDLE_FX_PATH = "Prefabs/Gameplay/Effects/CandleFX";
    protected const string NEW_ITEM_SPARKLE_FX_PATH = "Prefabs/Gameplay/Effects/NewItemSparkeParticleSystem";
    protected const string ROTATING_SPARKLE_FX_PATH = "Prefabs/Gameplay/Effects/RotatingSparkeParticleSystem";
    protected const string HEAD_WATER_DRIPPING_FX_PATH = "Prefabs/Gameplay/Effects/HeadWaterDrippingParticles";
    protected const string BODY_WATER_DRIPPING_FX_PATH = "Prefabs/Gameplay/Effects/BodyWaterDrippingParticles";

    protected const string WATERED_PLANT_SPARKLE_VFX_PATH = "Prefabs/Gameplay/Effects/GardenGenericVFX/WateredPlantSparkleVFX";
    protected const string LEAVES_FALLEN_VFX_PATH = "Prefabs/Gameplay/Effects/GardenGenericVFX/LeavesFallenParticleSystem";
    protected const string LEAVES_SPROUT_VFX_PATH = "Prefabs/Gameplay/Effects/GardenGenericVFX/LeavesSproutParticleSystem";
    protected const string LEAVES_MESH_SPROUT_VFX_PATH = "Prefabs/Gameplay/Effects/GardenGenericVFX/LeavesMeshSproutParticleSystem";
    protected const string TREE_LEAVES_SPROUT_VFX_PATH = "Prefabs/Gameplay/Effects/GardenGenericVFX/TreeLeavesSproutParticleSystem";
    protected const string TREE_LEAVES_MESH_SPROUT_VFX_PATH = "Prefabs/Gameplay/Effects/GardenGenericVFX/TreeLeavesMeshSproutParticleSystem";
    protected const string PLANT_DISAPPEAR_VFX_PATH = "Prefabs/Gameplay/Effects/GardenGenericVFX/PlantDisappearParticleSystem";
    protected const string TREE_FALLING_VFX_PATH = "Prefabs/Gameplay/Effects/GardenGenericVFX/TreeFallParticlesSystem";
    protected const string FRUIT_COLLECTION_VFX_PATH = "Prefabs/Gameplay/Effects/GardenGenericVFX/FruitCollectionParticleSystem";
    protected const string UI_LEAVES_EXPLOSION_VFX_PATH = "Prefabs/Gameplay/Effects/GardenGenericVFX/UILeavesExplosionParticles";
    protected const string GARDEN_BUTTERFLIES_VFX_PATH = "Prefabs/Gameplay/Effects/GardenGenericVFX/ButterflyParticleSystem";
    protected const string GARDEN_LEAVES_FALLING_ATMOSPHERE_PATH = "Prefabs/Gameplay/Effects/GardenGenericVFX/AtmosphereLeavesFallingParticleSystem";

    /// <summary>
    /// Public keys that callers pass to GetVFX. These ten belong to the global set that Init loads.
    /// </summary>
    public const string EFFECT_GENERIC_TRANSFORMATION_KEY = "GenericTransformation";
    public const string EFFECT_GRAY_GENERIC_TRANSFORMATION_KEY = "GenericGrayTransformation";
    public const string EFFECT_HOT_STEAM_EFFECT_KEY = "GenericHotSteamEffect";
    public const string EFFECT_CRUMBS_EFFECT_KEY = "GenericCrumbsEffect";
    public const string EFFECT_POPCORN_FLY_EFFECT_KEY = "GenericPopcornEffect";
    public const string EFFECT_CANDLE_FIRE_EFFECT_KEY = "GenericCandleEffect";
    public const string EFFECT_SPARKLE_EFFECT_KEY = "GenericSparkleEffect";
    public const string EFFECT_ROTATING_SPARKLE_EFFECT_KEY = "GenericRotatingSparkleEffect";
    public const string EFFECT_HEAD_WATER_DRIPPING_EFFECT_KEY = "HeadWaterDrippingParticles";
    public const string EFFECT_BODY_WATER_DRIPPING_EFFECT_KEY = "BodyWaterDrippingParticles";

    /// <summary>
    /// Keys of the garden floor set. They are present only while the garden is the current floor
    /// and the performance tier allows them.
    /// </summary>
    public const string WATERED_PLANT_SPARKLE_VFX_KEY = "WateredPlantSparkleVFX";
    public const string LEAVES_FALLEN_VFX_KEY = "LeavesFallenParticleSystem";
    public const string LEAVES_SPROUT_VFX_KEY = "LeavesSproutParticleSystem";
    public const string LEAVES_MESH_SPROUT_VFX_KEY = "LeavesMeshSproutParticleSystem";
    public const string TREE_LEAVES_SPROUT_VFX_KEY = "TreeLeavesSproutParticleSystem";
    public const string TREE_LEAVES_MESH_SPROUT_VFX_KEY = "TreeLeavesMeshSproutParticleSystem";
    public const string PLANT_DISAPPEAR_VFX_KEY = "PlantDisappearParticleSystem";
    public const string TREE_FALLING_VFX_KEY = "TreeFallParticlesSystem";
    public const string FRUIT_COLLECTION_VFX_KEY = "FruitCollectionParticleSystem";
    public const string UI_LEAVES_EXPLOSION_VFX_KEY = "UILeavesExplosionParticles";
    public const string GARDEN_BUTTERFLIES_VFX_KEY = "ButterflyParticleSystem";
    public const string GARDEN_LEAVES_FALLING_ATMOSPHERE_KEY = "AtmosphereLeavesFallingParticleSystem";

    /// <summary>
    /// Copies made per effect when a set is loaded; for example, the 10 global effects give 30
    /// instances.
    /// </summary>
    private const int INITIAL_NUMBER_OF_COPIES_PER_EFFECT = 3;
    /// <summary>
    /// Cap on a pool's size, applied only when a caller passes limitNewCreation. Without that flag,
    /// pools grow on demand.
    /// </summary>
    private const int MAX_NUMBER_OF_COPIES_PER_EFFECT = 5;

    /// <summary>
    /// Floor whose effects fill the floor set. ReloadVFXs writes it before the floor dictionary is
    /// rebuilt.
    /// </summary>
    protected GameEnums.eFloor m_CurrentFloor;

    /// <summary>
    /// Serializable pair used because Unity's inspector does not serialize dictionaries. Init turns
    /// the list of pairs into m_ColorToMaterialDictionary.
    /// </summary>
    [Serializable]
    protected struct ColorToMaterial
    {
        public GameEnums.eWhippedCreamColors m_EnumColor;
        public Material m_Material;
    }

    #region Inspector Variables 
    [SerializeField]
    [Header("GVFXS - Effects")]
    private List<ColorToMaterial> m_ColorToMaterials;
    #endregion

    #region Private Members
    /// <summary>
    /// Holds prefab references, not instances: the sources that pool copies are instantiated from.
    /// </summary>
    private Dictionary<string, ParticleSystem> m_OriginalEffectsDictionary = new Dictionary<string, ParticleSystem>();
    private Dictionary<string, ParticleSystem> m_CurrentFloorEffectsDictionary = new Dictionary<string, ParticleSystem>();
    /// <summary>
    /// Per-key lists of instantiated copies. A key's list must exist before
    /// CreateNewEffectCopyToPool adds to it.
    /// </summary>
    private Dictionary<string, List<ParticleSystem>> m_EffectsPool = new Dictionary<string, List<ParticleSystem>>();
    private Dictionary<string, List<ParticleSystem>> m_CurrentFloorEffectsPool = new Dictionary<string, List<ParticleSystem>>();
    private Dictionary<GameEnums.eWhippedCreamColors, Material> m_ColorToMaterialDictionary = new Dictionary<GameEnums.eWhippedCreamColors, Material>();
    #endregion

    #region Public Getters
    #endregion

    #region Private Methods 

    private void OnDestroy()
    {
        CleanUp();
    }

    /// <summary>
    /// Do not call "Destroy" on a cached effect.
    /// Instead call "Stop" and set its parent object to this GameObject.
    /// </summary>
    public void Init()
    {
        PopulateInitialEffectsDictionary();
        PopulateInitialEffectsPool();
        PopulateColorToMaterialDictionary();
    }

    /// <summary>
    /// Order matters here: the floor dictionary must be filled before PopulateEffectsPool copies
    /// from it.
    /// </summary>
    public void ReloadVFXs(GameEnums.eFloor floorId)
    {
        m_CurrentFloor = floorId;
        PopulateEffectsDictionary();
        PopulateEffectsPool();
    }

    /// <summary>
    /// Global keys are checked first, so a key present in both sets would use the global pool. An
    /// unknown key returns null without creating anything.
    /// </summary>
    public ParticleSystem GetVFX(string effectKey, bool limitNewCreation = false)
    {
        if(m_OriginalEffectsDictionary.ContainsKey(effectKey))
        {
            return GetVFXFromPool(effectKey, limitNewCreation, m_OriginalEffectsDictionary, m_EffectsPool);
        }
        else if(m_CurrentFloorEffectsDictionary.ContainsKey(effectKey))
        {
            return GetVFXFromPool(effectKey, limitNewCreation, m_CurrentFloorEffectsDictionary, m_CurrentFloorEffectsPool);
        }

        return null;
    }

    /// <summary>
    /// Try to search for a Particle System that's not currently alive.
    /// If the pool has been completely spent and there are more VFX Particles to be created, instantiate a new pool item.
    /// Otherwise, return null.
    /// </summary>
    /// <param name="effectKey"></param>
    /// <param name="limitNewCreation"></param>
    /// <returns>ParticleSystem</returns>
    public ParticleSystem GetVFXFromPool(string effectKey, bool limitNewCreation, Dictionary<string, ParticleSystem> dictionary, Dictionary<string, List<ParticleSystem>> pool)
    {
        // Counts every slot in the key's list, null slots included, for the cap check below.
        int listCount = 0;

        // Scans the pool's keys linearly to find the requested one.
        foreach (var item in pool)
        {
            if(item.Key == effectKey)
            {
                listCount = item.Value.Count;

                for(int i = 0; i < item.Value.Count; i++)
                {
                    // A copy counts as free when IsAlive reports no emission and no live
                    // particles, which holds after a Stop with clear. There is no separate
                    // checked-out flag.
                    if (item.Value[i] != null && !item.Value[i].IsAlive())
                    {
                        return item.Value[i];
                    }
                }
            }
        }

        // With the cap of 5 and a limited request: if 4 copies are all alive, a fifth is created;
        // if 5 copies are all alive, null is returned. An unlimited request always creates a copy
        // when none is free. The dictionary must hold effectKey, which GetVFX ensures.
        if(!limitNewCreation || listCount < MAX_NUMBER_OF_COPIES_PER_EFFECT)
        {
            return CreateNewEffectCopyToPool(effectKey, dictionary[effectKey], pool);
        }

        return null;
    }

    public Material GetMaterialFromColorEnum(GameEnums.eWhippedCreamColors color)
    {
        // Colors missing from the inspector list yield null, and so does any call after CleanUp.
        if (m_ColorToMaterialDictionary != null && m_ColorToMaterialDictionary.ContainsKey(color))
        {
            return m_ColorToMaterialDictionary[color];
        }

        return null;
    }

    /// <summary>
    /// Stops and returns the vfx to the pool
    /// </summary>
    /// <param name="returningEffect"></param>
    public void ReturnVFX(ParticleSystem returningEffect)
    {
        // Reparenting under the service and resetting local position, rotation and scale restores
        // the state pooled copies start in, so the next user does not inherit the last placement.
        returningEffect.transform.parent = this.transform;
        returningEffect.transform.localPosition = Vector3.zero;
        returningEffect.transform.localEulerAngles = Vector3.zero;
        returningEffect.transform.localScale = Vector3.one;
        // StopEmittingAndClear removes live particles at once, so IsAlive turns false and
        // GetVFXFromPool can hand this copy out again. A color set by ChangeParticleSystemColor is
        // not reset here, so a reused copy keeps it.
        returningEffect.Stop(true, ParticleSystemStopBehavior.StopEmittingAndClear);
    }

    public void ChangeParticleSystemColor(ParticleSystem toChange, Color color)
    {
        // MainModule is a struct view whose property writes reach the particle system, while
        // MinMaxGradient is a plain value, so the edited copy must be assigned back to startColor.
        // Switching the mode to Color replaces any gradient or random start color with one
        // constant color.
        ParticleSystem.MainModule main = toChange.main;
        ParticleSystem.MinMaxGradient gradient = main.startColor;
        gradient.mode = ParticleSystemGradientMode.Color;
        gradient.color = color;
        main.startColor = gradient;
    }

    /// <summary>
    /// After this runs, the lookup dictionaries and the inspector list are null, so Init, GetVFX
    /// and the color lookup can no longer be used on this instance.
    /// </summary>
    public void CleanUp()
    {
        if(m_OriginalEffectsDictionary != null)
        {
            m_OriginalEffectsDictionary.Clear();
            m_OriginalEffectsDictionary = null;
        }

        if (m_CurrentFloorEffectsDictionary != null)
        {
            m_CurrentFloorEffectsDictionary.Clear();
            m_CurrentFloorEffectsDictionary = null;
        }

        // The pool dictionaries are emptied but stay assigned, because CleanEffectsPool sets only
        // its own parameter to null.
        CleanEffectsPool(m_EffectsPool);
        CleanEffectsPool(m_CurrentFloorEffectsPool);

        if (m_ColorToMaterialDictionary != null)
        {
            m_ColorToMaterialDictionary.Clear();
            m_ColorToMaterialDictionary = null;
        }

        if (m_ColorToMaterials != null)
        {
            m_ColorToMaterials.Clear();
            m_ColorToMaterials = null;
        }
    }

    private void PopulateInitialEffectsDictionary()
    {
        // Clearing first keeps Dictionary.Add from throwing on keys that are already present.
        m_OriginalEffectsDictionary.Clear();

        m_OriginalEffectsDictionary.Add(EFFECT_GENERIC_TRANSFORMATION_KEY, Resources.Load<ParticleSystem>(GENERIC_TRANSFORMATION_FX_PATH));
        m_OriginalEffectsDictionary.Add(EFFECT_GRAY_GENERIC_TRANSFORMATION_KEY, Resources.Load<ParticleSystem>(GENERIC_GRAY_TRANSFORMATION_FX_PATH));
        m_OriginalEffectsDictionary.Add(EFFECT_HOT_STEAM_EFFECT_KEY, Resources.Load<ParticleSystem>(GENERIC_HOT_STEAM_FX_PATH));
        m_OriginalEffectsDictionary.Add(EFFECT_CRUMBS_EFFECT_KEY, Resources.Load<ParticleSystem>(EATING_CRUMBS_FX_PATH));
        m_OriginalEffectsDictionary.Add(EFFECT_POPCORN_FLY_EFFECT_KEY, Resources.Load<ParticleSystem>(POPCORN_FX_PATH));
        m_OriginalEffectsDictionary.Add(EFFECT_CANDLE_FIRE_EFFECT_KEY, Resources.Load<ParticleSystem>(CANDLE_FX_PATH));
        m_OriginalEffectsDictionary.Add(EFFECT_SPARKLE_EFFECT_KEY, Resources.Load<ParticleSystem>(NEW_ITEM_SPARKLE_FX_PATH));
        m_OriginalEffectsDictionary.Add(EFFECT_ROTATING_SPARKLE_EFFECT_KEY, Resources.Load<ParticleSystem>(ROTATING_SPARKLE_FX_PATH));
        m_OriginalEffectsDictionary.Add(EFFECT_HEAD_WATER_DRIPPING_EFFECT_KEY, Resources.Load<ParticleSystem>(HEAD_WATER_DRIPPING_FX_PATH));
        m_OriginalEffectsDictionary.Add(EFFECT_BODY_WATER_DRIPPING_EFFECT_KEY, Resources.Load<ParticleSystem>(BODY_WATER_DRIPPING_FX_PATH));
    }

    private void PopulateEffectsDictionary()
    {
        // The tier status for heavy gameplay elements decides whether garden effects load. The >=
        // check below relies on the enum's numeric order.
        BDHTierSystemService.eFeatureStatus gameplayFeatures = ApplicationServices.Instance.BDHTierSystem.GetFeatureStatus(BDHTierSystemService.eFeatureID.PERFORMANCE_HEAVY_GAMEPLAY_ELEMENTS);

        // Each listed floor clears the previous floor's entries. A floor value with no case here
        // leaves those entries in place, and the pools are then rebuilt from them.
        switch(m_CurrentFloor)
        {
            case GameEnums.eFloor.FIRST:
                {
                    m_CurrentFloorEffectsDictionary.Clear();
                }
                break;

            case GameEnums.eFloor.SECOND:
                {
                    m_CurrentFloorEffectsDictionary.Clear();
                }
                break;

            case GameEnums.eFloor.TERRACE:
                {
                    m_CurrentFloorEffectsDictionary.Clear();
                }
                break;

            case GameEnums.eFloor.GARDEN:
                {
                    m_CurrentFloorEffectsDictionary.Clear();

                    // Below MID, the garden gets no floor effects, so GetVFX returns null for the
                    // garden keys.
                    if(gameplayFeatures >= BDHTierSystemService.eFeatureStatus.MID)
                    {
                        m_CurrentFloorEffectsDictionary.Add(WATERED_PLANT_SPARKLE_VFX_KEY, Resources.Load<ParticleSystem>(WATERED_PLANT_SPARKLE_VFX_PATH));
                        m_CurrentFloorEffectsDictionary.Add(LEAVES_FALLEN_VFX_KEY, Resources.Load<ParticleSystem>(LEAVES_FALLEN_VFX_PATH));
                        m_CurrentFloorEffectsDictionary.Add(LEAVES_SPROUT_VFX_KEY, Resources.Load<ParticleSystem>(LEAVES_SPROUT_VFX_PATH));
                        m_CurrentFloorEffectsDictionary.Add(LEAVES_MESH_SPROUT_VFX_KEY, Resources.Load<ParticleSystem>(LEAVES_MESH_SPROUT_VFX_PATH));
                        m_CurrentFloorEffectsDictionary.Add(TREE_LEAVES_SPROUT_VFX_KEY, Resources.Load<ParticleSystem>(TREE_LEAVES_SPROUT_VFX_PATH));
                        m_CurrentFloorEffectsDictionary.Add(TREE_LEAVES_MESH_SPROUT_VFX_KEY, Resources.Load<ParticleSystem>(TREE_LEAVES_MESH_SPROUT_VFX_PATH));
                        m_CurrentFloorEffectsDictionary.Add(PLANT_DISAPPEAR_VFX_KEY, Resources.Load<ParticleSystem>(PLANT_DISAPPEAR_VFX_PATH));
                        m_CurrentFloorEffectsDictionary.Add(TREE_FALLING_VFX_KEY, Resources.Load<ParticleSystem>(TREE_FALLING_VFX_PATH));
                        m_CurrentFloorEffectsDictionary.Add(FRUIT_COLLECTION_VFX_KEY, Resources.Load<ParticleSystem>(FRUIT_COLLECTION_VFX_PATH));
                        m_CurrentFloorEffectsDictionary.Add(UI_LEAVES_EXPLOSION_VFX_KEY, Resources.Load<ParticleSystem>(UI_LEAVES_EXPLOSION_VFX_PATH));
                        m_CurrentFloorEffectsDictionary.Add(GARDEN_BUTTERFLIES_VFX_KEY, Resources.Load<ParticleSystem>(GARDEN_BUTTERFLIES_VFX_PATH));
                        m_CurrentFloorEffectsDictionary.Add(GARDEN_LEAVES_FALLING_ATMOSPHERE_KEY, Resources.Load<ParticleSystem>(GARDEN_LEAVES_FALLING_ATMOSPHERE_PATH));
                    }
                }
                break;
        }
    }

    private void PopulateInitialEffectsPool()
    {
        m_EffectsPool.Clear();

        // Ten effects with three copies each give thirty stopped instances at Init.
        foreach(var referenceItem in m_OriginalEffectsDictionary)
        {
            m_EffectsPool.Add(referenceItem.Key, new List<ParticleSystem>());

            for (int copyCount = 0; copyCount < INITIAL_NUMBER_OF_COPIES_PER_EFFECT; copyCount++)
            {
                CreateNewEffectCopyToPool(referenceItem.Key, referenceItem.Value, m_EffectsPool);
            }
        }
    }

    private void PopulateEffectsPool()
    {
        // Destroys the previous floor's copies before building new ones. The field stays usable
        // because CleanEffectsPool nulls only its parameter.
        CleanEffectsPool(m_CurrentFloorEffectsPool);

        foreach (var referenceItem in m_CurrentFloorEffectsDictionary)
        {
            m_CurrentFloorEffectsPool.Add(referenceItem.Key, new List<ParticleSystem>());

            for (int copyCount = 0; copyCount < INITIAL_NUMBER_OF_COPIES_PER_EFFECT; copyCount++)
            {
                CreateNewEffectCopyToPool(referenceItem.Key, referenceItem.Value, m_CurrentFloorEffectsPool);
            }
        }
    }

    private void PopulateColorToMaterialDictionary()
    {
        // Dictionary.Add throws on a repeated key, so each color may appear only once in
        // m_ColorToMaterials. This method also must not run twice without first clearing the
        // dictionary.
        for (int i = 0; i < m_ColorToMaterials.Count; i++)
        {
            m_ColorToMaterialDictionary.Add(m_ColorToMaterials[i].m_EnumColor, m_ColorToMaterials[i].m_Material);
        }
    }

    private ParticleSystem CreateNewEffectCopyToPool(string inputKey, ParticleSystem inputValue, Dictionary<string, List<ParticleSystem>> pool)
    {
        // inputValue is the prefab reference, and Unity's Instantiate throws when it is null.
        ParticleSystem particleCopy = Instantiate(inputValue);
        // Stopping and clearing at once means a prefab that plays on awake still starts idle and
        // counts as free.
        particleCopy.Stop(true, ParticleSystemStopBehavior.StopEmittingAndClear);
        particleCopy.transform.parent = this.transform;
        // The key's list must already exist; the populate methods add it before the first copy is
        // made.
        pool[inputKey].Add(particleCopy);

        return particleCopy;
    }

    private void CleanEffectsPool(Dictionary<string, List<ParticleSystem>> pool)
    {
        if(pool != null)
        {
            foreach (var poolItem in pool)
            {
                List<ParticleSystem> psList = poolItem.Value;

                if (psList != null && psList.Count > 0)
                {
                    // cleaning the list
                    for (int i = psList.Count - 1; i >= 0; i--)
                    {
                        // Walking from the end keeps RemoveAt from shifting entries that have not
                        // been visited yet. Null entries are skipped here and dropped by the Clear
                        // below.
                        if (psList.Count > i && psList[i] != null)
                        {
                            ParticleSystem currentItem = psList[i];
                            // Destroying the whole GameObject removes the copy from the scene, not
                            // just its particle component.
                            Destroy(currentItem.gameObject);
                            psList.RemoveAt(i);
                        }
                    }

                    psList.Clear();
                    psList = null;
                }
            }

            pool.Clear();
            // Nulling the parameter leaves the caller's field pointing at the now-empty
            // dictionary, and PopulateEffectsPool relies on that to refill it.
            pool = null;
        }
    }
    #endregion
}
