/*
 * Spawns three containers chosen from a set of prefabs, one at each of three anchors. Each time a
 * repeating timer fires, the containers slide one anchor forward and the last one wraps back to
 * the first anchor. A dictionary maps each anchor to the container assigned to it. TimerDone
 * starts the move tweens, then ReOrderDictionary shifts the mapping to match where the containers
 * end up. Initialize must run before the timer can fire.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class VirtualMirrorClothingScrollerComponent : BaseInteractiveComponent
{
    /// <summary>
    /// Keyed by anchor Transform; after each ReOrderDictionary call, the value for anchor i is the
    /// container sitting at or moving to that anchor.
    /// </summary>
    protected Dictionary<Transform,GameObject> m_AnchorContainerDictionnary = new Dictionary<Transform, GameObject>();
    protected const int CONTAINERS_COUNT = 3;

    protected const float TIMER_DELAY = 5;
    protected const float SCROLL_SPEED = 1;

    [SerializeField] protected List<Transform> m_Anchors;
    [SerializeField] protected Transform m_ContainersParent;
    [SerializeField] protected List<GameObject> m_PossibleChoices;

    protected ShuffleIntBag m_ShuffleIntBag;
    protected Sequence m_ScrollSequence;
    protected Timer m_ScrollTimer = new Timer(TIMER_DELAY);

    protected override void Update()
    {
        base.Update();
        m_ScrollTimer.Update();
    }

    /// <summary>
    /// TimerDone is unsubscribed before the timer reference is dropped, so the handler is not left
    /// attached to it.
    /// </summary>
    protected override void OnDestroy()
    {
        base.OnDestroy();
        
        m_Anchors.Clear();
        m_Anchors = null;

        m_AnchorContainerDictionnary.Clear();
        m_AnchorContainerDictionnary = null;
        
        KillTweens();

        m_ScrollTimer.m_OnDone -= TimerDone;
        m_ScrollTimer = null;
    }
    
    public override void Initialize(InteractiveObject interactiveObject)
    {
        base.Initialize(interactiveObject);

        m_ShuffleIntBag = new ShuffleIntBag();
        List<int> bags = new List<int>(CONTAINERS_COUNT);

        // With fewer than three choices the method returns before it subscribes to and starts the
        // timer, so the containers never scroll.
        if(m_PossibleChoices.Count < CONTAINERS_COUNT)
        {
            Debudge.LogError($"Possible choices count lower than required amount ({CONTAINERS_COUNT})");
            return;
        }
        
        for (int i = 0; i < m_PossibleChoices.Count; i++)
        {
            m_ShuffleIntBag.Add(i);    
        }
        
        // Each of the three draws places its chosen prefab at anchor i, so m_Anchors needs at
        // least three entries; a drawn index whose prefab is null leaves that anchor without a
        // dictionary key.
        for (int i = 0; i < CONTAINERS_COUNT; i++)
        {
            int nextInt = m_ShuffleIntBag.Next();
            if (m_PossibleChoices.Count>nextInt && m_PossibleChoices[nextInt] != null)
            {
                bags.Add(nextInt);
                GameObject gObj = Object.Instantiate(m_PossibleChoices[nextInt], m_ContainersParent);
                gObj.transform.position = m_Anchors[i].position;
                m_AnchorContainerDictionnary.Add(m_Anchors[i],gObj);
            }
        }
        
        m_ScrollTimer.IsHandlingPauseManager = true;
        m_ScrollTimer.m_OnDone += TimerDone;
        
        m_ScrollTimer.Start();
    }

    /// <summary>
    /// Every tween is inserted at time 0, so they all run in parallel over one second. Example with
    /// anchors A0, A1, A2 holding X, Y, Z: X moves to A1, Y moves to A2, Z jumps straight to A0,
    /// and after the reorder A0 maps to Z, A1 to X and A2 to Y.
    /// </summary>
    protected void TimerDone()
    {
        KillTweens();
        m_ScrollSequence = DOTween.Sequence();
        // Re-shows the container now mapped to anchor 0, which an earlier DisableLast may have
        // hidden when it reached the last anchor.
        m_AnchorContainerDictionnary[m_Anchors[0]].SetActive(true);
        for (int i = 0; i < m_Anchors.Count-1; i++)
        {
            m_ScrollSequence.Insert(0,m_AnchorContainerDictionnary[m_Anchors[i]].transform.DOMove(m_Anchors[i + 1].position, 1));
        }
        m_ScrollSequence.OnComplete(DisableLast);
        // Index 2 is the last anchor only when there are exactly three anchors. This container is
        // not tweened; it is placed at anchor 0 at once, before the dictionary is shifted.
        m_AnchorContainerDictionnary[m_Anchors[2]].transform.position = m_Anchors[0].position;
        // Re-Order Dictionary:
        ReOrderDictionary();
        m_ScrollTimer.Restart();
    }

    protected void DisableLast()
    {
        // Runs on sequence completion, after ReOrderDictionary, so it hides the container that has
        // just slid onto the last anchor (Y in the TimerDone example).
        m_AnchorContainerDictionnary[m_Anchors[2]].SetActive(false);
    }

    protected void ReOrderDictionary()
    {
        // The value at index 2 is saved first because the loop overwrites it on its first step;
        // each anchor then takes its predecessor's container, and anchor 0 takes the saved one.
        GameObject lastGameObject = m_AnchorContainerDictionnary[m_Anchors[2]];
        for (int i = m_Anchors.Count - 1; i > 0; i--)
        {
            m_AnchorContainerDictionnary[m_Anchors[i]] = m_AnchorContainerDictionnary[m_Anchors[i-1]];
        }
        m_AnchorContainerDictionnary[m_Anchors[0]] = lastGameObject;
    }

    protected void KillTweens()
    {
        if (m_ScrollSequence != null)
        {
            // Kill(false) stops the sequence without jumping to its end, so OnComplete and
            // DisableLast do not run; nulling the field makes later calls do nothing.
            m_ScrollSequence.Kill(false);
            m_ScrollSequence = null;
        }
    }
}
