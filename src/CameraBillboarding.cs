/*
 * Keeps this object facing a camera that CameraManager holds under a configured name, reversing
 * the facing when m_InverseLookAtDirection is set; the camera is resolved only once, in Start.
 */
using UnityEngine;

public class CameraBillboarding : MonoBehaviour 
{
    [Header("Camera Billboarding - Parameters")]
    [SerializeField] protected string       m_CameraName;
    [SerializeField] protected bool         m_InverseLookAtDirection    = false;
    
    private Camera                          m_Camera                    = null;

    //----------------------------------------------------
    // Private Methods
    //----------------------------------------------------
    private void            Start                   ()
    {
        // If no manager exists or it has no camera under this name, m_Camera stays null and Update
        // never rotates the object.
        if (CameraManager.IsInstanceNull == false && 
            CameraManager.Instance.HasCamera(m_CameraName))
        {
            m_Camera = CameraManager.Instance[m_CameraName];
        }
    }

    private void            Update                  ()
    {
        if (m_Camera != null)
        {
            transform.LookAt(m_Camera.transform);

            if (m_InverseLookAtDirection)
            {
                // Negating forward right after LookAt makes the forward axis point straight away
                // from the camera.
                transform.forward *= -1;
            }
        }
    }
}
