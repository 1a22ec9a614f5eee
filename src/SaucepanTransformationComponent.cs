/*
 * Turns a scalable liquid container into a saucepan that queues cooked results. Each successful
 * transformation instantiates the result prefab, parks it inactive under a queue anchor, destroys
 * the incoming object, refills the liquid and starts a boiling loop. EjectItem later reactivates a
 * queued item, lifts it above the pan and spawns it, and drains the liquid once the queue empties.
 * The queue is saved as prefab paths and rebuilt on Load. A second stackable in the stack counts
 * as a lid, which blocks every action except cooking and is rescaled after stack changes.
 */
using System.Collections;
using System.Collections.Generic;

using DG.Tweening;

using UnityEngine;

public class SaucepanTransformationComponent : ScalableOneLayerLiquidContainerTransformationComponent
{
    /// <summary>
    /// Offset of one unit above the pan's world position, the point ejected items move to.
    /// </summary>
    protected static readonly Vector3 VECTOR_UP_POSITION = new Vector3(0f, 1f, 0f);

    /// <summary>
    /// Hashtable key under which the queue is stored beside the base save data.
    /// </summary>
    protected const string SAVE_QUEUE_KEY = "SAVE_QUEUE_KEY";
    protected const float LID_SCALE_DELAY = 0.25f;
    /// <summary>
    /// Seconds between the start of an eject move and the item's Spawn call.
    /// </summary>
    protected const float FOOD_JUMP_DELAY = 0.25f;

    /// <summary>
    /// Queued results stay inactive under m_QueueAnchor. List order matters, because EjectItem
    /// defaults to index 0 and Save writes entries in this order.
    /// </summary>
    protected List<InteractiveObject> m_QueuedItems = new List<InteractiveObject>();
    protected StackableComponent m_StackableComponent;
    protected System.Action m_StackChanged;
    protected System.Action m_OnAddedToQueue;

    [SerializeField]
    protected Transform m_QueueAnchor;

    [SerializeField]
    protected ParticleSystem m_SplashParticles;

    [SerializeField]
    protected Transform m_LidWiggleAnchor;

    public List<InteractiveObject> QueuedItems { get { return m_QueuedItems; } }
    protected override float DownY { get { return -0.436f; } }

    public override bool IsEmpty
    {
        get
        {
            // Queued items make the pan count as non-empty even when the base container is empty.
            if (m_QueuedItems.Count > 0)
            {
                return false;
            }

            return base.IsEmpty;
        }
    }

    public bool HasLid
    {
        get
        {
            // More than one entry in the stack list is read as a lid being present; SetLidSize
            // treats entry 1 as that lid.
            if (m_StackableComponent != null && m_StackableComponent.GetAllChildrenStackable(true).Count > 1)
            {
                return true;
            }

            return false;
        }
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        if (m_StackableComponent != null)
        {
            m_StackableComponent.m_OnStackablesChanged -= StackChanged;
        }

        m_OnAddedToQueue = null;
        m_StackChanged = null;
        m_StackableComponent = null;

        // Queued items are marked unsavable by the room and live under this pan's queue anchor, so
        // each one still alive is destroyed here along with the pan.
        for (int i = 0; i < m_QueuedItems.Count; i++)
        {
            if (m_QueuedItems[i] != null)
            {
                m_QueuedItems[i].StartDestruction(false);
            }
        }

        m_QueuedItems.Clear();

        // The boiling loop is keyed to this game object, so it is stopped explicitly when the pan
        // goes away.
        if (!AudioManager.IsInstanceNull &&
            AudioManager.Instance.IsLooping3DSFXPlaying("SaucePanBoilingSFX", gameObject))
        {
            AudioManager.Instance.StopLooping3DSFX("SaucePanBoilingSFX", gameObject);
        }
    }

    public override void Initialize(InteractiveObject interactiveObject)
    {
        base.Initialize(interactiveObject);

        m_StackableComponent = m_InteractiveObject.GetInteractiveComponent<StackableComponent>();

        if (m_StackableComponent != null)
        {
            m_StackableComponent.m_OnStackablesChanged += StackChanged;
        }
    }

    public override Hashtable Save()
    {
        Hashtable content = base.Save();
        // Keys are written as "0" to "n-1" with prefab paths as values; Load rebuilds the queue by
        // reading exactly those keys.
        Hashtable queueHashTable = new Hashtable();

        for (int i = 0; i < m_QueuedItems.Count; i++)
        {
            if (m_QueuedItems[i] != null)
            {
                // Null entries are left out, and the written keys stay consecutive.
                queueHashTable.Add(queueHashTable.Count.ToString(), m_QueuedItems[i].PrefabPath);
            }
        }

        content.Add(SAVE_QUEUE_KEY, queueHashTable);

        return content;
    }

    public override void Load(Hashtable content)
    {
        base.Load(content);

        if (content.ContainsKey(SAVE_QUEUE_KEY))
        {
            Hashtable queueHashTable = content[SAVE_QUEUE_KEY] as Hashtable;

            // Reads keys "0" to Count-1, which matches the consecutive keys Save writes.
            for (int i = 0; i < queueHashTable.Values.Count; i++)
            {
                InteractiveObject interactiveObject = GameObject.Instantiate(Resources.Load<InteractiveObject>(queueHashTable[i.ToString()].ToString()));

                interactiveObject.Initialize();
                // Rebuilt items are put into the same state ProcessTransformation leaves them in:
                // parented at the anchor, unsavable by the room and inactive.
                interactiveObject.SetParent(m_QueueAnchor, false, false, false);
                interactiveObject.transform.localPosition = Vector3.zero;
                interactiveObject.IsSavableByRoom = false;

                m_QueuedItems.Add(interactiveObject);

                interactiveObject.gameObject.SetActive(false);
            }

            // A restored non-empty queue shows the top visual and marks the pan as starting full.
            if (m_QueuedItems.Count > 0)
            {
                m_TopVisual.SetActive(true);
                m_StartsFull = true;
            }
        }
    }

    public override void Reset()
    {
        base.Reset();
        // Also stops any animation this pan is listening to.
        StopAllTacs();
    }

    /// <summary>
    /// Null actions are ignored, here and in the other add and remove methods.
    /// </summary>
    public void AddOnAddedToQueueAction(System.Action action)
    {
        if (action != null)
        {
            m_OnAddedToQueue += action;
        }
    }

    public void RemoveOnAddedToQueueAction(System.Action action)
    {
        if (action != null)
        {
            m_OnAddedToQueue -= action;
        }
    }

    public void AddOnStackChangedAction(System.Action action)
    {
        if (action != null)
        {
            m_StackChanged += action;
        }
    }

    public void RemoveOnStackChangedAction(System.Action action)
    {
        if (action != null)
        {
            m_StackChanged -= action;
        }
    }

    public override bool IsTransformationPossible(TransformationComponent otherTransformationComponent, GameEnums.eActionType actionType, bool isReflectedCheck = false)
    {
        // The base check runs first, so the lid rule can only narrow what the base allows.
        if (!base.IsTransformationPossible(otherTransformationComponent, actionType, isReflectedCheck))
        {
            return false;
        }

        if (actionType != GameEnums.eActionType.COOKING)
        {
            //With a lid on, only the cooking transformation is allowed.
            if (HasLid)
            {
                return false;
            }
        }

        return true;
    }

    public override void ProcessTransformation(TransformationComponent otherTransformationComponent, GameEnums.eActionType actionType, Transform outputAnchor)
    {
        // A drop that arrives before the hint is done, with a hint delay set, is deferred: its
        // arguments are cached in the base fields and the method returns with no other effect.
        if (actionType == GameEnums.eActionType.DROPPED_ON &&
            m_HintDone == false &&
            m_HintDelayTime > 0)
        {
            m_CachedOtherTransformationComponent = otherTransformationComponent;
            m_CachedActionType = actionType;
            m_CachedOutputAnchor = outputAnchor;

            return;
        }

        BaseTransformationAnimationComponent otherAnimationComponent = otherTransformationComponent.TriggerTransformationAnimation(this, actionType, outputAnchor);

        LiquidContainerTransformationComponent liquidContainerTransformationComponent = otherTransformationComponent as LiquidContainerTransformationComponent;

        // When the incoming object holds liquid, the pan takes that liquid's last colour and the
        // source's content is consumed.
        if (liquidContainerTransformationComponent != null)
        {
            Fill(liquidContainerTransformationComponent.GetLastLiquidContentColor(), false);
            liquidContainerTransformationComponent.Consume();
        }

        TransformationData data = otherTransformationComponent.GetTransformationData(this, actionType);

        InteractiveObject interactiveObject = null;

        // A result is queued only when the other side's data names a prefab. Otherwise nothing is
        // queued, but the boil sound still starts below.
        if (data != null && !string.IsNullOrEmpty(data.PrefabToInstantiateOnInteractionSuccess))
        {
            interactiveObject = InstantiateResultObject(data.PrefabToInstantiateOnInteractionSuccess, outputAnchor);

            interactiveObject.SetParent(m_QueueAnchor, false, false, false);
            interactiveObject.transform.localPosition = Vector3.zero;
            interactiveObject.IsSavableByRoom = false;
        }

        if (interactiveObject != null)
        {
            if (actionType == GameEnums.eActionType.DROPPED_ON)
            {
                // For a drop, objects stacked on the incoming object are unstacked before that
                // object is destroyed below.
                UnstackChildrenObject(otherTransformationComponent);
            }

            m_QueuedItems.Add(interactiveObject);

            interactiveObject.gameObject.SetActive(false);
            otherTransformationComponent.InteractiveObject.DidPlayerInitiateDestruction = true;
            otherTransformationComponent.InteractiveObject.StartDestruction(false);

            // With a result queued, the pan is refilled with m_StartColor, which replaces any
            // poured colour applied above.
            Fill(m_StartColor, false);

            m_SplashParticles.Play(true);

            if (m_OnAddedToQueue != null)
            {
                m_OnAddedToQueue();
            }
        }

        // The loop starts only if it is not already playing for this object, so repeated
        // transformations share one loop.
        if (!AudioManager.IsInstanceNull &&
            !AudioManager.Instance.IsLooping3DSFXPlaying("SaucePanBoilingSFX", gameObject))
        {
            AudioManager.Instance.Play3DLoopingSFXUnderTransform(gameObject,
                                                                 AudioManager.eSfxType.SFX,
                                                                 transform,
                                                                 "BDH_FI_RiceBoil_START",
                                                                 "BDH_FI_RiceBoil_LOOP",
                                                                 "BDH_FI_RiceBoil_END",
                                                                 "SaucePanBoilingSFX",
                                                                 AudioService.IN_GAME_3D_SFX_DATA);
        }
    }

    public void EjectItem(int queueIndex = 0)
    {
        // An index past the end is logged and ignored.
        if (queueIndex >= m_QueuedItems.Count)
        {
            Debudge.LogError("SaucepanTransformationComponent: Tried to eject an item from a index higher than list count");

            return;
        }

        InteractiveObject itemToEject = m_QueuedItems[queueIndex];

        itemToEject.gameObject.SetActive(true);
        itemToEject.IsSavableByRoom = true;

        // Example: a pan at (2, 0, 5) sends the item to (2, 1, 5) over 0.25 s. Spawn runs after
        // FOOD_JUMP_DELAY, also 0.25 s, so it fires as the move ends.
        Vector3 topPos = transform.position + VECTOR_UP_POSITION;

        itemToEject.MoveTo(topPos, 0.25f);

        // The delegate keeps its own reference to the item, so Spawn still reaches it after
        // RemoveAt below drops it from the queue.
        DelayCall.BySeconds(FOOD_JUMP_DELAY, delegate
        {
            itemToEject.Spawn();
        });

        m_QueuedItems.RemoveAt(queueIndex);

        // Taking out the last item drains all the liquid.
        if (m_QueuedItems.Count == 0)
        {
            ConsumeAll();
        }

        if (!AudioManager.IsInstanceNull &&
            AudioManager.Instance.IsLooping3DSFXPlaying("SaucePanBoilingSFX", gameObject))
        {
            // The boiling loop is replaced by a one-shot pour-out sound.
            AudioManager.Instance.StopLooping3DSFX("SaucePanBoilingSFX", gameObject);
            AudioManager.Instance.Play3DSFXUnderTransform(gameObject,
                                                          AudioManager.eSfxType.SFX,
                                                          transform,
                                                          "BDH_FI_RiceOut",
                                                          AudioService.IN_GAME_3D_SFX_DATA);
        }
    }

    public override void OnDragBegin()
    {
        base.OnDragBegin();

        // Picking up the pan stops the animations it listens to and silences the boiling loop.
        StopAllTacs();

        if (!AudioManager.IsInstanceNull &&
            AudioManager.Instance.IsLooping3DSFXPlaying("SaucePanBoilingSFX", gameObject))
        {
            AudioManager.Instance.StopLooping3DSFX("SaucePanBoilingSFX", gameObject);
        }
    }

    protected void SetLidSize()
    {
        if (m_StackableComponent != null)
        {
            List<StackableComponent> stackableComponents = m_StackableComponent.GetAllChildrenStackable(true);

            if (stackableComponents.Count > 1)
            {
                // The lid is captured now, and after 1 s it is scaled back to unit size over 0.25
                // s.
                StackableComponent lid = stackableComponents[1];

                DelayCall.BySeconds(1f, delegate
                {
                    SetLidScale(lid);
                });
            }
        }
    }

    protected void SetLidScale(StackableComponent lid)
    {
        if (lid != null && lid.InteractiveObject != null)
        {
            lid.InteractiveObject.SetLocalScale(Vector3.one, 0.25f, false);
        }
    }

    protected void StackChanged()
    {
        // Listeners are notified before the lid is rescaled.
        if (m_StackChanged != null)
        {
            m_StackChanged();
        }

        SetLidSize();
    }

    protected void StopAllTacs()
    {
        for (int i = 0; i < m_TransformationDatas.Count; i++)
        {
            BaseTransformationAnimationComponent otherAnimationComponent = m_TransformationDatas[i].TransformationAnimationComponent;

            if (otherAnimationComponent != null)
            {
                // The completion handler is detached first, so any completion the stopped
                // animation might raise no longer reaches this pan.
                otherAnimationComponent.m_OnPlayComplete -= CompleteProcessTransformation;
                otherAnimationComponent.Stop();
            }

        }
    }

    protected override string GetFallbackSFX()
    {
        // Null means this pan has no fallback sound.
        return null;
    }

    protected override void OnFillingAnimationComplete()
    {
        // Only clears the fill flags; the base handler is not called.
        m_IsFilling = false;

        m_IsAddingTopLayer = false;
    }
}
