/*
 * Takes a photo of the characters standing on the platforms and prints it onto a frame's window
 * with an animated laser. SetPhotoComposition counts the human and animal characters and moves the
 * photo camera and its field of view to suit them. AssignTextureToWindow then renders that camera
 * into a temporary texture and copies the result to a Texture2D. It puts the copy on the frame
 * window through a new clip-height material and starts a Timer. On each tick the Timer moves the
 * material's bottom clip value to follow the printer arm. OnTimerDone stops the particles and
 * makes the frame interactable again. Save writes the photo under the persistent data path.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

using DG.Tweening;

using UnityEngine;

using TelraTia.Drawing;

[RequireComponent(typeof(InteractiveObject))]
public class PrintingLaserController : MonoBehaviour
{
    //////////////////////////////////////////////////
    #region Consts
    //////////////////////////////////////////////////

    private enum PhotoCompositions
    {
        DEFAULT = 0,             // 0
        SINGLE_HUMAN = 1,        // 1
        DUO_HUMAN = 2,           // 2
        TRIO_HUMAN = 3,          // 3
        SINGLE_ANIMAL = 4,       // 4
        DUO_ANIMAL = 5,          // 5
        TRIO_ANIMAL = 6          // 6
    };

    /// <summary>
    /// Depends on the enum numbering. A human-only count of 1–3 maps straight to
    /// SINGLE/DUO/TRIO_HUMAN, and an animal-only count is shifted by ANIMAL_COMPOSIITON_OFFSET. For
    /// example, 2 animals and 0 humans gives 2+3 = 5 (DUO_ANIMAL). A mixed group or an empty one
    /// gives DEFAULT.
    /// </summary>
    private PhotoCompositions GetComposition(int animalVal, int humanVal)
    {
        if(animalVal > 0 && humanVal < 1)
        {
            return (PhotoCompositions)(animalVal + ANIMAL_COMPOSIITON_OFFSET);
        }
        else if(humanVal > 0 && animalVal < 1)
        {
            return (PhotoCompositions)(humanVal);
        }
        return PhotoCompositions.DEFAULT;
    }

    /// <summary>
    /// The directory name goes under Application.persistentDataPath, and the file name is suffixed
    /// with the frame type in Save.
    /// </summary>
    private const string SAVE_TEXTURE_DIRECTORY = "LaserPrinter";
    private const string SAVE_TEXTURE_FILENAME = "LaserPrinterTexture";
    /// <summary>
    /// Key that Save adds to its returned hashtable once a photo has been written.
    /// </summary>
    private const string SAVED_TEXTURE_BOOL_KEY = "DidSaveTextures";

    /// <summary>
    /// The photo is rendered square, 256×256, with a 24-bit depth buffer.
    /// </summary>
    private const int RENDER_TEXTURE_SIZE = 256;
    private const int RENDER_TEXTURE_DEPTH = 24;

    /// <summary>
    /// Looked up by name in Start and used to build the window material in AssignTextureToWindow.
    /// </summary>
    private readonly string SHADER_TO_TARGET = "Ralvovik/Clip Height Alpha 3 Lights";
    private readonly string SHADER_PROPERTY_TO_TARGET = "_MainTex";

    /// <summary>
    /// Float clip properties on that shader. Top is fixed at 1, and bottom is driven each tick by
    /// UpdateLaserPosition.
    /// </summary>
    private readonly string SHADER_POSITION_BOTTOM_KEY = "_PositionBottom";
    private readonly string SHADER_POSITION_TOP_KEY = "_PositionTop";

    private readonly int ANIMAL_COMPOSIITON_OFFSET = 3;

    /// <summary>
    /// World-space offsets added to the character anchor positions when placing the photo camera.
    /// </summary>
    private readonly float CAMERA_Z_OFFSET_SOLO = -1.5f;
    private readonly float CAMERA_Z_OFFSET_DUO = -5f;
    private readonly float CAMERA_Z_OFFSET_DUO_PUPPY = -3.5f;
    private readonly float CAMERA_Y_OFFSET_SOLO = 0.1f;
    private readonly float CAMERA_Y_OFFSET_DUO = -1f;
    /// <summary>
    /// Minimum vertical gap between two human anchors that lifts the camera by that gap in a human
    /// duo shot.
    /// </summary>
    private readonly float IN_BETWEEN_DISTANCE_THRESHOLD = 0.85f;

    private readonly float CAMERA_FAR_FOV = 65f;
    private readonly float PUPPY_DUO_FOV = 45f;
    private readonly float HUMAN_DUO_CAMERA_FAR_FOV = 50f;
    private readonly float GENERIC_TRIO_FOV = 45f;


    //////////////////////////////////////////////////
    #endregion
    //////////////////////////////////////////////////

    //////////////////////////////////////////////////
    #region Fields/Properties
    //////////////////////////////////////////////////

    [SerializeField]
    protected Transform m_TopAnchor;

    [SerializeField]
    protected Transform m_BottomAnchor;

    [SerializeField]
    protected Transform m_PrinterArmAnchor;

    [SerializeField]
    protected InformationNode m_InformationNode;

    public List<ParticleSystem> m_PrintParticles = new List<ParticleSystem>();

    public PrinterFrameComponent FrameComponent
    {
        get; set;
    }

    public List<CharacterAnimationAnchorComponent> m_CharacterPlatforms = new List<CharacterAnimationAnchorComponent>();

    /// <summary>
    /// Reused across Save calls and handed back to the caller. It is cleared and nulled in
    /// OnDestroy.
    /// </summary>
    protected Hashtable m_SavedHashtable = new Hashtable();

    public Camera m_PhotoCamera;

    public InteractiveObject m_PrinterFrameSource;

    public Transform m_FrameAnchor;

    protected Material m_CachedMaterial;
    private string m_CachedDirectoryPath;

    /// <summary>
    /// Built on first access and cached, so the path is only concatenated once per instance.
    /// </summary>
    private string CachedDirectoryPath
    {
        get
        {
            if (String.IsNullOrEmpty(m_CachedDirectoryPath))
            {
                m_CachedDirectoryPath = Application.persistentDataPath + Path.DirectorySeparatorChar + SAVE_TEXTURE_DIRECTORY;
            }

            return m_CachedDirectoryPath;
        }
    }

    /// <summary>
    /// Captured in Start. The overall and human-trio shots position the camera relative to it.
    /// </summary>
    private Vector3 m_InitialCameraPosition;

    private InteractiveObject m_LaserInteractiveObject;
    public Animator m_Animator;

    private Timer m_Timer;
    private Shader m_ShaderToTarget;
    /// <summary>
    /// Captured in Start and restored after every capture attempt, whether it succeeds or fails.
    /// </summary>
    private float m_DefaultFOV;
    /// <summary>
    /// Keeps the delayed particle start from being scheduled again once it has run. OnTimerDone
    /// resets it for the next print.
    /// </summary>
    private bool m_HasStartedAnimation;
    //////////////////////////////////////////////////
    #endregion
    //////////////////////////////////////////////////

    //////////////////////////////////////////////////
    #region Unity methods
    //////////////////////////////////////////////////

    protected void Start()
    {
        // These cached values are needed by both SetPhotoComposition and AssignTextureToWindow, so
        // Start has to have run before either is called.
        m_InitialCameraPosition = m_PhotoCamera.transform.position;
        m_LaserInteractiveObject = GetComponent<InteractiveObject>();
        m_ShaderToTarget = Shader.Find(SHADER_TO_TARGET);
        m_DefaultFOV = m_PhotoCamera.fieldOfView;
    }

    protected void OnDestroy()
    {
        m_SavedHashtable.Clear();
        m_SavedHashtable = null;

        if(m_Timer != null)
        {
            // Detaches the callback so a timer still held here cannot call back into a destroyed
            // component.
            m_Timer.m_OnTimerDone -= OnTimerDone;
        }

        if(m_CachedMaterial != null)
        {
            // The material made in AssignTextureToWindow is created by this component, so it is
            // destroyed here.
            Destroy(m_CachedMaterial);
            m_CachedMaterial = null;
        }
    }

    protected void Update()
    {
        // The Timer is advanced only from here. Without this call its update and completion
        // callbacks never fire and the print never finishes.
        if(m_Timer != null)
        {
            m_Timer.Update();
        }
    }

    //////////////////////////////////////////////////
    #endregion
    //////////////////////////////////////////////////

    //////////////////////////////////////////////////
    #region Public methods
    //////////////////////////////////////////////////

    public static void ResetSaveData()
    {
        // Static, so it cannot use the instance's cached path and rebuilds the same path itself.
        // The recursive delete removes every saved printer photo.
        string directoryPath = Application.persistentDataPath + Path.DirectorySeparatorChar + SAVE_TEXTURE_DIRECTORY;
        DirectoryInfo directoryInfo = new DirectoryInfo(directoryPath);
        if (directoryInfo.Exists)
        {
            directoryInfo.Delete(true);
        }
    }

    public bool AssignTextureToWindow()
    {
        // If there is not enough disk space, a popup is shown and nothing is rendered. Execution
        // falls through to restore the FOV and return false.
        NativeMemoryWarning warning = new NativeMemoryWarning();
        if(warning.HasSufficientDiskSpace())
        {
            if(m_LaserInteractiveObject != null)
            {
                // The frame comes from this object's PhotoPrinterStackableComponent. Unless a
                // frame is present and has a window renderer, the method returns false without
                // rendering.
                PhotoPrinterStackableComponent printerFrame = m_LaserInteractiveObject.GetInteractiveComponent<PhotoPrinterStackableComponent>();
                if(printerFrame.HasFrame && printerFrame.PrinterFrameComponent != null && printerFrame.PrinterFrameComponent.WindowRenderer != null)
                {
                    if(m_Animator != null)
                    {
                        m_Animator.Play(0);
                    }

                    if(m_InformationNode != null)
                    {
                        // The information node is hidden before the render and shown again after
                        // the print starts, but only while it has not played its information yet.
                        if(!m_InformationNode.HasPlayedInformation)
                        {
                            m_InformationNode.Hide(0f);
                        }
                    }

                    // A temporary texture from Unity's pool. It is released right after its pixels
                    // are copied out.
                    RenderTexture tempRnderTexture = RenderTexture.GetTemporary(RENDER_TEXTURE_SIZE, RENDER_TEXTURE_SIZE, RENDER_TEXTURE_DEPTH, RenderTextureFormat.Default);

                    // The camera is enabled only for this one manual Render. Its target is cleared
                    // and it is disabled again straight after.
                    m_PhotoCamera.enabled = true;

                    m_PhotoCamera.targetTexture = tempRnderTexture;

                    m_PhotoCamera.Render();

                    // The photo is copied to a Texture2D so it survives the release of the
                    // temporary render texture.
                    printerFrame.PrinterFrameComponent.PhotoTexture = DrawingHelper.RenderTextureToTexture2D(tempRnderTexture);
                    printerFrame.PrinterFrameComponent.PhotoTexture.name = SAVE_TEXTURE_FILENAME;

                    RenderTexture.ReleaseTemporary(tempRnderTexture);

                    m_PhotoCamera.targetTexture = null;
                    m_PhotoCamera.enabled = false;

                    // A fresh material is made for each print, and m_CachedMaterial points at the
                    // latest one.
                    m_CachedMaterial = new Material(m_ShaderToTarget);

                    printerFrame.PrinterFrameComponent.WindowRenderer.material = m_CachedMaterial;
                    // Starts with top at 1 and bottom at 0. The per-tick update then overwrites
                    // bottom as the arm moves.
                    printerFrame.PrinterFrameComponent.WindowRenderer.material.SetFloat(SHADER_POSITION_TOP_KEY, 1.0f);
                    printerFrame.PrinterFrameComponent.WindowRenderer.material.SetFloat(SHADER_POSITION_BOTTOM_KEY, 0.0f);
                    printerFrame.PrinterFrameComponent.WindowRenderer.material.SetTexture(SHADER_PROPERTY_TO_TARGET, printerFrame.PrinterFrameComponent.PhotoTexture);

                    // Flags the frame so its photo is persisted.
                    printerFrame.PrinterFrameComponent.NeedsSave = true;

                    // The timer runs for the length of the animator's current state in layer 0. It
                    // runs for 0 seconds when there is no animator.
                    m_Timer = new Timer(m_Animator != null ? m_Animator.GetCurrentAnimatorStateInfo(0).length : 0f, false);

                    // The closure captures printerFrame, so each tick updates that frame's window
                    // material.
                    m_Timer.m_OnUpdate = delegate ()
                    {
                        UpdateLaserPosition(printerFrame.PrinterFrameComponent.WindowRenderer.material);
                    };
                    m_Timer.m_OnTimerDone += OnTimerDone;
                    m_Timer.Start();

                    // The composition methods may have changed the FOV, so it is reset here for
                    // the next capture.
                    m_PhotoCamera.fieldOfView = m_DefaultFOV;
                    if (m_InformationNode != null)
                    {
                        if(!m_InformationNode.HasPlayedInformation)
                        {
                            m_InformationNode.Show(0f);
                        }
                    }

                    return true;
                }
            }
        }
        else
        {
            warning.TriggerMemoryPopup();
        }

        m_PhotoCamera.fieldOfView = m_DefaultFOV;

        return false;
    }

    public Hashtable Save()
    {
        // With no frame or no photo, the previous hashtable is returned unchanged and nothing is
        // written.
        if (FrameComponent == null || FrameComponent.PhotoTexture == null)
        {
                return m_SavedHashtable;
        }

        if (FrameComponent != null)
        {
            // The file name is SAVE_TEXTURE_FILENAME followed by the frame type, so each frame
            // type gets its own file name in the same directory. The directory and name are also
            // stored on the frame.
            ImageManager.SaveTextureToDisk(CachedDirectoryPath, SAVE_TEXTURE_FILENAME + FrameComponent.FrameType, FrameComponent.PhotoTexture);
            m_SavedHashtable.Clear();
            FrameComponent.SavedImagePath = CachedDirectoryPath;
            FrameComponent.SavedImageName = SAVE_TEXTURE_FILENAME + FrameComponent.FrameType;
        }


        // The table was just cleared, so the key is added again on every successful save.
        if (!m_SavedHashtable.ContainsKey(SAVED_TEXTURE_BOOL_KEY))
        {
            m_SavedHashtable.Add(SAVED_TEXTURE_BOOL_KEY, true);
        }
        return m_SavedHashtable;
    }

    public void SetPhotoComposition()
    {
        // Empty platforms and platforms with no character are skipped. A character counts as an
        // animal if it has the ANIMAL attribute, and as human otherwise.
        int humanChars = 0;
        int animalChars = 0;
        for(int i = 0; i < m_CharacterPlatforms.Count; i++)
        {
            if(m_CharacterPlatforms[i] == null)
            {
                continue;
            }
            if(m_CharacterPlatforms[i].Character != null)
            {
                if(InteractiveObjectHelper.HasAttribute(m_CharacterPlatforms[i].Character, GameEnums.eAttributes.ANIMAL))
                {
                    animalChars++;
                }
                else
                {
                    humanChars++;
                }
            }
        }

        SetCameraToComposition(GetComposition(animalChars, humanChars));
    }

    //////////////////////////////////////////////////
    #endregion
    //////////////////////////////////////////////////

    //////////////////////////////////////////////////
    #region Private methods
    //////////////////////////////////////////////////
    private void SetCameraToComposition(PhotoCompositions composition)
    {
        // The default branch catches any value cast into the enum that matches no named member.
        switch(composition)
        {
            case PhotoCompositions.SINGLE_HUMAN:
            case PhotoCompositions.SINGLE_ANIMAL:
                GrabSingleCharacterPhoto();
                break;
            case PhotoCompositions.DUO_HUMAN:
                GrabDuoCharacterPhoto(PhotoCompositions.DUO_HUMAN);
                break;
            case PhotoCompositions.DUO_ANIMAL:
                GrabDuoCharacterPhoto(PhotoCompositions.DUO_ANIMAL);
                break;
            case PhotoCompositions.DEFAULT:
                GrabOverallPhoto();
                break;
            case PhotoCompositions.TRIO_HUMAN:
                GrabHumanTrio();
                break;
            case PhotoCompositions.TRIO_ANIMAL:
                GrabOverallPuppyPhoto();
                break;
            default:
                GrabOverallPhoto();
                break;
        }
    }

    private void GrabSingleCharacterPhoto()
    {
        // The camera is placed for each character found, so if more than one is present the last
        // one in the list wins.
        for(int i = 0; i < m_CharacterPlatforms.Count; i++)
        {
            if(m_CharacterPlatforms[i] == null)
            {
                continue;
            }
            if(m_CharacterPlatforms[i].Character != null)
            {
                CharacterComponent character = m_CharacterPlatforms[i].Character.GetInteractiveComponent<CharacterComponent>();
                if(character != null)
                {
                    // Example: a photo anchor at (2, 1, 5) puts the camera at (2, 1.1, 3.5).
                    Vector3 cameraPos = new Vector3(character.PhotoAnchor.position.x, 
                                                    character.PhotoAnchor.position.y + CAMERA_Y_OFFSET_SOLO, 
                                                    character.PhotoAnchor.position.z + CAMERA_Z_OFFSET_SOLO);
                    
                    m_PhotoCamera.transform.position = cameraPos;
                }
            }
        }
    }

    private void GrabDuoCharacterPhoto(PhotoCompositions composition)
    {
        // Nothing moves unless exactly two characters with a CharacterComponent are found.
        List<Transform> anchors = GetCharacterAnchors();
        if(anchors.Count == 2)
        {
            // The camera goes to the midpoint of the two points computed from the anchors.
            Vector3 finalPosition = anchors[0].TransformPoint(anchors[0].localPosition) / 2 + anchors[1].TransformPoint(anchors[1].localPosition) / 2;
            // This gap is used only by the human-duo branch to lift the camera.
            float posDifference = Mathf.Abs(anchors[0].TransformPoint(anchors[0].localPosition).y - anchors[1].TransformPoint(anchors[1].localPosition).y);
            // Example: a midpoint of (0, 2, 4) becomes (0, 1, -1).
            finalPosition.z += CAMERA_Z_OFFSET_DUO;
            finalPosition.y += CAMERA_Y_OFFSET_DUO;
            m_PhotoCamera.transform.position = finalPosition;
            if(composition == PhotoCompositions.DUO_HUMAN)
            {
                // Zeroes the camera's local x to centre it on its parent, and narrows the FOV to
                // 50. With a gap of 1.0, which meets the 0.85 threshold, the camera is raised a
                // further 1.0.
                m_PhotoCamera.transform.localPosition = new Vector3(0, m_PhotoCamera.transform.localPosition.y, m_PhotoCamera.transform.localPosition.z);
                m_PhotoCamera.fieldOfView = HUMAN_DUO_CAMERA_FAR_FOV;
                if(posDifference >= IN_BETWEEN_DISTANCE_THRESHOLD)
                {
                    m_PhotoCamera.transform.position += new Vector3(0, posDifference, 0);
                }
            }
            else
            {
                // The animal duo instead raises the local y by 1 and uses a 45° FOV.
                m_PhotoCamera.transform.localPosition = new Vector3(m_PhotoCamera.transform.localPosition.x,
                                                                    m_PhotoCamera.transform.localPosition.y + 1,
                                                                    m_PhotoCamera.transform.localPosition.z);
                m_PhotoCamera.fieldOfView = PUPPY_DUO_FOV;
            }
        }
    }

    private void GrabOverallPhoto()
    {
        if(m_PhotoCamera != null)
        {
            // The fallback shot: the starting camera position with a 45° FOV.
            m_PhotoCamera.fieldOfView = GENERIC_TRIO_FOV;
            m_PhotoCamera.transform.position = m_InitialCameraPosition;
        }
    }

    private void GrabHumanTrio()
    {
        if(m_PhotoCamera != null)
        {
            // Subtracting the negative duo offset of -1 raises the camera 1 unit above its start.
            // The FOV is left as it is.
            m_PhotoCamera.transform.position = new Vector3(m_InitialCameraPosition.x, 
                                                            m_InitialCameraPosition.y - CAMERA_Y_OFFSET_DUO, 
                                                            m_InitialCameraPosition.z);
        }
    }

    private void GrabOverallPuppyPhoto()
    {
        // Needs exactly three anchors. The first two are averaged, and that average is then
        // averaged with the third. For example, x values 0, 2 and 4 give a duo midpoint of 1 and a
        // final x of 0.5 + 2 = 2.5.
        List<Transform> anchors = GetCharacterAnchors();
        if (anchors.Count == 3)
        {
            Vector3 puppyDuoPosition = anchors[0].TransformPoint(anchors[0].localPosition) / 2 + anchors[1].TransformPoint(anchors[1].localPosition) / 2;
            Vector3 finalPosition = puppyDuoPosition / 2 + anchors[2].TransformPoint(anchors[2].localPosition)/ 2;
            finalPosition.z += CAMERA_Z_OFFSET_DUO_PUPPY;
            m_PhotoCamera.transform.position = finalPosition;
            m_PhotoCamera.fieldOfView = CAMERA_FAR_FOV;
        }
    }

    private List<Transform> GetCharacterAnchors()
    {
        // Photo anchors are collected in platform order. Empty platforms and characters without a
        // CharacterComponent are skipped.
        List<Transform> anchors = new List<Transform>();
        for(int i = 0; i < m_CharacterPlatforms.Count; i++)
        {
            if(m_CharacterPlatforms[i] == null)
            {
                continue;
            }
            if(m_CharacterPlatforms[i].Character != null)
            {
                CharacterComponent character = m_CharacterPlatforms[i].Character.GetInteractiveComponent<CharacterComponent>();
                if(character != null)
                {
                    anchors.Add(character.PhotoAnchor);
                }
            }
        }

        return anchors;
    }

    private void UpdateLaserPosition(Material mat)
    {
        if(mat != null && m_Animator != null)
        {
            // The progress fraction is how far the arm is below the top anchor, divided by the
            // distance from top to bottom. Example: top at y=3, bottom at y=1 and arm at y=2 give
            // 0.5, so the bottom clip is set to 0.5.
            float vertValue = m_TopAnchor.position.y - m_PrinterArmAnchor.position.y;
            float totalLength = m_TopAnchor.position.y - m_BottomAnchor.position.y;
            float percentValue = vertValue / totalLength;
            if(percentValue > 0.95f)
            {
                mat.SetFloat(SHADER_POSITION_BOTTOM_KEY, 0f);
                // Past 95% the print is ended here rather than by waiting for the timer. The timer
                // is stopped and the completion handler is called directly.
                m_Timer.Stop();
                OnTimerDone(m_Timer);
            }
            else
            {
                mat.SetFloat(SHADER_POSITION_BOTTOM_KEY, 1f - percentValue);
                if (!m_HasStartedAnimation && m_PrintParticles != null)
                {
                    // The particles start 0.25 s later. The flag is set only inside that delayed
                    // callback.
                    DelayCall.BySeconds(.25f, delegate ()
                    {
                        foreach (ParticleSystem particles in m_PrintParticles)
                        {
                            particles.Play();
                        }
                        m_HasStartedAnimation = true;
                    }, string.Empty);
                        
                }
            }
        }
    }

    /// <summary>
    /// Reached either from the timer or from UpdateLaserPosition. The m_Timer check means the
    /// particle stop and the unsubscribe run only while a timer is still held.
    /// </summary>
    private void OnTimerDone(Timer timer)
    {
        if(m_Timer != null)
        {
            if (m_PrintParticles != null)
            {
                foreach (ParticleSystem particles in m_PrintParticles)
                {
                    particles.Stop();
                }
            }
            m_Timer.m_OnTimerDone -= OnTimerDone;
            m_Timer = null;
            m_HasStartedAnimation = false;

        }

        // The frame is made interactable again even when there was no timer to clean up.
        FrameComponent.InteractiveObject.IsInteractable = true;

    }
    //////////////////////////////////////////////////
    #endregion
    //////////////////////////////////////////////////
}
