/*
 * Holds, as a project asset, a list of per-plant seed entries plus the tile counts of a crops icon
 * sheet. Each entry stores plant, visual, localization and recipe settings, caches a derived asset
 * name, builds a tray UI path from a GameConstants lookup and a static category-to-subfolder map,
 * and carries a lock flag that can change at runtime. The outer lookups find entries by plant
 * type, instantiation name or recipe item name; each tests for a match with Any, then takes one
 * with First, so duplicates resolve to the earliest list entry and a miss yields null, or -1 for
 * the UV index.
 */
using System;
using System.Linq;
using TelraTia.Extensions;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Adds this asset type to the editor's create menu under the given path, with the given default
/// file name.
/// </summary>
[CreateAssetMenu( fileName = "SeedData", menuName = "ScriptableObjects/Ralvovik/Seed/SeedData" )]
public class SeedData : ScriptableObject
{
    public enum eSeedValueType
    {
        NONE,
        COMMON,
        UNCOMMON,
        RARE
    }

    #region Nested
    [System.Serializable]
    public class SeedTypeToSeedData
    {
        /// <summary>
        /// Root folder that ProduceObjectUIVisualPath prefixes; it and every subfolder end in a
        /// slash, so plain concatenation forms the path.
        /// </summary>
        protected const string                                  TRAY_OBJECT_FOLDER_PATH                 = "Prefabs/Gameplay/TrayItems/";
        /// <summary>
        /// CROPS and TREES share the Food subfolder; any category missing from this map makes
        /// ProduceObjectUIVisualPath return an empty string.
        /// </summary>
        protected static readonly Dictionary<
        GameEnums.ePlantCategory, string>                       TRAY_CATEGORY_TO_TRAY_SUBFOLDER_MAP     = new Dictionary<GameEnums.ePlantCategory, string>()
        {
            { GameEnums.ePlantCategory.CROPS,                   "Food/"                                 },
            { GameEnums.ePlantCategory.TREES,                   "Food/"                                 },
            { GameEnums.ePlantCategory.FLOWERS,                 "Decorations/"                          }
        };
        
        [SerializeField] protected GameEnums.ePlantType         m_PlantType;

        [Header( "Plant" )]
        [SerializeField] protected GameEnums.ePlantCategory     m_PlantCategory;
        [SerializeField] protected string                       m_PlantNameToInstantiate;
        [SerializeField] protected string                       m_FruitVisualPath;
        [SerializeField] protected string                       m_SeedVisualName;

        [Header( "UV Data" )]
        [SerializeField] protected int                          m_UVIndex;

        [Header( "Seed Spotlight Parameters" )]
        [SerializeField] protected string                       m_LocalizationKey;
        [SerializeField] protected RecipeItem                   m_RecipeItem                            = null;
        [ReadOnly]
        [SerializeField] protected bool                         m_IsLocked                              = false;
        [SerializeField] protected bool                         m_IsVIPOnly                             = true;
        [SerializeField] protected eSeedValueType               m_SeedValueType                         = eSeedValueType.COMMON;
        /// <summary>
        /// Cache for PlantTypeName; it is neither serialized nor copied by the copy constructor, so
        /// it is rebuilt on first read.
        /// </summary>
        protected string                                        m_PlantTypeName;

        /// <summary>
        /// Copies settings field by field; a null source returns early and leaves every field at
        /// its declared default, for example m_IsVIPOnly true, m_IsLocked false and m_SeedValueType
        /// COMMON.
        /// </summary>
        public                                              SeedTypeToSeedData                  ( SeedTypeToSeedData other )
        {
			if ( other == null )
			{
				return;
			}

            m_PlantType                 = other.PlantType;
            m_PlantCategory             = other.PlantCategory;
            m_PlantNameToInstantiate    = other.PlantNameToInstantiate;
            m_FruitVisualPath           = other.FruitVisualPath;
            m_SeedVisualName            = other.SeedVisualName;
            m_LocalizationKey           = other.LocalizationKey;
            m_RecipeItem                = other.RecipeItem;
            m_UVIndex                   = other.UVIndex;
            // The lock state is copied too, so a copy of an unlocked entry starts unlocked.
            m_IsLocked                  = other.IsLocked;
            m_IsVIPOnly                 = other.IsVIPOnly;
            m_SeedValueType             = other.m_SeedValueType;
        }

        public GameEnums.ePlantType                             PlantType
        {
            get
            {
                return m_PlantType;
            }
        }

        public GameEnums.ePlantCategory                         PlantCategory
        {
            get
            {
                return m_PlantCategory;
            }
        }
        
        public string                                           PlantNameToInstantiate
        {
            get
            {
                return m_PlantNameToInstantiate;
            }
        }

        public string                                           FruitVisualPath
        {
            get
            {
                return m_FruitVisualPath;
            }
        }

        public string                                           PlantTypeName
        {
            get
            {
                // Builds the name from the enum's text on first read and reuses it afterwards; if
                // the result is empty, it is rebuilt on the next read.
                if ( string.IsNullOrEmpty( m_PlantTypeName ) )
                {
                    m_PlantTypeName = m_PlantType.ToString().EnumToAssetName();
                }

                return m_PlantTypeName;
            }
        }
        
        public string                                           SeedVisualName
        {
            get
            {
                return m_SeedVisualName;
            }
        }
        
        public string                                           LocalizationKey
        {
            get
            {
                return m_LocalizationKey;
            }
        }

        public RecipeItem                                       RecipeItem
        {
            get
            {
                return m_RecipeItem;
            }
        }
        
        public int                                              UVIndex
        {
            get
            {
                return m_UVIndex;
            }
        }

        public string                                           ProduceObjectId
        {
            get
            {
                // A plant type missing from the GameConstants map gives an empty id instead of a
                // lookup exception.
                if ( GameConstants.Garden.PLANT_TYPE_TO_PRODUCE_OBJECT_ID.ContainsKey( m_PlantType ) )
                {
                    return GameConstants.Garden.PLANT_TYPE_TO_PRODUCE_OBJECT_ID[ m_PlantType ];
                }

                return string.Empty;
            }
        }

        public string                                           ProduceObjectUIVisualPath
        {
            get
            {
                // Needs both a produce id and a subfolder for the category; for example, a FLOWERS
                // entry with produce id Rose gives Prefabs/Gameplay/TrayItems/Decorations/Rose,
                // while an empty id or an unmapped category gives an empty string.
                if ( string.IsNullOrEmpty( ProduceObjectId ) == false &&
                     TRAY_CATEGORY_TO_TRAY_SUBFOLDER_MAP.ContainsKey( m_PlantCategory ) )
                {
                    string                                      subfolder               = TRAY_CATEGORY_TO_TRAY_SUBFOLDER_MAP[ m_PlantCategory ];
                    return TRAY_OBJECT_FOLDER_PATH + subfolder + ProduceObjectId;
                }

                return string.Empty;
            }
        }

        public bool                                             IsLocked
        {
            get
            {
                return m_IsLocked;
            }
        }

        public bool                                             IsVIPOnly
        {
            get
            {
                return m_IsVIPOnly;
            }
        }

        public eSeedValueType                                   SeedValueType
        {
            get
            {
                return m_SeedValueType;
            }
        }

        /// <summary>
        /// Lookups hand out the list's own entry objects, so locking or unlocking through one
        /// reference is seen by every other reader of this asset.
        /// </summary>
        public void                                             UnlockSeed                  ()
        {
            m_IsLocked                      = false;
        }

        public void                                             LockSeed                  ()
        {
            m_IsLocked                      = true;
        }
    }
    #endregion

    [SerializeField] protected List<SeedTypeToSeedData>         m_SeedTypeToData;
    /// <summary>
    /// Tile counts of the icon sheet; the defaults give a 6 by 6 layout of 36 cells.
    /// </summary>
    [SerializeField] protected int                              m_CropsIconSheet_HorizontalTextureCount     = 6;
                                                                
    [SerializeField] protected int                              m_CropsIconSheet_VerticalTextureCount       = 6;

    //--------------------------------------------------------
    // Public Methods
    //--------------------------------------------------------
    public int                                                  HorizontalTextureCount
    {
        get
        {
            return m_CropsIconSheet_HorizontalTextureCount;
        }
    }

    public int                                                  VerticalTextureCount
    {
        get
        {
            return m_CropsIconSheet_VerticalTextureCount;
        }
    }
    
    /// <summary>
    /// Returns the live serialized list, not a copy, so callers that modify it change the asset's
    /// data.
    /// </summary>
    public List<SeedTypeToSeedData>                             SeedTypeToData
    {
        get
        {
            return m_SeedTypeToData;
        }
    }
    
    public bool                                                 HasDataForPlantType         ( GameEnums.ePlantType plantType )
    {
        return m_SeedTypeToData.Any( x => x.PlantType == plantType );
    }

    public bool                                                 HasDataForPlantName         ( string name )
    {
        return m_SeedTypeToData.Any( x => x.PlantNameToInstantiate == name );
    }

    public bool                                                 HasDataForRecipeItemType    ( RecipeItem recipeItem )
    {
        // Delegates by item name, so two RecipeItem objects with the same ItemName count as the
        // same item.
        return HasDataForRecipeItemType( recipeItem.ItemName );
    }

    public bool                                                 HasDataForRecipeItemType    ( string recipeItem )
    {
        // Reads RecipeItem on each entry it scans until a match, so every entry it reaches needs a
        // RecipeItem assigned; the field defaults to null.
        return m_SeedTypeToData.Any( x => x.RecipeItem.ItemName == recipeItem );
    }

    public int                                                  GetUVForType                ( GameEnums.ePlantType plantType )
    {
        if ( HasDataForPlantType( plantType ) )
        {
            // Scans again after HasDataForPlantType and returns the earliest matching entry's
            // UVIndex; -1 marks a missing type, so callers must check for it before using the
            // result as an index.
            return m_SeedTypeToData.First( x => x.PlantType == plantType ).UVIndex;
        }

        return -1;
    }
    
    public SeedTypeToSeedData                                   GetDataForPlantType         ( GameEnums.ePlantType plantType )
    {
        if ( HasDataForPlantType( plantType ) )
        {
            // Returns the list's own entry; to edit without touching the asset, wrap it in the
            // copy constructor.
            return m_SeedTypeToData.First( x => x.PlantType == plantType );
        }

        return null;
    }

    public SeedTypeToSeedData                                   GetDataForPlantName         ( string name )
    {
        if ( HasDataForPlantName( name ) )
        {
            // Names are compared with ordinal string equality, so case and whitespace must match
            // exactly.
            return m_SeedTypeToData.First( x => x.PlantNameToInstantiate == name );
        }
        
        return null;
    }

    public SeedTypeToSeedData                                   GetDataForRecipeItem        ( RecipeItem recipeItem )
    {
        // Matches by ItemName like HasDataForRecipeItemType, returning the first entry whose
        // recipe item has that name, or null.
        return GetDataForRecipeItem( recipeItem.ItemName );
    }

    public SeedTypeToSeedData                                   GetDataForRecipeItem        ( string recipeItem )
    {
        if ( HasDataForRecipeItemType( recipeItem ) )
        {
            return m_SeedTypeToData.First( x => x.RecipeItem.ItemName == recipeItem );
        }

        return null;
    }
}
