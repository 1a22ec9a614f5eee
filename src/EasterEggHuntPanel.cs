using System.Collections.Generic;
using TelraTia.Extensions;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// Shows collected eggs on a row of anchors and plays a gift payoff when every fifth egg is
/// collected.
/// </summary>
public class EasterEggHuntPanel : MonoBehaviour
{
    [System.Serializable]
    public class EggAnchor
    {
        public Transform m_Anchor;
        public Transform m_GenericEgg;
        public AlriLix m_EasterEgg;
    }

    // Serializables

    [SerializeField] protected EliteUIPanel m_EasterPanel;
    [SerializeField] protected List<EggAnchor> m_EggAnchors;
    [SerializeField] protected Transform m_GiftVisualContainer;

    // Variables
    protected EasterLifeEventManager m_EasterLifeEventManager = null;
    protected EasterGiftPayoff m_EasterGiftPayoff = null;
    protected Queue<string> m_EggsCollectedQueue = new Queue<string>();
    protected int m_NumberOfCollectedEggsAssigned = 0;
    protected Sequence m_Sequence;
    /// <summary>
    /// Each Start restarts the countdown, so the panel hides 4 seconds after the last egg flip or
    /// show.
    /// </summary>
    protected Timer m_PanelVisibilityTimer = new Timer(PANEL_VISIBILITY_DURATION, false);

    // Constants
    private const float EGG_ROTATION_SPEED = 0.2f;
    private const float PANEL_VISIBILITY_DURATION = 4f;
    private const float EGG_FLIP_DELAY = 0.6f;
    private static readonly Vector3 UP_VECTOR = Vector3.up;
    private const string EASTER_GIFT_PAYOFF = "Prefabs/UI/EasterGiftPayoff";
    private const string NAME_OF_EGG_COLLECTED_SAVE_KEY = "NAME_OF_EGG_COLLECTED_";
    private static readonly Dictionary<string, string> EASTER_EGG_TO_ALRILIX_ID = new Dictionary<string, string>()
    {
        { "VIPPinkYellowEasterEgg", "VIPEggUI_01" },
        { "VIPGreenEasterEgg", "VIPEggUI_02" },
        { "VIPRedEasterEgg", "VIPEggUI_03" },
        { "VIPPurpleEasterEgg", "VIPEggUI_04" },
        { "VIPOrangeEasterEgg", "VIPEggUI_05" }
    };

    #region Mono Behaviour

    private void Awake()
    {
        if (m_EasterPanel != null)
        {
            m_EasterPanel.OnCompleteCallback += OnPanelAnimationDone;
        }

        // Turn off easter eggs on anchors, until we need them
        for (int i = 0; i < m_EggAnchors.Count; i++)
        {
            m_EggAnchors[i].m_EasterEgg.gameObject.SetActive(false);
        }

        // Find the number of easter eggs collected to set the index to assign the next easter egg
        m_NumberOfCollectedEggsAssigned = EasterLifeEventManager.SavedNumberOfEggHuntEggsCollected % EasterLifeEventManager.TOTAL_EGG_REQUIRED_FOR_REWARD;

        // Load the easter eggs
        for (int i = 0; i < m_NumberOfCollectedEggsAssigned; i++)
        {
            string easterEggName = SaveManager.Instance.Load(NameOfEggCollectedSaveKey(i), string.Empty);
            // If we didn't find a saved easter egg, we don't need to deal with it. Not a proper easter egg.
            if (!easterEggName.Equals(string.Empty))
            {
                SetupEggAtAnchor(i, easterEggName);

                // Restored eggs face front immediately with their generic backing hidden, skipping
                // the flip animation.
                m_EggAnchors[i].m_EasterEgg.transform.localRotation = Quaternion.Euler(Vector3.zero);
                m_EggAnchors[i].m_GenericEgg.gameObject.SetActive(false);
            }
        }

        // Hide the panel when this timer runs out
        m_PanelVisibilityTimer.m_OnDone = () =>
        {
            m_EasterPanel.Hide(false);
        };
    }

    private void OnDestroy()
    {
        if (m_EasterPanel != null)
        {
            m_EasterPanel.OnCompleteCallback -= OnPanelAnimationDone;
        }

        if (m_Sequence != null)
        {
            m_Sequence.Kill(true);
            m_Sequence = null;
        }
    }

    private void Update()
    {
        if (m_PanelVisibilityTimer != null)
        {
            m_PanelVisibilityTimer.Update();
        }
    }

    #endregion

    #region Initialization

    public void Init(EasterLifeEventManager manager)
    {
        m_EasterLifeEventManager = manager;
    }

    #endregion

    #region Public Methods

    public void EggFound(string name)
    {
        // Eggs still waiting in the queue already own the slots after the assigned ones
        int slotIndex = m_NumberOfCollectedEggsAssigned + m_EggsCollectedQueue.Count;

        // Save the name to the save string
        SaveManager.Instance.Save(NameOfEggCollectedSaveKey(slotIndex), name);

        // Start Reward Sequence if the 5th egg has popped
        if (((slotIndex + 1) % EasterLifeEventManager.TOTAL_EGG_REQUIRED_FOR_REWARD) == 0)
        {
            ApplicationServices.Instance.AndroidBackButtonService.SetBackButtonType(AndroidBackButtonService.eBackButtonType.PAYOFF_SEQUENCE, null);
            // Touch input stays off until the gift reaches the centre of the screen in the payoff.
            TouchManager.Instance.IsHandlingTouches = false;
        }

        m_EggsCollectedQueue.Enqueue(name);

        // A visible panel animates at once; otherwise the egg waits in the queue until the panel's
        // show animation finishes.
        if (!m_EasterPanel.IsHidden && !m_EasterPanel.IsHidding)
        {
            TryStartEggCollectedAnimation();
        }
        else
        {
            // Turn on the visual container
            m_GiftVisualContainer.gameObject.SetActive(true);

            // Turn on and start the timer
            m_EasterPanel.Show();
            m_PanelVisibilityTimer.Start();
        }
    }

    #endregion

    #region Private Members

    /// <summary>
    /// After a hide with no eggs assigned, as just after a payoff, the sprites are flipped back to
    /// their hidden state for the next set.
    /// </summary>
    protected void OnPanelAnimationDone(bool isHidden, EliteUIPanel panel)
    {
        if (isHidden)
        {
            // If this is the first egg of the hunt, reset the egg sprites
            if (m_NumberOfCollectedEggsAssigned == 0)
            {
                ResetSprites();
            }
        }
        else
        {
            TryStartEggCollectedAnimation();
        }
    }

    protected void TryStartEggCollectedAnimation()
    {
        // Handles only the front of the queue; later eggs wait for the next panel show animation.
        if (m_EggsCollectedQueue.Count > 0)
        {
            // Indexes the anchor list directly, so it needs at least five anchors or the fifth egg
            // throws.
            EggAnchor anchor = m_EggAnchors[m_NumberOfCollectedEggsAssigned];

            Transform easterEggTransform = SetupEggAtAnchor(m_NumberOfCollectedEggsAssigned, m_EggsCollectedQueue.Peek());

            // Do rotation
            if (m_Sequence != null)
            {
                m_Sequence.Kill(true);
            }

            // Killing with completion first snaps any running flip to its end and fires its
            // callbacks, so earlier eggs still land face up.
            m_Sequence = DOTween.Sequence()
                .AppendInterval(EGG_FLIP_DELAY)
                .Append(anchor.m_GenericEgg
                .DOLocalRotate(UP_VECTOR * 90f, EGG_ROTATION_SPEED, RotateMode.Fast)
                .SetRelative()
                .OnComplete(() =>
                {
                    AudioManager.Instance.PlaySFX("BDH_Garden_EggUI");
                }))
                .Append(easterEggTransform
                .DOLocalRotate(UP_VECTOR * -90f, EGG_ROTATION_SPEED, RotateMode.Fast)
                .SetRelative()
                .OnComplete(TryStartGiftPayoff));

            // The slot and queue advance as soon as the tween is built, not when it finishes, so
            // the payoff check at the end sees the new count.
            m_NumberOfCollectedEggsAssigned++;
            m_EggsCollectedQueue.Dequeue();

            m_PanelVisibilityTimer.Start();
        }
    }

    protected Transform SetupEggAtAnchor(int anchorIndex, string eggName)
    {
        if (anchorIndex < m_EggAnchors.Count
            && EASTER_EGG_TO_ALRILIX_ID.ContainsKey(eggName))
        {
            EggAnchor anchor = m_EggAnchors[anchorIndex];
            anchor.m_EasterEgg.SwitchSprite(EASTER_EGG_TO_ALRILIX_ID[eggName]);

            // Starts edge-on at 90 degrees so the -90 relative rotation in the sequence turns it
            // to face front.
            anchor.m_EasterEgg.transform.localRotation = Quaternion.Euler(UP_VECTOR * 90f);
            anchor.m_EasterEgg.gameObject.SetActive(true);

            return anchor.m_EasterEgg.transform;
        }

        return null;
    }

    protected void ClearPanelData()
    {
        // Remove all saved setup data
        m_NumberOfCollectedEggsAssigned = 0;
        for (int i = 0; i < EasterLifeEventManager.TOTAL_EGG_REQUIRED_FOR_REWARD; i++)
        {
            SaveManager.Instance.Remove(NameOfEggCollectedSaveKey(i));
        }
    }

    protected void ResetSprites()
    {
        // Reset anchors of egg backing
        for (int i = 0; i < m_EggAnchors.Count; i++)
        {
            EggAnchor anchor = m_EggAnchors[i];
            anchor.m_GenericEgg.transform.localRotation = Quaternion.Euler(Vector3.zero);
            anchor.m_GenericEgg.gameObject.SetActive(true);
        }

        // Rotate easter eggs so their backs are faced for anchors that have not had eggs collected
        for (int i = 0; i < m_EggAnchors.Count; i++)
        {
            EggAnchor anchor = m_EggAnchors[i];
            anchor.m_EasterEgg.transform.localRotation = Quaternion.Euler(UP_VECTOR * 90f);
        }
    }

    protected string NameOfEggCollectedSaveKey(int index)
    {
        return NAME_OF_EGG_COLLECTED_SAVE_KEY + index;
    }

    protected void TryStartGiftPayoff()
    {
        // True only after the fifth flip, since the counter reaches 5 there.
        if (m_NumberOfCollectedEggsAssigned >= EasterLifeEventManager.TOTAL_EGG_REQUIRED_FOR_REWARD)
        {
            // Can not interact with any other egg
            m_EasterLifeEventManager.SetAllEggsTappable(false);
            // Resets the slot counter to 0 and removes all five saved names, so the next set
            // starts at the first anchor.
            ClearPanelData();

            // Don't need to hide the panel, if we turn it back on, the panel will start to hide
            m_PanelVisibilityTimer.Pause();

            // Show the payoff starting from the gift visual container
            m_EasterGiftPayoff = Resources.Load<EasterGiftPayoff>(EASTER_GIFT_PAYOFF);
            if (m_EasterGiftPayoff != null)
            {
                m_EasterGiftPayoff = Instantiate(m_EasterGiftPayoff, m_EasterLifeEventManager.transform);
                m_EasterGiftPayoff.Initialize(OnPayoffComplete);
                m_EasterGiftPayoff.transform.position = Vector3.zero;
                m_EasterGiftPayoff.OnGiftMovedToCenterScreenAction += () =>
                {
                    m_EasterPanel.Hide(false);
                    // Re-enable Touch Handling
                    TouchManager.Instance.IsHandlingTouches = true;
                    Resources.UnloadUnusedAssets();
                };
            }
            m_GiftVisualContainer.gameObject.SetActive(false);
            // Called outside the null check, so a missing payoff prefab throws here.
            m_EasterGiftPayoff.StartGiftPayoff(m_GiftVisualContainer.position, new Vector3());
        }
    }

    protected void OnPayoffComplete()
    {
        ApplicationServices.Instance.AndroidBackButtonService.SetBackButtonType(AndroidBackButtonService.eBackButtonType.DEFAULT, null);
        m_EasterPanel.Hide(false);
        // Interact with all eggs again!
        m_EasterLifeEventManager.SetAllEggsTappable(true);
        GameServices.Instance.UIService.ShowUI(true);
    }

    #endregion
}
