using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// Controlls the gradient and sequence updates of the dance-floor on the DJ level.
/// </summary>
public class DanceFloorController : MonoBehaviour
{
    // The min and max times between dancefloor step updates
    private const float MIN_UPDATE_COLOR_WAIT_TIME = 0.45f;
    private const float MAX_UPDATE_COLOR_WAIT_TIME = 0.8f;

    // The color the dancefloor should turn to when deactivated.
    private static readonly Color DANCE_FLOOR_OFF_COLOR = Color.gray;

    // The key for the game scene this script can be run on.
    private const string GAME_SCENE_KEY = "GameScene";

    // The amount of time it takes for a vertex color animator to go from one color to the other.
    private const float INDIVIDUAL_COLOR_UPDATE_DURATION = 0.1f;

    // The amount of time the floor takes to turn off.
    private const float TURN_OFF_DURATION = 0.1f;

    [SerializeField] private DancePatternData m_PatternData;
    [SerializeField] private bool m_IsInStore = false;
    [SerializeField] private DJColourButtonController m_DJButtonController;

    // The list of possible colours that the dance floor can use.
    [Header("DFC - Components")]
    [SerializeField] private List<Color> m_DanceFloorColors = new List<Color>();

    // The list of colour gradients that the dance floor can use.
    [SerializeField] private List<Gradient> m_ColorGradients = new List<Gradient>();

    // The list of the colour animator components, held on each square, that are used to control shading across the dancefloor.
    [SerializeField] private List<VertexColorAnimator> m_VertexColorAnimators = new List<VertexColorAnimator>();
    public List<VertexColorAnimator> VertexColorAnimators { get { return m_VertexColorAnimators; } }

    /// <summary>
    /// This timer sets the step rhythm; each run uses a new random length between 0.45 and 0.8
    /// seconds.
    /// </summary>
    private Timer m_UpdateColorTimer = new Timer(MIN_UPDATE_COLOR_WAIT_TIME);

    public CarpetDanceAreaPattern CurrentPattern { get; set; }

    private Color RandomColor
    {
        get
        {
            // The int Range excludes the upper bound, so every index is a valid one; an empty list
            // would throw.
            return m_DanceFloorColors[UnityEngine.Random.Range(0, m_DanceFloorColors.Count)];
        }
    }

    private Gradient RandomColorGradient
    {
        get
        {
            return m_ColorGradients[UnityEngine.Random.Range(0, m_ColorGradients.Count)];
        }
    }

    private float RandomWaitTime
    {
        get
        {
            return UnityEngine.Random.Range(MIN_UPDATE_COLOR_WAIT_TIME, MAX_UPDATE_COLOR_WAIT_TIME);
        }
    }

    private void Start()
    {
        // The floor starts only when the current view is the game scene; anywhere else Initialize
        // has to be called by other code.
        if (FlowManager.Instance.CurrentView.name == GAME_SCENE_KEY)
        {
            Initialize();
        }
    }

    private void Update()
    {
        if (m_UpdateColorTimer != null)
        {
            m_UpdateColorTimer.Update();
        }
    }

    private void OnDestroy()
    {
        TryCleanUp();
    }

    // Called when the game scene is initialized and sets whether the dance floor system follows the pause manager.
    public void Initialize()
    {
        for (int i = 0; i < m_VertexColorAnimators.Count; i++)
        {
            // In the store the animators and the timer ignore the pause manager, so the floor
            // keeps running there.
            m_VertexColorAnimators[i].Initialize(!m_IsInStore);
        }

        m_UpdateColorTimer.IsHandlingPauseManager = !m_IsInStore;
        // This is added with +=, so calling Initialize twice would advance the pattern twice per
        // tick.
        m_UpdateColorTimer.m_OnDone += IterateDanceFloorPattern;

        SetDanceFloorToOff();
    }

    // This should be called on activity start
    public void StartDanceFloorSequence()
    {
        // Both buttons must be present, because their current colours seed the first step.
        if (m_DJButtonController == null || m_DJButtonController.LeftButton == null || m_DJButtonController.RightButton == null)
        {
            return;
        }

        if (m_PatternData != null)
        {
            CurrentPattern = m_PatternData.GrabRandomPattern();

            // A pattern that has never been stepped may have no current step, so it is reset to
            // step 0 before being read.
            if (CurrentPattern.CurrentStep == null)
            {
                CurrentPattern.Reset();
            }
            UpdateSpecifiedColors(CurrentPattern.CurrentStep.ColourOneLocations, m_DJButtonController.LeftButton.CurrentColor.Value, DJColourButtonComponent.DJButtonSideEnum.LEFT);
            UpdateSpecifiedColors(CurrentPattern.CurrentStep.ColourTwoLocations, m_DJButtonController.RightButton.CurrentColor.Value, DJColourButtonComponent.DJButtonSideEnum.RIGHT);

            m_UpdateColorTimer.Start(RandomWaitTime);
        }
    }

    // This should be called on activity end and stops the color iteration process.
    public void StopDanceFloorSequence()
    {
        m_UpdateColorTimer.Stop();
        SetDanceFloorToOff();
    }

    // The cleanup logic to remove our references on this object
    public void TryCleanUp()
    {
        m_UpdateColorTimer.Stop();
        m_UpdateColorTimer.m_OnDone = null;
    }

    // Resets the dance floor back to off.
    private void SetDanceFloorToOff()
    {
        for (int i = 0; i < m_VertexColorAnimators.Count; i++)
        {
            m_VertexColorAnimators[i].SetColor(DANCE_FLOOR_OFF_COLOR, TURN_OFF_DURATION);
        }
    }

    // Called when the timer is done, This iterates to the next color pattern, swaps color for that pattern, and restarts the timer.
    private void IterateDanceFloorPattern()
    {
        // The step's two colours are swapped before moving on, so they trade places on every tick.
        // With pink as colour one and blue as colour two, the next step shows blue on colour-one
        // tiles and pink on colour-two tiles.
        Color oldColor = CurrentPattern.CurrentStep.m_ColorOne;

        CurrentPattern.CurrentStep.m_ColorOne = CurrentPattern.CurrentStep.m_ColorTwo;
        CurrentPattern.CurrentStep.m_ColorTwo = oldColor;

        Color newColor1 = CurrentPattern.CurrentStep.m_ColorOne;
        Color newColor2 = CurrentPattern.CurrentStep.m_ColorTwo;

        // When the pattern has used up its repeats, another random pattern is taken, and it may be
        // the same one again.
        if (!CurrentPattern.IterateStep())
        {
            CurrentPattern = m_PatternData.GrabRandomPattern();
        }

        if (CurrentPattern.CurrentStep == null)
        {
            CurrentPattern.Reset();
        }
        UpdateSpecifiedColors(CurrentPattern.CurrentStep.ColourOneLocations, newColor1, DJColourButtonComponent.DJButtonSideEnum.LEFT);
        UpdateSpecifiedColors(CurrentPattern.CurrentStep.ColourTwoLocations, newColor2, DJColourButtonComponent.DJButtonSideEnum.RIGHT);

        m_UpdateColorTimer.Start(RandomWaitTime);
    }

    /// <summary>
    /// Updates whatever colour animators are passed to the passed in colour, is public so individual buttons can influence the dancefloor if they have been pressed.
    /// </summary>
    public void UpdateSpecifiedColors(List<int> pattern, Color newColor, DJColourButtonComponent.DJButtonSideEnum side = DJColourButtonComponent.DJButtonSideEnum.NONE)
    {
        // The side decides which colour of the current step is written back, so later swaps pick
        // up a colour set by a button. NONE only paints tiles. Every tile index must be within the
        // range of m_VertexColorAnimators.
        if (pattern != null)
        {
            for (int i = 0; i < pattern.Count; i++)
            {
                if (side != DJColourButtonComponent.DJButtonSideEnum.NONE)
                {
                    // The stored step colour is written only while the list has items, so an empty
                    // list leaves it unchanged.
                    if (side == DJColourButtonComponent.DJButtonSideEnum.LEFT)
                    {
                        CurrentPattern.CurrentStep.m_ColorOne = newColor;
                    }
                    else
                    {
                        CurrentPattern.CurrentStep.m_ColorTwo = newColor;
                    }
                }

                m_VertexColorAnimators[pattern[i]].SetColor(newColor, INDIVIDUAL_COLOR_UPDATE_DURATION);
            }
        }
    }
}
