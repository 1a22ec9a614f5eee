/*
 * Before the base Start, on iPhone devices, replaces the box collider's size and centre with
 * serialized values.
 */
using UnityEngine;

public class WideScreenLocalizedText : LocalizedText
{
    [SerializeField] protected BoxCollider m_BoxCollider = null;
    [SerializeField] protected Vector3 m_IPhoneColliderSize = Vector3.zero;
    [SerializeField] protected Vector3 m_IPhoneColliderPosition = Vector3.zero;

    protected override void Start()
    {
        // Skipped when the collider is missing or either vector is left at zero, so unconfigured
        // instances keep their collider.
        if(m_IPhoneColliderSize != Vector3.zero && m_IPhoneColliderPosition != Vector3.zero &&
           m_BoxCollider != null)
        {
            if(GenericFunctions.DeviceType == GameEnums.eDeviceType.IPHONE)
            {
                m_BoxCollider.size = m_IPhoneColliderSize;
                m_BoxCollider.center = m_IPhoneColliderPosition;
            }
        }
        
        base.Start();
    }
}
