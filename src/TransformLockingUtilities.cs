/*
 * Each frame, while the lock flag is set, overwrites the target transform's world rotation with
 * the stored Euler angles.
 */
using UnityEngine;

public class TransformLockingUtilities : MonoBehaviour
{
    //member fields
    //inspector fields

    [SerializeField, Header ("Transform Locking Utilities - Parameters")]
    private Transform m_TargetTransform;
    [SerializeField]
    private bool m_LockWorldRotation;
    [SerializeField]
    private Vector3 m_WorldRotaionLockValue = Vector3.zero;

    //unity methods
    void Update()
    {
        if(m_LockWorldRotation)
        {
            // World rather than local angles, so a rotating parent does not change the target's
            // world orientation.
            m_TargetTransform.eulerAngles = m_WorldRotaionLockValue;
        }
    }
}
