/*
 * Spins a disc anchor around its local Y axis each frame while animating, starting at a fixed
 * speed and accelerating toward a cap. StartAnimation resets the speed, and StopAnimation halts
 * the spin and zeroes it.
 */
using UnityEngine;

public class DiscRotater : MonoBehaviour
{
    protected const float ACCELERATION = 75f;
    protected const float START_SPEED = 150f;
    protected const float MAX_SPEED = 500f;

    [SerializeField]
    protected Transform m_DiscAnchor = null;
    
    protected bool m_HasDisc = false;
    protected bool m_IsAnimating = false;
    protected float m_RotationSpeed = 0f;

    #region Public methods
    public void StartAnimation()
    {
        m_IsAnimating = true;
        m_RotationSpeed = START_SPEED;
    }

    public void StopAnimation()
    {
        m_IsAnimating = false;
        m_RotationSpeed = 0f;
    }
    #endregion

    #region MonoBehavior methods
    protected virtual void Update()
    {
        if(m_IsAnimating && m_DiscAnchor != null)
        {
            Vector3 updatedRotation = m_DiscAnchor.transform.localEulerAngles;
            updatedRotation.y += (m_RotationSpeed * Time.deltaTime);

            m_DiscAnchor.transform.localEulerAngles = updatedRotation;

            // Speed grows by 75 degrees per second every second, so from 150 it reaches 500 after
            // about 4.7 seconds; the last frame can push it slightly past the cap.
            if(m_RotationSpeed < MAX_SPEED)
            {
                m_RotationSpeed += ACCELERATION * Time.deltaTime;
            }
        }
    }
    #endregion
}
