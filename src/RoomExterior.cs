/*
 * Passes the shared material of each assigned exterior renderer to the house lighting service,
 * skipping null renderers and materials, and does nothing when no game services instance exists.
 */
using UnityEngine;

//----------------------------------------
// RoomExterior
//----------------------------------------
public class RoomExterior : MonoBehaviour
{
    [SerializeField]
    private Renderer[] m_ExteriorRenderers;

    public void InitExteriorLighting()
    {
        if ( GameServices.IsInstanceNull )
        {
            return;
        }

        for ( int i = 0; i < m_ExteriorRenderers.Length; ++i )
        {
            Renderer context = m_ExteriorRenderers[i];
            if ( context != null && context.sharedMaterial != null )
            {
                GameServices.Instance.HouseLightingService.ApplyHouseExteriorLightToMaterial( context.sharedMaterial ); 
            }
        }
    }

}
