/*
 * Links a collider to its owning InteractiveObject, which is stored through Initialize and read
 * back, together with the collider, through read-only properties. A virtual integrity check logs
 * an error if the GameObject is not on the interactable layer. One frame later, if a FlowManager
 * instance exists, it also logs when no InteractiveObject has been assigned.
 */
using UnityEngine;

[RequireComponent(typeof(Collider))]
public class InteractionReceiver : MonoBehaviour
{
    [SerializeField]
    [Header("InteractionReciever - Components")]
    protected Collider m_Collider;

    protected InteractiveObject m_InteractiveObject;

    public InteractiveObject InteractiveObject
    {
        get
        {
            return m_InteractiveObject;
        }
    }

    public Collider Collider
    {
        get
        {
            return m_Collider;
        }
    }

    private void Start()
    {
    }

    public void Initialize(InteractiveObject interactiveObject)
    {
        m_InteractiveObject = interactiveObject;
    }

    protected virtual void InitializationIntegrityCheck()
    {
        if (gameObject.layer != GameConstants.LayerInfo.Layers.INTERACTABLE_LAYER)
        {
            // Placeholders keep the error message readable when there is no parent or no owner.
            string transformParentName = transform.parent != null?transform.parent.name:"Null Transform";
            string interactiveObjectName = m_InteractiveObject != null?m_InteractiveObject.name:"Null";
            Debug.LogErrorFormat("[Interaction Receiver Error] Interaction receiver {0} of transform parent {1} of interactive object {2} is not in the right layer, it should be in Interactable layer!",name,transformParentName,interactiveObjectName );
        }
        // Deferred by one frame, so an owner that calls Initialize later in the same frame is not
        // reported; the this check skips receivers destroyed in between.
        DelayCall.ByOneFrame(() =>
        {
            if (this != null)
            {
                InteractiveObjectCheck();
            }
        });
          
        
    }

    private void InteractiveObjectCheck()
    {
        if (!FlowManager.IsInstanceNull && m_InteractiveObject == null)
        {
            Debug.LogErrorFormat("[Interactive Component Error] Component {0} of {1} does not have a interactive object reference.",
                name, GetDebugParentName());
        }
    }

    private string GetDebugParentName()
    {
        // Prefers the owner's cached name, then the parent's name, and otherwise stays empty.
        string name = string.Empty;
        if (m_InteractiveObject != null)
        {
            name = m_InteractiveObject.CachedName;
        }
        else if (transform.parent != null)
        {
            name = transform.parent.name;
        }

        return name;
    }

}
