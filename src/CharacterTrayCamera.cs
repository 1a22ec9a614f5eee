using System.Collections;
using System.IO;
using UnityEngine;

/// <summary>
/// Controls taking snapshots of a character for displaying in a Tray
/// </summary>
public class CharacterTrayCamera : MonoBehaviour
{
    private const string CAMERA_PREFAB_PATH = "Prefabs/Cameras/CharacterTrayCamera";
    private const string SETTINGS_PATH = "Prefabs/Trays/CharacterTray";
    private const string INTERACTIVE_OBJECT = "InteractiveObject";
    private const string TEXTURE2D_NAME = "Texture2D";

    /// <summary>
    /// The character component reference
    /// </summary>
    [SerializeField]
    private CharacterComponent m_CharacterComponent;

    /// <summary>
    /// The render texture
    /// </summary>
    private RenderTexture m_RenderTexture;

    /// <summary>
    /// The texture2D
    /// </summary>
    private Texture2D m_Texture2d;

    /// <summary>
    /// Whether or not the controller is initialized
    /// </summary>
    private bool m_IsInit;

    /// <summary>
    /// The camera snapshot instance
    /// </summary>
    private Camera m_Camera;

    /// <summary>
    /// The data resource for the tray display
    /// </summary>
    private CharacterTrayResource m_CharacterTrayResource;

    /// <summary>
    /// The snapshot coroutine
    /// </summary>
    private Coroutine m_SnapShotCoroutine;

    /// <summary>
    /// The cached field of view
    /// </summary>
    private float m_CachedCameraFOV;

    /// <summary>
    /// If this has already finished being destroyed
    /// </summary>
    private bool m_IsDestroyed;

    #region Properties
    /// <summary>
    /// Whether or not the controller is initialized
    /// </summary>
    public bool IsInit { get { return m_IsInit; } }
    #endregion

    /// <summary>
    /// Releases the camera, textures and references
    /// </summary>
    protected void OnDestroy()
    {
        // Set first so any snapshot coroutine or delayed callback that runs during teardown bails
        // out on this flag.
        m_IsDestroyed = true;
        if ( !GameServices.IsInstanceNull &&
             GameServices.Instance.CharacterAnchorService != null )
        {
            GameServices.Instance.CharacterAnchorService.UnRegisterCharacterTrayCamera( this );
        }

        if ( m_Texture2d != null )
        {
            // The Texture2D was created with new in LoadSettings, so it is owned here and must be
            // destroyed by hand.
            Destroy( m_Texture2d );
        }

        if ( m_CharacterTrayResource != null )
        {
            // The tray resource came from Resources.Load; unloading it and clearing the field
            // keeps later null checks from touching the unloaded asset.
            Resources.UnloadAsset( m_CharacterTrayResource );
            m_CharacterTrayResource = null;
        }

        //Stop the snapshot sequence
        KillSnapShotCoroutine();

        if ( m_CharacterComponent != null &&
             m_CharacterComponent.CharacterAnimationController != null )
        {
            // Unhook the callback so the animation controller cannot call back into a destroyed
            // component.
            m_CharacterComponent.CharacterAnimationController.RemoveOnNewWishReceivedAnimationDoneAction( OnAnimationDone );
        }
    }

    /// <summary>
    /// Takes a snapshot of the character
    /// </summary>
    public void TakeSnapshot()
    {
        // The Unity null check on this catches a component that is destroyed but still referenced
        // by a delayed call or callback.
        if ( m_IsDestroyed ||
             this == null ||
             gameObject == null )
        {
            return;
        }

        if ( m_IsInit )
        {
            // Only one snapshot may be pending; a new request replaces any earlier one.
            KillSnapShotCoroutine();
            m_SnapShotCoroutine = StartCoroutine( TakeSnapshotInternal() );
        }
        else
        {
            Initialize();
            // Recurses once: Initialize always sets m_IsInit, so the second call takes the first
            // branch.
            TakeSnapshot();
        }
    }

    /// <summary>
    /// Initialize the controller
    /// </summary>
    public void Initialize()
    {
        if ( !m_IsInit )
        {
            if ( !GameServices.IsInstanceNull &&
                 GameServices.Instance.CharacterAnchorService != null )
            {
                GameServices.Instance.CharacterAnchorService.RegisterCharacterTrayCamera( this );
            }

            // Settings must load before the camera is made, because InstantiateCamera reads the
            // FOV cached by LoadSettings.
            LoadSettings();
            InstantiateCamera();
            m_IsInit = true;
        }
    }

    /// <summary>
    /// Play the specific animation and take a snapshot when it is done
    /// </summary>
    public void PlayNewWishReceivedAnimation()
    {
        // Assumes Initialize has already run; m_Camera and m_CharacterComponent are used without
        // null checks.
        m_Camera.enabled = true;

        if ( !GameServices.IsInstanceNull &&
             GameServices.Instance.CharacterAnchorService != null )
        {
            // The service is asked for a render texture before the field is read below, so it may
            // set or replace m_RenderTexture.
            GameServices.Instance.CharacterAnchorService.RequestRenderTexture( this );
        }

        if ( m_RenderTexture != null )
        {
            m_Camera.targetTexture = m_RenderTexture;

            // While the animation plays, the tray shows the live render texture; OnAnimationDone
            // later swaps in a still snapshot.
            m_CharacterTrayResource.Material.mainTexture = m_RenderTexture;
        }

        // The callback is added before the animation starts so a done event raised straight away
        // is not missed.
        m_CharacterComponent.CharacterAnimationController.AddOnNewWishReceivedAnimationDoneAction( OnAnimationDone );
        m_CharacterComponent.CharacterAnimationController.OnNewWishReceived();
    }

    /// <summary>
    /// Removes the render texture.
    /// </summary>
    public void RemoveRenderTextureUse()
    {
        KillSnapShotCoroutine();

        if ( m_IsInit )
        {
            if ( m_Camera != null )
            {
                m_Camera.targetTexture = null;
                m_Camera.enabled = false;
            }

            if ( m_Texture2d != null )
            {
                // Falls back to the last still snapshot once the live render texture is released.
                m_CharacterTrayResource.Material.mainTexture = m_Texture2d;
            }
        }
    }

    /// <summary>
    /// Called when a new wish animation is finished playing
    /// </summary>
    protected void OnAnimationDone()
    {
        if ( m_IsDestroyed ||
             this == null ||
             gameObject == null )
        {
            return;
        }

        if ( m_CharacterComponent != null &&
             m_CharacterComponent.CharacterAnimationController != null )
        {
            m_CharacterComponent.CharacterAnimationController.RemoveOnNewWishReceivedAnimationDoneAction( OnAnimationDone );
            // The tray pose starts here, but the snapshot waits a frame so the pose is applied
            // before capture.
            m_CharacterComponent.CharacterAnimationController.PlayAnimation( GameEnums.eCharacterAnimation.TRAY_POSE );
        }

        DelayCall.ByOneFrame( WaitForTrayPose );
    }

    /// <summary>
    /// Waits for the tray animation
    /// </summary>
    protected void WaitForTrayPose()
    {
        if ( m_IsDestroyed ||
             this == null ||
             gameObject == null )
        {
            return;
        }

        TakeSnapshot();
        // TakeSnapshot only starts a coroutine, so this disables the camera before the capture;
        // the coroutine enables it again itself.
        m_Camera.enabled = false;
    }

    /// <summary>
    /// Loads the data resource for the tray display
    /// </summary>
    private void LoadSettings()
    {
        string characterObjectName = CharacterData.GetCharacterObjectNameFromEnum( m_CharacterComponent.CharacterName );
        if ( !string.IsNullOrEmpty( characterObjectName ) )
        {
            // Strips the trailing "InteractiveObject" suffix from the object name to get the
            // resource name. This assumes the name ends with that suffix; a shorter name makes
            // Substring throw.
            characterObjectName = characterObjectName.Substring( 0, characterObjectName.Length - INTERACTIVE_OBJECT.Length );
            string path = Path.Combine( SETTINGS_PATH, characterObjectName );
            m_CharacterTrayResource = Resources.Load<CharacterTrayResource>( path );
            if ( m_CharacterTrayResource != null )
            {
                m_RenderTexture = m_CharacterTrayResource.RenderTexture;
                transform.localPosition = m_CharacterTrayResource.CameraPosition;
                transform.localEulerAngles = m_CharacterTrayResource.CameraRotation;

                //Create a corresponding 2d texture for quick swap
                m_Texture2d = new Texture2D( m_RenderTexture.width, m_RenderTexture.height, TextureFormat.RGB24, false );
                m_Texture2d.wrapMode = TextureWrapMode.Clamp;
                m_Texture2d.name = string.Format( "{0}_{1}", TEXTURE2D_NAME, m_CharacterTrayResource.name );
                m_CachedCameraFOV = m_CharacterTrayResource.CameraFOV;
            }
        }
    }

    /// <summary>
    /// Takes the snapshot
    /// </summary>
    private IEnumerator TakeSnapshotInternal()
    {
        // Waiting for the end of the frame lets the scene finish updating before the capture.
        yield return new WaitForEndOfFrame();
        if ( m_IsDestroyed ||
             this == null ||
             gameObject == null )
        {
            yield break;
        }

        if ( m_Camera != null )
        {
            if ( !GameServices.IsInstanceNull &&
                 GameServices.Instance.CharacterAnchorService != null )
            {
                GameServices.Instance.CharacterAnchorService.RequestRenderTexture( this );
            }

            //Override the active render render texture (so that it can render to texture without bugging out)
            m_Camera.enabled = true;
            RenderTexture previousActiveRenderTexture = RenderTexture.active;
            // ReadPixels reads from RenderTexture.active, so the camera target must be active
            // during the read.
            RenderTexture.active = m_RenderTexture;

            m_Camera.targetTexture = m_RenderTexture;

            m_Camera.Render();
            // Copies the camera's pixel rect into the texture at its origin; Apply then uploads
            // the pixels to the GPU.
            m_Texture2d.ReadPixels( m_Camera.pixelRect, 0, 0 );
            m_Texture2d.Apply();

            if ( m_CharacterTrayResource != null )
            {
                m_CharacterTrayResource.Material.mainTexture = m_Texture2d;
            }

            //Set the render texture back (or things won't show in game)
            m_Camera.targetTexture = null;
            m_Camera.enabled = false;
            // The previous active target is restored so later rendering is not sent into the tray
            // texture.
            RenderTexture.active = previousActiveRenderTexture;
        }
    }

    /// <summary>
    /// Instantiate camera from prefab and set up props
    /// </summary>
    private void InstantiateCamera()
    {
        //Get the prefab camera
        Camera prefabCamera = Resources.Load<Camera>( CAMERA_PREFAB_PATH );
        m_Camera = Instantiate( prefabCamera ) as Camera;
        m_Camera.transform.SetParent( transform );
        m_Camera.transform.localPosition = Vector3.zero;
        m_Camera.transform.localEulerAngles = Vector3.zero;
        // Uses the FOV cached by LoadSettings; it stays 0 if no tray resource was found.
        m_Camera.fieldOfView = m_CachedCameraFOV;
        // The camera stays off and renders only when a snapshot or the live animation view needs
        // it.
        m_Camera.enabled = false;
    }

    /// <summary>
    /// Kills the snapshot coroutine
    /// </summary>
    private void KillSnapShotCoroutine()
    {
        if ( m_SnapShotCoroutine != null )
        {
            StopCoroutine( m_SnapShotCoroutine );
            m_SnapShotCoroutine = null;
        }
    }
}
