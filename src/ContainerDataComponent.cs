using System.Collections;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// A wrapped container that remembers one item's prefab path and formatted name, and on tap
/// bounces, hides itself and spawns that item in its place.
/// </summary>
public class ContainerDataComponent : BaseInteractiveComponent
{
    // Local Constants.
    public const string SAVE_PREFAB_FORMATED_NAME_KEY = "PrefabFormattedName";
    private const string SAVE_PREFAB_PATH_KEY = "PrefabPath";
    private const float MOVING_UP_DURATION = 0.5f;
    private const float MOVING_DOWN_DURATION = 0.25f;
    private const float MOVING_POSITION_UP = 1.5f;
    private const float SCALING_DURATION = 0.25f;
    private const float SCALING_X_UP = 0.75f;
    private const float SCALING_X_DOWN = 1.25f;
    private const float SCALING_Y_DOWN = 0.75f;
    private const float SCALING_X_ORIGINAL = 1f;
    private const float SCALING_Y_ORIGINAL = 1f;

    // Public Members.
    public static bool SHOULD_RETURN_LIMITED_OBJECT_ITEM = false;

    // Protected Members.
    protected BaseTapComponent m_TapComponent;
    /// <summary>
    /// Reused by Save and cleared on each call, so the returned table is only valid until the next
    /// Save; CleanUp sets it to null.
    /// </summary>
    protected Hashtable m_SaveHashTable = new Hashtable();

    // Private Members.
    private string m_ContainedItemPrefabPath;
    private string m_ContainedItemPrefabFormattedName;
    private Sequence m_AnimationSequence;
    private StackableComponent m_StackableComponent;

    /// <summary>
    /// Executed on object destroyed.
    /// </summary>
    protected override void OnDestroy()
    {
        // Call Base.
        base.OnDestroy();

        // Cleanup
        CleanUp();
    }

    /// <summary>
    /// Executed every frame.
    /// </summary>
    protected override void Update()
    {
        base.Update();
    }

    /// <summary>
    /// Triggered when component is Saved.
    /// </summary>
    /// <returns>Returns a Hashtable containing with the Save data.</returns>
    public override Hashtable Save()
    {
        // Clear Save Hash table.
        m_SaveHashTable.Clear();

        // Add Contained item Formatted Name to Hash Table.
        m_SaveHashTable.Add(SAVE_PREFAB_FORMATED_NAME_KEY, m_ContainedItemPrefabFormattedName);

        // Add Contained item path.
        m_SaveHashTable.Add(SAVE_PREFAB_PATH_KEY, m_ContainedItemPrefabPath);

        return m_SaveHashTable;
    }

    /// <summary>
    /// Triggered when component is Loaded.
    /// </summary>
    /// <param name="content"></param>
    public override void Load(Hashtable content)
    {
        // Call Base.
        base.Load(content);

        // Assign contained item prefab path.
        if (content.ContainsKey(SAVE_PREFAB_PATH_KEY))
        {
            // The "as string" cast turns a value of any other type into null rather than throwing.
            m_ContainedItemPrefabPath = content[SAVE_PREFAB_PATH_KEY] as string;
        }

        // Assign contained item Formatted Name.
        if (content.ContainsKey(SAVE_PREFAB_FORMATED_NAME_KEY))
        {
            m_ContainedItemPrefabFormattedName = content[SAVE_PREFAB_FORMATED_NAME_KEY] as string;
        }
    }

    /// <summary>
    /// Initializes the Component with the given data.
    /// </summary>
    /// <param name="interactiveObject">Interactive Object.</param>
    public override void Initialize(InteractiveObject interactiveObject)
    {
        // Call Base
        base.Initialize(interactiveObject);
        m_StackableComponent = m_InteractiveObject.GetInteractiveComponent<StackableComponent>();

        // Add a tap callback to open the Container
        m_TapComponent = m_InteractiveObject.GetInteractiveComponent<BaseTapComponent>();
        if (m_TapComponent != null)
        {
            m_TapComponent.m_OnTapped += PlayContainerOpeningAnimation;
        }
    }

    /// <summary>
    /// Triggers destruction of the interactive object to which the interactive component is attached.
    /// This accounts for the ownership removal and reclaiming of the fixture for furniture.
    /// </summary>
    public override void StartPreDestruction(bool detachGameplayDependencies = false)
    {
        base.StartPreDestruction(detachGameplayDependencies);
        // The contained numbered item is handed back to the winnable object service only when this
        // static flag is set; otherwise it is lost with the container.
        if (SHOULD_RETURN_LIMITED_OBJECT_ITEM)
            ReturnContainedLimitedWinnableObject();
        CleanUp();
    }

    /// <summary>
    /// Gets the component data
    /// </summary>
    /// <param name="interactiveObject">Interactive Object.</param>
    public void GetSaveDataFromObject(InteractiveObject interactiveObject)
    {
        // Called when an item is packed; overwrites whatever was stored before, so a container
        // holds exactly one item.
        m_ContainedItemPrefabPath = interactiveObject.PrefabPath;
        m_ContainedItemPrefabFormattedName = interactiveObject.CachedFormattedName;
    }

    /// <summary>
    /// Returns the formatted Name of the object inside, if its a numbered object
    /// </summary>
    protected virtual void ReturnContainedLimitedWinnableObject()
    {
        if (!ApplicationServices.IsInstanceNull && ApplicationServices.Instance.WinnableObjectManagerService != null)
        {
            // Both the name and the path must be present; after a return they are cleared so a
            // second call does nothing.
            if (!string.IsNullOrEmpty(m_ContainedItemPrefabFormattedName) && !string.IsNullOrEmpty(m_ContainedItemPrefabPath))
            {
                if (ApplicationServices.Instance.WinnableObjectManagerService.IsObjectNumberedWinnableObject(m_ContainedItemPrefabFormattedName))
                {
                    ApplicationServices.Instance.WinnableObjectManagerService.OnNumberedWinnableObjectDestruction(m_ContainedItemPrefabFormattedName, true, false);
                    m_ContainedItemPrefabFormattedName = string.Empty;
                    m_ContainedItemPrefabPath = string.Empty;
                }
            }
        }
    }

    /// <summary>
    /// Starts the container animation sequence.
    /// </summary>
    private void PlayContainerOpeningAnimation()
    {
        // Opening is refused while the container is held in a hand or still has items stacked on
        // it; the tap handler stays subscribed so a later tap can retry.
        if (!IsContainerOpenable())
        {
            return;
        }

        // Disable interactions
        if (m_TapComponent != null)
        {
            // Unsubscribing here makes the opening run at most once per container, even if taps
            // arrive while the sequence plays.
            m_TapComponent.m_OnTapped -= PlayContainerOpeningAnimation;
        }

        if (m_StackableComponent != null)
        {
            // Stops new items from stacking onto the container during the animation, since
            // anything stacked would be left behind when it is destroyed.
            m_StackableComponent.IsReceivingItems = false;
        }

        m_InteractiveObject.IsInteractable = false;

        // Anim Params
        Vector3 originalPosition = m_InteractiveObject.transform.position;
        // The bounce peaks 1.5 units above the start and lands back on the saved original
        // position, so the container ends where it began.
        Vector3 upPosition = new Vector3(originalPosition.x, originalPosition.y + MOVING_POSITION_UP, originalPosition.z);

        // Any earlier sequence is destroyed before a new one is built, so two tweens never drive
        // the same transform.
        m_AnimationSequence.Destroy();
        m_AnimationSequence = DOTween.Sequence();

        // Start sequence
        m_AnimationSequence.
            // Upwards Movement
            Append(
                m_InteractiveObject.transform.DOMove(upPosition, MOVING_UP_DURATION).
                SetEase(Ease.OutQuad)
            ).
            // Horizontal Scaling Down.
            Join(
                m_InteractiveObject.transform.DOScaleX(SCALING_X_UP, SCALING_DURATION).
                SetEase(Ease.InQuad)
            ).
            // Downwards Movement.
            Append(
                m_InteractiveObject.transform.DOMove(originalPosition, MOVING_DOWN_DURATION).
                SetEase(Ease.InQuad)
            ).
            // Horizontal Scaling Up.
            Join(
                m_InteractiveObject.transform.DOScaleX(SCALING_X_DOWN, MOVING_DOWN_DURATION).
                SetEase(Ease.OutQuad)
            ).
            // Vertical Scale Down.
            Join(
                m_InteractiveObject.transform.DOScaleY(SCALING_Y_DOWN, MOVING_DOWN_DURATION).
                SetEase(Ease.OutQuad)
            ).
            // Scale X back after animation.
            Append(
                m_InteractiveObject.transform.DOScaleX(SCALING_X_ORIGINAL, SCALING_DURATION)
            ).
            // Scale Y back after animation.
            Join(
                m_InteractiveObject.transform.DOScaleY(SCALING_Y_ORIGINAL, SCALING_DURATION)
            ).
            // Spawn the contained object after the animation.
            OnComplete(SpawnContainedObject);

        // Play Audio
        AudioManager.Instance.TryPlay3DSFXUnderTransform(gameObject, AudioManager.eSfxType.SFX, gameObject.transform, "BDH_Xmas_GiftUnWrap", null);
    }

    /// <summary>
    /// Spawns the contained object.
    /// </summary>
    private void SpawnContainedObject()
    {
        // The item is spawned before the container starts destruction, so it is positioned and
        // parented from the container's transform while that still exists.
        InstantiateObject(m_ContainedItemPrefabPath);

        // Hide visuals.
        VisualBehaviourComponent visualBehaviourComponent = m_InteractiveObject.GetInteractiveComponent<VisualBehaviourComponent>();
        if (visualBehaviourComponent != null)
        {
            visualBehaviourComponent.HideAllVisuals();
        }

        // Finish destruction of the Present Object.
        m_InteractiveObject.StartDestruction(false);
    }

    /// <summary>
    /// Instantiates a prefab in the same position as the interactive object calling it.
    /// </summary>
    /// <param name="prefabPath">Path to the prefab.</param>
    protected void InstantiateObject(string prefabPath)
    {
        // A null path spawns nothing; an empty path is not filtered out here.
        if (prefabPath != null)
        {
            // Load the prefab.
            InteractiveObject loadedPrefab = Resources.Load<InteractiveObject>(prefabPath);
            if (loadedPrefab != null)
            {
                // Instantiate the object.
                InteractiveObject instantiatedInteractiveObject = Instantiate(loadedPrefab);
                if (instantiatedInteractiveObject != null)
                {
                    // Set the spawned item initial position.
                    instantiatedInteractiveObject.transform.position = InteractiveObject.transform.position;
                    // Parent is assigned after position, so the world position set above is kept
                    // through the reparent.
                    instantiatedInteractiveObject.transform.parent = InteractiveObject.transform.parent;
                    instantiatedInteractiveObject.transform.eulerAngles = InteractiveObject.transform.eulerAngles;

                    // Initialize the Object.
                    instantiatedInteractiveObject.Initialize();

                    // Attempt to place the object.
                    TransformationHelper.TryToPlaceCreatedObject(m_InteractiveObject, instantiatedInteractiveObject, null);

                    // Play VFX.
                    PlayTransformationVFX(instantiatedInteractiveObject);
                }
            }
        }
    }

    /// <summary>
    /// Plays a transformation vfx.
    /// </summary>
    /// <param name="outputAnchor"></param>
    protected void PlayGenericTransformationEffect(Vector3 outputAnchor)
    {
        // Assumes the VFX service returns a particle system; there is no null check before use.
        ParticleSystem vfxParticleSystem = GameServices.Instance.GameVFXService.GetVFX("GenericTransformation", false);
        vfxParticleSystem.transform.position = outputAnchor;
        vfxParticleSystem.Play();
    }

    /// <summary>
    /// Handles playing the transformation VFX.
    /// </summary>
    /// <param name="item">Spawned item.</param>
    private void PlayTransformationVFX(InteractiveObject item)
    {
        if (item != null)
        {
            VisualBehaviourComponent visualBehaviourComponent = item.GetInteractiveComponent<VisualBehaviourComponent>();   
            if (visualBehaviourComponent != null)
            {
                // Moves the effect up by half the item's bounds height, e.g. a 2-unit-tall item
                // gets its effect 1 unit above its pivot.
                Vector3 centerYOffset = new Vector3(0f, visualBehaviourComponent.InitialBoundsData.GetBounds(true, false, false).size.y / 2, 0f);
                PlayGenericTransformationEffect(item.transform.position + centerYOffset);
            }
        }
    }

    /// <summary>
    /// Shared by OnDestroy and StartPreDestruction, so every step here must be safe to run twice.
    /// </summary>
    private void CleanUp()
    {
        m_AnimationSequence.Destroy();

        if (m_SaveHashTable != null)
        {
            m_SaveHashTable.Clear();
            m_SaveHashTable = null;
        }

        if (m_TapComponent != null)
        {
            m_TapComponent.m_OnTapped -= PlayContainerOpeningAnimation;
        }
    }

    private bool IsContainerOpenable()
    {
        InHandSpecificationsComponent handsManager = m_InteractiveObject.GetInteractiveComponent<InHandSpecificationsComponent>();
        if (handsManager != null && handsManager.CurrentCharacterHandsManager != null)
        {
            return false;
        }

        if (m_StackableComponent != null && m_StackableComponent.ChildStackableComponents.Count > 0)
        {
            return false;
        }

        return true;
    }
}
