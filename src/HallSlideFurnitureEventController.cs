/*
 * Runs a hall furniture piece that switches between a staircase and a slide that ends in a
 * ballpit. It counts characters and loose objects as stair anchors, stair surfaces, floor surfaces
 * and the ballpit report arrivals and departures. It opens and closes those targets
 * (IsReceivingItems, and exclusions on the floor surfaces) to hold a cap of three characters and
 * seven objects. A tap on a finished slide animation opens a closed slide. On an open slide it
 * wobbles the stairs while the ballpit still holds anything, and otherwise closes the slide. Only
 * the on/off state is saved, and m_HasLoadedData keeps Initialize from resetting a state that Load
 * has already restored.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using static GameEnums;

public class HallSlideFurnitureEventController : BaseFurnitureEventController
{
    /// <summary>
    /// Stairs of one side, ordered so that list positions drive every range check. Loops over both
    /// sides index m_RightStairList with m_LeftStairList.Count, so the right list needs at least as
    /// many entries. Each stair is expected to carry a SurfaceComponent, which several loops use
    /// without a null check; a missing character anchor is tolerated.
    /// </summary>
    [SerializeField] protected List<InteractiveObject> m_LeftStairList;
    [SerializeField] protected List<InteractiveObject> m_RightStairList;
    [SerializeField] protected List<CharacterAnimationAnchorComponent> m_BallpitAnchors;
    /// <summary>
    /// Seated-stair anchors whose activity arrow hint is removed while the slide is open and
    /// recreated when it closes.
    /// </summary>
    [SerializeField] protected List<SitCharacterAnimationAnchorComponent> m_StairsAnchorsToHideArrows;
    /// <summary>
    /// Anchors checked for seated characters: by HideHallSlide to rebuild the character count, and
    /// by TryProcessButtonTap to refuse the button.
    /// </summary>
    [SerializeField] protected List<CharacterAnimationAnchorComponent> m_StairAnchors;
    /// <summary>
    /// Transforms rotated by the wobble tween; consecutive entries swing in opposite directions.
    /// </summary>
    [SerializeField] protected List<Transform> m_StairTransformList;
    [SerializeField] protected SurfaceComponent m_BallpitSurface;
    [SerializeField] protected Animator m_HallSlideAnimator;
    [SerializeField] protected string m_HallSlideDefaultAnimationName;
    [SerializeField] protected string m_HallSlideOnAnimationName;
    /// <summary>
    /// Clip lengths serve only as the normalized start time given to Animator.Play when Load or
    /// InitializeSlideDefaultStatus sets the state directly.
    /// </summary>
    [SerializeField] protected AnimationClip m_ShowSlideAnimationClip;
    [SerializeField] protected AnimationClip m_HideSlideAnimationClip;
    [SerializeField] protected TapOpenActivityButtonComponent m_TapOpenActivityButtonComponent;

    /// <summary>
    /// Cap on characters counted across stair anchors, floor and ballpit together; reaching it
    /// closes every stair anchor and excludes characters from the floor.
    /// </summary>
    public const int MAX_CHARACTERS_IN_SLIDE = 3;
    /// <summary>
    /// Cap on non-character objects counted across stair surfaces and floor; reaching it closes
    /// every stair surface and excludes small items from the floor.
    /// </summary>
    public const int MAX_OBJECTS_IN_SLIDE = 7;
    /// <summary>
    /// The span in stairs between a character and blocked stairs. IsStairInCharacterClippingZone
    /// uses it upward and DisableAnchorsAndSurfaceNearCharacter in both directions. The object
    /// checks use it as the span between an object and an anchor it blocks.
    /// </summary>
    public const int DISABLED_STAIRS_AFTER_CHARACTER_ANCHOR = 3;
    /// <summary>
    /// Downward span of the clipping zone in IsStairInCharacterClippingZone: a character on stair i
    /// blocks stairs i-2 through i+3.
    /// </summary>
    public const int DISABLED_STAIRS_BEFORE_CHARACTER_ANCHOR = 2;
    /// <summary>
    /// Matches the four entries GetCurrentComponentsArray appends after the requested components.
    /// </summary>
    public const int EXTRA_PARAMETERS_COUNT = 4;
    public const string HALL_SLIDE_RECENTLY_ACTIVATED_KEY = "HallSlideRecentlyActivated";
    public const string HALL_SLIDE_IS_ON_KEY = "HallSlideIsOn";
    public const string BALLPIT_ANCHORS_LIST_KEY = "HallSlideBallpitAnchorList";
    public const string BALLPIT_SURFACE_KEY = "HallSlideBallpitSurface";

    /// <summary>
    /// Hashtable key under which Save stores the on/off state and Load reads it back.
    /// </summary>
    public string SLIDE_STATE_SAVE_KEY = "HallSlideStateSaveKey";

    private const float STAIR_WOBBLE_ROTATION = 2.0f;
    private const float STAIR_HALF_WOBBLE_DURATION = 0.08f;
    private const float STAIR_FULL_WOBBLE_DURATION = 0.17f;
    private const float ANIMATION_DURATION = 1.0f;

    /// <summary>
    /// Characters counted toward MAX_CHARACTERS_IN_SLIDE, whether seated on stairs, standing on the
    /// floor or sitting in the ballpit.
    /// </summary>
    private int m_CharactersOnAnchorsCount = 0;
    /// <summary>
    /// Characters already counted in m_CharactersOnAnchorsCount who have yet to reach the ballpit.
    /// Each ballpit arrival consumes one of them instead of being counted a second time.
    /// </summary>
    private int m_CharacterOnAnchorsAtSlideStart = 0;
    /// <summary>
    /// Non-character objects counted toward MAX_OBJECTS_IN_SLIDE. While the slide is open, an
    /// object is counted off when it leaves the ballpit, not when it leaves a stair or the floor.
    /// </summary>
    private int m_ObjectsOnSurfacesCount = 0;
    private bool m_HallSlideIsOn = false;
    /// <summary>
    /// Reported to the interaction through GetCurrentComponentsArray. It is set by ShowHallSlide
    /// and cleared by OnProcessNotificationDone.
    /// </summary>
    private bool m_HallSlideWasRecentlyActivated = false;
    /// <summary>
    /// Set by Load so that Initialize skips the default closed state.
    /// </summary>
    private bool m_HasLoadedData = false;

    /// <summary>
    /// Null until the first wobble; AreStairsWobbling treats null as not wobbling.
    /// </summary>
    private Sequence m_StairWobbleSequence;
    
    /// <summary>
    /// Started by ShowHallSlide and HideHallSlide and ticked in Update; TryProcessButtonTap refuses
    /// the button while it runs.
    /// </summary>
    private Timer m_AnimationTimer = new Timer(ANIMATION_DURATION, false);

    /// <summary>
    /// The timer only advances here, so IsDone depends on this running every frame.
    /// </summary>
    public void Update()
    {
        m_AnimationTimer.Update();
    }

    /// <summary>
    /// Unhooks the ballpit and button callbacks hooked in Initialize. Assigning null to the anchor
    /// and surface delegates drops every subscriber, not only this controller.
    /// </summary>
    protected override void OnDestroy()
    {
        base.OnDestroy();
        
        for(int i = 0; i < m_BallpitAnchors.Count; i++)
        {
            CharacterAnimationAnchorComponent ballpitAnchor = m_BallpitAnchors[i];
            ballpitAnchor.IsReceivingItems = false;
            ballpitAnchor.m_OnCharacterRemoved = null;
            ballpitAnchor.m_OnCharacterAdded = null;
        }

        if(m_BallpitSurface != null)
        {
            m_BallpitSurface.m_OnDetached = null;
            m_BallpitSurface.m_OnAttached = null;
        }

        m_TapOpenActivityButtonComponent.OnButtonTappedValidationRequest -= TryProcessButtonTap;

        m_AnimationTimer.Stop();
    }

    /// <summary>
    /// Hooks ballpit arrivals and departures, the ballpit surface's detach event and the button
    /// validation. Objects reaching the ballpit are already counted from where they were placed, so
    /// only their detach is hooked.
    /// </summary>
    public override void Initialize(SaveLoadHandler handler)
    {
        base.Initialize(handler);

        for(int i = 0; i < m_BallpitAnchors.Count; i++)
        {
            CharacterAnimationAnchorComponent ballpitAnchor = m_BallpitAnchors[i];
            ballpitAnchor.m_OnCharacterRemoved += OnCharacterRemovedFromBallpit;
            ballpitAnchor.m_OnCharacterAdded += OnCharacterAddedToBallpit;
        }

        m_BallpitSurface.m_OnDetached += OnObjectDetachedFromBallpit;

        // If Load ran first it has already set the animator and ballpit anchors; resetting here
        // would overwrite an open slide.
        if(!m_HasLoadedData)
        {
            InitializeSlideDefaultStatus();
        }

        m_TapOpenActivityButtonComponent.OnButtonTappedValidationRequest += TryProcessButtonTap;

        m_AnimationTimer.IsHandlingPauseManager = true;
    }

    /// <summary>
    /// The key must be present: unboxing a missing (null) entry to bool throws.
    /// </summary>
    public override void Load(Hashtable content)
    {
        m_HallSlideIsOn = (bool)content[SLIDE_STATE_SAVE_KEY];

        if(!m_HallSlideIsOn)
        {
            InitializeSlideDefaultStatus();
        }
        else
        {
            // Jumps straight into the open state instead of replaying the opening transition.
            m_HallSlideAnimator.Play(m_HallSlideOnAnimationName, 0, m_ShowSlideAnimationClip.length);
        }

        m_HasLoadedData = true;
    }

    /// <summary>
    /// Only the on/off flag is stored; the counters and the recently-activated flag are not saved.
    /// </summary>
    public override Hashtable Save()
    {
        Hashtable loadTable = new Hashtable();
        loadTable.Add(SLIDE_STATE_SAVE_KEY, m_HallSlideIsOn);
        return loadTable;
    }

    /// <summary>
    /// Runs once all objects exist. A closed slide stops the ballpit surface from taking items, and
    /// an open one removes the stair arrow hints. The button is then set to match the loaded state.
    /// </summary>
    public override void OnAllInteractiveObjectsInitialized()
    {
        base.OnAllInteractiveObjectsInitialized();

        if(!m_HallSlideIsOn)
        {
            m_BallpitSurface.IsReceivingItems = false;
        }
        else
        {
            for(int i = 0; i < m_StairsAnchorsToHideArrows.Count; i++)
            {
                m_StairsAnchorsToHideArrows[i].RemoveActivityArrowHint();
            }
        }

        m_TapOpenActivityButtonComponent.SetOpenState(m_HallSlideIsOn, true);
    }

    /// <summary>
    /// Registers a HallSlidingBEI as this furniture's interaction.
    /// </summary>
    protected override void GenerateBEI()
    {
        base.GenerateBEI();
        BaseEventInteraction baseEventInteraction = new HallSlidingBEI();
        SetupBEI(baseEventInteraction, true, 1, true, true);
    }

    /// <summary>
    /// After the notification is handled the activation is no longer recent, so the next component
    /// array reports false.
    /// </summary>
    protected override void OnProcessNotificationDone()
    {
        base.OnProcessNotificationDone();
        m_HallSlideWasRecentlyActivated = false;
    }

    /// <summary>
    /// Floor surfaces go to the floor handler. Stair surfaces add to the object count, and surfaces
    /// in neither stair list are ignored. At the cap every surface closes; otherwise, with the
    /// slide closed, the stair's anchor and up to three below it close. For example, an object on
    /// stair 5 closes anchors 5, 4, 3 and 2, while one on stair 1 closes only 1 and 0.
    /// </summary>
    protected override void OnObjectAddedToSurface(SurfaceComponent surfaceComponent, InteractiveObject interactiveObject)
    {
        if(InteractiveObjectHelper.IsAttributeContainedInList(surfaceComponent.InteractiveObject.Attributes, GameEnums.eAttributes.FLOOR))
        {
            OnObjectAddedToFloorSurface(surfaceComponent, interactiveObject);
            return;
        }

        List<InteractiveObject> selectedStairList = GetCorrespondingStairList(surfaceComponent.InteractiveObject);
        if(selectedStairList != null)
        {
            m_ObjectsOnSurfacesCount++;

            // The branches exclude each other: the call that reaches the cap closes surfaces but
            // leaves the nearby anchors as they are.
            if(m_ObjectsOnSurfacesCount >= MAX_OBJECTS_IN_SLIDE)
            {
                DisableAllSurfaces();
            }
            else if(!m_HallSlideIsOn)
            {
                int objectStairIndex = selectedStairList.IndexOf(surfaceComponent.InteractiveObject);
                for(int i = objectStairIndex; i >= Mathf.Max(0, objectStairIndex - DISABLED_STAIRS_AFTER_CHARACTER_ANCHOR); i--)
                {
                    DisableCharacterAnchor(selectedStairList[i]);
                }
            }
        }
    }

    /// <summary>
    /// Stair removals are only handled while the slide is closed; while it is open, the object's
    /// count is dropped when it leaves the ballpit.
    /// </summary>
    protected override void OnObjectRemovedFromSurface(SurfaceComponent surfaceComponent, InteractiveObject interactiveObject)
    {
        if(InteractiveObjectHelper.IsAttributeContainedInList(surfaceComponent.InteractiveObject.Attributes, GameEnums.eAttributes.FLOOR))
        {
            // While the slide is open, what leaves the floor slides into the ballpit and is
            // counted off when it leaves the ballpit.
            if(!m_HallSlideIsOn)
            {
                OnObjectRemovedFromFloorSurface(surfaceComponent, interactiveObject);
            }
            return;
        }

        if(!m_HallSlideIsOn)
        {
            // Must run before the decrement because it acts only when the count equals the cap: at
            // 7, removing one reopens the surfaces and then leaves 6.
            TryReenableAllSurfaces();
            m_ObjectsOnSurfacesCount--;

            // Anchors are only retried once this stair is empty. TryEnableCharacterAnchor still
            // rechecks seated characters and objects higher up, so an anchor blocked by another
            // object stays closed.
            if(surfaceComponent.AttachedObjects.Count <= 0)
            {
                List<InteractiveObject> selectedStairList = GetCorrespondingStairList(surfaceComponent.InteractiveObject);
                if(selectedStairList != null)
                {
                    int objectStairIndex = selectedStairList.IndexOf(surfaceComponent.InteractiveObject);
                    for(int i = objectStairIndex; i >= Mathf.Max(0, objectStairIndex - DISABLED_STAIRS_AFTER_CHARACTER_ANCHOR); i--)
                    {
                        TryEnableCharacterAnchor(selectedStairList[i]);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Characters on the floor share the character cap with seated ones; everything else counts
    /// toward the object cap.
    /// </summary>
    protected void OnObjectAddedToFloorSurface(SurfaceComponent surfaceComponent, InteractiveObject interactiveObject)
    {
        CharacterComponent characterComponent = interactiveObject.GetInteractiveComponent<CharacterComponent>();
        if(characterComponent != null)
        {
            m_CharactersOnAnchorsCount++;
            DisableCharacterAnchorsIfMaxCountReached();
        }
        else
        {
            m_ObjectsOnSurfacesCount++;

            if(m_ObjectsOnSurfacesCount >= MAX_OBJECTS_IN_SLIDE)
            {
                DisableAllSurfaces();
            }
        }
    }

    /// <summary>
    /// Each check runs before its decrement because both act only at exactly the cap. A character
    /// leaving retries every stair anchor on both sides, each still subject to the clipping and
    /// object checks.
    /// </summary>
    protected void OnObjectRemovedFromFloorSurface(SurfaceComponent surfaceComponent, InteractiveObject interactiveObject)
    {
        CharacterComponent characterComponent = interactiveObject.GetInteractiveComponent<CharacterComponent>();
        if(characterComponent != null)
        {
            TryEnableFloorSurfacesForCharacters();
            m_CharactersOnAnchorsCount--;

            for(int i = 0; i < m_LeftStairList.Count; i++)
            {
                TryEnableCharacterAnchor(m_LeftStairList[i]);
                TryEnableCharacterAnchor(m_RightStairList[i]);
            }
        }
        else
        {
            TryReenableAllSurfaces();
            m_ObjectsOnSurfacesCount--;
        }
    }

    /// <summary>
    /// With the slide closed, the anchors and surfaces within three stairs either way are blocked.
    /// With the slide open, the character is marked as already counted so that its later ballpit
    /// arrival does not count it again.
    /// </summary>
    protected override void OnCharacterAddedToAnchor(CharacterAnimationAnchorComponent anchorComponent, InteractiveObject interactiveObject)
    {
        m_CharactersOnAnchorsCount++;

        DisableCharacterAnchorsIfMaxCountReached();

        if(!m_HallSlideIsOn)
        {
            DisableAnchorsAndSurfaceNearCharacter(anchorComponent.InteractiveObject);
        }
        else
        {
            m_CharacterOnAnchorsAtSlideStart++;
        }
    }

    /// <summary>
    /// Only handled with the slide closed. With the slide open, the leaving character keeps its
    /// count until it leaves a ballpit anchor. The floor exclusion is lifted before the decrement,
    /// and then every stair on that side is retried.
    /// </summary>
    protected override void OnCharacterRemovedFromAnchor(CharacterAnimationAnchorComponent anchorComponent, InteractiveObject interactiveObject)
    {
        if(!m_HallSlideIsOn)
        {
            TryEnableFloorSurfacesForCharacters();
            m_CharactersOnAnchorsCount--;

            List<InteractiveObject> selectedStairList = GetCorrespondingStairList(anchorComponent.InteractiveObject);
            if(selectedStairList != null)
            {
                for(int i = 0; i < selectedStairList.Count; i++)
                {
                    InteractiveObject stair = selectedStairList[i];
                    TryEnableCharacterAnchor(stair);
                    TryEnableSurface(stair);
                }
            }
        }
    }

    /// <summary>
    /// A normalizedTime of at least 1 means the current state on layer 0 has finished, so taps
    /// during a transition do nothing. With the slide open and no interaction active, anything in
    /// the ballpit makes the stairs wobble instead of closing. Closing is also skipped during a
    /// wobble. Opening does not check for an active interaction.
    /// </summary>
    protected override void OnObjectTapped(BaseTapComponent anchorComponent, InteractiveObject interactiveObject)
    {
        if(m_HallSlideIsOn && !IsAnyBEIActive())
        {
            if(m_HallSlideAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1)
            {
                if((m_BallpitAnchors.Exists((CharacterAnimationAnchorComponent a) => (a.Character != null))) || m_BallpitSurface.AttachedObjects.Count > 0)
                {
                    StartStairWobble();
                }
                else if(!AreStairsWobbling())
                {
                    HideHallSlide();
                }

            }
        }
        else if(!m_HallSlideIsOn)
        {
            if(m_HallSlideAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1)
            {
                ShowHallSlide();
            }
        }
    }

    /// <summary>
    /// Built once: the requested components, then the ballpit anchor list, the ballpit surface and
    /// the two flags. Later calls only rewrite the last two entries, because a boxed bool copies
    /// the value while the list and surface entries remain references. This relies on the
    /// dictionary size not changing after the first call.
    /// </summary>
    protected override KeyValuePair<string, object>[] GetCurrentComponentsArray()
    {
        if(m_CachedComponents == null)
        {
            m_CachedComponents = new KeyValuePair<string, object>[m_RequestedComponentDictionary.Count + EXTRA_PARAMETERS_COUNT];

            int index = 0;
            foreach(var item in m_RequestedComponentDictionary)
            {
                m_CachedComponents[index] = new KeyValuePair<string, object>(EnumToParameterKeyDictionary[item.Key], item.Value);
                index++;
            }

            m_CachedComponents[index] = new KeyValuePair<string, object>(BALLPIT_ANCHORS_LIST_KEY, m_BallpitAnchors);
            index++;
            m_CachedComponents[index] = new KeyValuePair<string, object>(BALLPIT_SURFACE_KEY, m_BallpitSurface);
            index++;
            m_CachedComponents[index] = new KeyValuePair<string, object>(HALL_SLIDE_IS_ON_KEY, m_HallSlideIsOn);
            index++;
            m_CachedComponents[index] = new KeyValuePair<string, object>(HALL_SLIDE_RECENTLY_ACTIVATED_KEY, m_HallSlideWasRecentlyActivated);
        }
        else
        {
            m_CachedComponents[m_CachedComponents.Length - 2] = new KeyValuePair<string, object>(HALL_SLIDE_IS_ON_KEY, m_HallSlideIsOn);
            m_CachedComponents[m_CachedComponents.Length - 1] = new KeyValuePair<string, object>(HALL_SLIDE_RECENTLY_ACTIVATED_KEY, m_HallSlideWasRecentlyActivated);
        }

        return m_CachedComponents;
    }

    /// <summary>
    /// Reopens the ballpit anchors whatever the slide state is.
    /// </summary>
    protected override void OnBEIRecycled()
    {
        for(int i = 0; i < m_BallpitAnchors.Count; i++)
        {
            CharacterAnimationAnchorComponent ballpitAnchor = m_BallpitAnchors[i];
            ballpitAnchor.IsReceivingItems = true;
        }
    }

    /// <summary>
    /// A stair without a character anchor is skipped.
    /// </summary>
    private void DisableCharacterAnchor(InteractiveObject interactiveObject)
    {
        CharacterAnimationAnchorComponent characterAnchor = interactiveObject.GetInteractiveComponent<CharacterAnimationAnchorComponent>();
        if(characterAnchor != null)
        {
            characterAnchor.IsReceivingItems = false;
        }
    }

    /// <summary>
    /// Never closes an anchor. With force set, it opens unconditionally. Otherwise it opens only
    /// when no seated character on that side covers this stair and no object sits on this stair or
    /// the three above.
    /// </summary>
    private void TryEnableCharacterAnchor(InteractiveObject stairInteractiveObject, bool force = false)
    {
        CharacterAnimationAnchorComponent characterAnchor = stairInteractiveObject.GetInteractiveComponent<CharacterAnimationAnchorComponent>();
        if(characterAnchor != null)
        {
            if(force || (!IsStairInCharacterClippingZone(stairInteractiveObject) && !AreObjectsWithinStairPotentialCharacterRange(stairInteractiveObject)))
            {
                characterAnchor.IsReceivingItems = true;
            }
        }
    }

    /// <summary>
    /// Checks only the clipping zone, not the object cap. A stair without a surface is skipped.
    /// </summary>
    private void TryEnableSurface(InteractiveObject stair)
    {
        if(!IsStairInCharacterClippingZone(stair))
        {
            SurfaceComponent surfaceComponent = stair.GetInteractiveComponent<SurfaceComponent>();
            if(surfaceComponent != null)
            {
                surfaceComponent.IsReceivingItems = true;
            }
        }
    }

    /// <summary>
    /// For a character on stair 4 of a 10-stair side, anchors and surfaces 1 through 7 close; on
    /// stair 0, stairs 0 through 3 close.
    /// </summary>
    private void DisableAnchorsAndSurfaceNearCharacter(InteractiveObject anchorInteractiveObject)
    {
        List<InteractiveObject> selectedStairList = GetCorrespondingStairList(anchorInteractiveObject);
        if(selectedStairList != null)
        {
            int characterStairIndex = selectedStairList.IndexOf(anchorInteractiveObject);
            for(int i = Mathf.Max(0, characterStairIndex - DISABLED_STAIRS_AFTER_CHARACTER_ANCHOR); i <= Mathf.Min(selectedStairList.Count - 1, characterStairIndex + DISABLED_STAIRS_AFTER_CHARACTER_ANCHOR); i++)
            {
                InteractiveObject stair = selectedStairList[i];
                DisableCharacterAnchor(stair);
                SurfaceComponent surfaceComponent = stair.GetInteractiveComponent<SurfaceComponent>();
                if(surfaceComponent != null)
                {
                    surfaceComponent.IsReceivingItems = false;
                }
            }
        }
    }

    /// <summary>
    /// Closes every stair anchor and excludes characters from the floor once the count reaches the
    /// cap; below it nothing changes.
    /// </summary>
    private void DisableCharacterAnchorsIfMaxCountReached()
    {
        if(m_CharactersOnAnchorsCount >= MAX_CHARACTERS_IN_SLIDE)
        {
            for(int i = 0; i < m_LeftStairList.Count; i++)
            {
                DisableCharacterAnchor(m_LeftStairList[i]);
                DisableCharacterAnchor(m_RightStairList[i]);
            }

            DisableFloorSurfacesForCharacters();
        }
    }

    /// <summary>
    /// Returns null for objects in neither list; the left list wins if an object appears in both.
    /// </summary>
    private List<InteractiveObject> GetCorrespondingStairList(InteractiveObject stair)
    {
        List<InteractiveObject> selectedStairList = null; 

        if(m_LeftStairList.Contains(stair))
        {
            selectedStairList = m_LeftStairList;
        }
        else if(m_RightStairList.Contains(stair))
        {
            selectedStairList = m_RightStairList;
        }

        return selectedStairList;
    }

    /// <summary>
    /// True when any seated character on the same side covers this stair. A character on stair 5
    /// covers stairs 3 through 8.
    /// </summary>
    private bool IsStairInCharacterClippingZone(InteractiveObject stair)
    {
        List<InteractiveObject> selectedStairList = GetCorrespondingStairList(stair);
        if(selectedStairList != null)
        {
            int stairIndex = selectedStairList.IndexOf(stair);
            for(int i = 0; i < selectedStairList.Count; i++)
            {
                InteractiveObject stairAnchor = selectedStairList[i];
                CharacterAnimationAnchorComponent characterAnchor = stairAnchor.GetInteractiveComponent<CharacterAnimationAnchorComponent>();
                if(characterAnchor != null && characterAnchor.Character != null)
                {
                    if(stairIndex >= i - DISABLED_STAIRS_BEFORE_CHARACTER_ANCHOR && stairIndex <= (i + DISABLED_STAIRS_AFTER_CHARACTER_ANCHOR))
                    {
                        return true;
                    }
                }
            }
        }

        return false;
    }

    /// <summary>
    /// For stair k, checks the surfaces of stairs k through k+3, clamped to the last stair. An
    /// object there could be reached by a character seated on stair k.
    /// </summary>
    private bool AreObjectsWithinStairPotentialCharacterRange(InteractiveObject stairInteractiveObject)
    {
        List<InteractiveObject> selectedStairList = GetCorrespondingStairList(stairInteractiveObject);
        if(selectedStairList != null)
        {
            int characterStairIndex = selectedStairList.IndexOf(stairInteractiveObject);
            int lastIndexToCheck = characterStairIndex + DISABLED_STAIRS_AFTER_CHARACTER_ANCHOR;
            for(int i = characterStairIndex; i <= Mathf.Min(lastIndexToCheck, selectedStairList.Count - 1); i++)
            {
                if(selectedStairList[i].GetInteractiveComponent<SurfaceComponent>().AttachedObjects.Count > 0)
                {
                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// The anchors are force-reopened only when the count sits exactly at the cap, checked before
    /// the decrement. Forcing also opens stairs next to seated characters or objects.
    /// </summary>
    private void OnCharacterRemovedFromBallpit(CharacterAnimationAnchorComponent anchor)
    {
        if(m_CharactersOnAnchorsCount == MAX_CHARACTERS_IN_SLIDE)
        {
            for(int i = 0; i < m_LeftStairList.Count; i++)
            {
                TryEnableCharacterAnchor(m_LeftStairList[i], force: true);
                TryEnableCharacterAnchor(m_RightStairList[i], force: true);
            }
        }

        m_CharactersOnAnchorsCount--;
    }

    /// <summary>
    /// At exactly the object cap, every stair surface reopens without the clipping check and the
    /// floor takes small items again; then the count drops.
    /// </summary>
    private void OnObjectDetachedFromBallpit(Transform transform, InteractiveObject interactiveObject)
    {
        if(m_ObjectsOnSurfacesCount == MAX_OBJECTS_IN_SLIDE)
        {
            for(int i = 0; i < m_LeftStairList.Count; i++)
            {
                m_LeftStairList[i].GetInteractiveComponent<SurfaceComponent>().IsReceivingItems = true;
                m_RightStairList[i].GetInteractiveComponent<SurfaceComponent>().IsReceivingItems = true;
            }

            TryEnableFloorSurfacesForObjects();
        }

        m_ObjectsOnSurfacesCount--;
    }

    /// <summary>
    /// A character counted when the slide opened, or seated after it opened, uses up one
    /// carried-over count. Any other arrival raises the character count, which can reach the cap.
    /// </summary>
    private void OnCharacterAddedToBallpit(CharacterAnimationAnchorComponent anchor)
    {
        if(m_CharacterOnAnchorsAtSlideStart > 0)
        {
            m_CharacterOnAnchorsAtSlideStart--;
        }
        else
        {
            m_CharactersOnAnchorsCount++;
        }

        DisableCharacterAnchorsIfMaxCountReached();
    }

    /// <summary>
    /// Puts the animator in the closed pose and stops the ballpit anchors from taking characters.
    /// </summary>
    private void InitializeSlideDefaultStatus()
    {
        m_HallSlideAnimator.Play(m_HallSlideDefaultAnimationName, 0, m_HideSlideAnimationClip.length);

        for(int i = 0; i < m_BallpitAnchors.Count; i++)
        {
            CharacterAnimationAnchorComponent ballpitAnchor = m_BallpitAnchors[i];
            ballpitAnchor.IsReceivingItems = false;
        }
    }

    /// <summary>
    /// Closes both stair surfaces at each index and sets their attached objects interactable, then
    /// excludes small and very small items from the floor.
    /// </summary>
    private void DisableAllSurfaces()
    {
        for(int i = 0; i < m_LeftStairList.Count; i++)
        {
            SurfaceComponent surfaceComponent = m_LeftStairList[i].GetInteractiveComponent<SurfaceComponent>();
            surfaceComponent.IsReceivingItems = false;
            for(int j = 0; j < surfaceComponent.AttachedObjects.Count; j++)
            {
                InteractiveObject stairAttachedObject = surfaceComponent.AttachedObjects[j];
                stairAttachedObject.IsInteractable = true;
            }

            SurfaceComponent surfaceComponentRight = m_RightStairList[i].GetInteractiveComponent<SurfaceComponent>();
            surfaceComponentRight.IsReceivingItems = false;
            for(int j = 0; j < surfaceComponentRight.AttachedObjects.Count; j++)
            {
                InteractiveObject stairAttachedObject = surfaceComponentRight.AttachedObjects[j];
                stairAttachedObject.IsInteractable = true;
            }
        }

        DisableFloorSurfacesForObjects();
    }

    /// <summary>
    /// Acts only at exactly the cap. Each stair surface is retried subject to the clipping check
    /// before the floor exclusions are lifted.
    /// </summary>
    private void TryReenableAllSurfaces()
    {
        if(m_ObjectsOnSurfacesCount == MAX_OBJECTS_IN_SLIDE)
        {
            for(int i = 0; i < m_LeftStairList.Count; i++)
            {
                TryEnableSurface(m_LeftStairList[i]);
                TryEnableSurface(m_RightStairList[i]);
            }

            TryEnableFloorSurfacesForObjects();
        }
    }

    /// <summary>
    /// Only at exactly the cap, so callers invoke it before decrementing.
    /// </summary>
    private void TryEnableFloorSurfacesForCharacters()
    {
        if(m_CharactersOnAnchorsCount == MAX_CHARACTERS_IN_SLIDE)
        {
            List<BaseInteractiveComponent> floorSurfaces = m_RequestedComponentDictionary[eRequestedComponentType.FLOOR_SURFACE_COMPONENT];
            for(int i = 0; i < floorSurfaces.Count; i++)
            {
                SurfaceComponent floorSurface = floorSurfaces[i] as SurfaceComponent;

                floorSurface.AttributeExclusionList.Remove(eAttributes.CHARACTER);
            }
        }
    }

    private void DisableFloorSurfacesForCharacters()
    {
        List<BaseInteractiveComponent> floorSurfaces = m_RequestedComponentDictionary[eRequestedComponentType.FLOOR_SURFACE_COMPONENT];
        for(int i = 0; i < floorSurfaces.Count; i++)
        {
            SurfaceComponent floorSurface = floorSurfaces[i] as SurfaceComponent;

            floorSurface.AttributeExclusionList.Add(eAttributes.CHARACTER);
        }
    }

    private void TryEnableFloorSurfacesForObjects()
    {
        List<BaseInteractiveComponent> floorSurfaces = m_RequestedComponentDictionary[eRequestedComponentType.FLOOR_SURFACE_COMPONENT];
        for(int i = 0; i < floorSurfaces.Count; i++)
        {
            SurfaceComponent floorSurface = floorSurfaces[i] as SurfaceComponent;

            floorSurface.AttributeExclusionList.Remove(eAttributes.SMALL);
            floorSurface.AttributeExclusionList.Remove(eAttributes.VERY_SMALL);
        }
    }

    private void DisableFloorSurfacesForObjects()
    {
        List<BaseInteractiveComponent> floorSurfaces = m_RequestedComponentDictionary[eRequestedComponentType.FLOOR_SURFACE_COMPONENT];
        for(int i = 0; i < floorSurfaces.Count; i++)
        {
            SurfaceComponent floorSurface = floorSurfaces[i] as SurfaceComponent;

            floorSurface.AttributeExclusionList.Add(eAttributes.SMALL);
            floorSurface.AttributeExclusionList.Add(eAttributes.VERY_SMALL);
        }
    }

    /// <summary>
    /// Opening force-enables the stair anchors only below the character cap. It opens every stair
    /// surface, closes the floor surfaces and opens the ballpit.
    /// </summary>
    private void ShowHallSlide()
    {
        for(int i = 0; i < m_LeftStairList.Count; i++)
        {
            if(m_CharactersOnAnchorsCount < MAX_CHARACTERS_IN_SLIDE)
            {
                TryEnableCharacterAnchor(m_LeftStairList[i], force:true);
                TryEnableCharacterAnchor(m_RightStairList[i], force:true);
            }
            m_LeftStairList[i].GetInteractiveComponent<SurfaceComponent>().IsReceivingItems = true;
            m_RightStairList[i].GetInteractiveComponent<SurfaceComponent>().IsReceivingItems = true;
        }

        List<BaseInteractiveComponent> floorSurfaces = m_RequestedComponentDictionary[eRequestedComponentType.FLOOR_SURFACE_COMPONENT];
        for(int i = 0; i < floorSurfaces.Count; i++)
        {
            (floorSurfaces[i] as SurfaceComponent).IsReceivingItems = false;
        }

        for(int i = 0; i < m_BallpitAnchors.Count; i++)
        {
            CharacterAnimationAnchorComponent ballpitAnchor = m_BallpitAnchors[i];
            ballpitAnchor.IsReceivingItems = true;
        }

        m_BallpitSurface.IsReceivingItems = true;

        m_HallSlideAnimator.Play(m_HallSlideOnAnimationName);
        m_HallSlideIsOn = true;
        m_HallSlideWasRecentlyActivated = true;
        // Every character counted now is already accounted for, so their ballpit arrivals must not
        // raise the count again.
        m_CharacterOnAnchorsAtSlideStart = m_CharactersOnAnchorsCount;

        m_TapOpenActivityButtonComponent.SetOpenState(true, false);

        for(int i = 0; i < m_StairsAnchorsToHideArrows.Count; i++)
        {
            m_StairsAnchorsToHideArrows[i].RemoveActivityArrowHint();
        }
        
        AudioManager.Instance.Play3DSFXUnderTransform(gameObject, AudioManager.eSfxType.SFX, transform, "BDH_Hall_Stairs2Slide", null);

        // A timer that has already started is not restarted here.
        if(!m_AnimationTimer.IsStarted)
        {
            m_AnimationTimer.Start();
        }
    }

    /// <summary>
    /// Closing reopens every stair anchor and surface without the clipping checks, returns the
    /// floor to service, closes the ballpit and restores the arrow hints.
    /// </summary>
    private void HideHallSlide()
    {
        for(int i = 0; i < m_LeftStairList.Count; i++)
        {
            TryEnableCharacterAnchor(m_LeftStairList[i], force:true);
            m_LeftStairList[i].GetInteractiveComponent<SurfaceComponent>().IsReceivingItems = true;

            TryEnableCharacterAnchor(m_RightStairList[i], force:true);
            m_RightStairList[i].GetInteractiveComponent<SurfaceComponent>().IsReceivingItems = true;
        }

        for(int i = 0; i < m_BallpitAnchors.Count; i++)
        {
            CharacterAnimationAnchorComponent ballpitAnchor = m_BallpitAnchors[i];
            ballpitAnchor.IsReceivingItems = false;
        }

        List<BaseInteractiveComponent> floorSurfaces = m_RequestedComponentDictionary[eRequestedComponentType.FLOOR_SURFACE_COMPONENT];
        for(int i = 0; i < floorSurfaces.Count; i++)
        {
            (floorSurfaces[i] as SurfaceComponent).IsReceivingItems = true;
        }

        for(int i = 0; i < m_StairsAnchorsToHideArrows.Count; i++)
        {
            m_StairsAnchorsToHideArrows[i].TryCreateActivityArrowHint();
        }

        m_BallpitSurface.IsReceivingItems = false;

        m_HallSlideAnimator.Play(m_HallSlideDefaultAnimationName);
        m_HallSlideIsOn = false;
        // Closing the slide resets all the counters; only characters still seated on the stairs
        // stay counted.
        m_ObjectsOnSurfacesCount = 0;
        // For example, two characters still seated on stair anchors leave the count at 2.
        m_CharactersOnAnchorsCount = m_StairAnchors.FindAll((CharacterAnimationAnchorComponent a) => (a.Character != null)).Count;
        m_CharacterOnAnchorsAtSlideStart = 0;

        m_TapOpenActivityButtonComponent.SetOpenState(false, false);

        AudioManager.Instance.Play3DSFXUnderTransform(gameObject, AudioManager.eSfxType.SFX, transform, "BDH_Hall_Slide2Stairs", null);

        if(!m_AnimationTimer.IsStarted)
        {
            m_AnimationTimer.Start();
        }
    }

    /// <summary>
    /// The Animator is disabled before the stair transforms are tweened and is only re-enabled in
    /// OnStairWobbleComplete. A second call during a wobble changes nothing else.
    /// </summary>
    private void StartStairWobble()
    {
        m_HallSlideAnimator.enabled = false;

        if(!AreStairsWobbling())
        {
            // Closes the stair surfaces and the floor to small items for the whole wobble.
            DisableAllSurfaces();

            m_StairWobbleSequence = DOTween.Sequence();

            int isNegative = 1;
            for(int i = 0; i < m_StairTransformList.Count; i++)
            {
                Transform stair = m_StairTransformList[i];
                // Each stair swings to -2° by 0.08 s, to +2° by 0.25 s and to -2° by 0.42 s, then
                // returns to 0° at 0.50 s; alternating isNegative mirrors neighbours. The x and y
                // angles are kept as read while the sequence is built.
                m_StairWobbleSequence.Insert(0, stair.DOLocalRotate(new Vector3(stair.transform.localEulerAngles.x, stair.transform.localEulerAngles.y, -STAIR_WOBBLE_ROTATION * isNegative), STAIR_HALF_WOBBLE_DURATION, RotateMode.Fast).SetEase(Ease.OutSine));
                m_StairWobbleSequence.Insert(STAIR_HALF_WOBBLE_DURATION, stair.DOLocalRotate(new Vector3(stair.transform.localEulerAngles.x, stair.transform.localEulerAngles.y, STAIR_WOBBLE_ROTATION * isNegative), STAIR_FULL_WOBBLE_DURATION, RotateMode.Fast).SetEase(Ease.InSine));
                m_StairWobbleSequence.Insert(STAIR_HALF_WOBBLE_DURATION + STAIR_FULL_WOBBLE_DURATION, stair.DOLocalRotate(new Vector3(stair.transform.localEulerAngles.x, stair.transform.localEulerAngles.y, -STAIR_WOBBLE_ROTATION * isNegative), STAIR_FULL_WOBBLE_DURATION, RotateMode.Fast).SetEase(Ease.InSine));
                m_StairWobbleSequence.Insert(STAIR_HALF_WOBBLE_DURATION + 2 * STAIR_FULL_WOBBLE_DURATION, stair.DOLocalRotate(new Vector3(stair.transform.localEulerAngles.x, stair.transform.localEulerAngles.y, 0), STAIR_HALF_WOBBLE_DURATION, RotateMode.Fast).SetEase(Ease.OutSine));
                isNegative *= -1;
            }

            AudioManager.Instance.Play3DSFXUnderTransform(gameObject, AudioManager.eSfxType.SFX, transform, "BDH_Hall_StairCloseError", null);

            m_StairWobbleSequence.OnComplete(OnStairWobbleComplete);
        }
    }

    /// <summary>
    /// Re-enables the Animator that StartStairWobble turned off.
    /// </summary>
    private void OnStairWobbleComplete()
    {
        m_HallSlideAnimator.enabled = true;

        // The floor's small-item exclusion that the wobble added is lifted either way.
        TryEnableFloorSurfacesForObjects();

        // When the character limit is already reached, the anchors are not reopened. The stair
        // surfaces also stay closed in that case.
        if(m_CharactersOnAnchorsCount < MAX_CHARACTERS_IN_SLIDE)
        {
            for(int i = 0; i < m_LeftStairList.Count; i++)
            {
                TryEnableCharacterAnchor(m_LeftStairList[i], force: true);
                m_LeftStairList[i].GetInteractiveComponent<SurfaceComponent>().IsReceivingItems = true;

                TryEnableCharacterAnchor(m_RightStairList[i], force: true);
                m_RightStairList[i].GetInteractiveComponent<SurfaceComponent>().IsReceivingItems = true;
            }
        }
    }

    /// <summary>
    /// A sequence that has finished or been killed no longer reports playing.
    /// </summary>
    private bool AreStairsWobbling()
    {
        return m_StairWobbleSequence != null && m_StairWobbleSequence.IsPlaying();
    }

    /// <summary>
    /// Validation for the open/close button. Any character or object in the ballpit, or any
    /// character seated on a stair anchor, refuses the tap. Otherwise the tap passes when the
    /// animation timer has not started or has finished.
    /// </summary>
    private bool TryProcessButtonTap(bool isOn)
    {
        bool anyCharacterInSlide = m_BallpitAnchors.Exists((CharacterAnimationAnchorComponent a) => (a.Character != null)) || m_BallpitSurface.AttachedObjects.Count > 0;
        bool anyCharacterIsClimbingStairs = m_StairAnchors.Exists((CharacterAnimationAnchorComponent a) => (a.Character != null));
        if(anyCharacterInSlide || anyCharacterIsClimbingStairs)
        {
            return false;
        }

        return !m_AnimationTimer.IsStarted || m_AnimationTimer.IsDone;
    }
}
