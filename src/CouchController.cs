/*
 * Turns a couch between two facing directions with a speed-based tween, started by a tap or the
 * public Rotate calls, and makes seated characters look at a TV transform while it faces the TV.
 * Awake records the starting local rotation as the forward pose and subtracts the configured
 * rotation vector to get the backward pose. Each configured anchor is tracked in a map from anchor
 * to seated object, kept current by the anchor add and remove callbacks. Rotate plays the tween, a
 * direction-specific sound and the look-at update only when the target direction differs from the
 * current one.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Serialization;

public class CouchController : MonoBehaviour
{
    /// <summary>
    /// Degrees per second, because the tween is made speed-based; a 180-degree turn takes 180 / 80
    /// = 2.25 seconds.
    /// </summary>
    private const float ANIMATION_SPEED = 80;
    private const Ease EASE_TYPE = Ease.Linear;

    public Transform m_TVLookAtTransform;

    [ReadOnly]
    [SerializeField]
    private eDirection m_CurrentDirection = eDirection.Forward;

    [SerializeField]
    private InteractiveObject m_InteractiveObject = null;
    [SerializeField]
    private Vector3 m_RotationVector = Vector3.zero;
    [SerializeField]
    private BaseTapComponent m_TapComponent = null;

    private bool m_IsAnimating = false;
    private Tweener m_Tweener = null;

    private Vector3 m_BackwardEulerAngles = Vector3.zero;
    private Vector3 m_ForwardEulerAngles = Vector3.zero;
    
    [SerializeField]
    private List<CharacterAnimationAnchorComponent> m_CharacterAnchors = new List<CharacterAnimationAnchorComponent>();
    
    private Dictionary<CharacterAnimationAnchorComponent, InteractiveObject> m_AnchorToObjectMap = new Dictionary<CharacterAnimationAnchorComponent, InteractiveObject>();

    /// <summary>
    /// Backward is the TV-facing pose, matching the mapping in RotateToTV and Rotate(bool).
    /// </summary>
    public bool IsFacingTV => m_CurrentDirection == eDirection.Backward;

    #region Monobehavior methods
    private void Awake()
    {
        for (int i = 0; i < m_CharacterAnchors.Count; i++)
        {
            // Every anchor starts empty; a duplicate anchor in the list would make Dictionary.Add
            // throw.
            m_AnchorToObjectMap.Add(m_CharacterAnchors[i], null);
        }

        if(m_TapComponent != null)
        {
            m_TapComponent.m_OnTapped += OnTapped;
        }
        
        m_ForwardEulerAngles = m_InteractiveObject.transform.localEulerAngles;
        // Example: forward angles (0, 90, 0) with a rotation vector (0, 180, 0) give a backward
        // pose of (0, -90, 0).
        m_BackwardEulerAngles = m_ForwardEulerAngles - m_RotationVector;
    }


    private void OnDestroy()
    {
        if(m_Tweener != null)
        {
            m_Tweener.Kill();
            m_Tweener = null;
        }

        if(m_TapComponent != null)
        {
            m_TapComponent.m_OnTapped -= OnTapped;
        }
    }
    #endregion

    #region Sample API code
    [ContextMenu("RotateToTV")]
    public void RotateToTV()
    {
        Rotate(eDirection.Backward);
    }

    [ContextMenu("RotateAwayFromTV")]
    public void RotateAwayFromTV()
    {
        Rotate(eDirection.Forward);
    }

    public void Rotate(bool towardsTV)
    {
        Rotate(towardsTV ? eDirection.Backward : eDirection.Forward);
    }

    private void HandleCharactersLookAt(bool towardsTV)
    {
        if (m_AnchorToObjectMap == null)
        {
            return;
        }
        
        // Uses each anchor's own Character rather than the mapped value, so the map only decides
        // which anchors are visited.
        foreach (KeyValuePair<CharacterAnimationAnchorComponent, InteractiveObject> item in m_AnchorToObjectMap)
        {
            if (item.Key.Character != null)
            {
                CharacterComponent characterComponent = item.Key.Character.GetInteractiveComponent<CharacterComponent>();
                if (characterComponent != null)
                {
                    // Facing away releases any look-at; facing the TV aims at m_TVLookAtTransform
                    // with a zero offset.
                    if(!towardsTV)
                    {
                        characterComponent.StopLookAtTransform(false);
                    }
                    else
                    {
                        characterComponent.LookAtTransform(m_TVLookAtTransform, Vector3.zero, false, false, -1f);
                    }
                }
            }
        }
    }

    public void OnCharacterAddedToAnchor(CharacterAnimationAnchorComponent anchorComponent, InteractiveObject interactiveObject)
    {
        if (m_AnchorToObjectMap.ContainsKey(anchorComponent))
        {
            m_AnchorToObjectMap[anchorComponent] = interactiveObject;
            
            // A character sitting down while the couch already faces the TV starts looking at it
            // at once; the call refreshes every anchor, not just this one.
            HandleCharactersLookAt(m_CurrentDirection == eDirection.Backward);
        }
    }

    public void OnCharacterRemovedFromAnchor(CharacterAnimationAnchorComponent anchorComponent, InteractiveObject interactiveObject)
    {
        if (m_AnchorToObjectMap.ContainsKey(anchorComponent))
        {
            // Removing clears the slot but does not stop that character's look-at.
            m_AnchorToObjectMap[anchorComponent] = null;
        }
    }

    public bool ObjectIsAnchoredOnCouch(InteractiveObject interactiveObject)
    {
        // Linear scan over the values; passing null returns true whenever any anchor is empty.
        return m_AnchorToObjectMap.ContainsValue(interactiveObject);
    }

    public bool IsAnyAnchorOccupied()
    {
        bool result = false;
        foreach (InteractiveObject value in m_AnchorToObjectMap.Values)
        {
            if (value != null)
            {
                result = true;
                break;
            }
        }

        return result;
    }
    #endregion

    private void OnTapped()
    {
        // Toggles between the two enum values: Forward (0) gives |0 - 1| = 1, and Backward (1)
        // gives |1 - 1| = 0.
        eDirection destination = (eDirection)Mathf.Abs((int)m_CurrentDirection - 1);

        Rotate(destination);
    }

    #region Helper methods
    private void Rotate(eDirection destination)
    {
        if (destination != m_CurrentDirection)
        {
            // Animate picks its target from m_CurrentDirection and then flips it, so once it has
            // run with the interactive object set, the current direction equals destination.
            Animate(destination == eDirection.Forward);
            string audioEvent = destination == eDirection.Forward ? "BDH_LR_SofaRotate_1" : "BDH_LR_SofaRotate_2";

            AudioManager.Instance.TryPlay3DSFXUnderTransform(gameObject, AudioManager.eSfxType.SFX, transform, audioEvent, null);

            HandleCharactersLookAt(destination == eDirection.Backward);
        }
    }

    private void Animate(bool forward)
    {
        if (m_InteractiveObject != null)
        {
            // A tween still running from an earlier tap is killed, so the new one starts from the
            // couch's current mid-turn rotation.
            if (m_IsAnimating && m_Tweener != null)
            {
                m_Tweener.Kill();
                m_Tweener = null;
            }

            Vector3 destination = m_CurrentDirection == eDirection.Forward ? m_BackwardEulerAngles : m_ForwardEulerAngles;

            m_Tweener = m_InteractiveObject.transform.DOLocalRotate(destination, ANIMATION_SPEED)
                .SetSpeedBased().SetEase(EASE_TYPE)
                .OnComplete(OnAnimationComplete);

            // The direction flips as soon as the tween starts, not when it ends, so a second tap
            // mid-turn heads back toward the original pose.
            m_CurrentDirection = (eDirection)Mathf.Abs((int)m_CurrentDirection - 1);

            m_IsAnimating = true;
        }
    }

    private void OnAnimationComplete()
    {
        // Clearing the running state means the next Animate has nothing to kill.
        m_IsAnimating = false;
        m_Tweener = null;
    }
    #endregion
    private enum eDirection
    {
        Forward,
        Backward
    }
}
