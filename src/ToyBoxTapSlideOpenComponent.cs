/*
 * Makes the slide-open box bounce the items resting on its surface when it opens. An animated open
 * blocks taps and waits m_DelayToMoveUp on a timer. It then slides open and schedules JumpItems at
 * m_DelayToJump on the slide's sequence. A snapped open slides and schedules at once. Each item
 * gets its own DOTween sequence, and dragging an item kills only that item's sequence. A second
 * timer re-enables taps once the motion is over.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections.Generic;

public class ToyBoxTapSlideOpenComponent : TapSlideOpenComponent {
	#region Protected Properties/Const Variables
    protected const float JUMP_DURATION = 0.3f;
    protected const float JUMP_MIN = 1f;
    protected const float JUMP_MAX = 2f;
    protected const float SQUISH_MIN = 0.8f;
    protected const float SQUISH_MAX = 1.2f;
    protected const float FULL_SEQUENCE_DURATION = 1.5f;

    [SerializeField] protected SurfaceComponent m_Surface;
    [SerializeField] protected float m_DelayToMoveUp;
    [SerializeField] protected float m_DelayToJump;
    protected Timer m_MoveBeginTimer = new Timer(0f, false);
    /// <summary>
    /// Its StartTime is set before each start: 1.5 s for an open with items, and 0.75 s for an
    /// empty open or any animated close.
    /// </summary>
    protected Timer m_TouchBlockTimer = new Timer(FULL_SEQUENCE_DURATION, false);

    /// <summary>
    /// The list and the dictionary hold the same items. The list gives the order of iteration and
    /// the dictionary gives each item's sequence.
    /// </summary>
    protected List<InteractiveObject> m_ToAnimateKeys = new List<InteractiveObject>();
    protected Dictionary<InteractiveObject, Sequence> m_InteractiveObjectToSequenceDictionary = new Dictionary<InteractiveObject, Sequence>();
    #endregion

    protected override void OnDestroy() {
        base.OnDestroy();

        KillTweens();

        m_InteractiveObjectToSequenceDictionary.Clear();
        m_InteractiveObjectToSequenceDictionary = null;
        m_ToAnimateKeys.Clear();
        m_ToAnimateKeys = null;
        m_MoveBeginTimer.Stop();
        m_MoveBeginTimer.m_OnDone -= SlideOpen;
        m_MoveBeginTimer = null;
        m_TouchBlockTimer.Stop();
        m_TouchBlockTimer.m_OnDone -= EnableTaps;
        m_TouchBlockTimer = null;
    }

    protected override void Update() {
        base.Update();

        m_MoveBeginTimer.Update();
        m_TouchBlockTimer.Update();
    }

    public override void Initialize(InteractiveObject interactiveObject) {
        base.Initialize(interactiveObject);

        m_MoveBeginTimer.IsHandlingPauseManager = true;
        m_MoveBeginTimer.m_OnDone += SlideOpen;
        m_MoveBeginTimer.StartTime = m_DelayToMoveUp;

        m_TouchBlockTimer.IsHandlingPauseManager = true;
        m_TouchBlockTimer.m_OnDone += EnableTaps;
    }

    protected void JumpItems() {
        List<InteractiveObject> items = m_Surface.AttachedObjects;
        KillTweens();
        // KillTweens has just emptied both collections, which Dictionary.Add needs, since adding
        // an object already present throws.
        for(int i=0; i<items.Count; i++) {
           AddToSequenceDictionary(items[i]);
        }
        
        for(int i=0; i<m_ToAnimateKeys.Count; i++) {
            Transform t = m_ToAnimateKeys[i].transform;
            Vector3 originalScale = t.localScale;

            // Squash widens x and z by 1.2 and flattens y to 0.8, and stretch does the reverse.
            // Both use the scale read here.
            Vector3 verticalSquishWidth = new Vector3(originalScale.x * SQUISH_MAX, originalScale.y * SQUISH_MIN, originalScale.z * SQUISH_MAX);
            Vector3 verticalSquishHeight = new Vector3(originalScale.x * SQUISH_MIN, originalScale.y * SQUISH_MAX, originalScale.z * SQUISH_MIN);
            
            // With JUMP_DURATION at 0.3, the item rises to a random local Y of 1-2 from 0 to 0.15
            // s and falls to 0 from 0.3 to 0.6 s. It squashes at 0.6, stretches at 0.75 and is
            // restored at 0.9. A second hop to 0.5-1 starts at 0.825 and comes down at 0.975, then
            // squash 1.125, stretch 1.35, restore 1.5, ending near 1.65 s. Items land at local Y
            // 0, not at their starting height.
            m_InteractiveObjectToSequenceDictionary[m_ToAnimateKeys[i]]
                .Insert(0, t.DOLocalMoveY(UnityEngine.Random.Range(JUMP_MIN, JUMP_MAX), 0.15f).SetEase(Ease.OutQuad))
                .Insert(JUMP_DURATION, t.DOLocalMoveY(0, JUMP_DURATION).SetEase(Ease.InQuad))
                .Insert(JUMP_DURATION * 2, t.DOScale(verticalSquishWidth, 0.15f))
                .Insert(JUMP_DURATION * 2.5f, t.DOScale(verticalSquishHeight, 0.15f))
                .Insert(JUMP_DURATION * 3, t.DOScale(originalScale, 0.15f))
                .Insert(JUMP_DURATION * 2.75f, t.DOLocalMoveY(UnityEngine.Random.Range(JUMP_MIN, JUMP_MAX) / 2f , 0.15f).SetEase(Ease.OutQuad))
                .Insert(JUMP_DURATION * 3.25f, t.DOLocalMoveY(0, 0.15f).SetEase(Ease.InQuad))
                .Insert(JUMP_DURATION * 3.75f, t.DOScale(verticalSquishWidth, 0.15f))
                .Insert(JUMP_DURATION * 4.5f, t.DOScale(verticalSquishHeight, 0.15f))
                .Insert(JUMP_DURATION * 5, t.DOScale(originalScale, 0.15f));
            m_InteractiveObjectToSequenceDictionary[m_ToAnimateKeys[i]].Play();
        }
    }

    protected override void Open(bool snap) {
        if (snap) {
            base.Open(snap);
            // A snapped open still plays the jump, inserted into m_AnimationSequence after
            // base.Open.
            m_AnimationSequence.InsertCallback(m_DelayToJump, JumpItems);  
        }
        else {
            float blockTouchDuration = FULL_SEQUENCE_DURATION;
            // An empty box halves the block, so 1.5 s becomes 0.75 s.
            if (m_Surface.AttachedObjects.Count == 0) {
                blockTouchDuration /= 2;
            }
            m_TouchBlockTimer.StartTime = blockTouchDuration;
            // Taps are blocked from now on, while the slide itself waits for m_MoveBeginTimer.
            m_InteractiveObject.IsInteractable = false;
            m_TouchBlockTimer.Start();
            m_MoveBeginTimer.Start();
        }
    }

    protected override void Close(bool snap) {
        base.Close(snap);
        
        // Snapped closes leave interaction as it is.
        if (!snap) {
            m_InteractiveObject.IsInteractable = false;
            m_TouchBlockTimer.StartTime = FULL_SEQUENCE_DURATION / 2f;
            m_TouchBlockTimer.Start();
        }
    }

    protected void SlideOpen() {
        // Calls the base open directly, since this class's Open(false) would only restart the
        // timers.
        base.Open(false);
        m_AnimationSequence.InsertCallback(m_DelayToJump, JumpItems); 
        m_MoveBeginTimer.Reset();
    }

    protected void EnableTaps() {
        m_InteractiveObject.IsInteractable = true;
    }

    protected void KillTweens() {
        for(int i=0; i<m_ToAnimateKeys.Count; i++) {
            // The null check skips sequences that have already been cleared, and both collections
            // are emptied afterwards.
            if(m_InteractiveObjectToSequenceDictionary[m_ToAnimateKeys[i]] != null) {
                m_InteractiveObjectToSequenceDictionary[m_ToAnimateKeys[i]].Kill();
                m_InteractiveObjectToSequenceDictionary[m_ToAnimateKeys[i]] = null;
            }
        }
        
        m_InteractiveObjectToSequenceDictionary.Clear();
        m_ToAnimateKeys.Clear();
    }

    protected void AddToSequenceDictionary(InteractiveObject obj) {
        m_ToAnimateKeys.Add(obj);
        m_InteractiveObjectToSequenceDictionary.Add(obj, DOTween.Sequence());
        // This hook unregisters itself the first time the item is dragged.
        obj.AddOnObjectDragBeginAction(KillInteractiveObjectTween);
    }

    protected void KillInteractiveObjectTween(InteractiveObject obj) {
        // Dragging an item that has no sequence here only unregisters the hook.
        if(m_InteractiveObjectToSequenceDictionary.ContainsKey(obj)) {
            if(m_InteractiveObjectToSequenceDictionary != null) {
                m_InteractiveObjectToSequenceDictionary[obj].Kill();                
                m_InteractiveObjectToSequenceDictionary[obj] = null;
            }
            m_InteractiveObjectToSequenceDictionary.Remove(obj);
            m_ToAnimateKeys.Remove(obj);
        }
        obj.RemoveOnObjectDragBeginAction(KillInteractiveObjectTween);
    }
}
