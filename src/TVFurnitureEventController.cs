/*
 * Links a TV, its tap component and the surrounding couches into one furniture event controller.
 * Taps go to TVController.OnTVTapped, and each TV power change rotates every couch toward or away
 * from the TV. Anchor add and remove notifications are forwarded to every couch controller. Query
 * methods tell the event interactions which couches face the TV and who sits on them. GenerateBEI
 * registers a couch conversation interaction and two BaseTVEventInteraction instances, one for
 * weather and one for DVD.
 */
using System.Collections.Generic;
using UnityEngine;

public class TVFurnitureEventController : BaseFurnitureEventController
{
    [SerializeField]
    private BaseTapComponent m_TVTapComponent;

    [SerializeField]
    private TVController m_TVController;

    [SerializeField]
    private List<CouchController> m_CouchControllers = new List<CouchController>();
    /* END CLASS MEMBERS */

    /**
     * @brief Getter for the TVController's instance.
     **/
    public TVController TVController
    {
        get { return m_TVController; }
    }

    /* LIFECYCLE METHODS */
    private void Awake()
    {
        if (m_TVController != null)
        {
            m_TVController.OnTVStatusChanged += OnTVStatusChanged;
        }

        if (m_TVTapComponent != null)
        {
            m_TVTapComponent.m_OnTapped += OnTVTapped;
        }
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        if (m_TVController != null)
        {
            m_TVController.OnTVStatusChanged -= OnTVStatusChanged;
        }

        if (m_TVTapComponent != null)
        {
            m_TVTapComponent.m_OnTapped -= OnTVTapped;
        }
    }
    /* END LIFECYCLE METHODS */

    /* PUBLIC METHODS */
    public bool AreInteractiveObjectsOnAnchorPair(InteractiveObject interactiveObjectA, InteractiveObject interactiveObjectB)
    {
        // True when any single couch anchors both objects and is turned away from the TV. Objects
        // on different couches give false.
        bool result = false;
        ForEachController(delegate (CouchController controller)
        {
            if (controller.ObjectIsAnchoredOnCouch(interactiveObjectA) &&
                controller.ObjectIsAnchoredOnCouch(interactiveObjectB) &&
                !controller.IsFacingTV)
            {
                result = true;
            }
        });

        return result;
    }

    /// <summary>
    /// A null character gives false. Otherwise the result is true if any couch both anchors the
    /// character and faces the TV.
    /// </summary>
    public bool IsCharacterOnCouchFacingTV(CharacterComponent characterComponent)
    {
        bool result = false;

        if (characterComponent != null)
        {
            ForEachController(delegate (CouchController controller)
            {
                if (controller.ObjectIsAnchoredOnCouch(characterComponent.InteractiveObject) &&
                    controller.IsFacingTV)
                {
                    result = true;
                }
            });
        }

        return result;
    }

    /// <summary>
    /// Null couches and couches turned away are skipped. When requiresCharacter is true, a facing
    /// couch also needs at least one occupied anchor.
    /// </summary>
    public bool IsAnyCouchFacingTV(bool requiresCharacter)
    {
        bool value = false;

        for (var i = 0; i < m_CouchControllers.Count; i++)
        {
            CouchController couchController = m_CouchControllers[i];
            if (couchController != null)
            {
                if (!couchController.IsFacingTV)
                {
                    continue;
                }

                // Returns on the first couch that qualifies, so a single occupied facing couch is
                // enough.
                if (!requiresCharacter || (requiresCharacter && couchController.IsAnyAnchorOccupied()))
                {
                    value = true;
                    break;
                }
            }
        }

        return value;
    }

    protected override void GenerateBEI()
    {
        base.GenerateBEI();

        // Each TV interaction is bound to one behaviour, so at most one of the two passes its
        // behaviour check at a time.
        BaseEventInteraction couchBEI = new CouchConversationBEI(this);
        SetupBEI(couchBEI, true, 2, true, true);

        BaseEventInteraction weatherTVBEI = new BaseTVEventInteraction(this, global::TVController.eTVBehaviour.WEATHER);
        SetupBEI(weatherTVBEI, true, 3, true, true);

        BaseEventInteraction dvdBEI = new BaseTVEventInteraction(this, global::TVController.eTVBehaviour.DVD);
        SetupBEI(dvdBEI, true, 4, true, true);
    }

    protected override void OnCharacterAddedToAnchor(CharacterAnimationAnchorComponent anchorComponent, InteractiveObject interactiveObject)
    {
        // Lets the base class update first, then passes the seating change to every couch.
        base.OnCharacterAddedToAnchor(anchorComponent, interactiveObject);

        ForEachController(delegate (CouchController controller)
        {
            controller.OnCharacterAddedToAnchor(anchorComponent, interactiveObject);
        });
    }

    protected override void OnCharacterRemovedFromAnchor(CharacterAnimationAnchorComponent anchorComponent, InteractiveObject interactiveObject)
    {
        base.OnCharacterRemovedFromAnchor(anchorComponent, interactiveObject);

        ForEachController(delegate (CouchController controller)
        {
            controller.OnCharacterRemovedFromAnchor(anchorComponent, interactiveObject);
        });
    }
    /* END PUBLIC METHODS */

    /* PRIVATE METHODS */
    private void OnTVTapped()
    {
        if (m_TVController != null)
        {
            m_TVController.OnTVTapped();
        }
    }

    private void OnTVStatusChanged(bool isOn)
    {
        // Couches turn towards the TV when it switches on and away again when it switches off.
        TurnCouches(isOn);
    }

    private void TurnCouches(bool towardsTV)
    {
        // Rotates every non-null couch in the same direction, toward the TV when it turns on.
        ForEachController(delegate (CouchController controller)
        {
            controller.Rotate(towardsTV);
        });
    }

    private void ForEachController(System.Action<CouchController> action)
    {
        for (var i = 0; i < m_CouchControllers.Count; i++)
        {
            CouchController controller = m_CouchControllers[i];
            // Null couch entries and a null action are both skipped, so callers need no null
            // checks of their own.
            if (controller != null && action != null)
            {
                action(controller);
            }
        }
    }
    /* END PRIVATE METHODS */
}
