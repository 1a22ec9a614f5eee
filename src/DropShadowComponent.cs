using TelraTia.Extensions;
using UnityEngine;

/// <summary>
/// Positions a pooled shadow under the spot an interactive object is about to drop onto. It never
/// applies to characters, and the shadow is borrowed only while active.
/// </summary>
public class DropShadowComponent : BaseInteractiveComponent
{
    /// <summary>
    /// The minimum vertical distance the interactive object has to be from the drop shadow location.
    /// </summary>
    private const float ACTIVATE_VERTICAL_MINIMUM_DISTANCE = 0.75f;

    /// <summary>
    /// The maximum horizontal distance the interactive object can be from the drop shadow location.
    /// </summary>
    private const float ACTIVATE_HORIZONTAL_MAX_DISTANCE = 1.5f;

    /// <summary>
    /// The lossy scale that the drop shadow container should be.
    /// </summary>
    private static readonly Vector3 DROP_SHADOW_CONTAINER_LOSSY_SCALE = new Vector3(0.55f, 0.015f, 0.55f);
    

    [SerializeField]
    [Header("Drop Shadow Specifics")]
    protected Transform m_ContainerTransform;

    [SerializeField]
    protected Transform m_InteractiveObjectShadowAnchor;


    protected Vector3 m_InitialLocalPosition;

    protected bool m_IsActivated;

    protected InteractiveObjectShadow m_InteractiveObjectShadow;

    protected Vector3 m_TargetPosition = Vector3.zero;

    #region Init/Validation

    /// <summary>
    /// Initializes this component.
    /// </summary>
    public override void Initialize(InteractiveObject interactiveObject)
    {
        // The base call has to come first, because it sets m_InteractiveObject, which
        // ActivateDropShadow and the integrity check read later.
        base.Initialize(interactiveObject);
        
        //Store off the initial position of the mesh transform.
        m_InitialLocalPosition = m_ContainerTransform.localPosition;

        //Initialize the shadow anchor to a default position.
        m_InteractiveObjectShadowAnchor.localPosition = Vector3.zero;
        // The shadow anchor starts at identity, so a pooled shadow parented to it sits exactly on
        // the container with no offset or tilt.
        m_InteractiveObjectShadowAnchor.localEulerAngles = Vector3.zero;

        //Ensure the shadow is the same size (lossy scale) as the drop shadow container
        m_InteractiveObjectShadowAnchor.SetLossyScale(DROP_SHADOW_CONTAINER_LOSSY_SCALE);
    }

    #endregion

    /// <summary>
    /// Activates the drop shadow on this interactive component.
    /// </summary>
    /// <param name="hintPosition">The position that the shadowed interactive object is about to go to.</param>
    /// <param name="upVector">An up vector to force on the container when the shadow is enabled.</param>
    public void ActivateDropShadow(Vector3 hintPosition, Vector3 upVector = default)
    {
        // Characters get no drop shadow; InitializationIntegrityCheck reports that pairing as an
        // error, and this return guards it at runtime.
        CharacterComponent isCharacter = m_InteractiveObject.GetInteractiveComponent<CharacterComponent>();
        if (isCharacter != null)
        {
            return;
        }

        //Set up the target and assign our position
        m_TargetPosition = hintPosition;
        // The container moves to the hint position before the up vector is applied, so the shadow
        // anchor follows it in both position and tilt.
        m_ContainerTransform.position = hintPosition;
        m_IsActivated = true;

        SetContainerUpVector(upVector);

        // The shadow is fetched only once and kept until DeactivateDropShadow. Later activations
        // reuse it and only recheck the distance rules.
        if (TryGetDropShadow())
        {
            // Each axis is checked on its own, so the horizontal limit is a 1.5 by 1.5 square, not
            // a radius. For example, an object 2 units above and 1.4 units off on both x and z
            // still shows a shadow.
            float verticalDistance = Mathf.Abs(m_InteractiveObject.transform.position.y - hintPosition.y);
            float horizontalDistanceX = Mathf.Abs(m_InteractiveObject.transform.position.x - hintPosition.x);
            float horizontalDistanceZ = Mathf.Abs(m_InteractiveObject.transform.position.z - hintPosition.z);

            // We only want to show the drop shadow if the interactive object is some distance away from the room card's position.
            if (verticalDistance >= ACTIVATE_VERTICAL_MINIMUM_DISTANCE && 
                horizontalDistanceX <= ACTIVATE_HORIZONTAL_MAX_DISTANCE && 
                horizontalDistanceZ <= ACTIVATE_HORIZONTAL_MAX_DISTANCE)
            {
                // Show and Hide return early when the state already matches, so calling them on
                // every activation does not restart the fade.
                m_InteractiveObjectShadow.Show();
            }
            else
            {
                m_InteractiveObjectShadow.Hide();
            }
        }
    }


    /// <summary>
    /// Deactivates the drop shadow on this interactive component.
    /// </summary>
    public void DeactivateDropShadow()
    {
        //Revert attempt at positioning this object.
        m_ContainerTransform.localPosition = m_InitialLocalPosition;
        
        m_IsActivated = false;
        
        // The container is reset before the shadow goes back, so the pool always gets the shadow
        // back; a repeated call does nothing because the reference is then null.
        TryReturnDropShadow();
    }

    private void SetContainerUpVector(Vector3 upVector = default(Vector3))
    {
        // A zero vector is the "not given" value. It falls back to world up, so a tilt from an
        // earlier activation never carries over.
        if (upVector != default(Vector3))
        {
            m_ContainerTransform.up = upVector;
        }
        else
        {
            m_ContainerTransform.up = Vector3.up;
        }
    }


    #region Drop Shadow Utility Methods

    /// <summary>
    /// Attempts to get a current drop shadow from the shadow service.
    /// </summary>
    private bool TryGetDropShadow()
    {
        // When GameServices is gone, this returns false and the shadow step is skipped instead of
        // throwing.
        if (m_InteractiveObjectShadow == null && !GameServices.IsInstanceNull)
        {
            m_InteractiveObjectShadow = GameServices.Instance.ShadowService.GetShadow();
            // Local scale is reset to one so the shadow's size comes only from the anchor's lossy
            // scale set in Initialize.
            m_InteractiveObjectShadow.transform.SetParent(m_InteractiveObjectShadowAnchor);
            m_InteractiveObjectShadow.transform.localPosition = Vector3.zero;
            m_InteractiveObjectShadow.transform.localEulerAngles = Vector3.zero;
            m_InteractiveObjectShadow.transform.localScale = Vector3.one;
            return true;
        }
        
        return m_InteractiveObjectShadow != null;
    }

    /// <summary>
    /// Attempts to return the shadow to the shadow service.
    /// </summary>
    private void TryReturnDropShadow()
    {
        if (m_InteractiveObjectShadow != null && !GameServices.IsInstanceNull)
        {
            GameServices.Instance.ShadowService.Return(m_InteractiveObjectShadow);
            m_InteractiveObjectShadow = null;
        }
    }
    #endregion       
        

    #region Validation Methods

    /// <summary>
    /// A check on this interactive component to ensure that it is configured correctly.
    /// </summary>
    public override void InitializationIntegrityCheck(bool isExecutingOffline)
    {
        base.InitializationIntegrityCheck(isExecutingOffline);

        //Disallow the drop shadow from having a character component on this.
        if (m_InteractiveObject != null && m_InteractiveObject.GetInteractiveComponent<CharacterComponent>() != null)
        {
            Debug.LogErrorFormat("[Drop Shadow Error] The drop shadow component {0} of {1} also has a character component! This is not allowed.", this.name, GetDebugParentName());
        }

        //Validate drop shadow settings.
        if (m_ContainerTransform == null)
        {
            Debug.LogErrorFormat("[Drop Shadow Error] The drop shadow component {0} of {1} does not have m_ContainerTransform reference.", this.name, GetDebugParentName());
        }

        if (m_InteractiveObjectShadowAnchor == null)
        {
            Debug.LogErrorFormat("[Drop Shadow Error] The drop shadow component {0} of {1} does not have m_InteractiveObjectShadowAnchor reference.", this.name, GetDebugParentName());
        }
    }
    #endregion
}
