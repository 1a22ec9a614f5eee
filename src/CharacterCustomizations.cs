/*
 * Manages what a character wears. It builds a name-to-bone map of the rig, loads clothing, hair
 * and accessory prefabs from Resources and attaches them per body part, puts hidden nude pieces
 * into any empty top, bottom or shoes slot, and writes the worn set into a Hashtable for saving.
 * Init must run before InitDependencies, because wearing anything needs the bone map and the
 * character component that Init sets up. The wear and unwear paths in this class go through
 * AddCustomization and RemoveCustomization, which keep the worn and activity dictionaries, render
 * queues, ear visibility and the added/removed events in step. Activity outfits replace clothes
 * for a while and stash the removed pieces so they can be restored, saved or given to a wardrobe,
 * and the material copies made along the way are destroyed in OnDestroy.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using DG.Tweening;

/// <summary>
/// Unity component on a character that does no work in Awake or Start; everything starts when
/// outside code calls Init and then InitDependencies.
/// </summary>
public class CharacterCustomizations : MonoBehaviour
{
    /// <summary>
    /// Resources folder prefix for customization prefabs; the prefab name is appended, so a piece
    /// named Hat01 loads from Prefabs/Gameplay/Characters/Customizations/Hat01.
    /// </summary>
    protected const string CUSTOMIZATION_PATH = "Prefabs/Gameplay/Characters/Customizations/";

    /// <summary>
    /// Keys of the Hashtable returned by Save and read by Load: the customization list is stored
    /// under this one, and hair texture names and the last dry hair style under the keys below.
    /// </summary>
    protected const string SAVE_CURRENT_CUSTOMIZATIONS_KEY = "CurrentCustomizations";
    protected const string SAVE_LAST_HAIR_KEY = "LastHair";
    protected const string SAVE_PRIMARY_HAIR_TEXTURE_KEY = "PrimaryHairTexture";
    protected const string SAVE_SECONDARY_HAIR_TEXTURE_KEY = "SecondaryHairTexture";
    protected const string SAVE_ORIGINAL_PRIMARY_HAIR_TEXTURE_KEY = "OriginalPrimaryHairTexture";
    protected const string SAVE_ORIGINAL_SECONDARY_HAIR_TEXTURE_KEY = "OriginalSecondaryHairTexture";

    /// <summary>
    /// Seconds the face mask opacity tween takes in ApplyFaceMask and RemoveFaceMask when not
    /// snapping.
    /// </summary>
    protected const float SECOND_TEXTURE_APPLY_DURATION = 1.5f;

    /// <summary>
    /// After this many disposals, DisposeOfCharacterCustomizationComponent resets its counter and
    /// schedules Resources.UnloadUnusedAssets for the next frame.
    /// </summary>
    private const int MAX_STORED_DESTROYED_OBJECTS = 5;

    /// <summary>
    /// Per activity, the clothing names that already count as suitable. When the current piece on a
    /// body part is in this list, TryAddActivityCustomization loads nothing, so a character in any
    /// listed swimsuit keeps it for swimming or terrace DJ.
    /// </summary>
    private static readonly Dictionary<GameEnums.eCharacterActivityOutfitType, List<string>> ACTIVITY_OUTFIT_DICTIONARY = new Dictionary<GameEnums.eCharacterActivityOutfitType, List<string>>()
    {
        {GameEnums.eCharacterActivityOutfitType.SWIMMING, GameConstants.Clothing.FEMALE_SWIMSUITS_NAMES},
        {GameEnums.eCharacterActivityOutfitType.TERRACE_DJ, GameConstants.Clothing.FEMALE_SWIMSUITS_NAMES},
        {GameEnums.eCharacterActivityOutfitType.YOGA, GameConstants.Clothing.FEMALE_YOGA_CLOTHING_NAMES},
    };

    #region Public variables

    /// <summary>
    /// Initial capacity for the per-body-part dictionaries and lists; it only sizes storage, and
    /// they still grow past it.
    /// </summary>
    protected const int PRE_ALLOCATED_DICTIONARY_SIZE = 5;

    /// <summary>
    /// Static hook fired from OnCustomizationDroppedOnCharacter with the world position of the
    /// character's wish receiver, only when both the hook and the wish receiver exist.
    /// </summary>
    public static System.Action<Vector3> m_StaticOnCustomizationDroppedOnCharacter;
    #endregion

    #region Management variables

    //Inspector Settable
    [SerializeField]
    protected Transform m_VisualAnchor;
    /// <summary>
    /// Root of the rig; CreateBoneDictionnary indexes it and each of its non-ignored descendants by
    /// name.
    /// </summary>
    [SerializeField]
    protected Transform m_BonesAnchor;
    /// <summary>
    /// Body transform that the head hierarchy is reparented to in AttachHeadToBody; for human
    /// characters, hats and glasses are also parented here.
    /// </summary>
    [SerializeField]
    protected Transform m_HeadAnchorOnBody;
    /// <summary>
    /// Optional; when null, AttachHeadToBody leaves the head hierarchy where it is.
    /// </summary>
    [SerializeField]
    protected Transform m_HeadAnimationTransform = null;
    [SerializeField]
    protected Texture m_BodySkinTexture;
    [SerializeField]
    protected Texture m_HairBaseTexture;
    [SerializeField]
    protected Texture m_HairHighlightTexture;
    /// <summary>
    /// When true, initial and nude pieces are not loaded, the body skin is not hidden, and activity
    /// outfits and their removal do nothing.
    /// </summary>
    [SerializeField]
    protected bool m_CharacterNotSetToUseCustomizationsYet = false;
    /// <summary>
    /// Names of the hair prefabs worn when wet and when dry; an empty name turns MakeHairWet or
    /// MakeHairDry into a no-op, and the wet-hair checks match these names as substrings.
    /// </summary>
    [SerializeField]
    protected string m_WetHair;
    [SerializeField]
    protected string m_DryHair;
    /// <summary>
    /// Anchors returned by GetBodyPartVFXAnchor: the head one for hair, glasses and hat, and the
    /// neck one only when assigned.
    /// </summary>
    [SerializeField]
    protected Transform m_HeadVFXAnchor;
    [SerializeField]
    protected Transform m_TopVFXAnchor;
    [SerializeField]
    protected Transform m_NeckVFXAnchor;
    [SerializeField]
    protected Transform m_BottomVFXAnchor;
    [SerializeField]
    protected Transform m_ShoesVFXAnchor;
    //
    protected CharacterComponent m_CharacterComponent;

    #endregion

    #region Interactor variables

    //Inspector Settable
    [SerializeField]
    protected List<GameEnums.eAttributes> m_AcceptedAttributes = new List<GameEnums.eAttributes>();
    /// <summary>
    /// IsCustomizationAcceptable rejects any item carrying one of these before it looks at the
    /// accepted list.
    /// </summary>
    [SerializeField]
    protected List<GameEnums.eAttributes> m_DeniedAttributes = new List<GameEnums.eAttributes>();
    /// <summary>
    /// Each listed transform and all of its descendants are left out of the bone dictionary.
    /// </summary>
    [SerializeField]
    protected List<Transform> m_TransformsParentToIgnoreInBoneHierarchy = new List<Transform>();
    /// <summary>
    /// The first entry becomes the face mask renderer in Init, so this list must not be empty when
    /// Init runs.
    /// </summary>
    [SerializeField]
    protected List<Renderer> m_CharacterFaceRenderers = new List<Renderer>();
  	[SerializeField]
    protected List<SkinnedMeshRenderer> m_CharacterBodySkinnedMeshRenderers = new List<SkinnedMeshRenderer>();
    /// <summary>
    /// Names worn by InitDependencies; when a save holds customizations, Load replaces this list
    /// with the saved names.
    /// </summary>
    [SerializeField]
    protected List<string> m_InitialCustomizations = new List<string>();
    /// <summary>
    /// Saved force-destroy flag per name; LoadInitialCustomization passes it as both activity flags
    /// when it wears that name.
    /// </summary>
    protected Dictionary<string, bool> m_InitialCustomizationDestructible = new Dictionary<string, bool>();
    [SerializeField]
    protected List<string> m_NudeCustomizations = new List<string>();
    /// <summary>
    /// Optional phone; it is reparented onto the bone named by the next field and shown or hidden
    /// by the animation controller actions.
    /// </summary>
    [SerializeField]
    protected Transform m_CellPhone;
    [SerializeField]
    protected string m_CellPhoneAnchorBoneName;
    /// <summary>
    /// Layer applied recursively to the visual anchor when a piece is parented, and by ChangeLayer
    /// when called without an argument.
    /// </summary>
    [SerializeField]
    protected string m_Layer = "Character";

    //
    protected CharacterCustomizationComponent m_NudeTopCustomizationComponent;
    /// <summary>
    /// The nude top, bottom and shoe pieces are each instantiated once by LoadNudeCustomization and
    /// reused; when covered they are deactivated, not destroyed.
    /// </summary>
    protected CharacterCustomizationComponent m_NudeBottomCustomizationComponent;
    protected CharacterCustomizationComponent m_NudeShoeCustomizationComponent;
    /// <summary>
    /// Drop points given to Init; a piece a player takes off outside an activity change is dropped
    /// at the first one, so the list needs at least one entry then.
    /// </summary>
    protected List<Transform> m_OnRemoveDropAnchors;
    /// <summary>
    /// Backing delegates for the OnCustomizationAdded and OnCustomizationRemoved events, invoked
    /// from AddCustomization and RemoveCustomization.
    /// </summary>
    protected System.Action<CharacterCustomizationComponent> m_OnCustomizationAdded;
    protected System.Action<CharacterCustomizationComponent> m_OnCustomizationRemoved;

    //Mannequin Settings
    [Header("Mannequin Settings")]
    [SerializeField]
    protected bool m_IsMannequin;

    /// <summary>
    /// While a store box is set, disposed pieces are left untouched and RemoveAllCustomizations
    /// returns every worn piece to the box.
    /// </summary>
    protected RalvovikStoreBox m_CurrentBarbieStoreBox;
    /// <summary>
    /// Used by RemoveAllCustomizations when there is no store box: pieces are reparented here and
    /// deactivated instead of destroyed.
    /// </summary>
    protected Transform m_ParentForReturnCustomizationsTo;
    /// <summary>
    /// The first face renderer; its material carries the face mask ramp texture and opacity.
    /// </summary>
    protected Renderer m_MaskRenderer;
    /// <summary>
    /// Current opacity tween; each mask call calls Destroy on it before starting or snapping a new
    /// value.
    /// </summary>
    protected Tweener m_MaskFadeTweener;

    /// <summary>
    /// Set at the end of InitDependencies; until then, HairSanityCheck does not re-wear a previous
    /// hair style.
    /// </summary>
    protected bool m_HasInitialized;

    // Pet Ear Customization
    [SerializeField]
    [Header("Pet Ear Customization")]
    protected SkinnedMeshRenderer m_LeftEarRenderer = null;
    /// <summary>
    /// Ear meshes switched by EarRemovalCheck and SetEarVisiblity; both must be assigned, or ear
    /// handling is skipped.
    /// </summary>
    [SerializeField]
    protected SkinnedMeshRenderer m_RightEarRenderer = null;
    //

    private int m_StoredDestroyedObjects;

    /// <summary>
    /// These are here to prevent hair color saving problems somehow.
    /// </summary>
    private Texture m_OriginalHairBaseTexture;
    /// <summary>
    /// Taken from the current hair textures in Init when Load did not supply them; ResetHairColor
    /// restores both, and Save writes their names.
    /// </summary>
    private Texture m_OriginalHairHighlightTexture;
    /// <summary>
    /// Raised by HairColorHasChanged. CopyCustomizations copies hair textures from a source only
    /// while the source's flag is set, then clears it on the source.
    /// </summary>
    private bool m_HairColorHasChanged;

    /// <summary>
    /// Scratch list filled and cleared by RemoveAllCustomizations.
    /// </summary>
    protected List<CharacterCustomizationComponent> customizationsToReturn = new List<CharacterCustomizationComponent>();
    /// <summary>
    /// Last dry hair style taken off; CacheCurrentHair fills it, and WearPreviousHair puts it back
    /// when the hair slot ends up empty.
    /// </summary>
    protected string m_LastHairStyle = string.Empty;

    #endregion

    #region Save Variables

    /// <summary>
    /// Formatted names already written during the current Save, so a piece worn on several body
    /// parts is saved only once.
    /// </summary>
    protected List<string> m_SaveValueNames = new List<string>();
    /// <summary>
    /// Reused by every Save call; callers get this same instance back, so its contents change on
    /// the next Save.
    /// </summary>
    protected Hashtable m_SaveHashTable = new Hashtable();
    /// <summary>
    /// Entries of the saved customization list, one Hashtable per saved piece.
    /// </summary>
    protected ArrayList m_SaveValues = new ArrayList(PRE_ALLOCATED_DICTIONARY_SIZE);
    /// <summary>
    /// Saved prefab path per piece name, used by LoadCustomizationByName when the name is not found
    /// under CUSTOMIZATION_PATH.
    /// </summary>
    protected Dictionary<string, string> m_CharacterCustomizationPrefabPaths = new Dictionary<string, string>();
    /// <summary>
    /// Saved state per piece name, loaded into a freshly instantiated piece before it initializes;
    /// only the first entry per name is kept.
    /// </summary>
    protected Dictionary<string, Hashtable> m_CustomizationDataHashtableDictionary = new Dictionary<string, Hashtable>();

    #endregion

    #region Material Management Variables

    /// <summary>
    /// Render queue applied again after every add and remove; the default -1 makes Unity use each
    /// shader's own queue.
    /// </summary>
    protected int m_CurrentMaterialsRenderQueueValue = -1;
    /// <summary>
    /// Materials this component created or copied. OnDestroy destroys them, and being in this list
    /// decides whether a renderer's material still has to be copied.
    /// </summary>
    protected List<Material> m_CreatedMaterials = new List<Material>();

    #endregion

    #region Getters/Setters

    /// <summary>
    /// Store box the character is in, if any; it changes how removed pieces are disposed of.
    /// </summary>
    public RalvovikStoreBox CurrentRalvovikStoreBox
    {
        get { return m_CurrentBarbieStoreBox; }
        set { m_CurrentBarbieStoreBox = value; }
    }

    public Transform ParentForReturnCustomizationsTo
    {
        get { return m_ParentForReturnCustomizationsTo; }
        set { m_ParentForReturnCustomizationsTo = value; }
    }

    /// <summary>
    /// Bone transforms by name, filled during Init.
    /// </summary>
    public Dictionary<string, Transform> BonesDictionnary
    {
        get { return m_BonesDictionnary; }
    }
    /// <summary>
    /// Parents for hats and glasses that replace the visual anchor, chosen by whether the character
    /// is human, dog or cat.
    /// </summary>
    public Dictionary<GameEnums.eCharacterCustomizationBodyParts, Transform> BodyPartAnchorOverrideDictionary
    {
        get { return m_BodyPartAnchorOverrideDictionary; }
    }
    /// <summary>
    /// Returns the live dictionary, not a copy; a piece covering several body parts appears under
    /// each of its keys.
    /// </summary>
    public Dictionary<GameEnums.eCharacterCustomizationBodyParts, CharacterCustomizationComponent> CurrentCustomizationsDictionary
    {
        get { return m_CurrentCustomizations; }
    }
    public List<Renderer> CharacterFaceRenderers
    {
        get { return m_CharacterFaceRenderers; }
    }
    public Texture BodySkinTexture
    {
        get { return m_BodySkinTexture; }
    }
    /// <summary>
    /// Setting this texture or the highlight texture recolors the worn hair at once through
    /// UpdateCurrentHair.
    /// </summary>
    public Texture HairBaseTexture
    {
        get { return m_HairBaseTexture; }
        set
        {
            m_HairBaseTexture = value;
            UpdateCurrentHair();
        }
    }
    public Texture HairHighlightTexture
    {
        get { return m_HairHighlightTexture; }
        set
        {
            m_HairHighlightTexture = value;
            UpdateCurrentHair();
        }
    }
    /// <summary>
    /// True while any temporary activity piece, or activity hair, is tracked for later removal.
    /// </summary>
    public bool IsWearingActivityOutfit
    {
        get
        {
            return m_CurrentActivityCustomizations.Count > 0;
        }
    }

    #endregion

    #region Events

    /// <summary>
    /// The handler is removed before it is added, so subscribing the same handler twice still
    /// leaves a single subscription.
    /// </summary>
    public event System.Action<CharacterCustomizationComponent> OnCustomizationAdded
    {
        add
        {
            m_OnCustomizationAdded -= value;
            m_OnCustomizationAdded += value;
        }
        remove
        {
            m_OnCustomizationAdded -= value;
        }
    }

    public event System.Action<CharacterCustomizationComponent> OnCustomizationRemoved
    {
        add
        {
            m_OnCustomizationRemoved -= value;
            m_OnCustomizationRemoved += value;
        }
        remove
        {
            m_OnCustomizationRemoved -= value;
        }
    }

    #endregion

    #region Shader Transition Bypass

    /// <summary>
    /// Objects that layer changes on the visual anchor leave alone, through
    /// IgnoreSpecialNonCharacterLayerObjects.
    /// </summary>
    protected List<GameObject> m_SpecialNonCharacterLayerObjects = new List<GameObject>();
    public List<GameObject> SpecialNonCharacterLayerObjects
    {
        get { return m_SpecialNonCharacterLayerObjects; }
        set { m_SpecialNonCharacterLayerObjects = value; }
    }

    #endregion

    #region Unity methods

    /// <summary>
    /// Drops references and clears the collections, then destroys each material copy this component
    /// made; the component must not be used afterwards, because most collections are null.
    /// </summary>
    protected virtual void OnDestroy()
    {
        m_CharacterComponent = null;

        m_NudeTopCustomizationComponent = null;
        m_NudeBottomCustomizationComponent = null;
        m_NudeShoeCustomizationComponent = null;

        m_BonesDictionnary.Clear();
        m_BonesDictionnary = null;
        m_TransformsParentToIgnoreInBoneHierarchy.Clear();
        m_TransformsParentToIgnoreInBoneHierarchy = null;
        m_TransformsToIgnoreInBoneHierarchy.Clear();
        m_TransformsToIgnoreInBoneHierarchy = null;

        m_CurrentCustomizations.Clear();
        m_CurrentCustomizations = null;
        m_NudeCustomizationComponents.Clear();
        m_NudeCustomizationComponents = null;

        m_CurrentActivityCustomizations.Clear();
        m_CurrentActivityCustomizations = null;
        m_RemovedCustomizationsWhileInActivity.Clear();
        m_RemovedCustomizationsWhileInActivity = null;
        m_PreActivityCustomizations.Clear();
        m_PreActivityCustomizations = null;
        m_ActivityCustomizationsToRemovedTempList.Clear();
        m_ActivityCustomizationsToRemovedTempList = null;

        m_SaveHashTable.Clear();
        m_SaveHashTable = null;

        // Only materials in m_CreatedMaterials are destroyed here; the shared assets that
        // renderers point to are not.
        for (int i = m_CreatedMaterials.Count - 1; i >= 0; i--)
        {
            if (m_CreatedMaterials[i] != null)
            {
                UnityEngine.Object.Destroy(m_CreatedMaterials[i]);
            }
        }

        m_CreatedMaterials.Clear();
        m_CreatedMaterials = null;

        m_CurrentBarbieStoreBox = null;
        m_ParentForReturnCustomizationsTo = null;

        customizationsToReturn.Clear();
        customizationsToReturn = null;

        m_TempCharacterCustomizationComponents.Clear();
        m_TempCharacterCustomizationComponents = null;

        m_CustomizationDataHashtableDictionary.Clear();
        m_CustomizationDataHashtableDictionary = null;

        m_OnCustomizationAdded = null;
        m_OnCustomizationRemoved = null;

        m_SpecialNonCharacterLayerObjects.Clear();
        m_SpecialNonCharacterLayerObjects = null;
    }

    #endregion

    #region Save

    /// <summary>
    /// Saves the character customizations
    /// </summary>
    public Hashtable Save()
    {
        // The name list and value list are rebuilt on each call, so repeated saves do not pile up
        // entries.
        m_SaveValues.Clear();
        m_SaveValueNames.Clear();

        // During a temporary activity outfit, the snapshot taken before the outfit is saved, so a
        // reload restores the normal clothes rather than the activity ones.
        if (m_PreActivityCustomizations.Count > 0)
        {
            SaveCustomizationsDictionary(m_PreActivityCustomizations);
        }
        else
        {
            Dictionary<GameEnums.eCharacterCustomizationBodyParts, CharacterCustomizationComponent> saveCustomizations = null;
            // After a permanent activity change that stashed pieces, the save is the stashed
            // pieces plus any current piece that shares no body part with them.
            if (m_RemovedCustomizationsWhileInActivity.Count > 0)
            {
                //We have cached equipment changes, we want to save the current customization + removed customizations
                saveCustomizations = new Dictionary<GameEnums.eCharacterCustomizationBodyParts, CharacterCustomizationComponent>(m_CurrentCustomizations.Count);

                foreach (KeyValuePair<GameEnums.eCharacterCustomizationBodyParts, CharacterCustomizationComponent> kvp in m_RemovedCustomizationsWhileInActivity)
                {
                    saveCustomizations.Add(kvp.Key, kvp.Value);
                }

                // For example, with a stashed shirt on TOP, and a current swimsuit on TOP and
                // BOTTOM plus a hair on HAIR: the swimsuit shares TOP with the shirt and is
                // skipped, the hair is added, and the save holds the shirt and the hair.
                foreach (KeyValuePair<GameEnums.eCharacterCustomizationBodyParts, CharacterCustomizationComponent> kvp in m_CurrentCustomizations)
                {
                    bool currentAlreadyInList = false;
                    // Overlap is checked against everything collected so far, including current
                    // pieces added earlier in this same loop.
                    foreach (KeyValuePair<GameEnums.eCharacterCustomizationBodyParts, CharacterCustomizationComponent> removedKvp in saveCustomizations)
                    {
                        for (int i = 0; i < removedKvp.Value.BodyParts.Count; i++)
                        {
                            GameEnums.eCharacterCustomizationBodyParts bodyPart = removedKvp.Value.BodyParts[i];
                            if (kvp.Value.BodyParts.Contains(bodyPart))
                            {
                                currentAlreadyInList = true;
                            }
                        }
                    }

                    if (!currentAlreadyInList)
                    {
                        foreach (GameEnums.eCharacterCustomizationBodyParts bodyPart in kvp.Value.BodyParts)
                        {
                            saveCustomizations.Add(bodyPart, kvp.Value);
                        }
                    }
                }
            }

            if (saveCustomizations == null)
            {
                SaveCustomizationsDictionary(m_CurrentCustomizations);
            }
            else
            {
                SaveCustomizationsDictionary(saveCustomizations);
            }
        }

        // Hair textures are saved by asset name; Load turns the names back into textures through
        // the hair coloration service.
        m_SaveHashTable.Clear();
        m_SaveHashTable.Add(SAVE_CURRENT_CUSTOMIZATIONS_KEY, m_SaveValues);

        if(m_HairBaseTexture != null)
        {
            m_SaveHashTable.Add(SAVE_PRIMARY_HAIR_TEXTURE_KEY, m_HairBaseTexture.name);
        }

        if (m_HairHighlightTexture != null)
        {
            m_SaveHashTable.Add(SAVE_SECONDARY_HAIR_TEXTURE_KEY, m_HairHighlightTexture.name);

        }

        if(m_OriginalHairBaseTexture != null)
        {
            m_SaveHashTable.Add(SAVE_ORIGINAL_PRIMARY_HAIR_TEXTURE_KEY, m_OriginalHairBaseTexture.name);

        }

        if (m_OriginalHairHighlightTexture != null)
        {
            m_SaveHashTable.Add(SAVE_ORIGINAL_SECONDARY_HAIR_TEXTURE_KEY, m_OriginalHairHighlightTexture.name);

        }

        if (!string.IsNullOrEmpty(m_LastHairStyle))
        {
            m_SaveHashTable.Add(SAVE_LAST_HAIR_KEY, m_LastHairStyle);
        }
     
        return m_SaveHashTable;
    }

    /// <summary>
    /// Loads the character customizations, store the informations.
    /// </summary>
    /// <param name="content">Character customization save datas.</param>
    public void Load(Hashtable content)
    {
        // A null save leaves everything as set in the inspector.
        if (content == null)
        {
            return;
        }

        bool hasAllCustomizations = false;
        object[] customizationSaveDatas = null;
        // hasAllCustomizations becomes true only when the list key exists and holds at least one
        // entry.
        if (content.ContainsKey(SAVE_CURRENT_CUSTOMIZATIONS_KEY))
        {
            ArrayList saveArray = (ArrayList)content[SAVE_CURRENT_CUSTOMIZATIONS_KEY];
            if (saveArray != null && saveArray.Count > 0)
            {
                customizationSaveDatas = saveArray.ToArray();

                if (customizationSaveDatas != null)
                {
                    hasAllCustomizations = true;
                }
            }
        }

        // If any saved piece is locked, the whole save is ignored, including the hair textures and
        // the last hair style.
        if (hasAllCustomizations && AreSavedCustomizationsLocked(customizationSaveDatas))
        {
            return;
        }

        // Each hair texture is replaced only when its key is present; a missing key keeps the
        // current value.
        if (content.ContainsKey(SAVE_PRIMARY_HAIR_TEXTURE_KEY))
        {
            m_HairBaseTexture = ApplicationServices.Instance.CharacterHairColorationService.GetHairTextureFromTextureName(content[SAVE_PRIMARY_HAIR_TEXTURE_KEY].ToString());

        }

        if (content.ContainsKey(SAVE_SECONDARY_HAIR_TEXTURE_KEY))
        {
            m_HairHighlightTexture =  ApplicationServices.Instance.CharacterHairColorationService.GetHairTextureFromTextureName(content[SAVE_SECONDARY_HAIR_TEXTURE_KEY].ToString());
        }

        if (content.ContainsKey(SAVE_ORIGINAL_PRIMARY_HAIR_TEXTURE_KEY))
        {
            m_OriginalHairBaseTexture = ApplicationServices.Instance.CharacterHairColorationService.GetHairTextureFromTextureName(content[SAVE_ORIGINAL_PRIMARY_HAIR_TEXTURE_KEY].ToString());
        }

        if (content.ContainsKey(SAVE_ORIGINAL_SECONDARY_HAIR_TEXTURE_KEY))
        {
            m_OriginalHairHighlightTexture = ApplicationServices.Instance.CharacterHairColorationService.GetHairTextureFromTextureName(content[SAVE_ORIGINAL_SECONDARY_HAIR_TEXTURE_KEY].ToString());
        }

        if (content.ContainsKey(SAVE_LAST_HAIR_KEY))
        {
            m_LastHairStyle = content[SAVE_LAST_HAIR_KEY].ToString();
        }

        // The saved list replaces the inspector's initial list, and InitDependencies then wears
        // these names.
        if (hasAllCustomizations)
        {
            m_InitialCustomizations.Clear();
            m_InitialCustomizationDestructible.Clear();

            for (int i = 0; i < customizationSaveDatas.Length; i++)
            {
                Hashtable data = customizationSaveDatas[i] as Hashtable;

                // Current format: each entry is a Hashtable holding a name, a force-destroy flag
                // and the piece's nested saved state.
                if (data != null && data.ContainsKey(Keys.NAME))
                {
                    string clothingName = data[Keys.NAME].ToString();

                    if (data.ContainsKey(Keys.CUSTOMIZATION_SAVE_DATA))
                    {
                        Hashtable customizationSaveData = data[Keys.CUSTOMIZATION_SAVE_DATA] as Hashtable;
                        // The nested state is expected to hold a PrefabPath entry, which is
                        // remembered so the piece can be found outside CUSTOMIZATION_PATH.
                        string prefabPath = customizationSaveData["PrefabPath"].ToString();
                        m_CharacterCustomizationPrefabPaths[clothingName] = prefabPath;
                    }

                    bool willForceDestroyOnRemove = false;
                    if (data.ContainsKey(Keys.DESTROY_ON_REMOVE))
                    {
                        // bool.Parse throws when the stored text is not a boolean.
                        willForceDestroyOnRemove = bool.Parse(data[Keys.DESTROY_ON_REMOVE].ToString());
                    }

                    // The first entry for a name wins; later duplicates are skipped.
                    if (!m_InitialCustomizations.Contains(clothingName))
                    {
                        m_InitialCustomizations.Add(clothingName);
                        m_InitialCustomizationDestructible[clothingName] = willForceDestroyOnRemove;
                    }
                }
                else
                {
                    // Older flat format: plain values, where a name may be followed by the text
                    // True or False; that element is consumed together with the name.
                    string customizationName = customizationSaveDatas[i].ToString();
                    string customizationKeepGoing = "False";

                    // For example, the values Top01, True, Hat02 give Top01 with True and skip
                    // index 1, then Hat02 with the default False, because no element follows it.
                    if (customizationSaveDatas.Length > i + 1 && customizationSaveDatas[i + 1] != null)
                    {
                        //We kind of have to check if something is customization something that may not be a customization... quite forceful but works.
                        string testStringResult = customizationSaveDatas[i + 1].ToString();                       
                        if (testStringResult == "False" || testStringResult == "True")
                        {
                            customizationKeepGoing = testStringResult;
                            i++;
                        }
                    }

                    // For a new name, both the name and its flag text are appended to the initial
                    // list.
                    if (!m_InitialCustomizations.Contains(customizationName))
                    {
                        m_InitialCustomizations.Add(customizationName);
                        m_InitialCustomizations.Add(customizationKeepGoing);
                    }
                }

                // Saved state is cached per name for LoadCustomizationByName; only the first entry
                // per name is stored.
                if(data != null && data.ContainsKey(Keys.NAME) && data.ContainsKey(Keys.CUSTOMIZATION_SAVE_DATA))
                {
                    string clothingName = data[Keys.NAME].ToString();

                    if(!m_CustomizationDataHashtableDictionary.ContainsKey(clothingName))
                    {
                        Hashtable customizationSaveData = data[Keys.CUSTOMIZATION_SAVE_DATA] as Hashtable;
                        m_CustomizationDataHashtableDictionary.Add(clothingName, customizationSaveData);
                    }
                }
            }
        }
    }

    #endregion

    #region Init

    /// <summary>
    /// Must be called once, before InitDependencies: the bone dictionary is never cleared here, so
    /// a second call would make Dictionary.Add throw on the repeated bone names.
    /// </summary>
    public virtual void Init(List<Transform> onRemoveDropAnchors, CharacterComponent characterComponent)
    {
        m_CharacterComponent = characterComponent;
        m_OnRemoveDropAnchors = onRemoveDropAnchors;
        // The bone map is built first, because the body-part anchors and the phone attachment look
        // bones up by name.
        CreateBoneDictionnary();
        CreateBodyPartDictionaries();
        AttachHeadToBody();
        AttachCellPhoneToHand(characterComponent.CharacterAnimationController);

        // Indexing element zero requires at least one face renderer.
        m_MaskRenderer = m_CharacterFaceRenderers[0];
        // The material returned by MaterialCopy is tracked, so OnDestroy destroys it.
        if (m_MaskRenderer != null && !m_CreatedMaterials.Contains(m_MaskRenderer.sharedMaterial))
        {
            m_CreatedMaterials.Add(m_MaskRenderer.MaterialCopy());
        }

        // Records the hair worn right now, if any, as the last hair style.
        CacheCurrentHair();

        // The originals are taken from the inspector textures only when Load has not already set
        // them.
        if (m_OriginalHairBaseTexture == null && m_HairBaseTexture != null)
        {
            m_OriginalHairBaseTexture = m_HairBaseTexture;
        }

        if (m_OriginalHairHighlightTexture == null && m_HairHighlightTexture != null)
        {
            m_OriginalHairHighlightTexture = m_HairHighlightTexture;
        }
    }

    public virtual void InitDependencies()
    {
        LoadInitialCustomization();
        LoadNudeCustomization();

        CoverNudeBodyParts();
        HideCharacterSkin();

        // Tray Character check if they need dry hair
        if (m_CharacterComponent.IsTrayCharacter && IsCharacterWearingWetHair())
        {
            MakeHairDry(false);
        }

        m_HasInitialized = true;
    }

    /// <summary>
    /// Starts destruction on every piece in the worn, nude, activity and stashed dictionaries and
    /// empties them; a piece stored under several body parts is visited once per key.
    /// </summary>
    public void StartDestruction()
    {
        foreach (KeyValuePair<GameEnums.eCharacterCustomizationBodyParts, CharacterCustomizationComponent> kvp in m_CurrentCustomizations)
        {
            kvp.Value.InteractiveObject.StartDestruction();
        }
        m_CurrentCustomizations.Clear();

        foreach (KeyValuePair<string, CharacterCustomizationComponent> kvp in m_NudeCustomizationComponents)
        {
            kvp.Value.InteractiveObject.StartDestruction();
        }
        m_NudeCustomizationComponents.Clear();

        foreach (KeyValuePair<GameEnums.eCharacterCustomizationBodyParts, CharacterCustomizationComponent> kvp in m_CurrentActivityCustomizations)
        {
            kvp.Value.InteractiveObject.StartDestruction();
        }
        m_CurrentActivityCustomizations.Clear();

        foreach (KeyValuePair<GameEnums.eCharacterCustomizationBodyParts, CharacterCustomizationComponent> kvp in m_RemovedCustomizationsWhileInActivity)
        {
            kvp.Value.InteractiveObject.StartDestruction();
        }
        m_RemovedCustomizationsWhileInActivity.Clear();
    }

    /// <summary>
    /// Builds the ignore list first, because the recursive walk checks it to skip whole subtrees.
    /// </summary>
    protected void CreateBoneDictionnary()
    {
        m_TransformsToIgnoreInBoneHierarchy.Clear();
        for (int i = 0; i < m_TransformsParentToIgnoreInBoneHierarchy.Count; i++)
        {
            m_TransformsToIgnoreInBoneHierarchy.Add(m_TransformsParentToIgnoreInBoneHierarchy[i]);
            RecursivelyAddIgnoredTransformInBonesHierarchy(m_TransformsParentToIgnoreInBoneHierarchy[i]);
        }

        // The anchor itself is indexed, then its descendants that are not ignored. Bone names must
        // be unique under the anchor, because Dictionary.Add throws on a repeated key.
        m_BonesDictionnary.Add(m_BonesAnchor.name, m_BonesAnchor);
        CreateBoneDictionnary(m_BonesAnchor);
    }


    /// <summary>
    /// Adds every descendant of parent to the ignore list, depth first.
    /// </summary>
    protected void RecursivelyAddIgnoredTransformInBonesHierarchy(Transform parent)
    {
        foreach (Transform childTransform in parent)
        {
            if (childTransform != parent)
            {
                m_TransformsToIgnoreInBoneHierarchy.Add(childTransform);
                RecursivelyAddIgnoredTransformInBonesHierarchy(childTransform);
            }
        }
    }

    /// <summary>
    /// True when neither the worn hair nor the worn hat is excluded by the compatibility database
    /// against the other head item.
    /// </summary>
    protected bool HairAccessoryCompatible()
    {
        CharacterCustomizationComponent currentHair = null;
        m_CurrentCustomizations.TryGetValue(GameEnums.eCharacterCustomizationBodyParts.HAIR, out currentHair);

        if (currentHair != null)
        {
            if (!HairAccessoryCompatible(currentHair))
            {
                return false;
            }
        }

        CharacterCustomizationComponent currentHat = null;
        m_CurrentCustomizations.TryGetValue(GameEnums.eCharacterCustomizationBodyParts.HAT, out currentHat);

        if (currentHat != null)
        {
            if (!HairAccessoryCompatible(currentHat))
            {
                return false;
            }
        }

        return true;
    }

    protected bool HairAccessoryCompatible(CharacterCustomizationComponent characterCustomizationComponent)
    {
        return HairAccessoryCompatible(characterCustomizationComponent.InteractiveObject.CachedFormattedName);
    }

    /// <summary>
    /// Checks a name in two roles: as an accessory against the worn hair, and as the hair against
    /// the worn hat. The database is asked with the hair name first and the accessory name second;
    /// with hair H and hat A worn, passing a new hair N asks about (H, N) and (N, A).
    /// </summary>
    protected bool HairAccessoryCompatible(string hairName)
    {
        CharacterCustomizationComponent currentHair = null;
        m_CurrentCustomizations.TryGetValue(GameEnums.eCharacterCustomizationBodyParts.HAIR, out currentHair);

        if (currentHair != null)
        {
            if (HairAccessoriesCompabilityDatabase.IsAccessoryExcluded(currentHair.InteractiveObject.CachedFormattedName, hairName))
            {
                return false;
            }
        }

        CharacterCustomizationComponent currentHat = null;
        m_CurrentCustomizations.TryGetValue(GameEnums.eCharacterCustomizationBodyParts.HAT, out currentHat);

        if (currentHat != null)
        {
            if (HairAccessoriesCompabilityDatabase.IsAccessoryExcluded(hairName, currentHat.InteractiveObject.CachedFormattedName))
            {
                return false;
            }
        }

        return true;
    }


    /// <summary>
    /// Recursive walk: a child is added, and descended into, only when it is not on the ignore
    /// list, so an ignored child hides its whole subtree.
    /// </summary>
    protected void CreateBoneDictionnary(Transform parent)
    {
        foreach (Transform childTransform in parent)
        {
            if (childTransform != parent &&
                !m_TransformsToIgnoreInBoneHierarchy.Contains(childTransform))
            {
                m_BonesDictionnary.Add(childTransform.name, childTransform);
                CreateBoneDictionnary(childTransform);
            }
        }
    }

    /// <summary>
    /// Needs m_CharacterComponent, so it runs after Init assigns it; both dictionaries are
    /// recreated on each call.
    /// </summary>
    protected void CreateBodyPartDictionaries()
    {
        m_BodyPartVFXDictionary = new Dictionary<GameEnums.eCharacterCustomizationBodyParts, Transform>();
        m_BodyPartVFXDictionary.Add(GameEnums.eCharacterCustomizationBodyParts.HAIR, m_HeadVFXAnchor);
        m_BodyPartVFXDictionary.Add(GameEnums.eCharacterCustomizationBodyParts.GLASSES, m_HeadVFXAnchor);
        m_BodyPartVFXDictionary.Add(GameEnums.eCharacterCustomizationBodyParts.HAT, m_HeadVFXAnchor);
        m_BodyPartVFXDictionary.Add(GameEnums.eCharacterCustomizationBodyParts.TOP, m_TopVFXAnchor);
        m_BodyPartVFXDictionary.Add(GameEnums.eCharacterCustomizationBodyParts.BOTTOM, m_BottomVFXAnchor);
        m_BodyPartVFXDictionary.Add(GameEnums.eCharacterCustomizationBodyParts.SHOES, m_ShoesVFXAnchor);

        if (m_NeckVFXAnchor != null)
        {
            m_BodyPartVFXDictionary.Add(GameEnums.eCharacterCustomizationBodyParts.NECK, m_NeckVFXAnchor);
        }

        // Hats and glasses follow the head: humans use the head anchor on the body, dogs and cats
        // a fixed head bone. When that bone is missing, an error is logged and no override is
        // added, so ParentCharacterCustomization falls back to the visual anchor.
        m_BodyPartAnchorOverrideDictionary = new Dictionary<GameEnums.eCharacterCustomizationBodyParts, Transform>();
        if (InteractiveObjectHelper.HasAttribute(m_CharacterComponent.InteractiveObject, GameEnums.eAttributes.HUMAN))
        {
            m_BodyPartAnchorOverrideDictionary.Add(GameEnums.eCharacterCustomizationBodyParts.HAT, m_HeadAnchorOnBody);
            m_BodyPartAnchorOverrideDictionary.Add(GameEnums.eCharacterCustomizationBodyParts.GLASSES, m_HeadAnchorOnBody);
        }
        else if (InteractiveObjectHelper.HasAttribute(m_CharacterComponent.InteractiveObject, GameEnums.eAttributes.DOG))
        {
            if (m_BonesDictionnary.ContainsKey("PuppyTaffy_Head"))
            {
                m_BodyPartAnchorOverrideDictionary.Add(GameEnums.eCharacterCustomizationBodyParts.HAT, m_BonesDictionnary["PuppyTaffy_Head"]);
                m_BodyPartAnchorOverrideDictionary.Add(GameEnums.eCharacterCustomizationBodyParts.GLASSES, m_BonesDictionnary["PuppyTaffy_Head"]);
            }
            else
            {
                if (InteractiveObjectHelper.HasAttribute(m_CharacterComponent.InteractiveObject, GameEnums.eAttributes.DOG))
                {
                    Debug.LogError("Dog do not have PuppyTaffy_Head bone.");
                }
            }
        }
        else if (InteractiveObjectHelper.HasAttribute(m_CharacterComponent.InteractiveObject, GameEnums.eAttributes.CAT))
        {
            if (m_BonesDictionnary.ContainsKey("Blissa_Bip Head"))
            {
                m_BodyPartAnchorOverrideDictionary.Add(GameEnums.eCharacterCustomizationBodyParts.HAT, m_BonesDictionnary["Blissa_Bip Head"]);
                m_BodyPartAnchorOverrideDictionary.Add(GameEnums.eCharacterCustomizationBodyParts.GLASSES, m_BonesDictionnary["Blissa_Bip Head"]);
            }
            else
            {
                if (InteractiveObjectHelper.HasAttribute(m_CharacterComponent.InteractiveObject, GameEnums.eAttributes.CAT))
                {
                    Debug.LogError("Cat do not have Blissa_Bip Head bone.");
                }
            }
        }
    }

    /// <summary>
    /// Reparents the separate head hierarchy under the body anchor and zeroes its local position;
    /// rotation and scale stay as they were.
    /// </summary>
    protected void AttachHeadToBody()
    {
        if (m_HeadAnimationTransform != null)
        {
            m_HeadAnimationTransform.parent = m_HeadAnchorOnBody;
            m_HeadAnimationTransform.localPosition = Vector3.zero;
        }
    }

    /// <summary>
    /// Moves the phone under the named hand bone with an identity local transform and hides it,
    /// then lets the animation controller show or hide it. The bone lookup throws
    /// KeyNotFoundException if the name is not in the bone map, and each call adds the handlers
    /// again.
    /// </summary>
    protected void AttachCellPhoneToHand(CharacterAnimationController characterAnimationController)
    {
        if (m_CellPhone != null)
        {
            m_CellPhone.parent = m_BonesDictionnary[m_CellPhoneAnchorBoneName];
            m_CellPhone.localPosition = Vector3.zero;
            m_CellPhone.localEulerAngles = Vector3.zero;
            m_CellPhone.localScale = Vector3.one;
            HideCellPhone();

            characterAnimationController.m_ShowCellPhoneAction += ShowCellPhone;
            characterAnimationController.m_HideCellPhoneAction += HideCellPhone;
        }
    }

    #endregion

    #region Customizations

    /// <summary>
    /// Denied attributes win over accepted ones. An item is accepted only if it carries at least
    /// one accepted attribute, so an empty accepted list rejects everything.
    /// </summary>
    public virtual bool IsCustomizationAcceptable(CharacterCustomizationComponent characterCustomizationComponent, bool force = false)
    {
        for (int i = 0; i < m_DeniedAttributes.Count; i++)
        {
            if (InteractiveObjectHelper.IsAttributeContainedInList(characterCustomizationComponent.InteractiveObject.Attributes, m_DeniedAttributes[i]))
            {
                return false;
            }
        }

        for (int i = 0; i < m_AcceptedAttributes.Count; i++)
        {
            if (InteractiveObjectHelper.IsAttributeContainedInList(characterCustomizationComponent.InteractiveObject.Attributes, m_AcceptedAttributes[i]))
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Wears a dropped piece on each of its body parts, then fills any emptied slot. For example,
    /// dropping a top on a character in a one-piece on TOP and BOTTOM removes the one-piece from
    /// both parts and wears the top on TOP; CoverNudeBodyParts then puts the nude bottom on BOTTOM.
    /// </summary>
    public virtual void OnCustomizationDroppedOnCharacter(CharacterCustomizationComponent characterCustomizationComponent)
    {
        for (int i = 0; i < characterCustomizationComponent.BodyParts.Count; i++)
        {
            GameEnums.eCharacterCustomizationBodyParts cBodyPart = characterCustomizationComponent.BodyParts[i];
            AddCustomization(cBodyPart, characterCustomizationComponent, false, false);
        }

        ParentCharacterCustomization(characterCustomizationComponent);
        CoverNudeBodyParts();

        if (m_StaticOnCustomizationDroppedOnCharacter != null && m_CharacterComponent.WishReceiver != null)
        {
            m_StaticOnCustomizationDroppedOnCharacter(m_CharacterComponent.WishReceiver.transform.position);
        }

        // May re-wear a hair style or swap the hair, if the new piece emptied the hair slot or
        // clashes with a hat.
        HairSanityCheck();
    }

    /// <summary>
    /// A clashing hat is taken off before the wet hair goes on, so the wet hair wins over the hat.
    /// </summary>
    public void MakeHairWet()
    {
        if (!string.IsNullOrEmpty(m_WetHair))
        {
            if (!HairAccessoryCompatible(m_WetHair))
            {
                RemoveCustomizationOnBodyPart(GameEnums.eCharacterCustomizationBodyParts.HAT);
            }

            LoadCustomizationByName(m_WetHair, false, false);
        }
    }

    /// <summary>
    /// Does nothing when the dry hair is already worn. Otherwise it wears the dry hair, and if a
    /// hat clashes, the hair is swapped to a random compatible unlocked style; with
    /// removeAccessoryInAdvance the clashing hat is removed first instead, so the dry hair stays.
    /// </summary>
    public void MakeHairDry(bool removeAccessoryInAdvance = false)
    {
        if (!string.IsNullOrEmpty(m_DryHair))
        {
            if (!m_CurrentCustomizations.ContainsKey(GameEnums.eCharacterCustomizationBodyParts.HAIR) ||
                m_CurrentCustomizations[GameEnums.eCharacterCustomizationBodyParts.HAIR] == null ||
                m_CurrentCustomizations[GameEnums.eCharacterCustomizationBodyParts.HAIR].InteractiveObject.CachedFormattedName != m_DryHair)
            {
                if (removeAccessoryInAdvance && !HairAccessoryCompatible(m_DryHair))
                {
                    RemoveCustomizationOnBodyPart(GameEnums.eCharacterCustomizationBodyParts.HAT);
                }

                LoadCustomizationByName(m_DryHair, false, false);

                SwapHairToCompatibleAccessory();
            }
        }
    }

    public bool IsCharacterWearingHat()
    {
        if (m_CurrentCustomizations.ContainsKey(GameEnums.eCharacterCustomizationBodyParts.HAT) &&
            m_CurrentCustomizations[GameEnums.eCharacterCustomizationBodyParts.HAT] != null)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Substring match: any hair whose formatted name contains the wet hair name counts as wet.
    /// </summary>
    public bool IsCharacterWearingWetHair()
    {
        if (!string.IsNullOrEmpty(m_WetHair) && m_CurrentCustomizations.ContainsKey(GameEnums.eCharacterCustomizationBodyParts.HAIR) &&
            m_CurrentCustomizations[GameEnums.eCharacterCustomizationBodyParts.HAIR] != null &&
            m_CurrentCustomizations[GameEnums.eCharacterCustomizationBodyParts.HAIR].InteractiveObject.CachedFormattedName.Contains(m_WetHair))
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Substring match on the dry hair name; it also requires a wet hair name to be configured.
    /// </summary>
    public bool IsCharacterWearinDefaultDryHair()
    {
        if (!string.IsNullOrEmpty(m_WetHair) && m_CurrentCustomizations.ContainsKey(GameEnums.eCharacterCustomizationBodyParts.HAIR) &&
            m_CurrentCustomizations[GameEnums.eCharacterCustomizationBodyParts.HAIR] != null &&
            m_CurrentCustomizations[GameEnums.eCharacterCustomizationBodyParts.HAIR].InteractiveObject.CachedFormattedName.Contains(m_DryHair))
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Stores the queue so each later add or remove applies it again, then applies it now.
    /// </summary>
    public void SetMaterialsRenderQueueValue(int newRenderQueueValue)
    {
        m_CurrentMaterialsRenderQueueValue = newRenderQueueValue;
        UpdateMaterialsRenderQueueValue(m_CurrentMaterialsRenderQueueValue);
    }

    /// <summary>
    /// Switches the face, body and currently worn piece renderers to the three-light shader set;
    /// the materials the helper returns are tracked so OnDestroy destroys them. Pieces worn after
    /// this call are not switched by it.
    /// </summary>
    public void SwitchTo3LightsShaders()
    {
        for (int i = 0; i < m_CharacterFaceRenderers.Count; i++)
        {
            List<Material> faceCreatedMaterials = InteractiveObjectHelper.SetRendererTo3LightShader(m_CharacterFaceRenderers[i], GameConstants.ShaderKeywords.CHARACTER_SHADER_ARRAY_TO_3_LIGHTS);

            for (int j = 0; j < faceCreatedMaterials.Count; j++)
            {
                if (!m_CreatedMaterials.Contains(faceCreatedMaterials[j]))
                {
                    m_CreatedMaterials.Add(faceCreatedMaterials[j]);
                }
            }
        }

        for (int i = 0; i < m_CharacterBodySkinnedMeshRenderers.Count; i++)
        {
            List<Material> bodyCreatedMaterials = InteractiveObjectHelper.SetRendererTo3LightShader(m_CharacterBodySkinnedMeshRenderers[i], GameConstants.ShaderKeywords.CHARACTER_SHADER_ARRAY_TO_3_LIGHTS);

            for (int j = 0; j < bodyCreatedMaterials.Count; j++)
            {
                if (!m_CreatedMaterials.Contains(bodyCreatedMaterials[j]))
                {
                    m_CreatedMaterials.Add(bodyCreatedMaterials[j]);
                }
            }
        }

        List<CharacterCustomizationComponent> customizationValues = m_CurrentCustomizations.Values.ToList();
        for (int i = 0; i < customizationValues.Count; i++)
        {
            List<SkinnedMeshRenderer> cMeshRenderers = customizationValues[i].OnCharacterSkinnedMeshRenderers;
            for (int j = 0; j < cMeshRenderers.Count; j++)
            {
                List<Material> customizationsCreatedMaterials = InteractiveObjectHelper.SetRendererTo3LightShader(cMeshRenderers[j], GameConstants.ShaderKeywords.CHARACTER_SHADER_ARRAY_TO_3_LIGHTS);

                for (int k = 0; k < customizationsCreatedMaterials.Count; k++)
                {
                    if (!m_CreatedMaterials.Contains(customizationsCreatedMaterials[k]))
                    {
                        m_CreatedMaterials.Add(customizationsCreatedMaterials[k]);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Writes one light direction and color into _MainLightDir and _MainLightColor on the face,
    /// body and worn piece renderers; useSharedMaterials is passed on to the helper.
    /// </summary>
    public void UpdateLightingOnCharacter(Vector4 lightDirection, Vector4 lightColor, bool useSharedMaterials = false)
    {
        for (int i = 0; i < m_CharacterFaceRenderers.Count; i++)
        {
            InteractiveObjectHelper.SetLightingOnRenderer(m_CharacterFaceRenderers[i], "_MainLightDir", lightDirection, "_MainLightColor", lightColor, useSharedMaterials);
        }
        for (int i = 0; i < m_CharacterBodySkinnedMeshRenderers.Count; i++)
        {
            InteractiveObjectHelper.SetLightingOnRenderer(m_CharacterBodySkinnedMeshRenderers[i], "_MainLightDir", lightDirection, "_MainLightColor", lightColor, useSharedMaterials);
        }

        List<CharacterCustomizationComponent> customizationValues = m_CurrentCustomizations.Values.ToList();
        for (int i = 0; i < customizationValues.Count; i++)
        {
            List<SkinnedMeshRenderer> cMeshRenderers = customizationValues[i].OnCharacterSkinnedMeshRenderers;
            for (int j = 0; j < cMeshRenderers.Count; j++)
            {
                InteractiveObjectHelper.SetLightingOnRenderer(cMeshRenderers[j], "_MainLightDir", lightDirection, "_MainLightColor", lightColor, useSharedMaterials);
            }
        }
    }

    /// <summary>
    /// Sets shadow casting and receiving on the face, body and worn piece renderers.
    /// </summary>
    public void UpdateShadowStatus(UnityEngine.Rendering.ShadowCastingMode shadowMode, bool isReceivingShadows = true)
    {
        for (int i = 0; i < m_CharacterFaceRenderers.Count; i++)
        {
            Renderer faceRenderer = m_CharacterFaceRenderers[i];
            faceRenderer.shadowCastingMode = shadowMode;
            faceRenderer.receiveShadows = isReceivingShadows;
        }
        for (int i = 0; i < m_CharacterBodySkinnedMeshRenderers.Count; i++)
        {
            SkinnedMeshRenderer bodyMeshRenderer = m_CharacterBodySkinnedMeshRenderers[i];
            bodyMeshRenderer.shadowCastingMode = shadowMode;
            bodyMeshRenderer.receiveShadows = isReceivingShadows;
        }

        List<CharacterCustomizationComponent> customizationValues = m_CurrentCustomizations.Values.ToList();
        for (int i = 0; i < customizationValues.Count; i++)
        {
            List<SkinnedMeshRenderer> cMeshRenderers = customizationValues[i].OnCharacterSkinnedMeshRenderers;
            for (int j = 0; j < cMeshRenderers.Count; j++)
            {
                Renderer customzationRenderer = cMeshRenderers[j];
                customzationRenderer.shadowCastingMode = shadowMode;
                customzationRenderer.receiveShadows = isReceivingShadows;
            }
        }
    }

    /// <summary>
    /// Moves the GameObjects of the face, body and worn piece renderers to the given layer,
    /// skipping null entries.
    /// </summary>
    public void SetToLayer(int layer)
    {
        for (int i = 0; i < m_CharacterFaceRenderers.Count; i++)
        {
            if (m_CharacterFaceRenderers[i] != null)
                m_CharacterFaceRenderers[i].gameObject.layer = layer;
        }
        for (int i = 0; i < m_CharacterBodySkinnedMeshRenderers.Count; i++)
        {
            if (m_CharacterBodySkinnedMeshRenderers[i] != null)
                m_CharacterBodySkinnedMeshRenderers[i].gameObject.layer = layer;
        }

        List<CharacterCustomizationComponent> customizationValues = m_CurrentCustomizations.Values.ToList();
        for (int i = 0; i < customizationValues.Count; i++)
        {
            if (customizationValues[i] != null)
            {
                List<SkinnedMeshRenderer> cMeshRenderers = customizationValues[i].OnCharacterSkinnedMeshRenderers;
                for (int j = 0; j < cMeshRenderers.Count; j++)
                {
                    if (cMeshRenderers[j] != null)
                        cMeshRenderers[j].gameObject.layer = layer;
                }
            }
        }
    }

    /// <summary>
    /// Tweens a float shader property to ratio over duration seconds on face, body and worn piece
    /// materials. A face material that is not already one of this component's materials is first
    /// replaced by a tracked copy, so the tween does not write into a material shared with other
    /// renderers.
    /// </summary>
    public void OverrideShaderProperty(string propertyName, float ratio, float duration)
    {
        for (int i = 0; i < CharacterFaceRenderers.Count; i++)
        {
            if (!m_CreatedMaterials.Contains(CharacterFaceRenderers[i].sharedMaterial))
            {
                Material createdMaterial = new Material(CharacterFaceRenderers[i].sharedMaterial);
                CharacterFaceRenderers[i].sharedMaterial = createdMaterial;
                m_CreatedMaterials.Add(createdMaterial);
            }

            CharacterFaceRenderers[i].sharedMaterial.DOFloat(ratio, propertyName, duration);
        }
        for (int i = 0; i < m_CharacterBodySkinnedMeshRenderers.Count; i++)
        {
            m_CharacterBodySkinnedMeshRenderers[i].sharedMaterial.DOFloat(ratio, propertyName, duration);
        }

        List<CharacterCustomizationComponent> customizationValues = m_CurrentCustomizations.Values.ToList();
        for (int i = 0; i < customizationValues.Count; i++)
        {
            if (customizationValues[i] != null)
            {
                List<SkinnedMeshRenderer> cMeshRenderers = customizationValues[i].OnCharacterSkinnedMeshRenderers;
                for (int j = 0; j < cMeshRenderers.Count; j++)
                {
                    if (cMeshRenderers[j] != null)
                        cMeshRenderers[j].sharedMaterial.DOFloat(ratio, propertyName, duration);
                }
            }
        }
    }

    /// <summary>
    /// Highlight moves face and body objects to the highlight hint layer, otherwise back to the
    /// character layer; each worn piece handles its own switch.
    /// </summary>
    public void SetHighLightMode(bool isHighlight)
    {
        for (int i = 0; i < m_CharacterFaceRenderers.Count; i++)
        {
            if (m_CharacterFaceRenderers[i] != null)
            {
                m_CharacterFaceRenderers[i].gameObject.layer = isHighlight ? GameConstants.LayerInfo.Layers.HIGHLIGHT_HINT_LAYER : GameConstants.LayerInfo.Layers.CHARACTER_LAYER;
            }
        }

        for (int i = 0; i < m_CharacterBodySkinnedMeshRenderers.Count; i++)
        {
            if (m_CharacterBodySkinnedMeshRenderers[i] != null)
            {
                m_CharacterBodySkinnedMeshRenderers[i].gameObject.layer = isHighlight ? GameConstants.LayerInfo.Layers.HIGHLIGHT_HINT_LAYER : GameConstants.LayerInfo.Layers.CHARACTER_LAYER;
            }
        }
        
        List<CharacterCustomizationComponent> customizationValues = m_CurrentCustomizations.Values.ToList();
        for (int i = 0; i < customizationValues.Count; i++)
        {
            if (customizationValues[i] != null)
            {
                customizationValues[i].SetHighlightMode(isHighlight);
            }
        }
    }

    /// <summary>
    /// One flag drives both shadow receiving and casting on face and body, and is passed on to each
    /// worn piece.
    /// </summary>
    public void SetReceiveCastShadowMode(bool receiveCastShadow)
    {
        for (int i = 0; i < m_CharacterFaceRenderers.Count; i++)
        {
            if (m_CharacterFaceRenderers[i] != null)
            {
                m_CharacterFaceRenderers[i].receiveShadows = receiveCastShadow;
                m_CharacterFaceRenderers[i].shadowCastingMode = receiveCastShadow ? UnityEngine.Rendering.ShadowCastingMode.On : UnityEngine.Rendering.ShadowCastingMode.Off;
            }
        }

        for (int i = 0; i < m_CharacterBodySkinnedMeshRenderers.Count; i++)
        {
            if (m_CharacterBodySkinnedMeshRenderers[i] != null)
            {
                m_CharacterBodySkinnedMeshRenderers[i].receiveShadows = receiveCastShadow;
                m_CharacterBodySkinnedMeshRenderers[i].shadowCastingMode = receiveCastShadow ? UnityEngine.Rendering.ShadowCastingMode.On : UnityEngine.Rendering.ShadowCastingMode.Off;
            }
        }

        List<CharacterCustomizationComponent> customizationValues = m_CurrentCustomizations.Values.ToList();
        for (int i = 0; i < customizationValues.Count; i++)
        {
            if (customizationValues[i] != null)
            {
                customizationValues[i].SetCastReceiveShadowMode(receiveCastShadow);
            }
        }
    }

    /// <summary>
    /// Returns null for a body part with no anchor, such as NECK when no neck anchor was assigned.
    /// </summary>
    public Transform GetBodyPartVFXAnchor(GameEnums.eCharacterCustomizationBodyParts bodyPart)
    {
        Transform retVal = null;
        m_BodyPartVFXDictionary.TryGetValue(bodyPart, out retVal);
        return retVal;
    }

    public void RemoveHat(WardrobeDistributorComponent wardrobeDistributorComponent = null, Transform dropClothsAnchor = null)
    {
        if (CurrentCustomizationsDictionary.ContainsKey(GameEnums.eCharacterCustomizationBodyParts.HAT) &&
            CurrentCustomizationsDictionary[GameEnums.eCharacterCustomizationBodyParts.HAT] != null)
        {
            // The hat is kept before removal, because removal deletes its dictionary entries.
            var hat = CurrentCustomizationsDictionary[GameEnums.eCharacterCustomizationBodyParts.HAT];
            RemoveCustomizationOnBodyPart(GameEnums.eCharacterCustomizationBodyParts.HAT);

            // The hat then goes to the wardrobe if one is given, or else is placed at the drop
            // anchor with a simulated vertical drag end and a room list update; afterwards the dry
            // hair goes back on unless it is already worn.
            if (wardrobeDistributorComponent != null)
            {
                wardrobeDistributorComponent.AddCustomization(hat, true);
            }
            else if (dropClothsAnchor != null)
            {
                hat.InteractiveObject.gameObject.transform.position = dropClothsAnchor.position;
                GameServices.Instance.InteractionManagerService.RegisterSimulatedDragEndDataVerticalOnly(hat.InteractiveObject);
                GameServices.Instance.HouseService.UpdateObjectInRoomLists(hat.InteractiveObject, false);
            }

            MakeHairDry();
        }
    }

    /// <summary>
    /// Temporary mode, with no wardrobe and no drop anchor, snapshots the current outfit so Save
    /// keeps the normal clothes. The first outfit entry of the requested type is applied and the
    /// method returns, so the hair check at the end runs only when no entry matches.
    /// </summary>
    public void TrySetActivityOutfit(GameEnums.eCharacterActivityOutfitType outfitType, WardrobeDistributorComponent wardrobeDistributorComponent = null, bool replaceForever = false, Transform dropClothsAnchor = null)
    {
        m_PreActivityCustomizations.Clear();
        if (wardrobeDistributorComponent == null && dropClothsAnchor == null)
        {
            foreach (KeyValuePair<GameEnums.eCharacterCustomizationBodyParts, CharacterCustomizationComponent> kvp in m_CurrentCustomizations)
            {
                m_PreActivityCustomizations.Add(kvp.Key, kvp.Value);
            }
        }

        for (int i = 0; i < m_CharacterOutfitDatas.Count; i++)
        {
            if (m_CharacterOutfitDatas[i].m_OutfitType == outfitType)
            {
                SetActivityCustomizations(m_CharacterOutfitDatas[i].m_CharacterClothingDatas, outfitType, wardrobeDistributorComponent, replaceForever, dropClothsAnchor);
                return;
            }
        }
        HairSanityCheck();
    }

    /// <summary>
    /// Takes off the temporary activity pieces, re-wears the stashed clothes, and fills any empty
    /// slot with a nude piece.
    /// </summary>
    public void RemoveActivityCustomizations()
    {
        if (!m_CharacterNotSetToUseCustomizationsYet)
        {
            m_ActivityCustomizationsToRemovedTempList.Clear();
            foreach (CharacterCustomizationComponent cCustomizationComponent in m_CurrentActivityCustomizations.Values)
            {
                // A piece covering several body parts appears under each key, so the object name
                // list makes sure each is removed once. isRemovingActivityCustomization makes
                // disposal destroy it outside a store box or mannequin, and keeps the activity
                // hair out of the last hair style.
                if (cCustomizationComponent.InteractiveObject != null && !m_ActivityCustomizationsToRemovedTempList.Contains(cCustomizationComponent.InteractiveObject.gameObject.name))
                {
                    m_ActivityCustomizationsToRemovedTempList.Add(cCustomizationComponent.InteractiveObject.gameObject.name);
                    for (int i = 0; i < cCustomizationComponent.BodyParts.Count; i++)
                    {
                        RemoveCustomization(cCustomizationComponent.BodyParts[i], false, true, false);
                    }
                }
            }

            m_ActivityCustomizationsToRemovedTempList.Clear();
            m_CurrentActivityCustomizations.Clear();

            foreach (CharacterCustomizationComponent cCustomizationComponent in m_RemovedCustomizationsWhileInActivity.Values)
            {
                for (int i = 0; i < cCustomizationComponent.BodyParts.Count; i++)
                {
                    GameEnums.eCharacterCustomizationBodyParts cBodyPart = cCustomizationComponent.BodyParts[i];
                    AddCustomization(cBodyPart, cCustomizationComponent, false, false);
                }
            }
            m_RemovedCustomizationsWhileInActivity.Clear();
            m_PreActivityCustomizations.Clear();

            CoverNudeBodyParts();

            // Tray characters are not pushed to the character pool.
            if(!GameServices.IsInstanceNull && !m_CharacterComponent.IsTrayCharacter)
                GameServices.Instance.CharacterAnchorService.CharacterPool.UpdateCharacterCustomizations(m_CharacterComponent.CharacterName, this);

            HairSanityCheck();
        }
    }

    /// <summary>
    /// Returns true when the two worn sets differ in count or in any body part's formatted name,
    /// and body parts missing from both count as equal. Callers pass the receiver as old and the
    /// source as new. The hair slot is ignored when the new set wears wet hair and the old one the
    /// default dry hair.
    /// </summary>
    public static bool CanDestroyCustomizationsOnCopy(CharacterCustomizations oldCustomization, CharacterCustomizations newCustomization)
    {
        bool modifications = false;

        // Case if the status is different (worn or stored).
        if (newCustomization.m_CurrentCustomizations.Count != oldCustomization.m_CurrentCustomizations.Count)
        {
            modifications = true;
        }
        else
        {
            // Check if the actual customization item stored are exactly the same
            foreach (GameEnums.eCharacterCustomizationBodyParts type in System.Enum.GetValues(typeof(GameEnums.eCharacterCustomizationBodyParts)))
            {
                // Check for the hair acceptance
                if (type == GameEnums.eCharacterCustomizationBodyParts.HAIR)
                {
                    if (newCustomization.IsCharacterWearingWetHair() && oldCustomization.IsCharacterWearinDefaultDryHair())
                    {
                        continue;
                    }
                }

                if (newCustomization.m_CurrentCustomizations.ContainsKey(type) && oldCustomization.m_CurrentCustomizations.ContainsKey(type))
                {
                    if (newCustomization.m_CurrentCustomizations[type].InteractiveObject.CachedFormattedName != oldCustomization.m_CurrentCustomizations[type].InteractiveObject.CachedFormattedName)
                    {
                        modifications = true;
                        break;
                    }
                }
                else if (newCustomization.m_CurrentCustomizations.ContainsKey(type) && !oldCustomization.m_CurrentCustomizations.ContainsKey(type) ||
                         !newCustomization.m_CurrentCustomizations.ContainsKey(type) && oldCustomization.m_CurrentCustomizations.ContainsKey(type))
                {
                    modifications = true;
                    break;
                }
            }
        }

        return modifications;
    }

    /// <summary>
    /// Rebuilds this character's outfit as clones of another character's. During a temporary
    /// activity, the source's pre-activity snapshot is used, so its normal clothes are copied.
    /// </summary>
    public void CopyCustomizations(CharacterCustomizations customizations)
    {
        //We only care for customization that  currently on the actual character.
        Dictionary<GameEnums.eCharacterCustomizationBodyParts, CharacterCustomizationComponent> bodyParts;

        if (customizations.m_PreActivityCustomizations.Count > 0)
            bodyParts = customizations.m_PreActivityCustomizations;
        else
            bodyParts = customizations.m_CurrentCustomizations;

        // Set the hair color
        if (customizations.m_HairColorHasChanged)
        {
            // Hair textures are copied only when the source reported a color change, and the flag
            // is cleared on the source so the next copy skips this step.
            m_HairBaseTexture = customizations.HairBaseTexture;
            m_HairHighlightTexture = customizations.HairHighlightTexture;
            UpdateCurrentHair();

            customizations.m_HairColorHasChanged = false;
        }

        // Nothing is rebuilt when both sets match. Otherwise every worn piece is removed and the
        // slots are refilled with nude pieces before cloning.
        if (CanDestroyCustomizationsOnCopy(this, customizations))
        {
            DestroyAllCustomizations();

            foreach (KeyValuePair<GameEnums.eCharacterCustomizationBodyParts, CharacterCustomizationComponent> kvp in bodyParts)
            {
                // Pieces already worn by name are skipped, so a source piece stored under several
                // body parts is cloned only once.
                if (kvp.Value != null && kvp.Value.InteractiveObject != null && !IsWearingCustomization(kvp.Value))
                {
                    VisualBehaviourComponent visualBehaviourComponent = kvp.Value.InteractiveObject.GetInteractiveComponent<VisualBehaviourComponent>();
                    // A source not in its initial visual state is reset first, so the clone is
                    // made from the resting visuals.
                    if (visualBehaviourComponent != null && !visualBehaviourComponent.IsVisualContainerInInitialState())
                    {
                        visualBehaviourComponent.SetOnDragVisuals(false, true);
                    }

                    // The clone is made unregistered and non-interactive, then given the source's
                    // saved state before Initialize runs.
                    InteractiveObject newObject = GameObject.Instantiate(kvp.Value.InteractiveObject);
                    newObject.RegisterObject = false;
                    newObject.IsDraggable = false;
                    newObject.IsInteractable = false;
                    newObject.SkipLayerIntegrityCheck();
                    Hashtable save = kvp.Value.InteractiveObject.Save();
                    newObject.Load(save);
                    newObject.Initialize();

                    CharacterCustomizationComponent component = newObject.GetInteractiveComponent<CharacterCustomizationComponent>();

                    ParentCharacterCustomization(component);
                    for (int i = 0; i < component.BodyParts.Count; i++)
                    {
                        GameEnums.eCharacterCustomizationBodyParts cBodyPart = component.BodyParts[i];
                        AddCustomization(cBodyPart, component, false, false);
                    }
                }
            }
        }

        // Tray characters are switched to dry hair after copying.
        if (m_CharacterComponent.IsTrayCharacter && IsCharacterWearingWetHair())
        {
            MakeHairDry();
        }
    }

    /// <summary>
    /// Compares formatted names, so another instance of the same item counts as worn.
    /// </summary>
    public bool IsWearingCustomization(CharacterCustomizationComponent characterCustomizationComponent)
    {
        foreach (var currentCustomization in m_CurrentCustomizations.Values)
        {
            if (currentCustomization.InteractiveObject.CachedFormattedName == characterCustomizationComponent.InteractiveObject.CachedFormattedName)
            {
                return true;
            }
        }
        return false;
    }

    public bool IsWearingCustomization(string customizationName)
    {
        foreach (var currentCustomization in m_CurrentCustomizations.Values)
        {
            if (currentCustomization.InteractiveObject.CachedFormattedName == customizationName)
            {
                return true;
            }
        }
        return false;
    }

    public List<CharacterCustomizationComponent> RemoveCustomizationOnBodyPart(GameEnums.eCharacterCustomizationBodyParts bodyPart, bool disposeOnRemove = true)
    {
        CharacterCustomizationComponent comp = null;
        foreach (CharacterCustomizationComponent customizationComponent in m_CurrentCustomizations.Values)
        {
            if (customizationComponent.BodyParts.Contains(bodyPart) &&
                !m_NudeCustomizationComponents.ContainsValue(customizationComponent))
            {
                comp = customizationComponent;
            }
        }

        if (comp != null)
        {
            var oldCustomizations = new List<CharacterCustomizationComponent>(comp.BodyParts.Count);

            for (int i = 0; i < comp.BodyParts.Count; i++)
            {
                RemoveCustomization(comp.BodyParts[i], false, false, false, disposeOnRemove);
            }
            CoverNudeBodyParts();

            for (int i = 0; i < comp.BodyParts.Count; i++)
            {
                if (m_CurrentCustomizations.ContainsKey(comp.BodyParts[i]))
                {
                    var oldCustomization = m_CurrentCustomizations[comp.BodyParts[i]];
                    if (oldCustomization != null)
                    {
                        oldCustomizations.Add(oldCustomization);
                    }
                }
            }

            // Losing the hair lets HairSanityCheck re-wear the previous style once initialization
            // is done.
            if (bodyPart == GameEnums.eCharacterCustomizationBodyParts.HAIR)
            {
                HairSanityCheck();
            }

            return oldCustomizations;
        }
        else
        {
            if (bodyPart == GameEnums.eCharacterCustomizationBodyParts.HAIR)
            {
                HairSanityCheck();
            }

            return null;
        }
    }

    /// <summary>
    /// Takes off every worn piece and sends them back to the store box if one is set, or else
    /// reparents them under the return parent and deactivates them, or else destroys them. The list
    /// gets one entry per dictionary key, so a piece covering several parts is listed once per
    /// part.
    /// </summary>
    public void RemoveAllCustomizations()
    {
        foreach (KeyValuePair<GameEnums.eCharacterCustomizationBodyParts, CharacterCustomizationComponent> kvp in m_CurrentCustomizations)
        {
            customizationsToReturn.Add(kvp.Value);
        }

        for (int i = 0; i < customizationsToReturn.Count; i++)
        {
            for (int j = 0; j < customizationsToReturn[i].BodyParts.Count; j++)
            {
                RemoveCustomization(customizationsToReturn[i].BodyParts[j], false, false, false, true);
            }
        }

        if (m_CurrentBarbieStoreBox != null)
        {
            m_CurrentBarbieStoreBox.ReturnCustomizations(customizationsToReturn);
        }
        else if (m_ParentForReturnCustomizationsTo != null)
        {
            for (int i = 0; i < customizationsToReturn.Count; i++)
            {
                customizationsToReturn[i].InteractiveObject.transform.parent = m_ParentForReturnCustomizationsTo;
                customizationsToReturn[i].InteractiveObject.gameObject.SetActive(false);
            }
        }
        else
        {
            for (int i = 0; i < customizationsToReturn.Count; i++)
            {
                customizationsToReturn[i].InteractiveObject.StartDestruction();
            }
        }

        customizationsToReturn.Clear();
    }

    /// <summary>
    /// Sets the ramp texture, then fades the mask opacity over SECOND_TEXTURE_APPLY_DURATION, or
    /// sets it at once with isSnap; Destroy is called on the previous tweener first.
    /// </summary>
    public void ApplyFaceMask(float targetOpacity, Texture colorRampTexture, bool isSnap = false)
    {
        if (m_MaskRenderer != null)
        {
            m_MaskRenderer.sharedMaterial.SetTexture("_RampTex", colorRampTexture);

            m_MaskFadeTweener.Destroy();
            if (!isSnap)
            {
                m_MaskFadeTweener = m_MaskRenderer.sharedMaterial.DOFloat(targetOpacity, "_SecondTexOpacity", SECOND_TEXTURE_APPLY_DURATION);
            }
            else
            {
                m_MaskRenderer.sharedMaterial.SetFloat("_SecondTexOpacity", targetOpacity);
            }
        }
    }

    /// <summary>
    /// Fades the opacity to the target and clears the ramp texture when the fade completes; the
    /// snap path sets only the opacity and leaves the ramp texture in place.
    /// </summary>
    public void RemoveFaceMask(float targetOpacity, bool isSnap = false)
    {
        if (m_MaskRenderer != null)
        {
            m_MaskFadeTweener.Destroy();
            if (!isSnap)
            {
                m_MaskFadeTweener = m_MaskRenderer.sharedMaterial.DOFloat(targetOpacity, "_SecondTexOpacity", SECOND_TEXTURE_APPLY_DURATION).OnComplete(OnFaceMaskRemoved);
            }
            else
            {
                m_MaskRenderer.sharedMaterial.SetFloat("_SecondTexOpacity", targetOpacity);
            }
        }
    }

    /// <summary>
    /// Completion handler of the removal fade: clears the ramp texture and calls Destroy on the
    /// tweener.
    /// </summary>
    public void OnFaceMaskRemoved()
    {
        if (m_MaskRenderer != null)
        {
            m_MaskRenderer.sharedMaterial.SetTexture("_RampTex", null);
            m_MaskFadeTweener.Destroy();
        }
    }

    /// <summary>
    /// Used before wearing a new hair: takes off the worn hat when it clashes with that hair.
    /// </summary>
    public void RemoveIncompatibleAccessoryForHair(string hairName)
    {
        if (!HairAccessoryCompatible(hairName))
        {
            RemoveCustomizationOnBodyPart(GameEnums.eCharacterCustomizationBodyParts.HAT);
        }
    }

    /// <summary>
    /// Keeps a clashing hat and changes the hair instead, picking at random among unlocked hairs in
    /// this character's hair tray that the database does not exclude with the hat. With no
    /// candidate, nothing changes. The character name must be a key of CHARACTER_TO_HAIR_TRAY_TYPE,
    /// or the lookup throws.
    /// </summary>
    public void SwapHairToCompatibleAccessory()
    {
        if (!HairAccessoryCompatible())
        {
            CharacterCustomizationComponent currentHat = null;
            m_CurrentCustomizations.TryGetValue(GameEnums.eCharacterCustomizationBodyParts.HAT, out currentHat);

            if (currentHat != null)
            {
                GameEnums.eTrayType trayType = GameConstants.Character.CHARACTER_TO_HAIR_TRAY_TYPE[m_CharacterComponent.CharacterName];

                List<WinnableObject> compatibleUnlockedHairs = ApplicationServices.Instance.WinnableObjectManagerService.GetWinnableObjectsInTrayWithPredicate(trayType, (x) =>
                {
                    return BDHHelper.IsItemUnlocked(x.WinnableObjectName) && !HairAccessoriesCompabilityDatabase.IsAccessoryExcluded(x.WinnableObjectName, currentHat.InteractiveObject.CachedFormattedName);
                });

                if (compatibleUnlockedHairs.Count > 0)
                {
                    // Random.Range with ints excludes the maximum, so with 3 candidates the index
                    // is 0, 1 or 2.
                    string newHair = compatibleUnlockedHairs[Random.Range(0, compatibleUnlockedHairs.Count)].WinnableObjectName;
                    // Wearing the new hair runs HairSanityCheck, which calls back into this
                    // method.
                    LoadCustomizationByName(newHair, false, false);
                }

            }
        }
    }

    /// <summary>
    /// Changes the visual hierarchy to the given layer, or to m_Layer when none is given, passing
    /// the interactable-layer predicate and the hand and special-object predicate to the helper.
    /// </summary>
    public void ChangeLayer(string layer = "")
    {
        if (m_VisualAnchor != null)
        {
            if (!string.IsNullOrEmpty(layer))
                m_VisualAnchor.gameObject.ChangeLayersRecursively(layer, IgnoreInteractableLayer, ProgressionConditionCheck);
            else
                m_VisualAnchor.gameObject.ChangeLayersRecursively(m_Layer, IgnoreInteractableLayer, ProgressionConditionCheck);
        }
    }

    #region HairScience

    /// <summary>
    /// Pieces are collected first and removed afterwards, because removal changes the dictionary
    /// being scanned; a piece stored under several body parts is collected once per key.
    /// </summary>
    public void TrySelfDestroyCurrentCustomizations(GameEnums.eCharacterCustomizationSelfDestructionCondition destructionCondition)
    {
        m_TempCharacterCustomizationComponents.Clear();
        foreach (KeyValuePair<GameEnums.eCharacterCustomizationBodyParts, CharacterCustomizationComponent> kvp in m_CurrentCustomizations)
        {
            if (kvp.Value != null && kvp.Value.CanSelfDestroy(destructionCondition))
            {
                m_TempCharacterCustomizationComponents.Add(kvp.Value);
            }
        }

        for (int i = m_TempCharacterCustomizationComponents.Count - 1; i >= 0; i--)
        {
            CharacterCustomizationComponent cCustomizationComponent = m_TempCharacterCustomizationComponents[i];
            for (int j = 0; j < cCustomizationComponent.BodyParts.Count; j++)
            {
                GameEnums.eCharacterCustomizationBodyParts tCBodyPart = cCustomizationComponent.BodyParts[j];
                RemoveCustomization(tCBodyPart, false, false, false, true);
            }

            cCustomizationComponent.InteractiveObject.StartDestruction();
        }

        // If the hair destroyed itself, this re-wears the previous style.
        HairSanityCheck();

        m_TempCharacterCustomizationComponents.Clear();
    }

    public void LoadCustomizationByName(string customizationName, bool isActivityCustomization, bool isActivityCustomizationReplaceForever)
    {
        CharacterCustomizationComponent newCustomizationComponent = null;
        if (m_NudeCustomizationComponents.ContainsKey(customizationName))
        {
            newCustomizationComponent = m_NudeCustomizationComponents[customizationName];
        }
        else
        {
            // Resources.Load returns null for a missing asset, which lets the saved prefab path be
            // tried next.
            InteractiveObject loadedCustomization = Resources.Load<InteractiveObject>(CUSTOMIZATION_PATH + customizationName);

            if (loadedCustomization == null && m_CharacterCustomizationPrefabPaths.ContainsKey(customizationName))
            {
                loadedCustomization = Resources.Load<InteractiveObject>(m_CharacterCustomizationPrefabPaths[customizationName]);
            }

            if (loadedCustomization != null)
            {
                InteractiveObject instanciatedCustomization = GameObject.Instantiate(loadedCustomization) as InteractiveObject;

                if (m_CustomizationDataHashtableDictionary.ContainsKey(customizationName))
                {
                    // Saved state is applied before Initialize, so the piece initializes with it.
                    instanciatedCustomization.Load(m_CustomizationDataHashtableDictionary[customizationName]);
                }

                // Strips the (Clone) suffix so the object name matches the prefab name.
                instanciatedCustomization.gameObject.name = instanciatedCustomization.gameObject.name.Replace("(Clone)", string.Empty);
                instanciatedCustomization.Initialize();
                newCustomizationComponent = instanciatedCustomization.GetInteractiveComponent<CharacterCustomizationComponent>();

                // Permanent activity pieces are marked to be destroyed, not dropped, when they are
                // later taken off.
                if (newCustomizationComponent != null && isActivityCustomizationReplaceForever)
                {
                    newCustomizationComponent.WillForceDestroyOnRemoval = true;
                }
            }
        }

        if (newCustomizationComponent != null)
        {
            for (int i = 0; i < newCustomizationComponent.BodyParts.Count; i++)
            {
                GameEnums.eCharacterCustomizationBodyParts cBodyPart = newCustomizationComponent.BodyParts[i];
                // The piece is added on each body part in turn, and each add first takes off
                // whatever occupied that part.
                AddCustomization(cBodyPart, newCustomizationComponent, isActivityCustomization, isActivityCustomizationReplaceForever);
            }

            ParentCharacterCustomization(newCustomizationComponent);
        }

        HairSanityCheck();
    }

    /// <summary>
    /// Restores the original textures only when both are known, then recolors the worn hair.
    /// </summary>
    public void ResetHairColor()
    {
        if(m_OriginalHairBaseTexture != null && m_OriginalHairHighlightTexture != null)
        {
            m_HairBaseTexture = m_OriginalHairBaseTexture;
            m_HairHighlightTexture = m_OriginalHairHighlightTexture;

            UpdateCurrentHair();
        }
    }

    /// <summary>
    /// Raises the change flag when either current texture differs from the given one;
    /// CopyCustomizations uses and clears it.
    /// </summary>
    public void HairColorHasChanged(Texture hair)
    {
        if (m_HairBaseTexture != hair || m_HairHighlightTexture != hair)
        {
            m_HairColorHasChanged = true;
        }
    }

    /// <summary>
    /// After initialization, an empty hair slot is refilled from the last style or else the dry
    /// style, and the pool record is updated for non-tray characters. The hat clash check runs
    /// either way.
    /// </summary>
    public void HairSanityCheck()
    {
        if (m_HasInitialized)
        {
            if (!m_CurrentCustomizations.ContainsKey(GameEnums.eCharacterCustomizationBodyParts.HAIR) ||
                m_CurrentCustomizations[GameEnums.eCharacterCustomizationBodyParts.HAIR] == null)
            {
                WearPreviousHair();

                if (!GameServices.IsInstanceNull && !m_CharacterComponent.IsTrayCharacter)
                {
                    GameServices.Instance.CharacterAnchorService.CharacterPool.UpdateCharacterCustomizations(m_CharacterComponent.CharacterName, this);
                }
            }
        }

        SwapHairToCompatibleAccessory();
    }

    /// <summary>
    /// Remembers the worn hair as the last style, except pieces that also cover HAT and the wet
    /// hair, so WearPreviousHair brings back a plain dry style. RemoveCustomization calls this
    /// before the hair leaves the dictionary.
    /// </summary>
    protected void CacheCurrentHair()
    {
        CharacterCustomizationComponent currentHair = null;
        m_CurrentCustomizations.TryGetValue(GameEnums.eCharacterCustomizationBodyParts.HAIR, out currentHair);
        if (currentHair != null && !currentHair.BodyParts.Contains(GameEnums.eCharacterCustomizationBodyParts.HAT))
        {
            string hairName = currentHair.InteractiveObject.CachedFormattedName;
            if (hairName != m_WetHair)
            {
                m_LastHairStyle = hairName;
            }
        }
    }

    /// <summary>
    /// Falls back to the dry style when no last style was recorded; with neither set, the hair slot
    /// stays empty.
    /// </summary>
    protected void WearPreviousHair()
    {
        if (!string.IsNullOrEmpty(m_LastHairStyle))
        {
            LoadCustomizationByName(m_LastHairStyle, false, false);

        }
        else if (!string.IsNullOrEmpty(m_DryHair))
        {
            LoadCustomizationByName(m_DryHair, false, false);
        }

    }

    #endregion

    #endregion

    #region class protected methods

    protected void SaveCustomizationsDictionary(Dictionary<GameEnums.eCharacterCustomizationBodyParts, CharacterCustomizationComponent> customizations)
    {
        CharacterCustomizationComponent cCustomizationComponent = null;
        foreach (KeyValuePair<GameEnums.eCharacterCustomizationBodyParts, CharacterCustomizationComponent> kvp in customizations)
        {
            cCustomizationComponent = kvp.Value;
            if (!m_NudeCustomizationComponents.ContainsValue(cCustomizationComponent) && cCustomizationComponent.InteractiveObject != null)
            {
                string formattedName = BDHSaveManagerHelper.FormatObjectName(cCustomizationComponent.InteractiveObject.CachedName);
                if (!m_SaveValueNames.Contains(formattedName))
                {
                    Hashtable customizationData = new Hashtable();
                    customizationData.Add(Keys.NAME, formattedName);
                    customizationData.Add(Keys.DESTROY_ON_REMOVE, cCustomizationComponent.WillForceDestroyOnRemoval);
                    customizationData.Add(Keys.CUSTOMIZATION_SAVE_DATA, cCustomizationComponent.InteractiveObject.Save());
                    m_SaveValues.Add(customizationData);
                    m_SaveValueNames.Add(formattedName);
                }
            }
        }
    }

    /// <summary>
    /// Wears each initial name in order and skips empty ones. A saved force-destroy flag, when
    /// present, is passed as both activity flags, so that piece is worn as a permanent activity
    /// piece and is destroyed when taken off.
    /// </summary>
    protected void LoadInitialCustomization()
    {
        if (!m_CharacterNotSetToUseCustomizationsYet)
        {
            for (int i = 0; i < m_InitialCustomizations.Count; i++)
            {
                if (!string.IsNullOrEmpty(m_InitialCustomizations[i]))
                {
                    string clothingName = m_InitialCustomizations[i];

                    bool willForceDestroyOnRemove = false;
                    if (m_InitialCustomizationDestructible.ContainsKey(clothingName))
                    {
                        willForceDestroyOnRemove = m_InitialCustomizationDestructible[clothingName];
                    }

                    LoadCustomizationByName(clothingName, willForceDestroyOnRemove, willForceDestroyOnRemove);
                }
            }
        }
    }

    /// <summary>
    /// Parents the piece under the override for its first body part, or under the visual anchor,
    /// and finally resets its root to an identity local transform; BodyParts must not be empty.
    /// </summary>
    protected void ParentCharacterCustomization(CharacterCustomizationComponent characterCustomizationComponent)
    {
        Transform anchorOverride = null;
        if (m_BodyPartAnchorOverrideDictionary.TryGetValue(characterCustomizationComponent.BodyParts[0], out anchorOverride))
        {
            characterCustomizationComponent.InteractiveObject.transform.SetParent(anchorOverride);
        }
        else
        {
            characterCustomizationComponent.InteractiveObject.transform.SetParent(m_VisualAnchor);
        }

        // Accessories that follow the hair copy the local pose of the worn hair's anchor for them;
        // with no such anchor, their visual is reset to identity.
        if (characterCustomizationComponent.GoToHairAccessoryAnchorOnWear)
        {
            if (characterCustomizationComponent.OnCharacterVisual != null &&
                m_CurrentCustomizations.ContainsKey(GameEnums.eCharacterCustomizationBodyParts.HAIR) &&
                m_CurrentCustomizations[GameEnums.eCharacterCustomizationBodyParts.HAIR] != null &&
                m_CurrentCustomizations[GameEnums.eCharacterCustomizationBodyParts.HAIR].GetAccessoryAnchor(characterCustomizationComponent) != null &&
                m_CurrentCustomizations[GameEnums.eCharacterCustomizationBodyParts.HAIR] != characterCustomizationComponent)
            {
                var hairAccessoryAnchor = m_CurrentCustomizations[GameEnums.eCharacterCustomizationBodyParts.HAIR].GetAccessoryAnchor(characterCustomizationComponent);
                characterCustomizationComponent.OnCharacterVisual.localPosition = hairAccessoryAnchor.localPosition;
                characterCustomizationComponent.OnCharacterVisual.transform.localScale = hairAccessoryAnchor.transform.localScale;
                characterCustomizationComponent.OnCharacterVisual.transform.localEulerAngles = hairAccessoryAnchor.localEulerAngles;
            }
            else if (characterCustomizationComponent.OnCharacterVisual != null)
            {
                characterCustomizationComponent.OnCharacterVisual.localPosition = Vector3.zero;
                characterCustomizationComponent.OnCharacterVisual.localEulerAngles = Vector3.zero;
                characterCustomizationComponent.OnCharacterVisual.localScale = Vector3.one;
            }
        }

        // When a hair goes on under a hat that follows hair anchors, the hat visual is re-posed to
        // the new hair's anchor for it, or reset to identity.
        if (characterCustomizationComponent.BodyParts.Contains(GameEnums.eCharacterCustomizationBodyParts.HAIR) &&
            m_CurrentCustomizations.ContainsKey(GameEnums.eCharacterCustomizationBodyParts.HAT) &&
            m_CurrentCustomizations[GameEnums.eCharacterCustomizationBodyParts.HAT] != null &&
            m_CurrentCustomizations[GameEnums.eCharacterCustomizationBodyParts.HAT].GoToHairAccessoryAnchorOnWear &&
            m_CurrentCustomizations[GameEnums.eCharacterCustomizationBodyParts.HAT].OnCharacterVisual != null)
        {
            if (characterCustomizationComponent.GetAccessoryAnchor(m_CurrentCustomizations[GameEnums.eCharacterCustomizationBodyParts.HAT]) != null)
            {
                var hatAccessoryAnchor = characterCustomizationComponent.GetAccessoryAnchor(m_CurrentCustomizations[GameEnums.eCharacterCustomizationBodyParts.HAT]);
                m_CurrentCustomizations[GameEnums.eCharacterCustomizationBodyParts.HAT].OnCharacterVisual.localPosition = hatAccessoryAnchor.localPosition;
                m_CurrentCustomizations[GameEnums.eCharacterCustomizationBodyParts.HAT].OnCharacterVisual.localScale = hatAccessoryAnchor.localScale;
                m_CurrentCustomizations[GameEnums.eCharacterCustomizationBodyParts.HAT].OnCharacterVisual.localEulerAngles = hatAccessoryAnchor.localEulerAngles;
            }
            else
            {
                m_CurrentCustomizations[GameEnums.eCharacterCustomizationBodyParts.HAT].OnCharacterVisual.localPosition = Vector3.zero;
                m_CurrentCustomizations[GameEnums.eCharacterCustomizationBodyParts.HAT].OnCharacterVisual.localEulerAngles = Vector3.zero;
                m_CurrentCustomizations[GameEnums.eCharacterCustomizationBodyParts.HAT].OnCharacterVisual.localScale = Vector3.one;
            }
        }

        // The whole visual hierarchy is moved to m_Layer each time, so the new piece gets the
        // character layer too.
        if (m_VisualAnchor != null && !string.IsNullOrEmpty(m_Layer))
        {
            m_VisualAnchor.gameObject.ChangeLayersRecursively(m_Layer, IgnoreInteractableLayer, ProgressionConditionCheck);
        }
        characterCustomizationComponent.InteractiveObject.transform.localPosition = Vector3.zero;
        characterCustomizationComponent.InteractiveObject.transform.localEulerAngles = Vector3.zero;
        characterCustomizationComponent.InteractiveObject.transform.localScale = Vector3.one;

    }

    protected void LoadNudeCustomization()
    {
        if (!m_CharacterNotSetToUseCustomizationsYet)
        {
            for (int i = 0; i < m_NudeCustomizations.Count; i++)
            {
                InteractiveObject loadedCustomization = Resources.Load<InteractiveObject>(CUSTOMIZATION_PATH + m_NudeCustomizations[i]);
                if (loadedCustomization != null)
                {
                    InteractiveObject instanciatedCustomization = GameObject.Instantiate(loadedCustomization) as InteractiveObject;
                    instanciatedCustomization.gameObject.name = instanciatedCustomization.gameObject.name.Replace("(Clone)", string.Empty);
                    instanciatedCustomization.Initialize();
                    CharacterCustomizationComponent component = instanciatedCustomization.GetInteractiveComponent<CharacterCustomizationComponent>();

                    // Body parts other than these three are not recorded here, though the piece is
                    // still parented.
                    for (int j = 0; j < component.BodyParts.Count; j++)
                    {
                        GameEnums.eCharacterCustomizationBodyParts cBodyPart = component.BodyParts[j];
                        if (cBodyPart == GameEnums.eCharacterCustomizationBodyParts.TOP)
                        {
                            m_NudeTopCustomizationComponent = component;
                            m_NudeCustomizationComponents.Add(m_NudeCustomizations[i], m_NudeTopCustomizationComponent);
                            m_NudeTopCustomizationComponent.InteractiveObject.gameObject.SetActive(false);
                        }
                        else if (cBodyPart == GameEnums.eCharacterCustomizationBodyParts.BOTTOM)
                        {
                            m_NudeBottomCustomizationComponent = component;
                            m_NudeCustomizationComponents.Add(m_NudeCustomizations[i], m_NudeBottomCustomizationComponent);
                            m_NudeBottomCustomizationComponent.InteractiveObject.gameObject.SetActive(false);
                        }
                        else if (cBodyPart == GameEnums.eCharacterCustomizationBodyParts.SHOES)
                        {
                            m_NudeShoeCustomizationComponent = component;
                            m_NudeCustomizationComponents.Add(m_NudeCustomizations[i], m_NudeShoeCustomizationComponent);
                            m_NudeShoeCustomizationComponent.InteractiveObject.gameObject.SetActive(false);
                        }
                    }

                    ParentCharacterCustomization(component);
                }
            }
        }
    }

    /// <summary>
    /// Core wear step for one body part: activate the piece, take off the current occupant, record
    /// the new piece, bind it to the bones, then update ears, render queue and the added event. The
    /// event fires once per body part, so a two-part piece raises it twice.
    /// </summary>
    protected virtual void AddCustomization(GameEnums.eCharacterCustomizationBodyParts bodyPart, CharacterCustomizationComponent characterCustomizationComponent, bool isActivityCustomization, bool isActivityCustomizationReplaceForever)
    {
        characterCustomizationComponent.InteractiveObject.gameObject.SetActive(true);
        // Removing first also clears every other part of a previous multi-part occupant.
        RemoveCustomization(bodyPart, isActivityCustomization, false, isActivityCustomizationReplaceForever);
        AddToCurrentCustomization(bodyPart, characterCustomizationComponent, isActivityCustomization, isActivityCustomizationReplaceForever);

        if (m_CurrentCustomizations.ContainsKey(bodyPart) && m_CurrentCustomizations[bodyPart] != null)
        {
            // AddToCharacter receives the bone map, so the bone dictionary must already be built;
            // it runs once for each body part the piece covers.
            m_CurrentCustomizations[bodyPart].AddToCharacter(m_BonesDictionnary, m_CharacterComponent);
        }

        // A regular add on a part drops that part from the pre-activity snapshot, so Save will not
        // bring back the replaced piece.
        if (!isActivityCustomization && m_PreActivityCustomizations.ContainsKey(bodyPart))
        {
            m_PreActivityCustomizations.Remove(bodyPart);
        }

        if (bodyPart == GameEnums.eCharacterCustomizationBodyParts.HAT)
        {
            EarRemovalCheck(characterCustomizationComponent);
        }

        // Puts the new piece's materials on the current render queue.
        UpdateMaterialsRenderQueueValue(m_CurrentMaterialsRenderQueueValue);

        DelegateActionExtension.SafeInvoke(m_OnCustomizationAdded, characterCustomizationComponent);
    }

    protected virtual void RemoveCustomization(GameEnums.eCharacterCustomizationBodyParts bodyPart, bool isAddingActivityCustomization, bool isRemovingActivityCustomization, bool isActivityCustomizationReplaceForever, bool disposeOnRemove = true)
    {
        InteractiveObject oldCustomization = null;
        bool oldWasDraggableOffCharacter = false;
        // Only pieces with the on-character shape are detached; others are just dropped from the
        // dictionary.
        if (m_CurrentCustomizations.ContainsKey(bodyPart) && m_CurrentCustomizations[bodyPart] != null && m_CurrentCustomizations[bodyPart].Shape == GameEnums.eVisualComponentShape.ON_CHARACTER)
        {
            if (m_NudeCustomizationComponents.ContainsValue(m_CurrentCustomizations[bodyPart]))
            {
                m_CurrentCustomizations[bodyPart].InteractiveObject.gameObject.SetActive(false);
            }
            else
            {
                oldCustomization = m_CurrentCustomizations[bodyPart].InteractiveObject;
                oldWasDraggableOffCharacter = m_CurrentCustomizations[bodyPart].IsDraggableOffCharacter();
                m_CurrentCustomizations[bodyPart].RemoveFromCharacter();
            }
        }

        if (m_CurrentCustomizations.ContainsKey(bodyPart) && m_CurrentCustomizations[bodyPart] != null)
        {
            // Hair is cached as the last style unless an activity outfit is being removed, so
            // activity hair is not remembered here.
            if (m_CurrentCustomizations[bodyPart].BodyParts.Contains(GameEnums.eCharacterCustomizationBodyParts.HAIR) && !isRemovingActivityCustomization)
            {
                CacheCurrentHair();
            }

            // The loop walks the occupant's own body part list while removing dictionary keys,
            // which leaves that list unchanged.
            List<GameEnums.eCharacterCustomizationBodyParts> customizationBodyParts = m_CurrentCustomizations[bodyPart].BodyParts;
            for (int i = 0; i < customizationBodyParts.Count; i++)
            {
                m_CurrentCustomizations.Remove(customizationBodyParts[i]);
            }
        }

        // With disposeOnRemove false, as RemoveCustomizationOnBodyPart allows, the detached piece
        // is left to the caller.
        if (oldCustomization != null && disposeOnRemove)
        {
            DisposeOfCharacterCustomizationComponent(oldCustomization, bodyPart, isAddingActivityCustomization, isRemovingActivityCustomization, isActivityCustomizationReplaceForever);
        }

        // The render queue is applied again to the remaining pieces.
        UpdateMaterialsRenderQueueValue(m_CurrentMaterialsRenderQueueValue);
        if (oldCustomization != null)
        {
            CharacterCustomizationComponent characterCustomizationComponent = oldCustomization.GetInteractiveComponent<CharacterCustomizationComponent>();
            if (characterCustomizationComponent != null)
            {
                // Removing a hat shows both ears again.
                if (bodyPart == GameEnums.eCharacterCustomizationBodyParts.HAT)
                    SetEarVisiblity(true, true);

                DelegateActionExtension.SafeInvoke(m_OnCustomizationRemoved, characterCustomizationComponent);
            }
        }

        // If the removed piece was draggable off the character, the head collider state is set
        // with the same arguments AddToCurrentCustomization uses.
        if (oldWasDraggableOffCharacter)
        {
            CharacterInteractableComponent characterInteractableComponent = m_CharacterComponent.InteractiveObject.GetInteractiveComponent<CharacterInteractableComponent>();
            if (characterInteractableComponent != null)
            {
                characterInteractableComponent.SetHeadColliderState(false, false);
            }
        }
    }

    /// <summary>
    /// Decides what happens to a removed piece. In a store box or on a mannequin it is left
    /// untouched. In the game scene or its confirmation popup, a normal removal by the player drops
    /// it at the first drop anchor, or stashes it when an activity outfit replaces it; other cases,
    /// and every removal in any other view, destroy it.
    /// </summary>
    protected virtual void DisposeOfCharacterCustomizationComponent(InteractiveObject interactiveObject, GameEnums.eCharacterCustomizationBodyParts bodyPart, bool isAddingActivityCustomization, bool isRemovingActivityCustomization, bool isActivityCustomizationReplaceForever)
    {
        if (m_CurrentBarbieStoreBox != null || m_IsMannequin)
        {
            return;
        }

        CharacterCustomizationComponent characterCustomizationComponent = interactiveObject.GetInteractiveComponent<CharacterCustomizationComponent>();
        if (FlowManager.Instance.CurrentView is GameSceneView || FlowManager.Instance.CurrentView is ConfirmationPopupView)
        {
            if (!isRemovingActivityCustomization &&
                !m_CharacterComponent.IsTrayCharacter &&
                !characterCustomizationComponent.WillForceDestroyOnRemoval &&
                !characterCustomizationComponent.SelfDestroyOnDetach)
            {
                if (isAddingActivityCustomization)
                {
                    // Only the first piece stashed per body part is kept.
                    if (!m_RemovedCustomizationsWhileInActivity.ContainsKey(bodyPart))
                    {
                        characterCustomizationComponent.SetHighlightMode(false);
                        m_RemovedCustomizationsWhileInActivity.Add(bodyPart, characterCustomizationComponent);
                    }

                    // Temporary activity pieces and hair hide the stashed piece; for a permanent
                    // change it stays visible, so SetActivityCustomizations can give it to the
                    // wardrobe or the drop anchor.
                    if (isActivityCustomizationReplaceForever == false || bodyPart == GameEnums.eCharacterCustomizationBodyParts.HAIR)
                    {
                        interactiveObject.gameObject.SetActive(false);
                    }
                    else
                    {
                        characterCustomizationComponent.SetHighlightMode(false);
                    }
                }
                else
                {
                    // Moved under the first drop anchor and passed to a simulated vertical drag
                    // end.
                    interactiveObject.SetParent(m_OnRemoveDropAnchors[0], true, false, true);
                    GameServices.Instance.InteractionManagerService.RegisterSimulatedDragEndDataVerticalOnly(interactiveObject);
                }
            }
            else
            {
                interactiveObject.StartDestruction();
            }
        }
        else
        {
            interactiveObject.StartDestruction();
        }

        // Counts every disposal that reaches this point, whatever branch ran. The fifth one resets
        // the count to 0 and unloads unused assets one frame later.
        m_StoredDestroyedObjects++;
        if (m_StoredDestroyedObjects >= MAX_STORED_DESTROYED_OBJECTS)
        {
            m_StoredDestroyedObjects = 0;
            DelayCall.ByOneFrame(() =>
            {
                Resources.UnloadUnusedAssets();
            });
        }
    }

    protected void CoverNudeBodyParts()
    {
        if (!m_CurrentCustomizations.ContainsKey(GameEnums.eCharacterCustomizationBodyParts.TOP) ||
            m_CurrentCustomizations[GameEnums.eCharacterCustomizationBodyParts.TOP] == null)
        {
            if (m_NudeTopCustomizationComponent != null)
            {
                for (int i = 0; i < m_NudeTopCustomizationComponent.BodyParts.Count; i++)
                {
                    GameEnums.eCharacterCustomizationBodyParts cBodyPart = m_NudeTopCustomizationComponent.BodyParts[i];
                    AddCustomization(cBodyPart, m_NudeTopCustomizationComponent, false, false);
                }
            }
        }

        if (!m_CurrentCustomizations.ContainsKey(GameEnums.eCharacterCustomizationBodyParts.BOTTOM) ||
            m_CurrentCustomizations[GameEnums.eCharacterCustomizationBodyParts.BOTTOM] == null)
        {
            if (m_NudeBottomCustomizationComponent != null)
            {
                for (int i = 0; i < m_NudeBottomCustomizationComponent.BodyParts.Count; i++)
                {
                    GameEnums.eCharacterCustomizationBodyParts cBodyPart = m_NudeBottomCustomizationComponent.BodyParts[i];
                    AddCustomization(cBodyPart, m_NudeBottomCustomizationComponent, false, false);
                }
            }
        }

        if (!m_CurrentCustomizations.ContainsKey(GameEnums.eCharacterCustomizationBodyParts.SHOES) ||
            m_CurrentCustomizations[GameEnums.eCharacterCustomizationBodyParts.SHOES] == null)
        {
            if (m_NudeShoeCustomizationComponent != null)
            {
                for (int i = 0; i < m_NudeShoeCustomizationComponent.BodyParts.Count; i++)
                {
                    GameEnums.eCharacterCustomizationBodyParts cBodyPart = m_NudeShoeCustomizationComponent.BodyParts[i];
                    AddCustomization(cBodyPart, m_NudeShoeCustomizationComponent, false, false);
                }
            }
        }
    }

    /// <summary>
    /// Records the piece on the part, replacing any entry. Activity pieces are also tracked for
    /// later removal, except permanent non-hair ones, which become the normal outfit; hair worn for
    /// an activity is tracked, so it reverts.
    /// </summary>
    protected void AddToCurrentCustomization(GameEnums.eCharacterCustomizationBodyParts bodyPart, CharacterCustomizationComponent characterCustomizationComponent, bool isActivityCustomization, bool isActivityCustomizationReplaceForever)
    {
        if (m_CurrentCustomizations.ContainsKey(bodyPart))
        {
            m_CurrentCustomizations[bodyPart] = characterCustomizationComponent;
        }
        else
        {
            m_CurrentCustomizations.Add(bodyPart, characterCustomizationComponent);
        }

        if (isActivityCustomization)
        {
            if (isActivityCustomizationReplaceForever == false || bodyPart == GameEnums.eCharacterCustomizationBodyParts.HAIR)
            {
                if (m_CurrentActivityCustomizations.ContainsKey(bodyPart))
                {
                    m_CurrentActivityCustomizations[bodyPart] = characterCustomizationComponent;
                }
                else
                {
                    m_CurrentActivityCustomizations.Add(bodyPart, characterCustomizationComponent);
                }
            }
        }

        if (characterCustomizationComponent.IsDraggableOffCharacter())
        {
            CharacterInteractableComponent characterInteractableComponent = m_CharacterComponent.InteractiveObject.GetInteractiveComponent<CharacterInteractableComponent>();
            if (characterInteractableComponent != null)
            {
                characterInteractableComponent.SetHeadColliderState(false, false);
            }
        }
    }

    /// <summary>
    /// Hides the base body meshes unless the character is flagged as not using customizations yet.
    /// </summary>
    protected void HideCharacterSkin()
    {
        if (m_CharacterNotSetToUseCustomizationsYet == false)
        {
            for (int i = 0; i < m_CharacterBodySkinnedMeshRenderers.Count; i++)
            {
                m_CharacterBodySkinnedMeshRenderers[i].gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Handlers subscribed in AttachCellPhoneToHand, only when a phone is assigned.
    /// </summary>
    protected void ShowCellPhone()
    {
        m_CellPhone.gameObject.SetActive(true);
    }

    protected void HideCellPhone()
    {
        m_CellPhone.gameObject.SetActive(false);
    }

    /// <summary>
    /// Wears each named piece of the outfit; pieces are permanent when replaceForever is set or a
    /// wardrobe is given. For a permanent change, stashed non-hair pieces go to the wardrobe, or
    /// else to the drop anchor, and leave the stash; stashed hair stays, so
    /// RemoveActivityCustomizations can restore it.
    /// </summary>
    protected void SetActivityCustomizations(List<CharaterClothingData> clothingDatas, GameEnums.eCharacterActivityOutfitType outfitType, WardrobeDistributorComponent wardrobeDistributorComponent = null, bool replaceForever = false, Transform dropClothsAnchor = null)
    {
        for (int i = 0; i < clothingDatas.Count; i++)
        {
            CharaterClothingData cCharaterClothingData = clothingDatas[i];
            if (!string.IsNullOrEmpty(cCharaterClothingData.m_ClothingName))
            {
                // Permanent when replaceForever is set or a wardrobe is given; a drop anchor alone
                // does not make it permanent.
                bool isActivityCustomizationReplaceForever = (replaceForever || wardrobeDistributorComponent != null);
                TryAddActivityCustomization(cCharaterClothingData.m_AssignedBodyPart, cCharaterClothingData.m_ClothingName, outfitType, isActivityCustomizationReplaceForever);
            }
        }

        if (wardrobeDistributorComponent != null || replaceForever)
        {
            List<CharacterCustomizationComponent> removedCustomizationComponents = new List<CharacterCustomizationComponent>(m_RemovedCustomizationsWhileInActivity.Count);
            foreach (KeyValuePair<GameEnums.eCharacterCustomizationBodyParts, CharacterCustomizationComponent> kvp in m_RemovedCustomizationsWhileInActivity)
            {
                CharacterCustomizationComponent cCustomizationComponent = kvp.Value;
                // A piece spanning several parts is stashed once per part, so the list makes sure
                // it is handled only once.
                if (!removedCustomizationComponents.Contains(cCustomizationComponent) && !cCustomizationComponent.BodyParts.Contains(GameEnums.eCharacterCustomizationBodyParts.HAIR))
                {
                    removedCustomizationComponents.Add(cCustomizationComponent);

                    if (wardrobeDistributorComponent != null)
                    {
                        // The piece is unregistered from the interaction buffers before the
                        // wardrobe takes it.
                        GameServices.Instance.InteractionManagerService.UnregisterInteractiveObjectFromBuffers(cCustomizationComponent.InteractiveObject);
                        wardrobeDistributorComponent.AddCustomization(cCustomizationComponent, true);
                    }
                    else if (dropClothsAnchor != null)
                    {
                        cCustomizationComponent.InteractiveObject.transform.position = dropClothsAnchor.position;
                        GameServices.Instance.InteractionManagerService.RegisterSimulatedDragEndDataVerticalOnly(cCustomizationComponent.InteractiveObject);
                        GameServices.Instance.HouseService.UpdateObjectInRoomLists(cCustomizationComponent.InteractiveObject, false);
                    }
                    else
                    {
                        Debug.LogError("[Character Customization] Remove clothing but did not provide anchor or wardrobe component..");
                    }
                }
            }

            for (int i = 0; i < removedCustomizationComponents.Count; i++)
            {
                for (int j = 0; j < removedCustomizationComponents[i].BodyParts.Count; j++)
                {
                    m_RemovedCustomizationsWhileInActivity.Remove(removedCustomizationComponents[i].BodyParts[j]);
                }
            }
        }

        if (!GameServices.IsInstanceNull && wardrobeDistributorComponent != null && !m_CharacterComponent.IsTrayCharacter)
            GameServices.Instance.CharacterAnchorService.CharacterPool.UpdateCharacterCustomizations(m_CharacterComponent.CharacterName, this);
    }

    /// <summary>
    /// Loads the named piece for an activity unless the part already holds that name, or a name the
    /// activity accepts as suitable.
    /// </summary>
    protected void TryAddActivityCustomization(GameEnums.eCharacterCustomizationBodyParts bodyPart, string customizationName, GameEnums.eCharacterActivityOutfitType outfitType, bool isActivityCustomizationReplaceForever)
    {
        if (m_CharacterNotSetToUseCustomizationsYet == false)
        {
            bool isCustomizationAlreadyAcceptable = false;

            if (m_CurrentCustomizations.ContainsKey(bodyPart) && m_CurrentCustomizations[bodyPart] != null)
            {
                if (m_CurrentCustomizations[bodyPart].InteractiveObject.CachedFormattedName == customizationName ||
                    (ACTIVITY_OUTFIT_DICTIONARY.ContainsKey(outfitType) && ACTIVITY_OUTFIT_DICTIONARY[outfitType].Contains(m_CurrentCustomizations[bodyPart].InteractiveObject.CachedFormattedName)))
                {
                    isCustomizationAlreadyAcceptable = true;
                }
            }

            if (!isCustomizationAlreadyAcceptable)
            {
                LoadCustomizationByName(customizationName, true, isActivityCustomizationReplaceForever);
            }
        }
    }

    #region VFX Management

    /// <summary>
    /// Filled by CreateBodyPartDictionaries during Init, and null before that.
    /// </summary>
    protected Dictionary<GameEnums.eCharacterCustomizationBodyParts, Transform> m_BodyPartVFXDictionary;
    protected Dictionary<GameEnums.eCharacterCustomizationBodyParts, Transform> m_BodyPartAnchorOverrideDictionary;

    #endregion


    #region Material Browser

    /// <summary>
    /// Applies the render queue to every face material, the first material of each body renderer
    /// and every worn piece material. Face and body materials not owned yet are replaced by tracked
    /// copies first, while worn piece materials are set directly.
    /// </summary>
    protected void UpdateMaterialsRenderQueueValue(int newRenderQueueValue)
    {
        // Face renderers
        for (int i = 0; i < m_CharacterFaceRenderers.Count; i++)
        {
            Renderer characterFaceRenderer = m_CharacterFaceRenderers[i];
            if (characterFaceRenderer != null)
            {
                for (int j = 0; j < characterFaceRenderer.sharedMaterials.Length; j++)
                {
                    Material cFaceRendererMaterial = characterFaceRenderer.sharedMaterials[j];
                    if (!m_CreatedMaterials.Contains(cFaceRendererMaterial))
                    {
                        Material createdMaterial = new Material(cFaceRendererMaterial);
                        cFaceRendererMaterial = createdMaterial;
                        m_CreatedMaterials.Add(createdMaterial);

                        // sharedMaterials returns a copy of the array, so the edited array has to
                        // be assigned back to take effect.
                        Material[] faceMaterials = characterFaceRenderer.sharedMaterials;
                        faceMaterials[j] = createdMaterial;
                        characterFaceRenderer.sharedMaterials = faceMaterials;
                    }

                    cFaceRendererMaterial.renderQueue = newRenderQueueValue;
                }
            }
            else
            {
                Debudge.LogException("CharacterCustomizations::UpdateMaterialsRenderQueueValue->CharacterFaceRenderer is Null!");
            }
        }

        // Body renderers
        for (int i = 0; i < m_CharacterBodySkinnedMeshRenderers.Count; i++)
        {
            SkinnedMeshRenderer characterBodySkinnedMeshRenderer = m_CharacterBodySkinnedMeshRenderers[i];
            if (characterBodySkinnedMeshRenderer != null)
            {
                if (!m_CreatedMaterials.Contains(characterBodySkinnedMeshRenderer.sharedMaterial))
                {
                    Material createdMaterial = new Material(characterBodySkinnedMeshRenderer.sharedMaterial);
                    characterBodySkinnedMeshRenderer.sharedMaterial = createdMaterial;
                    m_CreatedMaterials.Add(createdMaterial);
                }
                characterBodySkinnedMeshRenderer.sharedMaterial.renderQueue = newRenderQueueValue;
            }
            else
            {
                Debudge.LogException("CharacterCustomizations::UpdateMaterialsRenderQueueValue->CharacterBodySkinnedMeshRenderer is Null!");
            }
        }

        // Customization component renderers
        List<CharacterCustomizationComponent> customizationValues = m_CurrentCustomizations.Values.ToList();
        for (int i = 0; i < customizationValues.Count; i++)
        {
            CharacterCustomizationComponent cCustomizationValue = customizationValues[i];
            if (cCustomizationValue != null)
            {
                List<SkinnedMeshRenderer> cMeshRenderers = cCustomizationValue.OnCharacterSkinnedMeshRenderers;
                for (int j = 0; j < cMeshRenderers.Count; j++)
                {
                    SkinnedMeshRenderer cSkinnedMeshRenderer = cMeshRenderers[j];
                    if (cSkinnedMeshRenderer != null)
                    {
                        for (int k = 0; k < cSkinnedMeshRenderer.sharedMaterials.Length; k++)
                        {
                            Material cSharedMaterialForRenderer = cSkinnedMeshRenderer.sharedMaterials[k];

                            if (cSharedMaterialForRenderer != null)
                            {
                                // Pieces using this transparent shader get their own queue: the
                                // transparent highlight queue when the requested value is the
                                // character highlight queue, otherwise the transparent default
                                // queue, whatever other value was requested.
                                if (cSharedMaterialForRenderer.shader.name == "Barbie/InGame/ArrayLightTransparent")
                                {
                                    int specificNewRenderQueueValue = (newRenderQueueValue == GameConstants.RENDER_QUEUES.CHARACTER_RENDERER_DURING_HIGHLIGHT ? GameConstants.RENDER_QUEUES.TRANSPARENT_CLOTHING_ADD_ON_HIGHLIGHT : GameConstants.RENDER_QUEUES.TRANSPARENT_CLOTHING_ADD_ON_DEFAULT);
                                    cSharedMaterialForRenderer.renderQueue = specificNewRenderQueueValue;
                                }
                                else
                                {
                                    cSharedMaterialForRenderer.renderQueue = newRenderQueueValue;
                                }
                            }
                            else
                            {
                                Debudge.LogException("CharacterCustomizations::UpdateMaterialsRenderQueueValue->OnCharacterSkinnedMeshRendererSharedMaterial is Null!");
                            }
                        }
                    }
                    else
                    {
                        Debudge.LogException("CharacterCustomizations::UpdateMaterialsRenderQueueValue->OnCharacterSkinnedMeshRenderer is Null!");
                    }
                }
            }
            else
            {
                Debudge.LogException("CharacterCustomizations::UpdateMaterialsRenderQueueValue->CustomizationComponent is Null!");
            }
        }
    }

    #endregion

    protected void DestroyAllCustomizations()
    {
        m_CustomizationsToDestroyOnTrayCharacter.Clear();
        m_CustomizationsToDestroyOnTrayCharacter.AddRange(m_CurrentCustomizations.Values);

        for (int i = m_CustomizationsToDestroyOnTrayCharacter.Count - 1; i >= 0; i--)
        {
            List<GameEnums.eCharacterCustomizationBodyParts> tempBodyParts = new List<GameEnums.eCharacterCustomizationBodyParts>(m_CustomizationsToDestroyOnTrayCharacter[i].BodyParts);
            for (int j = 0; j < tempBodyParts.Count; j++)
            {
                RemoveCustomization(tempBodyParts[j], false, false, false, true);
            }
        }

        CoverNudeBodyParts();
        m_CustomizationsToDestroyOnTrayCharacter.Clear();
    }

    /// <summary>
    /// True when any Hashtable entry names a piece that is not unlocked; entries in the older flat
    /// format are not checked.
    /// </summary>
    protected bool AreSavedCustomizationsLocked(object[] customizationSaveDatas)
    {
        for (int i = 0; i < customizationSaveDatas.Length; i++)
        {
            Hashtable data = customizationSaveDatas[i] as Hashtable;
            if (data != null)
            {
                string name = string.Empty;

                if (data.ContainsKey(Keys.NAME))
                {
                    name = data[Keys.NAME].ToString();
                }

                if (!BDHHelper.IsItemUnlocked(name))
                {
                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Recolors the worn hair through its shape visual component; does nothing without a hair or
    /// that component.
    /// </summary>
    protected void UpdateCurrentHair()
    {
        if (m_CurrentCustomizations.ContainsKey(GameEnums.eCharacterCustomizationBodyParts.HAIR))
        {
            CharacterCustomizationComponent hair = m_CurrentCustomizations[GameEnums.eCharacterCustomizationBodyParts.HAIR];
            if (hair != null)
            {
                CharacterShapeVisualBehaviourComponent shapeVisual = hair.InteractiveObject.GetInteractiveComponent<CharacterShapeVisualBehaviourComponent>();
                if(shapeVisual != null)
                {
                    shapeVisual.UpdateHairColor();
                }
            }
        }
    }

    /// <summary>
    /// For animal clothing listed in the ear table, shows or hides each ear as the table says;
    /// other hats leave ear visibility as it was.
    /// </summary>
    protected void EarRemovalCheck(CharacterCustomizationComponent characterCustomizationComponent)
    {
        if (m_LeftEarRenderer != null && m_RightEarRenderer != null )
        {
            if (InteractiveObjectHelper.HasAttribute(characterCustomizationComponent.InteractiveObject, GameEnums.eAttributes.CLOTHING_ANIMAL) &&
                PetVirtualMirrorHeadAccessoriesList.PET_HEAD_ACCESSORY_ID_TO_EAR_REMOVAL.ContainsKey(characterCustomizationComponent.InteractiveObject.CachedFormattedName))
            {
                switch (PetVirtualMirrorHeadAccessoriesList.PET_HEAD_ACCESSORY_ID_TO_EAR_REMOVAL[characterCustomizationComponent.InteractiveObject.CachedFormattedName])
                {
                    case GameEnums.eOnAnimaEarRemovalType.NONE:
                        SetEarVisiblity(true, true);
                        break;

                    case GameEnums.eOnAnimaEarRemovalType.LEFT:
                        SetEarVisiblity(false, true);
                        break;

                    case GameEnums.eOnAnimaEarRemovalType.RIGHT:
                        SetEarVisiblity(true, false);
                        break;

                    case GameEnums.eOnAnimaEarRemovalType.BOTH:
                        SetEarVisiblity(false, false);
                        break;
                }
            }
        }
    }

    /// <summary>
    /// Does nothing unless both ear renderers are assigned.
    /// </summary>
    protected void SetEarVisiblity(bool left, bool right)
    {
        if(m_LeftEarRenderer != null && m_RightEarRenderer != null)
        {
            m_LeftEarRenderer.gameObject.SetActive(left);
            m_RightEarRenderer.gameObject.SetActive(right);
        }
    }

    #endregion

    #region Hashing

    /// <summary>
    /// Scratch list for TrySelfDestroyCurrentCustomizations.
    /// </summary>
    protected List<CharacterCustomizationComponent> m_TempCharacterCustomizationComponents = new List<CharacterCustomizationComponent>();

    #endregion

    #region Bones

    /// <summary>
    /// Bone name to transform, cleared and set to null in OnDestroy.
    /// </summary>
    protected Dictionary<string, Transform> m_BonesDictionnary = new Dictionary<string, Transform>();
    /// <summary>
    /// Transforms left out of the bone map, rebuilt at the start of CreateBoneDictionnary.
    /// </summary>
    protected List<Transform> m_TransformsToIgnoreInBoneHierarchy = new List<Transform>(30);

    #endregion

    #region Customizations

    protected Dictionary<GameEnums.eCharacterCustomizationBodyParts, CharacterCustomizationComponent> m_CurrentCustomizations = new Dictionary<GameEnums.eCharacterCustomizationBodyParts, CharacterCustomizationComponent>(PRE_ALLOCATED_DICTIONARY_SIZE);
    protected Dictionary<string, CharacterCustomizationComponent> m_NudeCustomizationComponents = new Dictionary<string, CharacterCustomizationComponent>();
    /// <summary>
    /// Temporary activity pieces and activity hair, taken off by RemoveActivityCustomizations.
    /// </summary>
    protected Dictionary<GameEnums.eCharacterCustomizationBodyParts, CharacterCustomizationComponent> m_CurrentActivityCustomizations = new Dictionary<GameEnums.eCharacterCustomizationBodyParts, CharacterCustomizationComponent>(PRE_ALLOCATED_DICTIONARY_SIZE);
    /// <summary>
    /// Regular pieces taken off by an activity outfit; they are worn again when the activity ends,
    /// or saved in place of overlapping activity pieces.
    /// </summary>
    protected Dictionary<GameEnums.eCharacterCustomizationBodyParts, CharacterCustomizationComponent> m_RemovedCustomizationsWhileInActivity = new Dictionary<GameEnums.eCharacterCustomizationBodyParts, CharacterCustomizationComponent>(PRE_ALLOCATED_DICTIONARY_SIZE);
    /// <summary>
    /// Snapshot of the outfit taken before a temporary activity; Save and CopyCustomizations use it
    /// instead of the worn set while it is not empty.
    /// </summary>
    protected Dictionary<GameEnums.eCharacterCustomizationBodyParts, CharacterCustomizationComponent> m_PreActivityCustomizations = new Dictionary<GameEnums.eCharacterCustomizationBodyParts, CharacterCustomizationComponent>(PRE_ALLOCATED_DICTIONARY_SIZE);
    /// <summary>
    /// Object names already handled during RemoveActivityCustomizations.
    /// </summary>
    protected List<string> m_ActivityCustomizationsToRemovedTempList = new List<string>(PRE_ALLOCATED_DICTIONARY_SIZE);

    /// <summary>
    /// Scratch snapshot of the worn pieces for DestroyAllCustomizations.
    /// </summary>
    protected List<CharacterCustomizationComponent> m_CustomizationsToDestroyOnTrayCharacter = new List<CharacterCustomizationComponent>(PRE_ALLOCATED_DICTIONARY_SIZE);

    //Outfit Properties
    [SerializeField]
    [Header("Character Customizations - Outfit Properties")]
    protected List<CharacterOutfitData> m_CharacterOutfitDatas = new List<CharacterOutfitData>();

    /// <summary>
    /// One named activity outfit; TrySetActivityOutfit uses the first entry whose type matches.
    /// </summary>
    [System.Serializable]
    protected class CharacterOutfitData
    {
        public GameEnums.eCharacterActivityOutfitType m_OutfitType;
        public List<CharaterClothingData> m_CharacterClothingDatas = new List<CharaterClothingData>();
    }

    /// <summary>
    /// One piece of an outfit: the body part it belongs to and the prefab name to load; an empty
    /// name is skipped.
    /// </summary>
    [System.Serializable]
    protected class CharaterClothingData
    {
        public GameEnums.eCharacterCustomizationBodyParts m_AssignedBodyPart;
        public string m_ClothingName = string.Empty;
    }

    #endregion
    #region Private methods

    /// <summary>
    /// Returns false for the two hand anchors, and when either the character or the object is
    /// missing; true otherwise.
    /// </summary>
    private bool IgnoreObjectsInhandsForLayerChange(GameObject gameObject)
    {
        if (m_CharacterComponent != null && gameObject != null)
        {
            return (gameObject.transform != m_CharacterComponent.CharacterHandsManager.GetHandAnchor(GameEnums.eCharacterHand.LEFT)) &&
                (gameObject.transform != m_CharacterComponent.CharacterHandsManager.GetHandAnchor(GameEnums.eCharacterHand.RIGHT));
        }

        return false;
    }

    /// <summary>
    /// Returns false for objects listed as special non-character-layer objects.
    /// </summary>
    private bool IgnoreSpecialNonCharacterLayerObjects(GameObject gameObject)
    {
        return !m_SpecialNonCharacterLayerObjects.Contains(gameObject);
    }

    /// <summary>
    /// Returns false for objects on the interactable layer.
    /// </summary>
    private bool IgnoreInteractableLayer(GameObject gameObject)
    {
        return !(gameObject.layer == GameConstants.LayerInfo.Layers.INTERACTABLE_LAYER);
    }

    /// <summary>
    /// Combines the hand-anchor and special-object predicates; both must pass.
    /// </summary>
    private bool ProgressionConditionCheck(GameObject gameObject)
    {
        return IgnoreObjectsInhandsForLayerChange(gameObject) && IgnoreSpecialNonCharacterLayerObjects(gameObject);
    }



    #endregion

    #region static

    /// <summary>
    /// Key names inside each saved piece Hashtable, shared by Save and Load.
    /// </summary>
    private static class Keys
    {
        public static string NAME = "Name";
        public static string DESTROY_ON_REMOVE = "DestroyOnRemove";
        public static string CUSTOMIZATION_SAVE_DATA = "CustomizationSaveData";
    }
    #endregion
}
