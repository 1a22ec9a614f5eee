/*
 * Lets a piece of furniture dragged from the tray replace furniture that is already placed. During
 * the drag, each acceptable piece in view gets an outline and a raised render queue. Arrows point
 * to acceptable pieces off to the left or right when none are in view. Dragging over a piece
 * previews the swap: the target's renderers are hidden, the dragged piece is shown in its place,
 * and any character is moved across; RevertFurniturePreview undoes this. Dropping reparents the
 * dragged piece, restores its layer and colliders, moves the character and the objects resting on
 * the old piece, notifies listeners and destroys the old piece.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class FurnitureComponent : BaseInteractiveComponent
{
    /// <summary>
    /// Shader property read from each renderer's shared material in Initialize.
    /// </summary>
    private const string SHADER_COLOR_VALUE_NAME = "_TintColor";
    private const float LERP_DURATION = 0.5f;

    /// <summary>
    /// For transparent assets, please put them in both m_Renderers and m_TransparentRenderers
    /// </summary>
    [SerializeField, Header("Furniture Component - Components")] protected Vector3 m_OnDragScale = Vector3.one;
    [SerializeField, Header("Furniture Component - Properties")] protected float m_CustomHighlightThicknessRatio = 1.0f;
    /// <summary>
    /// Only used to choose the transparent default render queue for renderers that also appear in
    /// m_Renderers. A renderer listed here alone gets no highlight data.
    /// </summary>
    [Tooltip("IMPORTANT, m_Renderers SHOULD CONTAIN m_TransparentRenderers")][SerializeField] protected List<Renderer> m_TransparentRenderers = new List<Renderer>();
    [SerializeField] protected List<Renderer> m_Renderers;
    [SerializeField] protected List<RendererPaintablePair> m_RendererPaintablePairs;
    [SerializeField] protected bool m_DraggableFromTray = true;

    /// <summary>
    /// Taken in Initialize. It is restored after a drag and also applied to a dragged piece
    /// previewed over this one.
    /// </summary>
    protected Vector3 m_DefaultScale;

    private bool m_IsPreviewing;
    private Sequence m_ColorSequence;
    //This needs to be here for character furniture
    private InteractiveObjectHolderComponent m_InteractiveObjectHolderComponent;
    private ThemedItemLoader m_ThemedItemLoader;

    private List<Color> m_ValidPlacementColors = new List<Color>();
    /// <summary>
    /// Pieces whose highlight this drag has started. UpdateColorLerp uses the list to stop pieces
    /// that leave the view and to avoid restarting ones that are already lit.
    /// </summary>
    private List<InteractiveObject> m_CurrentlyColorLerpingInteractiveObjects = new List<InteractiveObject>();
    /// <summary>
    /// Scratch list reused on each UpdateColorLerp call.
    /// </summary>
    private List<InteractiveObject> m_RemovedInteractiveObjects = new List<InteractiveObject>();
    //this list will be the combination of the Interactive object and the interactive objects held within this
    private List<InteractiveObject> m_AssociatedInteractiveObjects = new List<InteractiveObject>();
    /// <summary>
    /// One entry per renderer that has a MeshFilter. The highlight service builds outlines from
    /// these.
    /// </summary>
    private List<MeshFilter> m_MeshFilters = new List<MeshFilter>();
    private List<MeshHighlightData> m_MeshHighlightDatas = new List<MeshHighlightData>();
    private List<InteractiveObjectHighlight> m_ObjectHighlights = new List<InteractiveObjectHighlight>();

    #region Properties
    public bool IsPreviewing
    {
        get { return m_IsPreviewing; }
        set { m_IsPreviewing = value; }
    }

    public ThemedItemLoader ThemedItemLoader
    {
        get { return m_ThemedItemLoader; }
        set { m_ThemedItemLoader = value; }
    }

    public bool DraggableFromTray { get { return m_DraggableFromTray; } }
    #endregion

    protected override void OnDestroy()
    {
        base.OnDestroy();

        KillColorTweenSequence();

        m_ValidPlacementColors.Clear();
        m_ValidPlacementColors = null;
        m_CurrentlyColorLerpingInteractiveObjects.Clear();
        m_CurrentlyColorLerpingInteractiveObjects = null;
        m_AssociatedInteractiveObjects.Clear();
        m_AssociatedInteractiveObjects = null;
        m_RemovedInteractiveObjects.Clear();
        m_RemovedInteractiveObjects = null;

        // Highlights go back to the pool service while it exists; otherwise their objects are
        // destroyed directly. The loops run backwards because they remove items as they go.
        if (m_ObjectHighlights != null)
        {
            if (!GameServices.IsInstanceNull)
            {
                for (int i = m_ObjectHighlights.Count - 1; i >= 0; i--)
                {
                    InteractiveObjectHighlight objectHighlight = m_ObjectHighlights[i];
                    if (objectHighlight != null)
                    {
                        m_ObjectHighlights.Remove(objectHighlight);
                        GameServices.Instance.HighlightProviderService.Return(objectHighlight);
                    }
                }
            }
            else
            {
                for (int i = m_ObjectHighlights.Count - 1; i >= 0; i--)
                {
                    InteractiveObjectHighlight objectHighlight = m_ObjectHighlights[i];
                    if (objectHighlight != null)
                    {
                        m_ObjectHighlights.Remove(objectHighlight);
                        Destroy(objectHighlight.gameObject);
                    }
                }
            }

            m_ObjectHighlights.Clear();
            m_ObjectHighlights = null;
        }

        // Destroys the per-renderer material copies made by MeshHighlightData.
        for (int i = 0; i < m_MeshHighlightDatas.Count; i++)
        {
            if (m_MeshHighlightDatas[i] != null)
            {
                m_MeshHighlightDatas[i].CleanUp();
            }
        }
        m_MeshHighlightDatas.Clear();
        m_MeshHighlightDatas = null;
    }

    public override void Initialize(InteractiveObject interactiveObject)
    {
        base.Initialize(interactiveObject);
        m_DefaultScale = interactiveObject.transform.localScale;
        m_InteractiveObjectHolderComponent = InteractiveObject.GetInteractiveComponent<InteractiveObjectHolderComponent>();

        m_AssociatedInteractiveObjects.Clear();
        // The piece itself always comes first, followed by anything its holder carries.
        m_AssociatedInteractiveObjects.Add(m_InteractiveObject);
        if (m_InteractiveObjectHolderComponent != null)
        {
            m_AssociatedInteractiveObjects.AddRange(m_InteractiveObjectHolderComponent.InteractiveObjectsHeld);
        }

        m_ValidPlacementColors.Clear();
        for (int i = 0; i < m_Renderers.Count; i++)
        {
            if (m_Renderers[i] != null)
            {
                m_ValidPlacementColors.Add(m_Renderers[i].sharedMaterial.GetColor(SHADER_COLOR_VALUE_NAME));
            }
        }

        // A piece fresh from the tray goes on the highlight layer with its holder colliders off.
        // OnDroppedOn puts the layer back to the object's own layer and turns the colliders on
        // again.
        if (InteractiveObject.IsJustDraggedOutOfTray)
        {
            for (int i = 0; i < m_Renderers.Count; i++)
            {
                if (m_Renderers[i] != null)
                {
                    m_Renderers[i].gameObject.layer = GameConstants.LayerInfo.Layers.HIGHLIGHT_LAYER;
                }
            }

            if (m_InteractiveObjectHolderComponent != null)
            {
                m_InteractiveObjectHolderComponent.SetCollidersEnabled(false);
            }
        }

        for (int i = 0; i < m_Renderers.Count; i++)
        {
            if (m_Renderers[i] != null)
            {
                MeshFilter meshFilter = m_Renderers[i].GetComponent<MeshFilter>();
                if (meshFilter != null)
                {
                    m_MeshFilters.Add(meshFilter);
                    MeshHighlightData meshHighlightData;
                    // This Contains check is why the tooltip asks for transparent renderers to be
                    // in both lists. The queue chosen here is the one RevertToOriginalRenderQueue
                    // later restores.
                    if (m_TransparentRenderers.Contains(m_Renderers[i]))
                    {
                        meshHighlightData = new MeshHighlightData(m_Renderers[i], meshFilter, GameConstants.RENDER_QUEUES.TRANPARENT_QUEUE_DEFAULT);
                    }
                    else
                    {
                        meshHighlightData = new MeshHighlightData(m_Renderers[i], meshFilter, GameConstants.RENDER_QUEUES.DEFAULT);
                    }
                    if (meshHighlightData != null)
                    {
                        m_MeshHighlightDatas.Add(meshHighlightData);
                    }
                }
            }
        }
    }

    public override bool IsInteractiveObjectAcceptable(InteractiveObject interactiveObject, bool ignoreReceivingItemStatus = false)
    {
        // Rejects any object whose formatted name matches this one's. As a result the dragged
        // piece never highlights itself, since its name always matches its own.
        return !(BDHSaveManagerHelper.FormatObjectName(InteractiveObject.CachedName).Equals(BDHSaveManagerHelper.FormatObjectName(interactiveObject.CachedName)))
                && base.IsInteractiveObjectAcceptable(interactiveObject, ignoreReceivingItemStatus);
    }

    public override void OnDragBegin()
    {
        base.OnDragBegin();
        SetValidFurnitureHighlight(true);
    }

    /// <summary>
    /// Runs on each move without calling the base method. It reapplies the drag scale, then
    /// refreshes the highlights and the hint arrows.
    /// </summary>
    public override void OnDragMoved()
    {
        InteractiveObject.transform.localScale = m_OnDragScale;
        UpdateColorLerp();
        UpdateFurnitureHintArrows();
    }

    public override void OnDragEnd()
    {
        base.OnDragEnd();

        InteractiveObject.transform.localScale = m_DefaultScale;
        // Stops the highlights on every acceptable piece in view, not only those tracked during
        // the drag.
        SetValidFurnitureHighlight(false);
        GameServices.Instance.UIService.HintManager.ClearHints();
    }

    /// <summary>
    /// Called on the placed piece with the dragged tray piece. DROPPED_ON commits the swap,
    /// DRAG_OVER previews it, and any other action type returns false.
    /// </summary>
    public bool ProcessFurnitureInteraction(FurnitureComponent furnitureComponentFromTray, GameEnums.eActionType actionType)
    {
        switch (actionType)
        {
            case GameEnums.eActionType.DROPPED_ON:
                {
                    return OnDroppedOn(furnitureComponentFromTray);
                }
            case GameEnums.eActionType.DRAG_OVER:
                {
                    return OnDragOver(furnitureComponentFromTray);
                }
        }
        return false;
    }

    public void OnInvalidPosition()
    {
        //Implement to provide more invalid state feedback
    }

    public void OnValidPosition()
    {
        //Implement to provide more valid state feedback
    }

    /// <summary>
    /// Undoes OnDragOver: shows this piece again, puts the dragged piece back on the highlight
    /// layer and moves the character back here.
    /// </summary>
    public void RevertFurniturePreview(FurnitureComponent furnitureComponentFromTray)
    {
        furnitureComponentFromTray.IsPreviewing = false;
        for (int i = 0; i < m_Renderers.Count; i++)
        {
            if (m_Renderers[i] != null)
            {
                m_Renderers[i].gameObject.SetActive(true);
            }
        }

        for (int i = 0; i < furnitureComponentFromTray.m_Renderers.Count; i++)
        {
            if (furnitureComponentFromTray.m_Renderers[i] != null)
            {
                furnitureComponentFromTray.m_Renderers[i].gameObject.layer = GameConstants.LayerInfo.Layers.HIGHLIGHT_LAYER;
            }
        }

        SwapCharacter(furnitureComponentFromTray, this);
    }

    public void StartColorLerp()
    {
        // Returns the current highlights first, so calling this twice does not hold two sets.
        for (int i = m_ObjectHighlights.Count - 1; i >= 0; i--)
        {
            InteractiveObjectHighlight objectHighlight = m_ObjectHighlights[i];
            m_ObjectHighlights.Remove(objectHighlight);
            GameServices.Instance.HighlightProviderService.Return(objectHighlight);
        }
        m_ObjectHighlights.Clear();
        // The service builds one highlight per mesh filter, and the returned list replaces the
        // field.
        m_ObjectHighlights = GameServices.Instance.HighlightProviderService.GetHighlightWithMeshFilters(m_MeshFilters);

        if (m_ObjectHighlights != null)
        {
            for (int i = 0; i < m_ObjectHighlights.Count; i++)
            {
                m_ObjectHighlights[i].Show(InteractiveObjectHighlight.eHighlightType.FURNITURE,
                    m_CustomHighlightThicknessRatio, GameConstants.RENDER_QUEUES.FURNITURE_HIGHLIGHT,
                    GameConstants.LayerInfo.Layers.DEFAULT_LAYER);
            }
        }

        for (int i = 0; i < m_MeshHighlightDatas.Count; i++)
        {
            // If something assigned a different shared material to the renderer, a fresh copy is
            // made from it before the queue is changed.
            m_MeshHighlightDatas[i].VerifyCreatedMaterialIntegrity();
            m_MeshHighlightDatas[i].SetMaterialRenderQueue(GameConstants.RENDER_QUEUES.FURNITURE_RENDERER_DURING_HIGHLIGHT);
        }
    }

    public void StopColorLerp()
    {
        // Returns the highlights and restores each copy's original queue, reversing
        // StartColorLerp.
        KillColorTweenSequence();
        OnValidPosition();
        for (int i = m_ObjectHighlights.Count - 1; i >= 0; i--)
        {
            InteractiveObjectHighlight objectHighlight = m_ObjectHighlights[i];
            m_ObjectHighlights.Remove(objectHighlight);
            GameServices.Instance.HighlightProviderService.Return(objectHighlight);
        }
        m_ObjectHighlights.Clear();

        for (int i = 0; i < m_MeshHighlightDatas.Count; i++)
        {
            m_MeshHighlightDatas[i].VerifyCreatedMaterialIntegrity();
            m_MeshHighlightDatas[i].RevertToOriginalRenderQueue();
        }
    }

    #region Drag Behaviour
    protected bool OnDragOver(FurnitureComponent furnitureComponentFromTray)
    {
        // Moves the dragged piece under this piece's parent. It then gets this piece's default
        // scale rather than the drag scale, so it previews at the target's size.
        MoveFurniture(furnitureComponentFromTray, this);
        furnitureComponentFromTray.InteractiveObject.transform.localScale = m_DefaultScale;

        furnitureComponentFromTray.IsPreviewing = true;
        for (int i = 0; i < m_Renderers.Count; i++)
        {
            if (m_Renderers[i] != null)
            {
                m_Renderers[i].gameObject.SetActive(false);
            }
        }

        for (int i = 0; i < furnitureComponentFromTray.m_Renderers.Count; i++)
        {
            if (furnitureComponentFromTray.m_Renderers[i] != null)
            {
                // Moves the dragged renderers off the highlight layer so they draw like the piece
                // they replace.
                furnitureComponentFromTray.m_Renderers[i].gameObject.layer = LayerMask.NameToLayer("Default");
            }
        }

        SwapCharacter(this, furnitureComponentFromTray);
        return true;
    }

    protected bool OnDroppedOn(FurnitureComponent furnitureComponentFromTray)
    {
        furnitureComponentFromTray.IsPreviewing = false;
        // Once dropped, the new piece can no longer be dragged.
        furnitureComponentFromTray.InteractiveObject.IsDraggable = false;
        MoveFurniture(furnitureComponentFromTray, this);

        if (m_ThemedItemLoader != null)
            m_ThemedItemLoader.SwapLoadedItem(furnitureComponentFromTray.InteractiveObject.SaveLoadHandler, furnitureComponentFromTray);

        for (int i = 0; i < furnitureComponentFromTray.m_Renderers.Count; i++)
        {
            if (furnitureComponentFromTray.m_Renderers[i] != null)
            {
                // Takes on the layer of the piece it replaces.
                furnitureComponentFromTray.m_Renderers[i].gameObject.layer = gameObject.layer;
            }
        }

        if (furnitureComponentFromTray.m_InteractiveObjectHolderComponent != null)
        {
            // Turns back on the colliders that Initialize disabled for a piece fresh from the
            // tray.
            furnitureComponentFromTray.m_InteractiveObjectHolderComponent.SetCollidersEnabled(true);
        }

        SwapCharacter(this, furnitureComponentFromTray);
        // Runs before StartDestruction so that objects resting on the old piece are released and
        // re-registered while it still exists.
        SwapDraggableObjects();

        m_ComponentNotifier.Notify(
            new KeyValuePair<string, object>("FurnitureSwapOldComponent", InteractiveObject),
            new KeyValuePair<string, object>("FurnitureSwapNewComponent", furnitureComponentFromTray.InteractiveObject));

        // The old piece destroys itself after listeners have received both objects.
        InteractiveObject.StartDestruction();
        return true;
    }

    private void SwapCharacter(FurnitureComponent fromFurniture, FurnitureComponent toFurniture)
    {
        List<CharacterAnimationAnchorComponent> oldCharacterAnimationAnchors = fromFurniture.InteractiveObject.GetInteractiveComponents<CharacterAnimationAnchorComponent>();
        List<CharacterAnimationAnchorComponent> newCharacterAnimationAnchors = toFurniture.InteractiveObject.GetInteractiveComponents<CharacterAnimationAnchorComponent>();
        bool characterPlaced = false;
        // Moves only the first character found, to the target's first anchor. For example, with
        // two occupied old anchors, only the first one's character is offered. If the target has
        // no anchors, nothing moves.
        for (int i = 0; i < oldCharacterAnimationAnchors.Count; i++)
        {
            if (!characterPlaced && oldCharacterAnimationAnchors[i].Character != null && newCharacterAnimationAnchors.Count > 0)
            {
                characterPlaced = newCharacterAnimationAnchors[0].ProcessInteraction(oldCharacterAnimationAnchors[i].Character, GameEnums.eActionType.DROPPED_ON);
            }
        }
    }

    private void SwapDraggableObjects()
    {
        List<InteractiveObject> gettingReleasedObjects = InteractiveObjectHelper.GetAllObjectsOnStacksAndSurfaces(m_AssociatedInteractiveObjects);
        //release all the picked up objects and register them back to the spawed object to ensure placement regions are up to date
        for (int i = 0; i < gettingReleasedObjects.Count; i++)
        {
            // Release data carries only the object; every other field is default, false or null.
            InteractionData releaseData = new InteractionData(gettingReleasedObjects[i], default(TouchEvent), GameEnums.eTouchState.NONE, false, false, default(Vector3), false, default(RaycastHit), false, null, false);
            GameServices.Instance.InteractionManagerService.ReleaseObject(releaseData);
            GameServices.Instance.InteractionManagerService.RegisterToSpawnedObjectBuffer(gettingReleasedObjects[i]);
        }
    }
    #endregion

    #region Color Lerp
    private void UpdateColorLerp()
    {
        // Called on every drag move to keep highlights in step with what the camera sees.
        List<InteractiveObject> interactiveObjectsInCameraFrustrum = GameServices.Instance.InteractiveObjectManagerService.GetInteractiveObjectsInCameraFrustrum();
        m_RemovedInteractiveObjects.Clear();

        //Stop objects not touching the camera anymore from color lerping
        foreach (var currentlyTouchingObject in m_CurrentlyColorLerpingInteractiveObjects)
        {
            if (!interactiveObjectsInCameraFrustrum.Contains(currentlyTouchingObject))
            {
                currentlyTouchingObject.GetInteractiveComponent<FurnitureComponent>().StopColorLerp();
                m_RemovedInteractiveObjects.Add(currentlyTouchingObject);
            }
        }

        // Drops the pieces that were just stopped. The next line skips pieces already lit, so each
        // piece starts at most once per entry into view.
        m_CurrentlyColorLerpingInteractiveObjects.RemoveAll((InteractiveObject i) => { return m_RemovedInteractiveObjects.Contains(i); });
        interactiveObjectsInCameraFrustrum.RemoveAll((InteractiveObject i) => { return m_CurrentlyColorLerpingInteractiveObjects.Contains(i); });

        //Assign the color lerping to the object's renderers
        foreach (var visibleInteractiveObject in interactiveObjectsInCameraFrustrum)
        {
            FurnitureComponent furnitureComponent = visibleInteractiveObject.GetInteractiveComponent<FurnitureComponent>();
            if (furnitureComponent != null && IsInteractiveObjectAcceptable(furnitureComponent.InteractiveObject, false))
            {
                visibleInteractiveObject.GetInteractiveComponent<FurnitureComponent>().StartColorLerp();
                m_CurrentlyColorLerpingInteractiveObjects.Add(visibleInteractiveObject);
            }
        }
    }

    private void UpdateFurnitureHintArrows()
    {
        // Arrows only appear when no acceptable piece is highlighted in view; otherwise all hints
        // are cleared.
        if (m_CurrentlyColorLerpingInteractiveObjects.Count == 0)
        {
            List<InteractiveObject> allInteractiveObjectOnFloor = GameServices.Instance.InteractiveObjectManagerService.GetInteractiveObjectsOnCurrentFloor();
            Vector3 cameraPosition = GameServices.Instance.CameraInteractiveObjectService.Camera.transform.position;
            // Left means an active, acceptable furniture piece on this floor whose x is below the
            // camera's x. For example, with the camera at x = 5, a piece at x = 2 shows the left
            // arrow.
            if (allInteractiveObjectOnFloor.Exists(i => i.GetInteractiveComponent<FurnitureComponent>() != null && IsInteractiveObjectAcceptable(i) && i.transform.position.x < cameraPosition.x && i.gameObject.activeInHierarchy))
            {
                GameServices.Instance.UIService.HintManager.ShowLeftFurnitureArrowHint();
            }
            else
            {
                GameServices.Instance.UIService.HintManager.HideLeftFurnitureArrowHint();
            }

            if (allInteractiveObjectOnFloor.Exists(i => i.GetInteractiveComponent<FurnitureComponent>() != null && IsInteractiveObjectAcceptable(i) && i.transform.position.x > cameraPosition.x && i.gameObject.activeInHierarchy))
            {
                GameServices.Instance.UIService.HintManager.ShowRightFurnitureArrowHint();
            }
            else
            {
                GameServices.Instance.UIService.HintManager.HideRightFurnitureArrowHint();
            }
        }
        else
        {
            GameServices.Instance.UIService.HintManager.ClearHints();
        }
    }

    //Perform a color lerp on every furniture component on screen
    private void SetValidFurnitureHighlight(bool enabled)
    {
        // Tracking restarts on each call. Disabling leaves the list empty and stops every
        // acceptable piece in view.
        m_CurrentlyColorLerpingInteractiveObjects.Clear();
        List<InteractiveObject> interactiveObjectsInCameraFrustrum = GameServices.Instance.InteractiveObjectManagerService.GetInteractiveObjectsInCameraFrustrum();
        // The dragged piece itself is left out.
        interactiveObjectsInCameraFrustrum.Remove(InteractiveObject);
        for (int i = 0; i < interactiveObjectsInCameraFrustrum.Count; i++)
        {
            FurnitureComponent furnitureComponent = interactiveObjectsInCameraFrustrum[i].GetInteractiveComponent<FurnitureComponent>();
            if (furnitureComponent != null)
            {
                if (IsInteractiveObjectAcceptable(furnitureComponent.InteractiveObject, false))
                {
                    if (enabled)
                    {
                        m_CurrentlyColorLerpingInteractiveObjects.Add(interactiveObjectsInCameraFrustrum[i]);
                        furnitureComponent.StartColorLerp();
                    }
                    else
                    {
                        furnitureComponent.StopColorLerp();
                    }
                }
            }
        }
    }
    #endregion

    private void MoveFurniture(FurnitureComponent furnitureToMove, FurnitureComponent destinationFurniture)
    {
        furnitureToMove.InteractiveObject.SetParent(destinationFurniture.InteractiveObject.transform.parent, true, true);
    }

    private void KillColorTweenSequence()
    {
        if (m_ColorSequence != null)
        {
            // Kill(false) stops the DOTween sequence without jumping it to its end state.
            m_ColorSequence.Kill(false);
            m_ColorSequence = null;
        }
    }

    /// <summary>
    /// Linear search of the serialized pairs; returns null when no pair holds this renderer.
    /// </summary>
    private PaintableComponent GetPaintableFromRenderer(Renderer renderer)
    {
        foreach (var pair in m_RendererPaintablePairs)
        {
            if (pair.m_Renderer == renderer)
            {
                return pair.m_PaintableComponent;
            }
        }

        return null;
    }

    [Serializable]
    protected class RendererPaintablePair
    {
        public Renderer m_Renderer;
        public PaintableComponent m_PaintableComponent;
    }

    //After many attempts of trying to make a GameConstants.RenderQueueInfo.Queues.HIGHLIGHT_RENDER_QUEUE higher or lower than this in the shader, 
    //this is the only way that works. Please don't judge
    [Serializable]
    protected class MeshHighlightData
    {
        private Renderer m_Renderer;
        private Material m_CreatedMaterial;
        /// <summary>
        /// Queue restored by RevertToOriginalRenderQueue, as chosen in Initialize.
        /// </summary>
        private int m_OriginalRenderQueue;

        public MeshHighlightData(Renderer renderer, MeshFilter meshFilter, int originalRenderQueue)
        {
            m_Renderer = renderer;
            m_OriginalRenderQueue = originalRenderQueue;
            CloneMaterial();
        }

        public void CleanUp()
        {
            m_Renderer = null;
            DisposeCreatedMaterial();
        }

        public void VerifyCreatedMaterialIntegrity()
        {
            // The renderer no longer shows the copy, so the old copy is destroyed and a new one is
            // cloned from the current material.
            if (m_Renderer.sharedMaterial != m_CreatedMaterial)
            {
                DisposeCreatedMaterial();
                CloneMaterial();
            }
        }

        public void RevertToOriginalRenderQueue()
        {
            SetMaterialRenderQueue(m_OriginalRenderQueue);
        }

        public void SetMaterialRenderQueue(int newRenderQueue)
        {
            m_CreatedMaterial.renderQueue = newRenderQueue;
        }

        private void CloneMaterial()
        {
            m_CreatedMaterial = new Material(m_Renderer.sharedMaterial);
            // The copy becomes the shared material, so later queue changes act only on this
            // renderer.
            m_Renderer.sharedMaterial = m_CreatedMaterial;
        }

        private void DisposeCreatedMaterial()
        {
            if (m_CreatedMaterial != null)
            {
                Destroy(m_CreatedMaterial);
            }
        }
    }
}
