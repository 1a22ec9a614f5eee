/*
 * Represents one character in the tray. On Awake it loads a visual ItemDataHolder, either a shared
 * low-end prefab with a sprite icon or the character's own prefab, then parents and scales it and
 * marks it as the displayed object. Start sets the lock or coming-soon sprite and refreshes it
 * after each purchase. InitializeCharacter loads a non-interactive tray copy of the character into
 * the character pool. On higher rendering tiers it also poses that copy and takes a camera
 * snapshot.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using TelraTia.UnityIAP;
using TelraTia.UnityIAP.Products;

public class CharacterTrayScrollDataItem : DraggableScrollDataItem
{
    /// <summary>
    /// Queried on every read, with no caching, so it reflects purchases immediately.
    /// </summary>
    public virtual bool IsPackUnlocked
    {
        get { return BDHHelper.IsItemUnlocked(m_ItemId); }
    }

    public string PackName
    {
        get
        {
            return m_PackName;
        }
    }

    public ItemDataHolder ItemDataHolder
    {
        get
        {
            return m_ItemDataHolder;
        }
        set
        {
            m_ItemDataHolder = value;
        }
    }

    /// <summary>
    /// NONE doubles as "not cached yet", so an ID that maps to NONE is looked up on every read.
    /// </summary>
    public GameEnums.eCharacters CharacterType
    {
        get
        {
            if (m_CachedCharacterType == GameEnums.eCharacters.NONE)
            {
                m_CachedCharacterType = CharacterTrayData.GetCharacterTypeWtihItemId(m_ItemId);
            }
            return m_CachedCharacterType;
        }
    }

    private const string CHARACTER_TRAY_SUFFIX = "Tray";
    private const float DEFAULT_CHARACTER_SCALE_UP   = 1.00f;
    private const float IPHONE_X_CHARACTER_SCALE_UP = 1.40f;
    private const float IPHONE_X_ASPECT_RATIO = 2.10f;
    
    [SerializeField]
    [Header("Character Specific")]
    private string m_PackName;
    /// <summary>
    /// Set in Awake and replaced through the setter when the container manager clones containers.
    /// </summary>
    private ItemDataHolder m_ItemDataHolder;
    private GameEnums.eCharacters m_CachedCharacterType;

    private const string LOW_END_CHARACTER_PREFAB_PATH = "Prefabs/Gameplay/Characters/TrayCharactersLowEnd/";
    private const string CHARACTER_TRAY_PREFAB_VISUAL_PATH = "Prefabs/Gameplay/Characters/Visuals/";
    private const string LOW_END_CHARACTER_TRAY_VISUAL_PREFAB = "Prefabs/Gameplay/Characters/Visuals/LowEndCharacterItemDataHolder";
    private const string LOW_END_PUPPY_TRAY_VISUAL_PREFAB = "Prefabs/Gameplay/Characters/Visuals/LowEndPuppyItemDataHolder";

    /// <summary>
    /// Supplies low-end icon sprite names; for unlisted IDs the prefab's sprite stays unchanged.
    /// </summary>
    public static readonly Dictionary<string, string> CHARACTER_NAME_TO_LOW_END_SPRITE_DICTIONARY = new Dictionary<string, string>
    {
        { "BarbieInteractiveObject", "BarbieTrayIcon" },
        { "BlissaInteractiveObject", "BlissaIcon" },
        { "ChelseaInteractiveObject", "ChelseaTrayIcon" },
        { "DaisyInteractiveObject", "DaisyTrayIcon" },
        { "DJInteractiveObject", "DJTrayIcon" },
        { "HoneyInteractiveObject", "HoneyTrayIcon" },
        { "KenInteractiveObject", "KenTrayIcon" },
        { "NikkiInteractiveObject", "NikkiTrayIcon" },
        { "ReneeInteractiveObject", "ReneeTrayIcon" },
        { "RookieInteractiveObject", "RookieTrayIcon" },
        { "SkipperInteractiveObject", "SkipperTrayIcon" },
        { "StacieInteractiveObject", "StacieTrayIcon" },
        { "TaffyInteractiveObject", "TaffyTrayIcon" },
        { "TeresaInteractiveObject", "TeresaTrayIcon" }
    };
 
    private void Awake()
    {
        InitializeItemDataHolder();
    }

    private void Start()
    {
        UpdateLockStatus();
        // Paired with the unsubscribe in OnDestroy, which first checks that the store still
        // exists.
        Store.PurchaseSucceeded += PurchaseSucceeded;
    }

    private void OnDestroy()
    {
        if (!Store.IsInstanceNull)
        {
            Store.PurchaseSucceeded -= PurchaseSucceeded;
        }
    }

    public void InitializeCharacter()
    {
        InitializeCharacterTrayItem();
    }

    public static ItemDataHolder InstantiateCharacterItemDataHolder(string itemId)
    {
        BDHTierSystemService.eFeatureStatus renderingStatus = ApplicationServices.Instance.BDHTierSystem.GetFeatureStatus(BDHTierSystemService.eFeatureID.CHARACTER_TRAY_RENDERING);
            
        ItemDataHolder itemDataHolder = null;
        // Treats an undefined, disabled or low tier, or OpenGL ES 2, as low end.
        bool isLowEnd = renderingStatus == BDHTierSystemService.eFeatureStatus.UNDEFINED ||
                        renderingStatus == BDHTierSystemService.eFeatureStatus.DISABLED ||
                        renderingStatus == BDHTierSystemService.eFeatureStatus.LOW ||
                        BDHGraphicHandler.IsOpenGLES2;
        
        // Low end uses one shared prefab per species; otherwise the folder is joined with the item
        // ID, for example Visuals/KenInteractiveObject.
        string prefabPath = isLowEnd ? GetLowEndItemDataHolderPath(itemId) : CHARACTER_TRAY_PREFAB_VISUAL_PATH;

        if (isLowEnd)
        {
            itemDataHolder = Object.Instantiate(Resources.Load<ItemDataHolder>(prefabPath));
            InitializeCharacterIcon(itemDataHolder, itemId);
        }
        else
		{
            itemDataHolder = Object.Instantiate(Resources.Load<ItemDataHolder>(prefabPath + itemId));
        }
        
        itemDataHolder.WinnableObjectName = itemId;
        return itemDataHolder;
    }
    
    public void UpdateLockStatus()
    {
        if (ItemDataHolder != null && ItemDataHolder.LockSprite != null)
        {
            // Coming soon takes precedence: the lock is hidden and the coming-soon sprite shown.
            // Otherwise the lock shows only while the pack is locked.
            if (ItemDataHolder.ComingSoonSprite != null && ApplicationServices.Instance.CharactersService.ComingSoonCharacters.Contains(ItemId))
            {
                ItemDataHolder.LockSprite.gameObject.SetActive(false);
                ItemDataHolder.ComingSoonSprite.gameObject.SetActive(true);
            }
            else
            {
                ItemDataHolder.LockSprite.gameObject.SetActive(!IsPackUnlocked);
            }
        }
    }

    protected void InitializeCharacterTrayItem()
    {
        BDHTierSystemService.eFeatureStatus renderingStatus = ApplicationServices.Instance.BDHTierSystem.GetFeatureStatus(BDHTierSystemService.eFeatureID.CHARACTER_TRAY_RENDERING);
        // This check omits the OpenGL ES 2 test used for the holder, so on such devices the holder
        // and the tray character can take different paths.
        bool isLowEnd = renderingStatus == BDHTierSystemService.eFeatureStatus.UNDEFINED ||
                        renderingStatus == BDHTierSystemService.eFeatureStatus.DISABLED ||
                        renderingStatus == BDHTierSystemService.eFeatureStatus.LOW;
        
        CharacterComponent characterComponent = CreateInteractiveObjectForPool(isLowEnd);
        
        if (!isLowEnd)
        {
            InitializeCharacterRenderItem(characterComponent);
        }
    }

    protected CharacterComponent CreateInteractiveObjectForPool(bool isLowEnd)
    {
        // Low end loads from the TrayCharactersLowEnd folder; otherwise it loads from the
        // character tray's prefab path.
        string prefabPath = isLowEnd ? LOW_END_CHARACTER_PREFAB_PATH : TrayData.GetTrayData(GameEnums.eTrayType.CHARACTER_TRAY).GetPrefabPath();
        InteractiveObject io = HouseItemLoader.LoadInteractiveObject(ItemId, prefabPath, false);
        
        CharacterComponent characterComponent = io.GetInteractiveComponent<CharacterComponent>();
        characterComponent.IsTrayCharacter = true;

        // Makes the tray copy unregistered, undraggable and non-interactive, and tags its name
        // with the Tray suffix.
        io.RegisterObject = false;
        io.IsDraggable = false;
        io.IsInteractable = false;
        io.name += CHARACTER_TRAY_SUFFIX;
        
        // Applies saved character data before Initialize, but only on the high-end path. The data
        // must hold a Hashtable under CharacterSaveData, or nothing is loaded.
        if (!isLowEnd & !ApplicationServices.IsInstanceNull)
        {
	        Hashtable loadData = ApplicationServices.Instance.CharactersService.GetCharacterLoadData(characterComponent);
	        if (loadData != null)
	        {
		        Hashtable characterSaveData = loadData["CharacterSaveData"] as Hashtable;
		        if (characterSaveData != null)
		        {
			        io.Load(characterSaveData);
		        }
	        }
        }

        io.Initialize();

        if (!GameServices.IsInstanceNull && GameServices.Instance.CharacterAnchorService != null)
        {
            // Pooled only when game services and the anchor service exist.
            GameServices.Instance.CharacterAnchorService.CharacterPool.AddCharacter(io);
        }

        return characterComponent;
    }

    protected void InitializeCharacterRenderItem(CharacterComponent characterComponent)
    {
        // Plays the tray pose first, then initializes the camera and takes the snapshot.
        characterComponent.CharacterAnimationController.PlayAnimation(GameEnums.eCharacterAnimation.TRAY_POSE);
        characterComponent.TrayCamera.Initialize();
        characterComponent.TrayCamera.TakeSnapshot();
    }

    protected void InitializeItemDataHolder()
    {
        ItemDataHolder itemDataHolder = InstantiateCharacterItemDataHolder(ItemId);
        if (itemDataHolder != null)
        {
            m_ItemDataHolder = itemDataHolder;

            GameObject itemDataHolderGameObject = m_ItemDataHolder.gameObject;
            itemDataHolderGameObject.transform.SetParent(transform);
            itemDataHolderGameObject.transform.localPosition = Vector3.zero;
            // Multiplies the prefab's existing scale rather than replacing it.
            itemDataHolderGameObject.transform.localScale *= GetCharacterItemScale();

            // CharacterTrayScrollData reparents this object back under the item when the character
            // is hidden from the tray.
            m_ToBeDisplayed = itemDataHolderGameObject;
            m_ItemDataHolder.CharacterTrayWishBubble.Init();
        }
    }
    
    protected static void InitializeCharacterIcon(ItemDataHolder itemDataHolder, string itemId)
    {
        string spriteId;
        // Sets the icon only when the holder has a visual sprite and the ID is mapped.
        if (itemDataHolder.VisualSprite != null && CHARACTER_NAME_TO_LOW_END_SPRITE_DICTIONARY.TryGetValue(itemId, out spriteId))
        {
            itemDataHolder.VisualSprite.CurrentSprite = spriteId;
        }
    }

    protected static string GetLowEndItemDataHolderPath(string itemId)
    {
        // Animal IDs get the puppy prefab; all other IDs get the character prefab.
        return GameConstants.Character.ANIMAL_CHARACTERS_FORMATTED_NAMES.Contains(itemId) ?
            LOW_END_PUPPY_TRAY_VISUAL_PREFAB : LOW_END_CHARACTER_TRAY_VISUAL_PREFAB;
    }

    private void PurchaseSucceeded(StoreProduct product)
    {
        UpdateLockStatus();
    }

    public static float GetCharacterItemScale()
    {
        // For example, a ratio of 2.16 gives 1.4 and a ratio of 1.78 gives 1.0.
        return HardwareManager.Instance.ScreenRatio >= IPHONE_X_ASPECT_RATIO ? IPHONE_X_CHARACTER_SCALE_UP : DEFAULT_CHARACTER_SCALE_UP;
    }
}
