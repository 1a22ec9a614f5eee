/*
 * Decides whether an InteractiveObject may pass this collider and snaps positions onto per-axis
 * anchor transforms. Start registers the blocker with the InteractiveObjectManagerService, and
 * OnDestroy unregisters it. IsInteractiveObjectAcceptable checks, in order, the ignore flag, the
 * block-only list, the accepted attributes and the evaluating components. On a block it sets
 * m_JustBlockedInteraction, invokes m_OnBlockAction and calls DisplayBlockedMessage. OnDrawGizmos
 * reads that flag and clears it after drawing. GetProcessedPosition works from the collider's
 * closest point to the input and replaces each limited coordinate with the chosen anchor's
 * coordinate.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using TelraTia.Extensions;
using static GameEnums;

[RequireComponent(typeof(Collider))]
public class InteractionBlocker : MonoBehaviour
{
    /// <summary>
    /// Negative, so a position that GetProcessedPosition leaves unchanged is pushed 0.75 units
    /// toward -z.
    /// </summary>
    protected const float DEFAULT_Z_OFFSET = -0.75f;

    //Action Events
    public Action<InteractiveObject> m_OnBlockAction;

    [Header("Interaction Blocker - Axis Properties")]
    [Space]

    [SerializeField]
    protected bool m_LimitXAxis;
    [Space]

    [SerializeField]
    protected bool m_LimitYAxis;
    [Space]

    [SerializeField]
    protected bool m_LimitZAxis;

    [SerializeField]
    protected Collider m_Collider;
    /// <summary>
    /// Set on each block and reset by OnDrawGizmos after it draws, so the red box appears for a
    /// single gizmo pass per block.
    /// </summary>
    protected bool m_JustBlockedInteraction;

    [SerializeField]
    [Header("Interaction Blocker - Properties")]
    protected List<eAttributes> m_AcceptedAttributes = new List<eAttributes>();

    [SerializeField]
    protected List<eAttributes> m_BlockThisOnlyAttributes = new List<eAttributes>();

    [SerializeField]
    protected List<Transform> m_LimitXAnchors = new List<Transform>();
    [SerializeField]
    protected Vector3 m_XEvaluatingAxisMask = new Vector3(0.5f, 0.0f, 0.0f);

    [SerializeField]
    protected List<Transform> m_LimitYAnchors = new List<Transform>();
    [SerializeField]
    protected Vector3 m_YEvaluatingAxisMask = new Vector3(0.0f, 0.5f, 0.0f);

    [SerializeField]
    protected List<Transform> m_LimitZAnchors = new List<Transform>();
    [SerializeField]
    protected Vector3 m_ZEvaluatingAxisMask = new Vector3(0.0f, 0.0f, 0.5f);

    [SerializeField]
    [Header("Interaction Blocker - Components")]
    protected List<BaseInteractiveComponent> m_EvaluatingComponents = new List<BaseInteractiveComponent>();

    public Collider Collider
    {
        get { return m_Collider; }
    }

    #region INITIALIZATION/DESTRUCTION
    private void Start()
    {
        // A collider assigned in the inspector takes precedence over the one found on this
        // GameObject.
        if(m_Collider == null)
        {
            m_Collider = GetComponent<Collider>();
        }
        RegisterToInteractiveObjectManagerService();
    }

    private void OnDestroy()
    {
        //Remove all actions
        m_OnBlockAction = null;

        // Skips unregistering when no GameServices instance exists.
        if (!GameServices.IsInstanceNull)
        {
            GameServices.Instance.InteractiveObjectManagerService.UnregisterInteractionBlocker(this);
        }
    }
    #endregion

    /// <summary>
    /// Returns true to let the object pass. For example, an object with accepted attribute A passes
    /// through the third check, unless a non-empty block-only list is present, which then decides
    /// instead.
    /// </summary>
    public bool IsInteractiveObjectAcceptable(InteractiveObject interactiveObject)
    {
        //Check if the IO is ignoring the blockers
        if(interactiveObject.IsIgnoringBlockers)
        {
            return true;
        }

        //Check if we have need to block this only IO's
	    //This supersedes all other attribute conditions since you're intentionally blocking certain attributes
        if(m_BlockThisOnlyAttributes.Count > 0)
        {
            // Returns here whether or not anything matches, so the later checks never run in this
            // case.
            return BlockThisOnlyAttributeCheck(interactiveObject);
        }

        //Check by same element counting
        if(InteractiveObjectHelper.AttributeListIntersectionCheck(interactiveObject.Attributes, m_AcceptedAttributes))
        {
            return true;
        }

        //Loop through each evaluation conditions
        for (int i = 0; i < m_EvaluatingComponents.Count; i++)
        {
            if (m_EvaluatingComponents[i].IsInteractiveObjectAcceptable(interactiveObject, false))
            {
                return true;
            }
        }

        //We got a block, we will highlight the collider that blocked
        m_JustBlockedInteraction = true;

        //Possibly play sfx/animation/etc
        if(m_OnBlockAction != null)
        {
            m_OnBlockAction.Invoke(interactiveObject);
        }

        //Display a message
        DisplayBlockedMessage(interactiveObject);

        return false;
    }

    public Vector3 GetProcessedPosition(Vector3 originalPositionUnProcessed)
    {
        // Unity returns the input itself when it lies inside the collider; otherwise it returns
        // the nearest point on the collider surface.
        Vector3 evaluatingPoint = m_Collider.ClosestPoint(originalPositionUnProcessed);

        Vector3 processedPosition = new Vector3(originalPositionUnProcessed.x, originalPositionUnProcessed.y, originalPositionUnProcessed.z);

        //Restrict only on certain axis
        if (m_LimitXAxis && m_LimitXAnchors.Count > 0)
        {
            Transform targetedAnchor = null;

            //Check if there's only 2 anchors
            if (m_LimitXAnchors.Count == 2)
            {
                // Exactly two anchors switch to the bounds-ratio test; the first anchor covers the
                // low side of the collider.
                targetedAnchor = FindAxisBasedRatioToExtrimities(evaluatingPoint, m_XEvaluatingAxisMask, m_LimitXAnchors[0], m_LimitXAnchors[1]);
            }
            else
            {
                // With one anchor, that anchor is returned as is; with three or more, the nearest
                // one is measured along x only.
                targetedAnchor = FindClosestDistanceWithAxisMask(evaluatingPoint, m_LimitXAnchors, new Vector3(1.0f, 0.0f, 0.0f));
            }

            processedPosition.x = targetedAnchor.position.x;
        }

        if (m_LimitYAxis && m_LimitYAnchors.Count > 0)
        {
            Transform targetedAnchor = null;

            //Check if there's only 2 anchors
            if (m_LimitYAnchors.Count == 2)
            {
                targetedAnchor = FindAxisBasedRatioToExtrimities(evaluatingPoint, m_YEvaluatingAxisMask, m_LimitYAnchors[0], m_LimitYAnchors[1]);
            }
            else
            {
                targetedAnchor = FindClosestDistanceWithAxisMask(evaluatingPoint, m_LimitYAnchors, new Vector3(0.0f, 1.0f, 0.0f));
            }

            processedPosition.y = targetedAnchor.position.y;
        }

        if (m_LimitZAxis && m_LimitZAnchors.Count > 0)
        {
            Transform targetedAnchor = null;

            //Check if there's only 2 anchors
            if (m_LimitZAnchors.Count == 2)
            {
                targetedAnchor = FindAxisBasedRatioToExtrimities(evaluatingPoint, m_ZEvaluatingAxisMask, m_LimitZAnchors[0], m_LimitZAnchors[1]);
            }
            else
            {
                targetedAnchor = FindClosestDistanceWithAxisMask(evaluatingPoint, m_LimitZAnchors, new Vector3(0.0f, 0.0f, 1.0f));
            }

            processedPosition.z = targetedAnchor.position.z;
        }

        //Did not detect any processing, we need to offset the position slightly
        //Otherwise, the equality check in interactive object will not raise drag events
        if (processedPosition == originalPositionUnProcessed)
        {
            // Example: with no axis limited, (1, 2, 3) becomes (1, 2, 2.25).
            processedPosition.z += DEFAULT_Z_OFFSET;
        }

        return processedPosition;
    }

    #region CONTROLS
    public void SetColliderEnabled(bool enabled)
    {
        m_Collider.enabled = enabled;
    }

    public void RegisterToInteractiveObjectManagerService()
    {
        // Does nothing when no GameServices instance exists, so a blocker started before the
        // services stays unregistered unless this is called later.
        if (!GameServices.IsInstanceNull)
        {
            //Register itself into service
            GameServices.Instance.InteractiveObjectManagerService.RegisterInteractionBlocker(this);
        }
    }
    #endregion

    #region INTERNALLY USED
    /// <summary>
    /// Returns false at the first attribute of the object found in the block-only list, firing the
    /// same side effects as the main block path; returns true when none match, including when the
    /// object has no attributes.
    /// </summary>
    private bool BlockThisOnlyAttributeCheck(InteractiveObject interactiveObject)
    {
        //Loop through the attributes the evaluating interactive object has
        for (int i = 0; i < interactiveObject.Attributes.Count; i++)
        {
            //Once you find a match with the blocked ones, we should block the IO
            if (InteractiveObjectHelper.IsAttributeContainedInList(m_BlockThisOnlyAttributes, interactiveObject.Attributes[i]))
            {
                m_JustBlockedInteraction = true;

                if (m_OnBlockAction != null)
                {
                    m_OnBlockAction.Invoke(interactiveObject);
                }

                //Display a message
                DisplayBlockedMessage(interactiveObject);

                return false;
            }
        }

        return true;
    }

    private Transform FindClosestDistanceWithAxisMask(Vector3 evaluatingPosition, List<Transform> limitAnchors, Vector3 AxisMask)
    {
        // Each mask component is reduced to 0 or 1, so the mask only selects axes and does not
        // weight them.
        AxisMask.x = AxisMask.x > 0.0f ? 1.0f : 0.0f;
        AxisMask.y = AxisMask.y > 0.0f ? 1.0f : 0.0f;
        AxisMask.z = AxisMask.z > 0.0f ? 1.0f : 0.0f;

        //Trying to find the closest anchor
        Transform targetedAnchor = null;

        for (int i = 0; i < limitAnchors.Count; i++)
        {
            // The first anchor seeds the search, and each later anchor is compared against the
            // current best.
            if (targetedAnchor == null)
            {
                targetedAnchor = limitAnchors[i];
                continue;
            }

            // Distances are measured to each anchor's closest point on this collider, not to the
            // anchor itself. On a tie, the earlier anchor is kept.
            Vector3 unlockableColliderPoint = m_Collider.ClosestPoint(targetedAnchor.position);
            Vector3 potentialColliderPoint = m_Collider.ClosestPoint(limitAnchors[i].position);

            //Disregard the axis from the calculation if they are not used
            Vector3 offsetToTargeted = (evaluatingPosition - unlockableColliderPoint);
            Vector3 offsetToPotential = (evaluatingPosition - potentialColliderPoint);

            offsetToTargeted = offsetToTargeted.Mul(AxisMask);
            offsetToPotential = offsetToPotential.Mul(AxisMask);

            float distanceToUnlockable = offsetToTargeted.magnitude;
            float distanceToPotential = offsetToPotential.magnitude;

            if (distanceToPotential < distanceToUnlockable)
            {
                targetedAnchor = limitAnchors[i];
            }
        }

        return targetedAnchor;
    }

    /// <summary>
    /// Picks the second anchor when the evaluating point sits at or past the mask's threshold along
    /// any selected axis; otherwise it picks the first anchor.
    /// </summary>
    private Transform FindAxisBasedRatioToExtrimities(Vector3 evaluatingPosition, Vector3 AxisConditionMask, Transform firstAnchor, Transform secondAnchor)
    {
        Vector3 unproccessedPosition = Vector3.zero;

        unproccessedPosition.x = AxisConditionMask.x > 0.0f ? 1.0f : 0.0f;
        unproccessedPosition.y = AxisConditionMask.y > 0.0f ? 1.0f : 0.0f;
        unproccessedPosition.z = AxisConditionMask.z > 0.0f ? 1.0f : 0.0f;

        Vector3 minSize = m_Collider.bounds.min;
        Vector3 maxSize = m_Collider.bounds.max;

        // Normalises the point within the collider's world bounds, where 0 is the minimum and 1
        // the maximum. For example, with bounds x from 0 to 4 and a point at x 3, the ratio is
        // 0.75, which is at least 0.5, so the second anchor is returned.
        Vector3 ratio = (evaluatingPosition - minSize).Div(maxSize - minSize);
        // Zeroes the unselected axes so they cannot satisfy the checks below.
        ratio = ratio.Mul(unproccessedPosition);

        //Check X
        if (ratio.x > 0.0f && ratio.x >= AxisConditionMask.x)
        {
            return secondAnchor;
        }

        //Check Y
        if (ratio.y > 0.0f && ratio.y >= AxisConditionMask.y)
        {
            return secondAnchor;
        }

        //Check Z
        if (ratio.z > 0.0f && ratio.z >= AxisConditionMask.z)
        {
            return secondAnchor;
        }

        return firstAnchor;
    }
    #endregion

    #region VISUAL OUTPUT
    private void DrawInteractionBlockerGizmos()
    {
    }

    void OnDrawGizmosSelected()
    {
        DrawInteractionBlockerGizmos();
    }

    private void OnDrawGizmos()
    {
        if(m_JustBlockedInteraction)
        {
            // The box is drawn only when a BoxCollider is on this GameObject, but the flag is
            // cleared either way.
            BoxCollider collider = GetComponent<BoxCollider>();
            if (collider != null)
            {
                Gizmos.color = Color.red;
                // Scaled up by 5% so the cube shows around the collider instead of coinciding with
                // it.
                Gizmos.DrawCube(collider.bounds.center, collider.bounds.size * 1.05f);
            }

            m_JustBlockedInteraction = false;
        }
    }
    #endregion

    #region ERROR/MESSAGING
    protected void DisplayBlockedMessage(InteractiveObject interactiveObject)
    {
    }

    /// <summary>
    /// Logs errors without throwing: one error for a layer not named "Interactable" and one error
    /// for each null evaluating component.
    /// </summary>
    protected void InitializationIntegrityCheck()
    {
        // This name is used only in the error messages below.
        string parentName = transform.parent != null ? transform.parent.name : "No Parent";

        //*** Check if the component is on the intended interactable layer ***
        if (LayerMask.LayerToName(gameObject.layer) != "Interactable")
        {
            Debug.LogErrorFormat("[Layer Error] Interaction blocker {0} of parent object {1} is in the wrong layer!", name, parentName);
        }

        //*** Check the components that are linked in this list aren't null ***
        for (int i = 0; i < m_EvaluatingComponents.Count; i++)
        {
            if(m_EvaluatingComponents[i] == null)
            {
                Debug.LogErrorFormat("[Interaction Blocker Error] Interaction blocker {0} of parent object {1} has a null evaluating component!", name, parentName);
            }
        }
    }
    #endregion
}
