/*
 * Lets a dragged painter retexture and retint an object's renderers: dragging over plays a looping
 * preview blend, and dropping commits the change. Load and Save keep the current and original
 * texture name and tint color in hashtables. Every material edit follows one cycle:
 * DuplicateMaterials swaps in temporary copies, the new values are written to them,
 * TryCacheNewMaterialsFromTemps replaces each copy with a matching provider material or registers
 * it, and DestroyTempMaterials destroys the copies left unused. Painting and reverting also reach
 * associated paintables, one level deep. The two notifier classes at the end forward each
 * notification to the event service.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class PaintableComponent : BaseInteractiveComponent
{
    private const float LERP_DURATION = 0.7f;
    private const float DELAY_BEFORE_LERP = 0.5f;
    private const float START_LERP_TARGET = 1f;
    private const float END_LERP_TARGET = 0f;
    private const string SHADER_MAIN_TEXTURE_NAME = "_MainTex";
    private const string SHADER_LERP_TEXTURE_NAME = "_LerpTex";
    private const string SHADER_COLOR_VALUE_NAME = "_TintColor";
    private const string SHADER_UV_SET_NAME = "_UvSetIndex";
    private const string SHADER_LERP_UV_SET_NAME = "_LerpUvSetIndex";
    private const string SAVE_TEXTURE_NAME_KEY = "TextureName";
    private const string SAVE_COLOR_KEY = "ColorName";
    private const string SAVE_ORIGINAL_TEXTURE_NAME_KEY = "OriginalTextureName";
    private const string SAVE_ORIGINAL_COLOR_KEY = "OriginalColorName";
    private const string SAVE_NO_TEXTURE_VALUE = "NoTexture";
    private const string ERASER_OPTION_NAME = "Eraser";

    public const string DEFAULT_SFX_PATH = "Audio/SFX/";

    /// <summary>
    /// Maps each texture property to the float property that holds its UV set index. SetTexture
    /// looks names up here, so only these two texture properties can be passed to it.
    /// </summary>
    private static readonly Dictionary<string, string> TEXTURE_NAME_TO_UV_SET = new Dictionary<string, string>()
        {
            { SHADER_MAIN_TEXTURE_NAME, SHADER_UV_SET_NAME },
            { SHADER_LERP_TEXTURE_NAME, SHADER_LERP_UV_SET_NAME }
        };

    [Header("Paintable Component - Properties")]
    [SerializeField]
    protected bool m_IsAssociatable = true;
    /// <summary>
    /// Color the eraser restores. Load overwrites it unless custom cached values are set.
    /// </summary>
    [SerializeField]
    protected Color m_OriginalColor = Color.white;

    [SerializeField]
    protected bool m_IsReflective;

    /// <summary>
    /// When true, the original texture and color come from the inspector. Initialize applies them
    /// if no save data was loaded, and Load and Save skip the original keys.
    /// </summary>
    [SerializeField]
    protected bool m_HasCustomCachedValues;

    [SerializeField]
    protected Texture m_OriginalTexture;

    [Header("Paintable Component - Components")]
    [SerializeField]
    protected List<Renderer> m_Renderers;

    [Header("Paintable Component - Associated Paintables")]
    [SerializeField]
    protected List<RoomItemLoader> m_AssociatedRoomItemLoaders = new List<RoomItemLoader>();
    [SerializeField]
    protected List<SaveLoadHandler> m_AssociatedSaveLoadHandlers = new List<SaveLoadHandler>();
    [SerializeField]
    protected List<InteractiveObject> m_AssociatedInteractiveObjects = new List<InteractiveObject>();

    /// <summary>
    /// Reused on every Save, and Save returns this same instance, so a caller holding it sees it
    /// cleared and refilled on the next Save.
    /// </summary>
    protected Hashtable m_SaveHashTable = new Hashtable();
    protected Hashtable m_SaveColorHashTable = new Hashtable();
    protected Hashtable m_SaveOriginalColorHashTable = new Hashtable();

    /// <summary>
    /// Texture applied by Load, or the inspector original in the custom-values path. Initialize
    /// seeds m_PreviousTexture from it.
    /// </summary>
    private Texture m_DefaultTexture;
    /// <summary>
    /// Texture RevertPainting restores. After a drop it holds the applied painter texture, which is
    /// why CurrentTexture returns it.
    /// </summary>
    private Texture m_PreviousTexture;

    private Color m_PreviousColor;
    private Color m_CurrentColor;

    protected string m_OriginalTextureName;

    protected Action m_OnVisualChanged;

    /// <summary>
    /// Created in Initialize, so StopLerping, and with it RevertPainting and OnDroppedOn, needs
    /// Initialize to have run first.
    /// </summary>
    private List<Tweener> m_LerpTweeners;
    /// <summary>
    /// Materials registered with the mirror reflection service. StartPreDestruction unregisters
    /// them.
    /// </summary>
    private List<Material> m_ReflectiveMaterials = new List<Material>();
    /// <summary>
    /// Copies made by DuplicateMaterials. Any copy still listed when DestroyTempMaterials runs is
    /// destroyed.
    /// </summary>
    private List<Material> m_TempMaterials = new List<Material>();
    /// <summary>
    /// True while preview tweens run. OnDragOver returns early while it is set, so repeated
    /// drag-over calls do not restart or stack tweens.
    /// </summary>
    private bool m_IsPlayingHint;
    private bool m_MaterialsInitialized;
    /// <summary>
    /// Set by Load. When Load runs before Initialize, Initialize then skips the inspector
    /// originals, so saved state wins.
    /// </summary>
    private bool m_HasLoadedData;

    public bool IsPlayingHint
    {
        get { return m_IsPlayingHint; }
    }
    public Color CurrentColor
    {
        get { return m_CurrentColor; }
    }
    public Texture CurrentTexture
    {
        // During a drag-over preview this still holds the texture from before the preview, because
        // the preview only writes the lerp texture.
        get { return m_PreviousTexture; }
    }
    public bool HasCustomCachedValues
    {
        get { return m_HasCustomCachedValues; }
    }
    public bool IsAssociatable
    {
        get { return m_IsAssociatable; }
    }

    public event Action OnVisualChanged
    {
        add
        {
            // Removing before adding means a handler subscribed twice is stored once and invoked
            // once.
            m_OnVisualChanged -= value;
            m_OnVisualChanged += value;
        }
        remove
        {
            m_OnVisualChanged -= value;
        }
    }

    /// <summary>
    /// Kills any running preview tweens and releases the save tables and subscribers.
    /// </summary>
    protected override void OnDestroy()
    {
        if (m_LerpTweeners != null)
        {
            foreach (var tweener in m_LerpTweeners)
            {
                tweener.Kill();
            }
        }

        m_SaveHashTable.Clear();
        m_SaveHashTable = null;
        m_SaveColorHashTable.Clear();
        m_SaveColorHashTable = null;
        m_SaveOriginalColorHashTable.Clear();
        m_SaveOriginalColorHashTable = null;
        m_OnVisualChanged = null;
    }

    /// <summary>
    /// Restores the current texture and tint from save data. Without custom cached values, it also
    /// restores the originals, falling back to the loaded values when no original keys exist.
    /// Example: content holding only TextureName "A" and a red ColorName gives the texture named
    /// "A" as both current and original texture, and red as both current and original color.
    /// </summary>
    public override void Load(Hashtable content)
    {
        base.Load(content);
        m_HasLoadedData = true;

        // Material registration runs once per component. The duplicate gives this component
        // private copies, so the following writes do not touch a material other renderers share.
        InitializeMaterials();
        DuplicateMaterials();

        string colorMapPath = content[SAVE_TEXTURE_NAME_KEY] as string;
        Color color = SerializationHelper.DeSerializeColor(content[SAVE_COLOR_KEY] as Hashtable);
        m_CurrentColor = color;
        ApplicationServices.Instance.ColorationService.SetSharedMaterialsColor(m_Renderers, SHADER_COLOR_VALUE_NAME, m_CurrentColor);

        m_DefaultTexture = ApplicationServices.Instance.ColorationService.GetTexture(colorMapPath);

        SetTexture(m_Renderers, m_DefaultTexture, SHADER_MAIN_TEXTURE_NAME);

        if (!m_HasCustomCachedValues)
        {
            if (content.ContainsKey(SAVE_ORIGINAL_TEXTURE_NAME_KEY))
            {
                // Non-custom originals are resolved through the coloration service from the saved
                // name.
                string originalColorMapPath = content[SAVE_ORIGINAL_TEXTURE_NAME_KEY].ToString();
                m_OriginalTexture = ApplicationServices.Instance.ColorationService.GetTexture(originalColorMapPath);
            }
            else
            {
                m_OriginalTexture = m_DefaultTexture;
            }

            if (m_OriginalTexture != null)
            {
                // The name is cached so Save can write it without reading it from the texture
                // again.
                m_OriginalTextureName = m_OriginalTexture.name;
            }

            if (content.ContainsKey(SAVE_ORIGINAL_COLOR_KEY))
            {
                Color originalColor = SerializationHelper.DeSerializeColor(content[SAVE_ORIGINAL_COLOR_KEY] as Hashtable);
                m_OriginalColor = originalColor;
            }
            else
            {
                m_OriginalColor = m_CurrentColor;
            }
        }

        CheckForLockedItems(colorMapPath, color);

        // Copies that matched an existing provider material are swapped out here and then
        // destroyed on the next line.
        TryCacheNewMaterialsFromTemps();
        DestroyTempMaterials();
    }

    /// <summary>
    /// Reads the state from the first renderer's material only, assuming all renderers match. With
    /// no renderers or a null material, it returns an empty table.
    /// </summary>
    public override Hashtable Save()
    {
        m_SaveHashTable.Clear();

        if (m_Renderers.Count > 0)
        {
            Material material = m_Renderers[0].sharedMaterial;

            if (material != null)
            {
                Texture texture = material.GetTexture(SHADER_MAIN_TEXTURE_NAME);
                // A missing main texture is saved as the placeholder name instead of being left
                // out.
                string textureName = texture != null ? texture.name : SAVE_NO_TEXTURE_VALUE;
                m_SaveHashTable.Add(SAVE_TEXTURE_NAME_KEY, textureName);

                m_SaveColorHashTable.Clear();
                m_SaveHashTable.Add(SAVE_COLOR_KEY, SerializationHelper.SerializeColor(material.GetColor(SHADER_COLOR_VALUE_NAME), m_SaveColorHashTable));

                if (!m_HasCustomCachedValues)
                {
                    if (m_OriginalTexture != null)
                    {
                        // Prefers the name cached by Load or SetPaintingElements over the current
                        // texture object's name.
                        m_SaveHashTable.Add(SAVE_ORIGINAL_TEXTURE_NAME_KEY, m_OriginalTextureName ?? m_OriginalTexture.name);
                    }

                    m_SaveOriginalColorHashTable.Clear();
                    m_SaveHashTable.Add(SAVE_ORIGINAL_COLOR_KEY, SerializationHelper.SerializeColor(m_OriginalColor, m_SaveOriginalColorHashTable));
                }
            }
        }

        return m_SaveHashTable;
    }

    /// <summary>
    /// Applies a drop or drag-over to this paintable and, unless told not to, to its associated
    /// paintables. Other action types only propagate.
    /// </summary>
    public void ProcessPainting(PainterComponent painterGiver, GameEnums.eActionType actionType, bool triggerAssociatedPaintables = true)
    {
        // A painter whose name contains "Eraser" is rewritten to carry this paintable's original
        // texture and color, so the drop or preview restores the originals. Each associated
        // paintable re-runs this check with its own originals.
        if (painterGiver.InteractiveObject.CachedName.Contains(ERASER_OPTION_NAME))
        {
            if (m_OriginalTexture != null)
            {
                painterGiver.Texture = m_OriginalTexture;
            }
            else
            {
                painterGiver.Texture = null;
            }
            
            painterGiver.Color = m_OriginalColor;
            painterGiver.IsColorUseable = true;
        }

        if (actionType == GameEnums.eActionType.DROPPED_ON)
        {
            OnDroppedOn(painterGiver);
        }
        else if (actionType == GameEnums.eActionType.DRAG_OVER)
        {
            OnDragOver(painterGiver);
        }

        // Nested calls pass false, so propagation stays one level deep and associates do not
        // gather their own associates.
        if (triggerAssociatedPaintables)
        {
            List<PaintableComponent> associatedComponents = GetAssociatedPaintableComponents();
            for (int i = 0; i < associatedComponents.Count; i++)
            {
                if (associatedComponents[i] != this)
                {
                    associatedComponents[i].ProcessPainting(painterGiver, actionType, false);
                }
            }
        }
    }

    /// <summary>
    /// Ends a preview and writes back the texture and color recorded before it, or the last
    /// committed ones. Provider caching runs with cleanMaterialProvider false, unlike the drop
    /// path.
    /// </summary>
    public void RevertPainting(bool triggerAssociatedPaintables = true)
    {
        StopLerping();
        
        SetTexture(m_Renderers, m_PreviousTexture, SHADER_MAIN_TEXTURE_NAME);
        ApplicationServices.Instance.ColorationService.SetSharedMaterialsColor(m_Renderers, SHADER_COLOR_VALUE_NAME, m_PreviousColor);
        m_CurrentColor = m_PreviousColor;

        TryCacheNewMaterialsFromTemps(false);
        DestroyTempMaterials();

        if (triggerAssociatedPaintables)
        {
            List<PaintableComponent> associatedComponents = GetAssociatedPaintableComponents();

            if (associatedComponents != null)
            {
                for (int i = 0; i < associatedComponents.Count; i++)
                {
                    if (associatedComponents[i] != this)
                    {
                        associatedComponents[i].RevertPainting(false);
                    }
                }
            }
            else
            {
                UnityEngine.Debug.LogError("Paintable Component called revert painting but no connected Paintable Components were found");
            }
        }
    }

    /// <summary>
    /// With no loaded data and custom cached values, applies the inspector originals through the
    /// duplicate, edit and cache cycle. Without Load and without custom values, m_DefaultTexture is
    /// still null, so m_PreviousTexture starts null.
    /// </summary>
    public override void Initialize(InteractiveObject interactiveObject)
    {
        base.Initialize(interactiveObject);

        InitializeMaterials();

        if (!m_HasLoadedData && m_HasCustomCachedValues)
        {
            DuplicateMaterials();

            m_DefaultTexture = m_OriginalTexture;
            SetTexture(m_Renderers, m_DefaultTexture, SHADER_MAIN_TEXTURE_NAME);

            m_CurrentColor = m_OriginalColor;
            m_PreviousColor = m_CurrentColor;
            ApplicationServices.Instance.ColorationService.SetSharedMaterialsColor(m_Renderers, SHADER_COLOR_VALUE_NAME, m_CurrentColor);

            TryCacheNewMaterialsFromTemps();
            DestroyTempMaterials();
        }

        m_PreviousTexture = m_DefaultTexture;
        m_LerpTweeners = new List<Tweener>();

        // Runs again after any caching so the materials now on the renderers are registered with
        // the provider and, if reflective, the mirror service.
        UpdateVFX();
    }

    /// <summary>
    /// Releases service registrations for this component's materials and renderers. Each step is
    /// skipped when the GameServices instance is null.
    /// </summary>
    public override void StartPreDestruction(bool detachGameplayDependencies = false)
    {
        base.StartPreDestruction(detachGameplayDependencies);

        if (m_IsReflective && !GameServices.IsInstanceNull && GameServices.Instance.MirrorReflectionService != null)
        {
            for (int i = 0; i < m_ReflectiveMaterials.Count; i++)
            {
                Material material = m_ReflectiveMaterials[i];

                if (material != null)
                {
                    GameServices.Instance.MirrorReflectionService.UnregisterMaterial(material);
                }
            }
        }

        if (!GameServices.IsInstanceNull && GameServices.Instance.MaterialProviderService != null)
        {
            for (int i = 0; i < m_Renderers.Count; i++)
            {
                Renderer targetRenderer = m_Renderers[i];
                GameServices.Instance.MaterialProviderService.CleanRendererReferences(targetRenderer, true);
            }
        }
    }

    /// <summary>
    /// Sets the previous and current state to the given color and texture and applies them. With
    /// setTextureAsOriginal true and a non-null texture, that texture also becomes the eraser's
    /// original. A null texture leaves the original unchanged.
    /// </summary>
    public void SetPaintingElements(Color previousColor, Texture previousTexture, bool setTextureAsOriginal = false)
    {
        DuplicateMaterials();

        m_PreviousColor = previousColor;
        m_PreviousTexture = previousTexture;
        m_CurrentColor = m_PreviousColor;

        SetTexture(m_Renderers, m_PreviousTexture, SHADER_MAIN_TEXTURE_NAME);

        if (setTextureAsOriginal && previousTexture != null)
        {
            m_OriginalTexture = previousTexture;
            m_OriginalTextureName = previousTexture.name;
        }

        ApplicationServices.Instance.ColorationService.SetSharedMaterialsColor(m_Renderers, SHADER_COLOR_VALUE_NAME, m_CurrentColor);

        TryCacheNewMaterialsFromTemps(true);
        DestroyTempMaterials();
    }

    /// <summary>
    /// Replaces each non-null renderer's shared material with a fresh copy and records the copy.
    /// OnDragOver calls this without destroying the copies, so they build up until a drop, a revert
    /// or SetPaintingElements runs the caching and destroy steps.
    /// </summary>
    protected virtual void DuplicateMaterials()
    {
        for (int i = 0; i < m_Renderers.Count; i++)
        {
            if (m_Renderers[i] != null && m_Renderers[i].sharedMaterial != null)
            {
                m_Renderers[i].sharedMaterial = new Material(m_Renderers[i].sharedMaterial);
                m_TempMaterials.Add(m_Renderers[i].sharedMaterial);
            }
        }
    }

    /// <summary>
    /// Guarded so UpdateVFX runs from here only once, whether Load or Initialize calls first.
    /// </summary>
    protected virtual void InitializeMaterials()
    {
        if (m_MaterialsInitialized)
        {
            return;
        }

        m_MaterialsInitialized = true;

        UpdateVFX();
    }

    /// <summary>
    /// Replaces each renderer's material with whatever the provider returns when registering it.
    /// Reflective materials are registered with the mirror service and tracked once each in
    /// m_ReflectiveMaterials. A null material or missing services are logged.
    /// </summary>
    protected void UpdateVFX()
    {
        for (int i = 0; i < m_Renderers.Count; i++)
        {
            if (m_Renderers[i] != null)
            {
                Material material = m_Renderers[i].sharedMaterial;

                if (material != null)
                {
                    string name = material.name;

                    if (!GameServices.IsInstanceNull)
                    {
                        m_Renderers[i].sharedMaterial = GameServices.Instance.MaterialProviderService.TryRegisterSimilarMaterialToDictionary(m_Renderers[i].sharedMaterial, m_Renderers[i]);
                        
                        if (m_IsReflective && GameServices.Instance.MirrorReflectionService != null)
                        {
                            GameServices.Instance.MirrorReflectionService.RegisterMaterial(m_Renderers[i].sharedMaterial);

                            if (!m_ReflectiveMaterials.Contains(m_Renderers[i].sharedMaterial))
                            {
                                m_ReflectiveMaterials.Add(m_Renderers[i].sharedMaterial);
                            }
                        }
                    }
                    else
                    {
                        UnityEngine.Debug.LogError("Game Services are null when UpdateVFX is called on PaintableComponent");
                    }
                }
                else
                {
                    string objName = m_InteractiveObject == null ? "Null Interactive Object" : m_InteractiveObject.CachedName;
                    UnityEngine.Debug.LogError("Material is null when UpdateVFX is called on PaintableComponent on : " + objName);
                }
            }
        }
    }

    /// <summary>
    /// Takes the UV set index from the coloration service by texture name, using 0 for a null
    /// texture, and writes the texture and index to every material. Example: "_LerpTex" with a
    /// texture mapped to set 2 sets "_LerpTex" and "_LerpUvSetIndex" = 2.
    /// </summary>
    private void SetTexture(List<Renderer> renderers, Texture newTexture, string textureName)
    {
        int uvSetID = 0;

        if (newTexture != null)
        {
            uvSetID = (int)ApplicationServices.Instance.ColorationService.GetUVSetForTexture(newTexture.name);
        }
        
        for (int i = 0; i < renderers.Count; i++)
        {
            if (renderers[i].sharedMaterial != null)
            {
                renderers[i].sharedMaterial.SetTexture(textureName, newTexture);
                renderers[i].sharedMaterial.SetFloat(TEXTURE_NAME_TO_UV_SET[textureName], uvSetID);
            }
        }
    }

    /// <summary>
    /// Starts a preview. It saves the first renderer's current main texture and tint as the revert
    /// point, then loads the painter texture into the lerp slot.
    /// </summary>
    private void OnDragOver(PainterComponent painter)
    {
        if (m_IsPlayingHint)
        {
            return;
        }

        if (m_Renderers[0].sharedMaterial != null)
        {
            m_PreviousTexture = m_Renderers[0].sharedMaterial.mainTexture;
            m_PreviousColor = m_Renderers[0].sharedMaterial.GetColor(SHADER_COLOR_VALUE_NAME);

            // The preview tint is the painter's color if usable, else white. StartLerping tweens
            // from this toward m_PreviousColor.
            m_CurrentColor = painter.IsColorUseable ? painter.Color : Color.white;

            DuplicateMaterials();

            SetTexture(m_Renderers, painter.Texture, SHADER_LERP_TEXTURE_NAME);

            StartLerping();
        }
    }

    /// <summary>
    /// Commits a drop. The applied values become the new previous state, so a later revert returns
    /// here rather than to the pre-drop look.
    /// </summary>
    private void OnDroppedOn(PainterComponent painter)
    {
        StopLerping();

        // When the painter's color is not usable, m_CurrentColor keeps its prior value while the
        // material tint below is set to white.
        m_PreviousColor = painter.IsColorUseable ? painter.Color : m_CurrentColor;
        m_PreviousTexture = painter.Texture;

        m_CurrentColor = m_PreviousColor;
        
        SetTexture(m_Renderers, painter.Texture, SHADER_MAIN_TEXTURE_NAME);
        var finalColor = painter.IsColorUseable ? painter.Color : Color.white;
        ApplicationServices.Instance.ColorationService.SetSharedMaterialsColor(m_Renderers, SHADER_COLOR_VALUE_NAME, finalColor);

        // Caches or destroys the copies made by this drop and by any earlier drag-over.
        TryCacheNewMaterialsFromTemps();
        DestroyTempMaterials();

        UpdateVFX();

        // Plays the placement sound only if that clip is not already playing, so drops on several
        // associated paintables do not stack it.
        if (!AudioManager.Instance.IsSFXPlaying((AudioClip)Resources.Load(DEFAULT_SFX_PATH + "BDH_UI_InPlace")))
        {
            AudioManager.Instance.PlaySFX("BDH_UI_InPlace");
        }

        // Subscribers and the component notifier hear only about drops, not drag-over previews.
        if (m_OnVisualChanged != null)
        {
            m_OnVisualChanged();
        }

        m_ComponentNotifier.Notify(new KeyValuePair<string, object>("PaintablePainterComponentDropped", painter));
    }

    /// <summary>
    /// Kills every preview tween and puts _TextureBlend back to 0, the end value of the blend
    /// tween. The tint is left as the tween left it, so callers set the color afterward.
    /// </summary>
    private void StopLerping()
    {
        m_IsPlayingHint = false;

        foreach (Tweener tweener in m_LerpTweeners)
        {
            tweener.Kill();
        }

        m_LerpTweeners.Clear();


        for (int i = 0; i < m_Renderers.Count; i++)
        {
            if (m_Renderers[i].sharedMaterial != null)
            {
                m_Renderers[i].sharedMaterial.SetFloat("_TextureBlend", 0);
            }
        }
    }

    /// <summary>
    /// Sets the preview tint and _TextureBlend 1. After a 0.5 s delay, two endless yoyo tweens per
    /// material run: blend 1 to 0 and tint to m_PreviousColor, each 0.7 s one way. One full
    /// back-and-forth cycle takes 1.4 s.
    /// </summary>
    private void StartLerping()
    {
        m_IsPlayingHint = true;

        ApplicationServices.Instance.ColorationService.SetSharedMaterialsColor(m_Renderers, SHADER_COLOR_VALUE_NAME, m_CurrentColor);

        for (int i = 0; i < m_Renderers.Count; i++)
        {
            if (m_Renderers[i].sharedMaterial != null)
            {
                m_Renderers[i].sharedMaterial.SetFloat("_TextureBlend", 1);

                Tweener textureLerpTweener = m_Renderers[i].sharedMaterial.DOFloat(END_LERP_TARGET, "_TextureBlend", LERP_DURATION).SetLoops(-1, LoopType.Yoyo).SetDelay(DELAY_BEFORE_LERP);

                Tweener colorLerpTweener = m_Renderers[i].sharedMaterial.DOColor(m_PreviousColor, SHADER_COLOR_VALUE_NAME, LERP_DURATION).SetLoops(-1, LoopType.Yoyo).SetDelay(DELAY_BEFORE_LERP);

                m_LerpTweeners.Add(textureLerpTweener);
                m_LerpTweeners.Add(colorLerpTweener);
            }
        }
    }

    /// <summary>
    /// Collects associates from four sources: this object's room item loader (only if this
    /// component is associatable), configured save/load handlers, configured interactive objects,
    /// and configured room item loaders that are loaded. Null entries are skipped. The result may
    /// be empty but is never null.
    /// </summary>
    private List<PaintableComponent> GetAssociatedPaintableComponents()
    {
        List<PaintableComponent> associatedPaintables = new List<PaintableComponent>();

        if (m_IsAssociatable && m_InteractiveObject != null && m_InteractiveObject.SaveLoadHandler != null && m_InteractiveObject.SaveLoadHandler.RoomItemLoader != null)
        {
            List<PaintableComponent> connectedPaints = m_InteractiveObject.SaveLoadHandler.RoomItemLoader.GetConnectedPaintableComponents();

            RetrieveAssotiatedPaintableComponents(connectedPaints, associatedPaintables);
        }

        if (m_AssociatedSaveLoadHandlers != null)
        {
            for (int i = 0; i < m_AssociatedSaveLoadHandlers.Count; i++)
            {
                if (m_AssociatedSaveLoadHandlers[i] != null)
                {
                    List<PaintableComponent> saveHandlerPaintables = m_AssociatedSaveLoadHandlers[i].GetAllInteractiveComponents<PaintableComponent>();
                    RetrieveAssotiatedPaintableComponents(saveHandlerPaintables, associatedPaintables);
                }
            }
        }

        if (m_AssociatedInteractiveObjects != null)
        {
            for (int i = 0; i < m_AssociatedInteractiveObjects.Count; i++)
            {
                if (m_AssociatedInteractiveObjects[i] != null && m_AssociatedInteractiveObjects[i].SaveLoadHandler != null)
                {
                    List<PaintableComponent> saveHandlerPaintables = m_AssociatedInteractiveObjects[i].SaveLoadHandler.GetAllInteractiveComponents<PaintableComponent>();
                    RetrieveAssotiatedPaintableComponents(saveHandlerPaintables, associatedPaintables);
                }
            }
        }

        if (m_AssociatedRoomItemLoaders != null)
        {
            for (int i = 0; i < m_AssociatedRoomItemLoaders.Count; i++)
            {
                if (m_AssociatedRoomItemLoaders[i] != null && m_AssociatedRoomItemLoaders[i].IsLoaded)
                {
                    List<PaintableComponent> saveHandlerPaintables = m_AssociatedRoomItemLoaders[i].SaveLoadHandler.GetAllInteractiveComponents<PaintableComponent>();
                    RetrieveAssotiatedPaintableComponents(saveHandlerPaintables, associatedPaintables);
                }
            }
        }

        return associatedPaintables;
    }

    /// <summary>
    /// Adds each candidate that is not this component, is associatable and is not already listed,
    /// so overlapping sources give no duplicates.
    /// </summary>
    private void RetrieveAssotiatedPaintableComponents(List<PaintableComponent> targetPaintables, List<PaintableComponent> associatedPaintables)
    {
        for (int i = 0; i < targetPaintables.Count; i++)
        {
            if (targetPaintables[i] != this && targetPaintables[i].IsAssociatable && !associatedPaintables.Contains(targetPaintables[i]))
            {
                associatedPaintables.Add(targetPaintables[i]);
            }
        }
    }

    private void DestroyTempMaterials()
    {
        // Walks in reverse and then clears, so a later cycle starts with an empty list.
        for (int i = m_TempMaterials.Count - 1; i >= 0; i--)
        {
            Destroy(m_TempMaterials[i]);
        }

        m_TempMaterials.Clear();
    }

    /// <summary>
    /// For each renderer, uses the provider's matching material if one exists, leaving the copy
    /// listed for destruction. Otherwise it takes the copy off the temp list and registers it, so
    /// the registered copy survives DestroyTempMaterials.
    /// </summary>
    private void TryCacheNewMaterialsFromTemps(bool cleanMaterialProvider = true)
    {
        for (int i = 0; i < m_Renderers.Count; i++)
        {
            if (m_Renderers[i].sharedMaterial != null)
            {
                Material similarMaterial = GameServices.Instance.MaterialProviderService.GetSimilarMaterial(m_Renderers[i].sharedMaterial, m_Renderers[i], cleanMaterialProvider);

                if (similarMaterial != null)
                {
                    m_Renderers[i].sharedMaterial = similarMaterial;
                }
                else
                {
                    m_TempMaterials.Remove(m_Renderers[i].sharedMaterial);
                    m_Renderers[i].sharedMaterial = GameServices.Instance.MaterialProviderService.RegisterMaterialToDictionary(m_Renderers[i].sharedMaterial, true, m_Renderers[i], cleanMaterialProvider);
                }
            }
        }
    }

    private void CheckForLockedItems(string mainTextureName, Color mainColor)
    {
    }

    /// <summary>
    /// Adds to the base check a logged error for each null renderer slot. Most methods here index
    /// renderers without null checks.
    /// </summary>
    public override void InitializationIntegrityCheck(bool isExecutingOffline)
    {
        base.InitializationIntegrityCheck(isExecutingOffline);

        for (int i = 0; i < m_Renderers.Count; i++)
        {
            if (m_Renderers[i] == null)
            {
                UnityEngine.Debug.LogErrorFormat(gameObject, "[Paintable Component Error] Component object {0} of {1} has a null renderer reference.", name, GetDebugParentName());
            }
        }
    }
}

/// <summary>
/// The constructor does not keep or forward paintableComponent. It passes null to the base like
/// NoComponentNotifier, and Notify likewise runs the base notification and then the event service.
/// </summary>
public class PaintableComponentNotifier : BaseBDHComponentNotifier
{
    public PaintableComponentNotifier(PaintableComponent paintableComponent, Action<BaseComponentNotifier, Dictionary<string, object>> onNotify = null)
        : base(null, onNotify)
    {
    }

    public override void Notify(params KeyValuePair<string, object>[] parameters)
    {
        base.Notify(parameters);

        NotifyEventService();
    }
}


public class NoComponentNotifier : BaseBDHComponentNotifier
{
    public NoComponentNotifier(Action<BaseComponentNotifier, Dictionary<string, object>> onNotify = null)
        : base(null, onNotify)
    {
    }

    public override void Notify(params KeyValuePair<string, object>[] parameters)
    {
        base.Notify(parameters);

        NotifyEventService();
    }
}
