/*
 * Keeps one hidden wrapping paper waiting at the roller's spawn anchor. Once every interactive
 * object is initialized, it starts following the roller's paint changes and spawns the first
 * paper. A paper is loaded, reparented to the anchor, kept out of saves, hidden, and given the
 * roller's colour and texture. When that paper is first dragged it is detached into the current
 * view, made savable and shown, and a replacement paper is spawned. Roller paint changes are
 * copied only to the paper still waiting at the anchor.
 */
using TelraTia.Extensions;
using UnityEngine;

/// <summary>
/// This class is responsible for managing the wrapping paper roller's spawn/despawn logic.
/// </summary>
public class WrappingPaperRollerController : MonoBehaviour 
{
    #region Constants

    /// <summary>
    /// Resources.Load resolves this path relative to a Resources folder.
    /// </summary>
    private const string WRAPPING_PAPER_PREFAB_PATH = "Prefabs/Gameplay/Common/GiftWrappingPaper";

    #endregion

    #region Methods

    [SerializeField, HeaderAttribute("Save/Load Handler")]
    protected SaveLoadHandler m_SaveLoadHandler = default;

    [SerializeField, HeaderAttribute("Controller Properties")]
    protected Transform m_WrappingPaperSpawnAnchor = default;

    [SerializeField]
    protected PaintableComponent m_RollerPaintableComponent = default;

    /// <summary>
    /// The paper currently waiting at the anchor. It is replaced each time a paper is dragged away,
    /// and the dragged one is no longer tracked.
    /// </summary>
    private InteractiveObject m_CurrentSpawnedPaperObject = null;

    private System.Collections.Generic.List<Renderer> m_PaperRenderers = new System.Collections.Generic.List<Renderer>();

    public void Awake() 
    {
        if(m_SaveLoadHandler != null)
            m_SaveLoadHandler.OnAllInteractiveObjectsInitialized += Init;
    }

    public void OnDestroy() 
    {
        if(m_SaveLoadHandler != null)
            m_SaveLoadHandler.OnAllInteractiveObjectsInitialized -= Init;
    }

    private void Init()
    {
        // Removed on the first call so Init, and the paper spawn inside it, happen only once.
        if(m_SaveLoadHandler != null)
            m_SaveLoadHandler.OnAllInteractiveObjectsInitialized -= Init;

        // Each later change to the roller's paint is copied to the waiting paper.
        if(m_RollerPaintableComponent != null)
            m_RollerPaintableComponent.OnVisualChanged += UpdateCreatedPaperVisual;

        CreateNewWrappingPaper();
    }

    #endregion

    #region Controller Logic

    /// <summary>
    /// Spawns nothing if the prefab does not load or instantiation returns null.
    /// </summary>
    private void CreateNewWrappingPaper()
    {
        //------------------------------------------------
        // Load the prefab.
        //------------------------------------------------
        InteractiveObject t_WrappingPaperPrefab = Resources.Load<InteractiveObject>(WRAPPING_PAPER_PREFAB_PATH);

        // Make sure the prefab is not null.
        if(t_WrappingPaperPrefab != null)
        {
            //------------------------------------------------
            // Instantiate the prefab.
            //------------------------------------------------
            m_CurrentSpawnedPaperObject = GameObject.Instantiate(t_WrappingPaperPrefab);

            // Make sure we have instantiated the prefab.
            if(m_CurrentSpawnedPaperObject != null)
            {
                //------------------------------------------------
                // Init transform info.
                //------------------------------------------------

                m_CurrentSpawnedPaperObject.Initialize();

                m_CurrentSpawnedPaperObject.Priority = InteractiveObject.ePriority.LOW;

                // Set the parent to be the spawn anchor.
                m_CurrentSpawnedPaperObject.transform.parent = m_WrappingPaperSpawnAnchor;

                // Reset transform values.
                m_CurrentSpawnedPaperObject.transform.ResetLocalValues();

                //------------------------------------------------
                // Make it unsavable.
                //------------------------------------------------
                m_CurrentSpawnedPaperObject.IsSavableByRoom = false;

                //------------------------------------------------
                // Hide the visual.
                //------------------------------------------------
                VisualBehaviourComponent t_VisualComponent = m_CurrentSpawnedPaperObject.GetInteractiveComponent<VisualBehaviourComponent>();
                if(t_VisualComponent != null)
                {
                    // The paper stays invisible while it waits at the anchor and is shown only
                    // once it is dragged away.
                    t_VisualComponent.HideAllVisuals();
                }

                // Applies the roller's current colour and texture at once, so a new paper matches
                // the roller before any further paint change.
                UpdateCreatedPaperVisual();

                if(m_CurrentSpawnedPaperObject != null)
                {
                    // The first drag of this paper is what turns it into a standalone object and
                    // triggers the next spawn.
                    m_CurrentSpawnedPaperObject.AddOnObjectDragBeginAction(OnWrappingPaperDragBegin);
                }

                // The spawn sound plays only if the audio manager exists and reports that it can
                // play.
                if (AudioManager.IsInstanceNull != true && AudioManager.Instance.CanPlayAudio() == true)
                {
                    AudioManager.Instance.TryPlay3DSFXUnderTransform(gameObject, AudioManager.eSfxType.SFX, gameObject.transform, "BDH_Xmas_WrappingPaper");
                }
            }
        }
    }

    /// <summary>
    /// Event handler for when the wrapping paper is being dragged.
    /// </summary>
    /// <param name="interactiveObject">The wrapping paper being dragged.</param>
    private void OnWrappingPaperDragBegin(InteractiveObject interactiveObject)
    {
        // Removed first so later drags of the same paper do not spawn more papers.
        interactiveObject.RemoveOnObjectDragBeginAction(OnWrappingPaperDragBegin);

        // Made savable only after leaving the roller, so the waiting paper is never saved. The
        // scale and rotation resets clear the values it held under the anchor.
        interactiveObject.IsSavableByRoom = true;
        interactiveObject.transform.parent = FlowManager.Instance.CurrentView.transform;
        interactiveObject.transform.localScale = Vector3.one;
        interactiveObject.transform.localEulerAngles = Vector3.zero;

        VisualBehaviourComponent t_VisualBehaviourComponent = interactiveObject.GetInteractiveComponent<VisualBehaviourComponent>();
        if (t_VisualBehaviourComponent != null)
        {
            t_VisualBehaviourComponent.ShowAllVisuals();
        }

        // The field now points to the new paper, and the one being dragged is no longer affected
        // by roller paint changes.
        CreateNewWrappingPaper();
    }

    private void TryDestroyCurrentSpawnPaper()
    {
        // A paper that is being dragged is left alone; otherwise it is destroyed and the reference
        // cleared.
        if (m_CurrentSpawnedPaperObject != null && !m_CurrentSpawnedPaperObject.IsDragged)
        {
            m_CurrentSpawnedPaperObject.StartDestruction();
            m_CurrentSpawnedPaperObject = null;
        }
    }

    private void UpdateCreatedPaperVisual()
    {
        // Looks up the paintable component on whichever paper is currently waiting at the anchor.
        PaintableComponent t_PaperComponent = m_CurrentSpawnedPaperObject.GetInteractiveComponent<PaintableComponent>();
        if(t_PaperComponent != null && m_RollerPaintableComponent != null)
        {
            t_PaperComponent.SetPaintingElements(m_RollerPaintableComponent.CurrentColor, m_RollerPaintableComponent.CurrentTexture, true);
        }
    }

    #endregion
}
