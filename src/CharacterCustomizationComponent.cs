/*
 * Lets a wearable item be put on and taken off a character, and switches how it looks while
 * folded, hooked, dragged or worn. Initialize records each skinned renderer's original root bone,
 * bones and bounds, so RemoveFromCharacter can undo the bone remapping that AddToCharacter does by
 * bone name. Every shape change runs SetShape → ApplyCurrentShape → the matching SetTo…Shape call
 * on the sibling ShapedVisualBehaviourComponent → OnShapeChanged → UpdateColliders. Starting a
 * drag on a worn item asks the character to remove it, moves the item under the current view and
 * switches it to the dragged shape. AddToCharacter also applies priority-ordered anchor data and
 * may play a randomly chosen dressing sound.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using TelraTia.Extensions;

public class CharacterCustomizationComponent : BaseInteractiveComponent
{
    /// <summary>
    /// PlayCustomizationSFX picks one of these names at random each time the item is put on.
    /// </summary>
    private static readonly List<string> CLOTHES_ON_SFX = new List<string> { "BDH_Bath_ClothesON_1", "BDH_Bath_ClothesON_2", "BDH_Bath_ClothesON_3" };

    #region Properties

    [Header("CharacterCustomizationComponent-Properties")]
    [SerializeField]
    protected List<GameEnums.eCharacterCustomizationBodyParts> m_BodyParts = new List<GameEnums.eCharacterCustomizationBodyParts>();

    [SerializeField]
    protected List<SkinnedMeshRenderer> m_OnCharacterSkinnedMeshRenderers = new List<SkinnedMeshRenderer>();

    [SerializeField]
    protected GameEnums.eVisualComponentShape m_CurrentShape;

    [SerializeField]
    protected bool m_CanDragOffCharacter = false;

    [SerializeField]
    protected bool m_DryHairOnRemove = false;


    [SerializeField]
    protected bool m_SelfDestroyOnDetach = false;

    [SerializeField]
    protected bool m_SelfDestroyOnDragEndNoAttach = false;

    [Header("CharacterCustomizationComponent-DestructionProperties")]
    [SerializeField]
    protected List<GameEnums.eCharacterCustomizationSelfDestructionCondition> m_SelfDestructionConditions = new List<GameEnums.eCharacterCustomizationSelfDestructionCondition>();




    [Header("CharacterCustomizationComponent-Hair Specific")]
    [SerializeField]
    protected Transform m_HairAccessoryAnchorPin = null;

    [SerializeField]
    protected Transform m_HairAccessoryAnchorOnHead = null;

    [Header("CharacterCustomizationComponent-Hair accessory Specific")]
    [SerializeField]
    protected bool m_GoToHairAccessoryAnchorOnWear = false;

    [SerializeField]
    protected Transform m_OnCharacterVisual = null;

    [SerializeField]
    protected GameEnums.eAccessoryAnchorSlot m_AccessoryAnchorSlot;

    /// <summary>
    /// Set by AddToCharacter and cleared by RemoveFromCharacter, so null means the item is not
    /// worn; the highlight layer and the drag-off path both check it.
    /// </summary>
    protected CharacterComponent m_AttachedCharacterComponent;

    [Header("CharacterCustomizationComponent-VisualTransformDatas")]
    [SerializeField]
    protected bool m_UsePriority = true;

    [SerializeField]
    protected List<CustomizationTransformAnchorData> m_VisualTransformDatas = new List<CustomizationTransformAnchorData>();

    protected bool m_WillForceDestroyOnRemoval = false;

    /// <summary>
    /// These three lists are filled in Initialize in the same order as
    /// m_OnCharacterSkinnedMeshRenderers, so entry i belongs to renderer i; RemoveFromCharacter and
    /// ResetSkinnedMeshBounds restore from them.
    /// </summary>
    protected List<Transform> m_InitialRootBones = new List<Transform>();
    protected List<List<Transform>> m_InitialSkinnedMeshRendererBones = new List<List<Transform>>();
    protected List<UnityEngine.Bounds> m_InitialOnCharacterSkinnedMeshBounds = new List<UnityEngine.Bounds>();


    /// <summary>
    /// Maps each accessory slot to the transform on this item where an accessory of that slot
    /// attaches; Initialize fills it with the PIN and HEADBAND entries only.
    /// </summary>
    protected Dictionary<GameEnums.eAccessoryAnchorSlot, Transform> m_AccessoryAnchorDictionary = new Dictionary<GameEnums.eAccessoryAnchorSlot, Transform>();
    /// <summary>
    /// Holds m_VisualTransformDatas sorted by ascending Priority; AddToCharacter walks it from the
    /// lowest value up.
    /// </summary>
    protected List<CustomizationTransformAnchorData> m_OrderedVisualTransformDataList;

    /// <summary>
    /// m_PreviousSFX holds the last sound played, so it can be stopped before a new one starts.
    /// </summary>
    protected string m_CurrentSFX;
    protected string m_PreviousSFX;



    #endregion

    #region Accessors

    public GameEnums.eVisualComponentShape Shape
    {
        get { return m_CurrentShape; }
    }

    public List<GameEnums.eCharacterCustomizationBodyParts> BodyParts
    {
        get { return m_BodyParts; }
    }

    public List<SkinnedMeshRenderer> OnCharacterSkinnedMeshRenderers
    {
        get { return m_OnCharacterSkinnedMeshRenderers; }
    }

    public CharacterComponent AttachedCharacterComponent
    {
        get { return m_AttachedCharacterComponent; }
    }

    public override bool IsResettable()
    {
        return false;
    }

    public bool WillForceDestroyOnRemoval
    {
        get { return m_WillForceDestroyOnRemoval; }
        set { m_WillForceDestroyOnRemoval = value; }
    }

    public bool SelfDestroyOnDragEndNoAttach
    {
        get { return m_SelfDestroyOnDragEndNoAttach; }
    }

    public bool SelfDestroyOnDetach
    {
        get { return m_SelfDestroyOnDetach; }
    }

    public bool GoToHairAccessoryAnchorOnWear
    {
        get { return m_GoToHairAccessoryAnchorOnWear; }
    }


    public Transform OnCharacterVisual
    {
        get { return m_OnCharacterVisual; }
    }

    public GameEnums.eAccessoryAnchorSlot AccessoryAnchorSlot
    {
        get { return m_AccessoryAnchorSlot; }
    }

    #endregion

    /// <summary>
    /// Looked up again on every access instead of being cached; SetShape and the SetTo…Shape
    /// methods dereference it without a null check.
    /// </summary>
    private ShapedVisualBehaviourComponent ShapedVisualBehaviourComponent
    {
        get { return m_InteractiveObject.GetInteractiveComponent<ShapedVisualBehaviourComponent>(); }
    }

    /// <summary>
    /// Runs after the base teardown and drops the anchor map and the bounds snapshot.
    /// </summary>
    protected override void OnDestroy()
    {
        base.OnDestroy();
        m_AccessoryAnchorDictionary.Clear();
        m_AccessoryAnchorDictionary = null;
        m_InitialOnCharacterSkinnedMeshBounds.Clear();
        m_InitialOnCharacterSkinnedMeshBounds = null;
    }

    /// <summary>
    /// Must run before AddToCharacter or RemoveFromCharacter, because both index the snapshot lists
    /// by renderer index. The bones are copied into a new list so later changes to a renderer's
    /// bones do not alter the saved originals.
    /// </summary>
    public override void Initialize(InteractiveObject interactiveObject)
    {
        base.Initialize(interactiveObject);

        for (int i = 0; i < m_OnCharacterSkinnedMeshRenderers.Count; i++)
        {
            m_InitialRootBones.Add(m_OnCharacterSkinnedMeshRenderers[i].rootBone);
            m_InitialSkinnedMeshRendererBones.Add(new List<Transform>(m_OnCharacterSkinnedMeshRenderers[i].bones));
            m_InitialOnCharacterSkinnedMeshBounds.Add(m_OnCharacterSkinnedMeshRenderers[i].localBounds);
        }

        // Dictionary.Add throws on a duplicate key, so the map is cleared before the two slots are
        // added.
        m_AccessoryAnchorDictionary.Clear();
        m_AccessoryAnchorDictionary.Add(GameEnums.eAccessoryAnchorSlot.PIN, m_HairAccessoryAnchorPin);
        m_AccessoryAnchorDictionary.Add(GameEnums.eAccessoryAnchorSlot.HEADBAND, m_HairAccessoryAnchorOnHead);

        // OrderBy is a stable sort, so entries with equal priority keep their inspector order. For
        // example, priorities [2, 0, 1] become [0, 1, 2].
        m_OrderedVisualTransformDataList = m_VisualTransformDatas.OrderBy(value => value.Priority).ToList();

        // Applies the serialized starting shape with no character, so an ON_CHARACTER start takes
        // the generic visual path.
        ApplyCurrentShape();
    }

    #region Events

    public override void OnDragBegin()
    {
        base.OnDragBegin();

        // Does something only for items that may be dragged off and are currently worn; otherwise
        // only the base drag handling runs.
        if (IsDraggableOffCharacter() && m_AttachedCharacterComponent != null)
        {
            // The character is kept in a local variable because the later steps still need it
            // after the removal call, even if that call clears the field.
            var characterComponent = m_AttachedCharacterComponent;

            characterComponent.TryRemoveCustomization(m_InteractiveObject, false);

            // The pool's saved customization list is updated only when services exist and the
            // character is not a tray character.
            if (!GameServices.IsInstanceNull && !characterComponent.IsTrayCharacter)
            {
                GameServices.Instance.CharacterAnchorService.CharacterPool.UpdateCharacterCustomizations(characterComponent.CharacterName, characterComponent.CharacterCustomizations);
            }

            // Reparents the item under the current view so it no longer follows the character's
            // transform while it is dragged.
            m_InteractiveObject.SetParent(FlowManager.Instance.CurrentView.transform, false, false, false);
            m_InteractiveObject.ResetEulerAngles(-1.0f);

            SetShape(GameEnums.eVisualComponentShape.DRAGGED);

            // Hair is made dry again only for items flagged to do so, such as something that was
            // holding wet hair.
            if (characterComponent != null && m_DryHairOnRemove)
            {
                characterComponent.MakeHairDry(false);
            }
        }
    }
    #endregion

    #region Set

    /// <summary>
    /// Bounds takes a full size, so the extents are doubled: extents (1, 2, 1) give size (2, 4, 2).
    /// Every renderer gets the same bounds.
    /// </summary>
    public void SetSkinnedMeshBounds(Vector3 center, Vector3 extents)
    {
        for (int i = 0; i < m_OnCharacterSkinnedMeshRenderers.Count; i++)
        {
            UnityEngine.Bounds newBounds = new UnityEngine.Bounds(center, extents * 2.0f);
            m_OnCharacterSkinnedMeshRenderers[i].localBounds = newBounds;
        }
    }

    public void ResetSkinnedMeshBounds()
    {
        for (int i = 0; i < m_OnCharacterSkinnedMeshRenderers.Count; i++)
        {
            // Only renderers that had bounds recorded in Initialize are restored; any others keep
            // their current bounds.
            if (m_InitialOnCharacterSkinnedMeshBounds.Count > i)
            {
                m_OnCharacterSkinnedMeshRenderers[i].localBounds = m_InitialOnCharacterSkinnedMeshBounds[i];
            }
        }
    }

    #endregion

    #region Get

    public bool IsDraggableOffCharacter()
    {
        return m_CanDragOffCharacter;
    }

    /// <summary>
    /// The slot comes from the accessory, but the anchor transform comes from this item. NONE
    /// returns null, and a slot that is not in the map (anything other than PIN or HEADBAND) throws
    /// KeyNotFoundException.
    /// </summary>
    public virtual Transform GetAccessoryAnchor(CharacterCustomizationComponent accessory)
    {
        if (accessory.AccessoryAnchorSlot == GameEnums.eAccessoryAnchorSlot.NONE)
            return null;

        return m_AccessoryAnchorDictionary[accessory.AccessoryAnchorSlot];
    }

    #endregion

    #region Add/Return

    /// <summary>
    /// Rebinds each renderer to the character's skeleton by matching saved bone names against
    /// characterBones.
    /// </summary>
    public virtual void AddToCharacter(Dictionary<string, Transform> characterBones, CharacterComponent characterComponent)
    {
        m_AttachedCharacterComponent = characterComponent;

        for (int i = 0; i < m_OnCharacterSkinnedMeshRenderers.Count; i++)
        {
            // If the root bone's name is not found, the renderer keeps its current root bone.
            if (characterBones.ContainsKey(m_InitialRootBones[i].name))
            {
                m_OnCharacterSkinnedMeshRenderers[i].rootBone = characterBones[m_InitialRootBones[i].name];
            }

            List<Transform> bones = new List<Transform>();

            for (int j = 0; j < m_InitialSkinnedMeshRendererBones[i].Count; j++)
            {
                // Bones with no same-named bone on the character are left out, so the new array
                // holds only the matched bones, in their original order.
                if (characterBones.ContainsKey(m_InitialSkinnedMeshRendererBones[i][j].name))
                {
                    bones.Add(characterBones[m_InitialSkinnedMeshRendererBones[i][j].name]);
                }
            }

            m_OnCharacterSkinnedMeshRenderers[i].bones = bones.ToArray();
        }

        // SetShape always re-applies ON_CHARACTER, even if that is already the current shape, so
        // the visual for this specific character is refreshed.
        SetShape(GameEnums.eVisualComponentShape.ON_CHARACTER, characterComponent);

        // With m_UsePriority on, only the lowest priority group that has at least one match is
        // applied. For sorted priorities [0, 0, 1]: if entry 0 matches, the loop continues because
        // entry 1 is also 0, tries entry 1, then stops at entry 2 (priority 1). If no priority-0
        // entry matches, the priority-1 entries are tried. With m_UsePriority off, every entry is
        // tried.
        int? matchedPriority = null;
        for (int i = 0; i < m_OrderedVisualTransformDataList.Count(); i++)
        {
            if (matchedPriority.HasValue && m_OrderedVisualTransformDataList[i].Priority != matchedPriority.Value)
                break;

            if (m_OrderedVisualTransformDataList[i].TryApplyData(characterComponent.InteractiveObject))
            {
                if (m_UsePriority)
                {
                    matchedPriority = m_OrderedVisualTransformDataList[i].Priority;
                    int nextIndex = i + 1;
                    if (nextIndex < m_OrderedVisualTransformDataList.Count)
                    {
                        if (m_OrderedVisualTransformDataList[nextIndex].Priority == m_OrderedVisualTransformDataList[i].Priority)
                            continue;
                    }

                    break;
                }


            }
        }

        // The sound plays only when the audio and loading services exist, audio is allowed, the
        // character is named and not a mannequin, and the current view is the game scene.
        if (!ApplicationServices.IsInstanceNull &&
            ApplicationServices.Instance.LoadingScreenService != null &&
            !AudioManager.IsInstanceNull &&
            AudioManager.Instance.CanPlayAudio() &&
            m_AttachedCharacterComponent.CharacterName != GameEnums.eCharacters.NONE &&
            !m_AttachedCharacterComponent.IsMannequin &&
            !FlowManager.IsInstanceNull &&
            FlowManager.Instance.CurrentView is GameSceneView)
        {
            PlayCustomizationSFX();
        }
    }

    /// <summary>
    /// Restores each renderer's original root bone and bones, then folds the item. The bounds are
    /// left as they are; ResetSkinnedMeshBounds is separate.
    /// </summary>
    public virtual void RemoveFromCharacter()
    {
        m_AttachedCharacterComponent = null;

        for (int i = 0; i < m_OnCharacterSkinnedMeshRenderers.Count; i++)
        {
            m_OnCharacterSkinnedMeshRenderers[i].rootBone = m_InitialRootBones[i];
            m_OnCharacterSkinnedMeshRenderers[i].bones = m_InitialSkinnedMeshRendererBones[i].ToArray();
        }

        SetShape(GameEnums.eVisualComponentShape.FOLDED);
    }

    #endregion

    #region Drag Handles
    public void OnDragOver()
    {
        var stackableComponent = m_InteractiveObject.GetInteractiveComponent<StackableComponent>();

        // The item turns hooked on drag-over only when it has no stackable component or nothing is
        // stacked on it.
        if (stackableComponent == null || stackableComponent.ChildStackableComponents.Count == 0)
        {
            SetShape(GameEnums.eVisualComponentShape.HOOKED);
        }
    }

    public void OnDragOut()
    {
        SetShape(GameEnums.eVisualComponentShape.FOLDED);
    }

    #endregion

    /// <summary>
    /// A request is ignored if the shape is unchanged (except ON_CHARACTER) or if the visual
    /// component has no such shape; in that case m_CurrentShape keeps its old value.
    /// </summary>
    public virtual void SetShape(GameEnums.eVisualComponentShape shape, CharacterComponent characterComponent = null)
    {
        if (m_CurrentShape != shape || shape == GameEnums.eVisualComponentShape.ON_CHARACTER)
        {
            if (this.ShapedVisualBehaviourComponent.ContainsShape(shape))
            {
                m_CurrentShape = shape;
                ApplyCurrentShape(characterComponent);
            }
        }
    }

    public void SetHighlightMode(bool isHighlight)
    {
        // The layer is chosen in this order: highlight first, then the character layer while worn,
        // then the default layer. It is applied to both the skinned renderers and the shaped
        // visual's renderers.
        int layer = -1;

        if (isHighlight)
        {
            layer = GameConstants.LayerInfo.Layers.HIGHLIGHT_HINT_LAYER;
        }
        else if (m_AttachedCharacterComponent != null)
        {
            layer = GameConstants.LayerInfo.Layers.CHARACTER_LAYER;
        }
        else
        {
            layer = GameConstants.LayerInfo.Layers.DEFAULT_LAYER;
        }

        for (int i = 0; i < m_OnCharacterSkinnedMeshRenderers.Count; i++)
        {
            SkinnedMeshRenderer sr = m_OnCharacterSkinnedMeshRenderers[i];
            if (sr != null)
            {
                sr.gameObject.layer = layer;
            }
        }

        if (this.ShapedVisualBehaviourComponent != null)
        {
            var renderers = this.ShapedVisualBehaviourComponent.Renderers;
            for (int i = 0; i < renderers.Count; i++)
            {
                if (renderers[i] != null)
                {
                    renderers[i].gameObject.layer = layer;
                }
            }
        }

    }

    /// <summary>
    /// One flag controls both receiving and casting shadows on every skinned renderer.
    /// </summary>
    public void SetCastReceiveShadowMode(bool receiveCastShadow)
    {
        for (int i = 0; i < m_OnCharacterSkinnedMeshRenderers.Count; i++)
        {
            m_OnCharacterSkinnedMeshRenderers[i].receiveShadows = receiveCastShadow;
            m_OnCharacterSkinnedMeshRenderers[i].shadowCastingMode = receiveCastShadow ? UnityEngine.Rendering.ShadowCastingMode.On : UnityEngine.Rendering.ShadowCastingMode.Off;
        }
    }

    /// <summary>
    /// Returns true only when the given condition is listed in m_SelfDestructionConditions.
    /// </summary>
    public bool CanSelfDestroy(GameEnums.eCharacterCustomizationSelfDestructionCondition destructionCondition)
    {
        if (m_SelfDestructionConditions.Contains(destructionCondition))
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// A shape outside these four cases gets no visual change, but colliders are still updated.
    /// </summary>
    protected void ApplyCurrentShape(CharacterComponent characterComponent = null)
    {
        switch (m_CurrentShape)
        {
            case GameEnums.eVisualComponentShape.ON_CHARACTER:
                SetToOnCharacterShape(characterComponent);
                break;
            case GameEnums.eVisualComponentShape.FOLDED:
                SetToFoldShape();
                break;
            case GameEnums.eVisualComponentShape.HOOKED:
                SetToHookedShape();
                break;
            case GameEnums.eVisualComponentShape.DRAGGED:
                SetToDraggedShape();
                break;
        }
        OnShapeChanged();
    }

    protected void SetToOnCharacterShape(CharacterComponent characterComponent)
    {
        // A character-aware visual component picks the visual for the given character; any other
        // component is simply switched to its generic ON_CHARACTER visual.
        if (this.ShapedVisualBehaviourComponent is CharacterShapeVisualBehaviourComponent)
        {
            (this.ShapedVisualBehaviourComponent as CharacterShapeVisualBehaviourComponent).SetOnCharacterVisualForCharacter(characterComponent);
        }
        else
        {
            this.ShapedVisualBehaviourComponent.SetVisualShape(GameEnums.eVisualComponentShape.ON_CHARACTER, true, true);
        }
    }

    protected void SetToFoldShape()
    {
        this.ShapedVisualBehaviourComponent.SetVisualShape(GameEnums.eVisualComponentShape.FOLDED, true, true);
    }

    protected void SetToHookedShape()
    {
        this.ShapedVisualBehaviourComponent.SetVisualShape(GameEnums.eVisualComponentShape.HOOKED, true, true);
    }

    protected void SetToDraggedShape()
    {
        this.ShapedVisualBehaviourComponent.SetVisualShape(GameEnums.eVisualComponentShape.DRAGGED, true, true);
    }

    protected void OnShapeChanged()
    {
        UpdateColliders();
    }

    /// <summary>
    /// When worn, the item is interactable only if it may be dragged off, and its colliders are
    /// left unchanged. Every other listed shape turns the colliders on.
    /// </summary>
    protected virtual void UpdateColliders()
    {
        switch (m_CurrentShape)
        {
            case GameEnums.eVisualComponentShape.ON_CHARACTER:
                m_InteractiveObject.IsInteractable = IsDraggableOffCharacter();
                break;

            case GameEnums.eVisualComponentShape.FOLDED:
                m_InteractiveObject.SetCollidersEnabled(true);
                break;
            case GameEnums.eVisualComponentShape.HOOKED:
                m_InteractiveObject.SetCollidersEnabled(true);
                break;
            case GameEnums.eVisualComponentShape.DRAGGED:
                m_InteractiveObject.SetCollidersEnabled(true);
                break;
        }
    }

    /// <summary>
    /// The bones are restored before destruction starts, so the renderers no longer point at the
    /// character's skeleton.
    /// </summary>
    protected void SelfDestroy()
    {
        RemoveFromCharacter();
        m_InteractiveObject.StartDestruction(false);
    }

    #region DragSurface

    /// <summary>
    /// Each entry is tied to one attribute. When the receiving character has that attribute, a
    /// visual transform is moved under an anchor and a mesh may be swapped.
    /// </summary>
    [System.Serializable]
    protected struct CustomizationTransformAnchorData
    {
        [SerializeField]
        private int m_Priority;

        [SerializeField]
        private MeshFilter m_MeshFilter;
        [SerializeField]
        private Mesh m_Mesh;

        [SerializeField]
        private Transform m_VisualTransform;

        [SerializeField]
        private GameEnums.eAttributes m_Attribute;
        [SerializeField]
        private Transform m_Anchor;

        public int Priority => m_Priority;

        /// <summary>
        /// Returns true after reparenting m_VisualTransform to m_Anchor and resetting its local
        /// values. The mesh is swapped only when both the filter and the mesh are assigned. Returns
        /// false, with no change, when the attribute is absent.
        /// </summary>
        public bool TryApplyData(InteractiveObject receivingCharacterObject)
        {
            if (InteractiveObjectHelper.HasAttribute(receivingCharacterObject, m_Attribute))
            {
                m_VisualTransform.parent = m_Anchor;
                m_VisualTransform.ResetLocalValues();

                if (m_MeshFilter != null && m_Mesh != null)
                {
                    m_MeshFilter.sharedMesh = m_Mesh;
                }

                return true;

            }

            return false;
        }
    }

    #endregion

    /// <summary>
    /// The integer Random.Range excludes its upper bound, so with three names the index is 0, 1 or
    /// 2. Subclasses can override this to choose a different sound.
    /// </summary>
    protected virtual void SetCustomizationSFX()
    {
        m_CurrentSFX = CLOTHES_ON_SFX[UnityEngine.Random.Range(0, CLOTHES_ON_SFX.Count)];
    }

    /// <summary>
    /// Callers check that AudioManager exists before calling, because the play call below uses the
    /// instance without a check.
    /// </summary>
    private void PlayCustomizationSFX()
    {
        // Stops the previous sound first, so sounds do not pile up when the item is put on again.
        if (!AudioManager.IsInstanceNull && m_PreviousSFX != null)
        {
            AudioManager.Instance.Stop3DSFX(m_PreviousSFX, this.gameObject);
            m_PreviousSFX = null;
        }

        SetCustomizationSFX();

        AudioManager.Instance.Play3DSFXUnderTransform(this.gameObject, AudioManager.eSfxType.SFX, this.transform, m_CurrentSFX, AudioService.IN_GAME_3D_SFX_DATA);
        m_PreviousSFX = m_CurrentSFX;
    }
}
