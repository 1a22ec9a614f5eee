/*
 * Renders a mirror effect when the tier system allows performance-heavy gameplay elements. A
 * dedicated camera draws into a square RenderTexture whose size follows the mirror-quality tier,
 * and a per-instance copy of the renderer's material displays it. Awake decides once whether the
 * feature is on; if so, it records the main camera position and calls Init, which builds the
 * material and texture and then sets up the background and camera alpha. Update re-aims the mirror
 * camera only on frames where the main camera has moved. OnDestroy frees the material and texture
 * this component created.
 */
using UnityEngine;

public class BathroomMirrorReflection : MonoBehaviour
{
    private const short LOW_QUALITY_TEXTURE_SIZE = 128;
    private const short MID_QUALITY_TEXTURE_SIZE = 256;
    private const short HIGH_QUALITY_TEXTURE_SIZE = 512;
    
    /// <summary>
    /// Yaw bounds in degrees used when clamping is on: a 40-degree window centred on 170.
    /// </summary>
    private const float CLAMP_MIN = 150f;
    private const float CLAMP_MAX = 190f;
    private const float FULL_CIRCLE_DEGREES = 360f;

    [SerializeField] 
    private Camera m_MirrorCamera;
    [SerializeField] 
    private Renderer m_Renderer;
    [SerializeField]
    private bool m_ClampRotation;
    [SerializeField] 
    private Transform m_AndroidMirrorBackground;

    private bool m_IsFeatureEnabled = false;
    
    private Transform m_MainCamera = null;
    private Vector3 m_PreviousMainCameraPosition;
    
    private Material m_MaterialToUse = null;
    private RenderTexture m_RenderTexture = null;

    private void Awake()
    {
        if (!ApplicationServices.IsInstanceNull && ApplicationServices.Instance.BDHTierSystem != null)
        {
            BDHTierSystemService.eFeatureStatus status = ApplicationServices.Instance.BDHTierSystem.GetFeatureStatus(BDHTierSystemService.eFeatureID.PERFORMANCE_HEAVY_GAMEPLAY_ELEMENTS);
            // Only MID or HIGH turn the mirror on; LOW, any other status, or a missing service
            // leave it off.
            m_IsFeatureEnabled = status == BDHTierSystemService.eFeatureStatus.MID || status == BDHTierSystemService.eFeatureStatus.HIGH;
        }

        if (m_IsFeatureEnabled)
        {
            m_MainCamera = GameServices.Instance.CameraInteractiveObjectService.Camera.transform;
            m_PreviousMainCameraPosition = m_MainCamera.transform.position;
	        // Init queries the tier service again, so it depends on the null check above having
	        // found it.
	        Init();
        }
        else
        {
            // In the disabled path no texture or material is created, so OnDestroy finds both
            // fields null and frees nothing.
            m_MirrorCamera.enabled = false;
            if (m_AndroidMirrorBackground != null) 
            {
                m_AndroidMirrorBackground.gameObject.SetActive(false);
            }
        }
    }

    private void Update()
    {
		// If the main camera moves, rotate the mirror cam. Else, do nothing. 
        if (m_IsFeatureEnabled && m_MainCamera != null && m_MirrorCamera != null && m_MainCamera.transform.position != m_PreviousMainCameraPosition)
        {
            var lookDir = (m_MainCamera.position - transform.position).normalized;
            var lookRotation = Quaternion.LookRotation(lookDir);

            // Subtracts the look-at angles from the mirror's world angles per axis; e.g. a mirror
            // yaw of 180 and a look yaw of 20 give a local yaw of 160.
            lookRotation.eulerAngles = transform.eulerAngles - lookRotation.eulerAngles;
            m_MirrorCamera.transform.localRotation = lookRotation;

            if (m_ClampRotation)
            {
                var eulerAngles = m_MirrorCamera.transform.localEulerAngles;
                // Adding 360 and then taking the remainder maps yaw into [0, 360) for inputs above
                // -360; e.g. -10 becomes 350, which the clamp then limits to 190.
                eulerAngles.y += FULL_CIRCLE_DEGREES;
                eulerAngles.y %= FULL_CIRCLE_DEGREES;
                eulerAngles.y = Mathf.Clamp(eulerAngles.y, CLAMP_MIN, CLAMP_MAX);

                m_MirrorCamera.transform.localEulerAngles = eulerAngles;
            }
            // Updated only after a move, so later frames skip all work until the camera moves
            // again.
            m_PreviousMainCameraPosition = m_MainCamera.transform.position;
        }
    }
    
    private void OnDestroy()
    {
        if (m_MaterialToUse != null)
        {
            Destroy(m_MaterialToUse);
            m_MaterialToUse = null;
        }

        if (m_RenderTexture != null)
        {
            // The camera render texture is made with new as well, so it is released here.
            if (m_MirrorCamera != null && m_MirrorCamera.targetTexture == m_RenderTexture)
            {
                m_MirrorCamera.targetTexture = null;
            }
            Destroy(m_RenderTexture);
            m_RenderTexture = null;
        }
    }

    private void Init()
    {
        // Any status other than LOW, MID or HIGH keeps the 128 default.
        short resolution = LOW_QUALITY_TEXTURE_SIZE;
        switch (ApplicationServices.Instance.BDHTierSystem.GetFeatureStatus(BDHTierSystemService.eFeatureID.MIRROR_QUALITY))
        {
            case BDHTierSystemService.eFeatureStatus.LOW:
                resolution = LOW_QUALITY_TEXTURE_SIZE;
                break;
            case BDHTierSystemService.eFeatureStatus.MID:
                resolution = MID_QUALITY_TEXTURE_SIZE;
                break;
            case BDHTierSystemService.eFeatureStatus.HIGH:
                resolution = HIGH_QUALITY_TEXTURE_SIZE;
                break;
        }
        
        InitMaterial(resolution);  
        InitializePlatformDependentFeatures();
    }
    
    private void InitMaterial(short resolution)
    {
        // Create New Material
        m_MaterialToUse = new Material(m_Renderer.sharedMaterial);

        // Create Texture
        RenderTexture tempTexture = new RenderTexture(resolution, resolution, 24);
        // Kept in a field so OnDestroy can detach it from the camera and destroy it.
        m_RenderTexture = tempTexture;

        // Assign texture as target on camera, apply material
        m_MirrorCamera.targetTexture = tempTexture;
        // Replacing sharedMaterial with the copy means the _MainTex change below affects only this
        // renderer, not others sharing the original material.
        m_Renderer.sharedMaterial = m_MaterialToUse;

        // Set textureShader on mirror material to tempTexture
        m_Renderer.sharedMaterial.SetTexture("_MainTex", tempTexture);
    }

    private void InitializePlatformDependentFeatures()
    {
        if (null != m_AndroidMirrorBackground) 
        {
            m_AndroidMirrorBackground.gameObject.SetActive(true);
        }
        
		// If Camera BG color A is not 255, it allocates more memory (of 64w x 512h) which kills us on low spec devices 
        Color mirrorCamBackgroundColor = m_MirrorCamera.backgroundColor;
        mirrorCamBackgroundColor.a = 1.0f;
        m_MirrorCamera.backgroundColor = mirrorCamBackgroundColor;
    }
}
