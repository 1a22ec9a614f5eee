/*
 * Lets the player draw on a blackboard with selectable chalks and an eraser, and keeps the drawing
 * as a texture file between sessions. Each TapComponentToColor entry listens for taps on its own
 * chalk object and pushes its colour, brush mode, texture and size into the canvas through
 * UpdateCanvasColorAndBrushMode, which also tweens the newly chosen chalk up and the previous one
 * down. The drag overrides call the base class first, then use the per-finger inside-texture flags
 * and raycast hit it has just set to drive looping chalk or rag sounds and eraser particles. Save
 * writes the render texture to persistent storage. Load restores it, picking the default file, a
 * per-life-event file or a built-in life-event texture based on a key kept through SaveManager.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using TelraTia.Drawing;
using DG.Tweening;
using Pelsavia.LifeEvents;
using UnityEngine;

/// <summary>
/// This is a post gameplay thing. So it's not directly linked to a room.
/// </summary>
public class BlackBoardCanvasComponent : CanvasComponent
{
    protected const float SCALE_UP_TIME = 0.40f;
    protected const float SCALE_DOWN_TIME = 0.20f;
    /// <summary>
    /// Only non-eraser entries are scaled by this, so on tablets chalk strokes are half their
    /// configured size while the eraser keeps its full size.
    /// </summary>
    protected const float TABLET_BRUSH_SCALE_MULTIPLIER = 0.5f;

    // these would need to be generated per profile if we allow swapping profiles. As of now this is seperate per device.
    private const string CURRENT_LIFE_EVENT = "CurrentLifeEventKey";
    /// <summary>
    /// Appended directly to Application.persistentDataPath, so the slashes on both sides produce a
    /// folder path that ends in a separator.
    /// </summary>
    private const string SAVE_TEXTURE_DIRECTORY = "/BlackboardCanvas/";
    /// <summary>
    /// Used alone as the default file name; during an active life event listed in the map below,
    /// "_" and the stored event key are appended to it.
    /// </summary>
    private const string SAVE_TEXTURE_FILENAME = "BlackboardCanvasTexture";

    // These strings link with the log map. Changing these would require a change to the log map, so be sure to check that.
    private const string SAVED_TEXTURE_BOOL_KEY = "BlackboardCanvasPath";

    /// <summary>
    /// Only life events listed here get a per-event save file and a built-in starting image; for
    /// any other event, Save and Load use the default file.
    /// </summary>
    private readonly Dictionary<LifeEvent.LifeEventID, string> m_LifeEventBuiltInTexturePaths = new Dictionary<LifeEvent.LifeEventID, string>
    {
        {LifeEvent.LifeEventID.CANDLE_NIGHT, "CandleLightBlackBoardCanvasTexture"}
    };

    /// <summary>
    /// Path relative to a Resources folder; LoadBuiltInFile combines it with a map value and passes
    /// the result to Resources.Load.
    /// </summary>
    private const string BUILT_IN_TEXTURE_FOLDER = "Textures/BlackBoardCanvas";

    /// <summary>
    /// This is the blackboard chalk tabs configuration.
    /// </summary>
    [Serializable]
    public class TapComponentToColor
    {
        [SerializeField] protected InteractiveObject m_TapInteractiveObject = null;
        [SerializeField] protected Color m_Color = Color.white;
        [SerializeField] protected TelraTia.Drawing.Canvas.eBrushMode m_BrushMode = TelraTia.Drawing.Canvas.eBrushMode.PEN;
        [SerializeField] protected Transform m_Chalk = null;
        [SerializeField] protected Texture2D m_BrushTexture = null;
        /// <summary>
        /// On tablets Initialize halves this stored value in place, once per call, unless the entry
        /// is an eraser.
        /// </summary>
        [SerializeField] protected float m_BrushSize = 10f;
        [SerializeField] protected bool m_IsEraser = false;

        /// <summary>
        /// Set by Initialize and cleared by Destroy; OnTapped dereferences it without a check, so
        /// taps must only arrive between those two calls.
        /// </summary>
        protected BlackBoardCanvasComponent m_CanvasComponent = null;

        public Color GetColor()
        {
            return m_Color;
        }

        public float BrushSize
        {
            get { return m_BrushSize; }
        }

        public Texture2D BrushTexture
        {
            get { return m_BrushTexture; }
        }

        public TelraTia.Drawing.Canvas.eBrushMode BrushMode
        {
            get { return m_BrushMode; }
        }

        /// <summary>
        /// Hooks this entry's tap handler and applies the tablet size rule; the owner calls it for
        /// each non-null entry once its feature is enabled.
        /// </summary>
        public void Initialize(BlackBoardCanvasComponent canvasComponent)
        {
            m_CanvasComponent = canvasComponent;

            TapComponent tapComponent = m_TapInteractiveObject.GetInteractiveComponent<TapComponent>();
            if (tapComponent != null)
            {
                tapComponent.m_OnTapped += OnTapped;
            }

            if (HardwareManager.Instance.IsTablet() && !m_IsEraser)
            {
                m_BrushSize *= TABLET_BRUSH_SCALE_MULTIPLIER;
            }
        }


        /// <summary>
        /// Removes the same handler Initialize added, so a tap after teardown no longer calls into
        /// an owner that has been cleared.
        /// </summary>
        public void Destroy()
        {
            TapComponent tapComponent = m_TapInteractiveObject.GetInteractiveComponent<TapComponent>();
            if (tapComponent != null)
            {
                tapComponent.m_OnTapped -= OnTapped;
            }
            m_CanvasComponent = null;
        }

        /// <summary>
        /// Re-tapping the active chalk plays no sound but still reapplies all brush settings to the
        /// canvas.
        /// </summary>
        protected void OnTapped()
        {
            if (m_CanvasComponent.CurrentTapComponent != this)
            {
                // only trigger the SFX when you choose a different colour than the current one.
                AudioManager.Instance.TryPlaySFX("TORROFEN_UI_GenericButton");
            }
            m_CanvasComponent.UpdateCanvasColorAndBrushMode(m_Color, m_BrushMode, m_Chalk, this, m_IsEraser, m_BrushTexture, m_BrushSize);
        }
    }

    public TapComponentToColor CurrentTapComponent
    {
        get { return m_CurrentTapComponent; }
    }

    /// <summary>
    /// Moved to the raycast hit point while the eraser is dragged over the board, and stopped
    /// otherwise.
    /// </summary>
    [SerializeField] protected ParticleSystem m_ParticleSystem = null;
    [SerializeField] protected Vector3 m_ChalkDefaultScale = new Vector3(1f, 0.7f, 1f);
    [SerializeField] protected Vector3 m_ChalkSelectedScale = new Vector3(1f, 1f, 1f);
    [SerializeField] protected Transform m_CurrentSelectedChalk = null;
    /// <summary>
    /// Index into m_TapComponentToColors read by Initialize; it must be in range, so the default of
    /// 1 needs at least two entries.
    /// </summary>
    [SerializeField] protected int m_DefaultColorIndex = 1;

    /// <summary>
    /// Copied from the selected entry; it picks which looping sound plays and whether particles run
    /// during drags.
    /// </summary>
    protected bool m_IsEraser = false;
    private TapComponentToColor m_CurrentTapComponent = null;
    /// <summary>
    /// Kept so OnDestroy can kill a running tween; each new selection overwrites the reference.
    /// </summary>
    protected DG.Tweening.Tweener m_ScaleUpTween = null;
    protected DG.Tweening.Tweener m_ScaleDownTween = null;

    [SerializeField]
    protected List<TapComponentToColor> m_TapComponentToColors = null;

    /// <summary>
    /// Screen position from the previous drag event; OnDragMoved compares it with the current one
    /// to tell whether the finger actually moved.
    /// </summary>
    private Vector2 m_LastTouchPosition = Vector2.zero;
    /// <summary>
    /// True from the moment a looping chalk or rag sound starts until it is stopped, so a move
    /// while it is true does not start the loop again.
    /// </summary>
    private bool m_IsPlayingSFX = false;

    /// <summary>
    /// Returned by Save; after a successful write it holds one key marking that a texture file
    /// exists, not its path.
    /// </summary>
    protected Hashtable m_SavedHashtable = new Hashtable();

    string m_CachedDirectoryPath;
    /// <summary>
    /// Built once on first use and reused by Save and Load.
    /// </summary>
    private string CachedDirectoryPath
    {
        get
        {
            if (string.IsNullOrEmpty(m_CachedDirectoryPath))
            {
                m_CachedDirectoryPath = Application.persistentDataPath + SAVE_TEXTURE_DIRECTORY;
            }
            return m_CachedDirectoryPath;
        }
    }

    // If we need to reset the canvas - we delete the persisted data
    public static void ResetSaveData()
    {
        // Rebuilds the path because a static method cannot use the instance cache; Delete(true)
        // removes the folder with every saved texture, default and per-event alike.
        string directoryPath = Application.persistentDataPath + SAVE_TEXTURE_DIRECTORY;

        DirectoryInfo dir = new DirectoryInfo(directoryPath);
        if (dir.Exists)
        {
            dir.Delete(true);
        }
    }
    #region Virtual Methods
    /// <summary>
    /// Unsubscribes every entry before clearing the list, and kills both chalk tweens.
    /// </summary>
    protected override void OnDestroy()
    {
        base.OnDestroy();

        for (int i = 0; i < m_TapComponentToColors.Count; ++i)
        {
            if (m_TapComponentToColors[i] != null)
            {
                m_TapComponentToColors[i].Destroy();
            }
        }

        m_TapComponentToColors.Clear();

        if (m_ScaleUpTween != null)
        {
            m_ScaleUpTween.Kill();
            m_ScaleUpTween = null;
        }

        if (m_ScaleDownTween != null)
        {
            m_ScaleDownTween.Kill();
            m_ScaleDownTween = null;
        }

        m_SavedHashtable.Clear();
        m_SavedHashtable = null;

    }

    /// <summary>
    /// The base call decides m_IsFeatureEnabled; when it is false the entries are never hooked, so
    /// taps have no effect.
    /// </summary>
    public override void Initialize(InteractiveObject interactiveObject)
    {
        base.Initialize(interactiveObject);

        if(!m_IsFeatureEnabled)
        {
            return;
        }

        for (int i = 0; i < m_TapComponentToColors.Count; ++i)
        {
            if (m_TapComponentToColors[i] != null)
            {
                m_TapComponentToColors[i].Initialize(this);
            }
        }

        // Selects the default entry without any tween. Only the colour is pushed, so brush mode,
        // size and texture stay at the canvas defaults until the first tap.
        m_CurrentTapComponent = m_TapComponentToColors[m_DefaultColorIndex];
        m_Canvas.BrushColor = m_TapComponentToColors[m_DefaultColorIndex].GetColor();
    }

    /// <summary>
    /// Handles a tap on a chalk entry and is a no-op while the feature is disabled.
    /// </summary>
    public void UpdateCanvasColorAndBrushMode(Color color, TelraTia.Drawing.Canvas.eBrushMode brushMode, Transform selectedChalk, TapComponentToColor selectedTapComponent, bool isEraser, Texture2D brushTexture, float brushSize)
    {
        if(!m_IsFeatureEnabled)
        {
            return;
        }

        m_IsEraser = isEraser;
        // The current entry and the scale tweens only change when a different chalk transform is
        // chosen; the brush values below are reapplied either way.
        if (m_CurrentSelectedChalk != selectedChalk)
        {
            if (m_CurrentSelectedChalk != null)
            {
                m_ScaleDownTween = m_CurrentSelectedChalk.transform.DOScale(m_ChalkDefaultScale, SCALE_DOWN_TIME).SetEase(Ease.OutBounce);
            }
            m_CurrentSelectedChalk = selectedChalk;
            m_CurrentTapComponent = selectedTapComponent;
            // The new chalk's transform is used without a null check, so every entry needs its
            // chalk assigned.
            m_ScaleUpTween = m_CurrentSelectedChalk.transform.DOScale(m_ChalkSelectedScale, SCALE_UP_TIME).SetEase(Ease.OutBounce);
        }
        m_Canvas.BrushColor = color;
        m_Canvas.BrushScale = brushSize;
        m_Canvas.BrushTexture = brushTexture;
        m_Canvas.SwitchBrushMode(brushMode);
    }

    /// <summary>
    /// The base call has already drawn the starting dot; storing the position here lets the first
    /// move be compared against it.
    /// </summary>
    public override void OnDragBegin()
    {
        base.OnDragBegin();

        if(!m_IsFeatureEnabled)
        {
            return;
        }

        InteractableComponent interactableComponent = m_InteractiveObject.GetInteractiveComponent<InteractableComponent>();
        TouchEvent touch = interactableComponent.CurrentTouchEvent;

        m_LastTouchPosition = touch.position;
    }

    public override void OnDragMoved()
    {
        // Must run first: it refreshes m_WasLastTouchesInsideTexture and the raycast fields that
        // the sound and particle logic below reads.
        base.OnDragMoved();

        if(!m_IsFeatureEnabled)
        {
            return;
        }

        InteractableComponent interactableComponent = m_InteractiveObject.GetInteractiveComponent<InteractableComponent>();
        TouchEvent touch = interactableComponent.CurrentTouchEvent;

        // Starts the loop only when the finger moved, no loop is playing and the touch is on the
        // board.
        if (m_LastTouchPosition != touch.position && !m_IsPlayingSFX && m_WasLastTouchesInsideTexture[touch.fingerId])
        {
            if (!m_IsEraser)
            {
                AudioManager.Instance.Play3DLoopingSFXUnderTransform(m_CurrentSelectedChalk.gameObject, AudioManager.eSfxType.SFX, m_CurrentSelectedChalk, "TORROFEN_Kitch_Chalk_START", "TORROFEN_Kitch_Chalk_LOOP", "TORROFEN_Kitch_Chalk_END", "ChalkSFX", null);
            }
            else
            {
                AudioManager.Instance.Play3DLoopingSFXUnderTransform(m_CurrentSelectedChalk.gameObject, AudioManager.eSfxType.SFX, m_CurrentSelectedChalk, "TORROFEN_Kitch_Rag_START", "TORROFEN_Kitch_Rag_LOOP", "TORROFEN_Kitch_Rag_END", "TransformationSFX", null);
            }
            m_IsPlayingSFX = true;
        }
        else if ((m_LastTouchPosition == touch.position && m_IsPlayingSFX) || !m_WasLastTouchesInsideTexture[touch.fingerId])
        {
            if (!m_IsEraser)
            {
                AudioManager.Instance.StopLooping3DSFX("ChalkSFX", m_CurrentSelectedChalk.gameObject);
            }
            else
            {
                AudioManager.Instance.StopLooping3DSFX("TransformationSFX", m_CurrentSelectedChalk.gameObject);
            }

            m_IsPlayingSFX = false;
        }

        m_LastTouchPosition = touch.position;

        // Particles follow the latest raycast hit only while erasing; losing the hit or using
        // chalk stops them.
        if (m_IsEraser)
        {
            if (m_LastRayCastHitSuccess)
            {
                m_ParticleSystem.transform.position = m_LastRayCastHit.point;

                if (!m_ParticleSystem.isPlaying)
                {
                    m_ParticleSystem.Play();
                }
            }
            else
            {
                m_ParticleSystem.Stop();
            }
        }
        else
        {
            m_ParticleSystem.Stop();
        }
    }

    /// <summary>
    /// Stops particles and the loop that matches the current mode, then stores the release
    /// position.
    /// </summary>
    public override void OnDragEnd()
    {
        base.OnDragEnd();

        if(!m_IsFeatureEnabled)
        {
            return;
        }

        m_ParticleSystem.Stop();

        if (!m_IsEraser)
        {
            AudioManager.Instance.StopLooping3DSFX("ChalkSFX", m_CurrentSelectedChalk.gameObject);
        }
        else
        {
            AudioManager.Instance.StopLooping3DSFX("TransformationSFX", m_CurrentSelectedChalk.gameObject);
        }

        m_IsPlayingSFX = false;

        InteractableComponent interactableComponent = m_InteractiveObject.GetInteractiveComponent<InteractableComponent>();
        TouchEvent touch = interactableComponent.CurrentTouchEvent;
        m_LastTouchPosition = touch.position;
    }

    /// <summary>
    /// While the feature is disabled, Save returns an empty table and writes nothing.
    /// </summary>
    public override Hashtable Save()
    {
        if(!m_IsFeatureEnabled)
        {
            m_SavedHashtable.Clear();
            return m_SavedHashtable;
        }

        // only save to the disk if we have space - as indicated by the NativeMemoryWarning class
        NativeMemoryWarning canSave = new NativeMemoryWarning();
        // If there is not enough disk space nothing is written and the table keeps whatever the
        // last successful Save put in it.
        if (canSave.HasSufficientDiskSpace())
        {
            // Copies the GPU render texture into a readable Texture2D for writing; it is destroyed
            // once the file is saved.
            Texture2D texture = DrawingHelper.RenderTextureToTexture2D(m_Canvas.RenderTexture);
            string fileName = string.Empty;

            bool foundMatch = m_LifeEventBuiltInTexturePaths.ContainsKey(ApplicationServices.Instance.LifeEventService.ActiveLifeEventID);
            if (ApplicationServices.Instance.LifeEventService.ActiveLifeEventID != LifeEvent.LifeEventID.NONE && foundMatch)
            {
                // Reuses the key Load stored, the event ID followed by the year, giving a name
                // such as BlackboardCanvasTexture_CANDLE_NIGHT<year>, which is the same name Load
                // builds for that event and year.
                string activeEventString = SaveManager.Instance.Load(CURRENT_LIFE_EVENT, LifeEvent.LifeEventID.NONE.ToString());
                fileName = string.Format("{0}_{1}", SAVE_TEXTURE_FILENAME, activeEventString);
            }
            else
            {
                //Treat as default.
                fileName = SAVE_TEXTURE_FILENAME;
            }

            ImageManager.SaveTextureToDisk(CachedDirectoryPath, fileName, texture);

            m_SavedHashtable.Clear();

            UnityEngine.Object.Destroy(texture);
            // The value is always true; this key only flags that a file was written.
            m_SavedHashtable.Add(SAVED_TEXTURE_BOOL_KEY, true);
        }
        return m_SavedHashtable;
    }

    public override void Load(Hashtable content)
    {
        base.Load(content);

        // Without the application services nothing is loaded and the canvas keeps its current
        // content.
        if (!ApplicationServices.IsInstanceNull && ApplicationServices.Instance.LifeEventService != null)
        {
            Texture2D loadedTexture = null;
            // Adding the year to the key means the built-in texture for an event is applied once
            // per event per year.
            int currentYear = ValidatedTimeHelper.CurrentTime.Year;

            string activeLifeEventLastYearString = SaveManager.Instance.Load(CURRENT_LIFE_EVENT, LifeEvent.LifeEventID.NONE.ToString());
            string currentLifeEventString = ApplicationServices.Instance.LifeEventService.ActiveLifeEventID.ToString() + currentYear.ToString();
            bool isActive = (ApplicationServices.Instance.LifeEventService.ActiveLifeEventID != LifeEvent.LifeEventID.NONE);

            // Only load life events textures if the status doesn't match and there is a texture for the event
            bool foundMatch = m_LifeEventBuiltInTexturePaths.ContainsKey(ApplicationServices.Instance.LifeEventService.ActiveLifeEventID);

            // Runs on the first load of an event in a given year: it stores the new key and shows
            // the built-in texture instead of any saved per-event file.
            if (isActive && currentLifeEventString != activeLifeEventLastYearString && foundMatch)
            {
                SaveManager.Instance.Save(CURRENT_LIFE_EVENT, currentLifeEventString);
                loadedTexture = LoadBuiltInFile(m_LifeEventBuiltInTexturePaths[ApplicationServices.Instance.LifeEventService.ActiveLifeEventID]);
            }
            else
            {
                string fileName = string.Empty;

                // The same event and year have been seen before, so the drawing saved for that
                // event is loaded.
                if (isActive && foundMatch)
                {
                    fileName = string.Format("{0}_{1}", SAVE_TEXTURE_FILENAME, currentLifeEventString);
                }
                else
                {
                    // We need to treat reset state as default. If we don't do this, if we exit the life event it will load the null texture.
                    SaveManager.Instance.Save(CURRENT_LIFE_EVENT, LifeEvent.LifeEventID.NONE.ToString());
                    // With no event, or an event that has no built-in texture, the default file is
                    // used.
                    fileName = SAVE_TEXTURE_FILENAME;
                }

                loadedTexture = ImageManager.LoadTextureFromDisk(CachedDirectoryPath, fileName);
            }

            // When no texture is found, the canvas is left as it is.
            if (loadedTexture != null)
            {
                LoadTextureToCanvas(loadedTexture);
            }
        }
    }

    /// <summary>
    /// We call this function when the app is about to pause, (potentially due to having to restock)
    /// We don't ever want to replace the save file, so we only restock if we have it in memory. 
    /// We do this as we have the feature to not wipe the canvas when restocking.
    /// </summary>
    public void RestockLoadLifeEventBlackBoard()
    {
        // Unlike Load, this has no services null check and leaves the stored key and saved files
        // untouched; it reapplies the built-in texture whenever an event that has one is active.
        bool foundMatch = m_LifeEventBuiltInTexturePaths.ContainsKey(ApplicationServices.Instance.LifeEventService.ActiveLifeEventID);

        if (ApplicationServices.Instance.LifeEventService.ActiveLifeEventID != LifeEvent.LifeEventID.NONE && foundMatch)
        {
            Texture2D loadedTexture = LoadBuiltInFile(m_LifeEventBuiltInTexturePaths[ApplicationServices.Instance.LifeEventService.ActiveLifeEventID]);

            if (loadedTexture != null)
            {
                LoadTextureToCanvas(loadedTexture);
            }
        }
    }

    /// <summary>
    /// For example, the CANDLE_NIGHT entry resolves to
    /// Textures/BlackBoardCanvas/CandleLightBlackBoardCanvasTexture; Resources.Load returns null
    /// when nothing is found at that path.
    /// </summary>
    protected Texture2D LoadBuiltInFile(string fileName)
    {
        // This hack allows us to load textures already in the restricted Resources folder. Not ideal, but works fine.
        string path = Path.Combine(BUILT_IN_TEXTURE_FOLDER, fileName);
        return Resources.Load<Texture2D>(path);
    }

    /// <summary>
    /// Blit copies the texture over the whole render texture, scaled to its size, replacing
    /// everything drawn before.
    /// </summary>
    protected void LoadTextureToCanvas(Texture2D texture)
    {
        Graphics.Blit(texture, m_Canvas.RenderTexture);
    }
    #endregion Virtual Methods
}
