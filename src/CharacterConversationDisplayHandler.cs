using DG.Tweening;
using UnityEngine;

/// <summary>
/// Manages either the two-topic choice or the single spoken topic bubble. Showing one always hides
/// the other.
/// </summary>
public class CharacterConversationDisplayHandler : MonoBehaviour
{
    [Header("CCDH - Components")]

    [SerializeField]
    private CharacterTopicSelectionHandler m_TopicSelectionHandler1;

    [SerializeField]
    private CharacterTopicSelectionHandler m_TopicSelectionHandler2;

    [SerializeField]
    private BaseTopicDisplayHandler m_ConversationHandler;

    // Called when a topic has been chosen.
    private System.Action<GameEnums.eConversationTopicType> m_OnTopicChosen;

    // ===================  MonoBehaviours  ==================================

    private void OnDestroy()
    {
        m_OnTopicChosen = null;
    }

    // ===================  Public Functions  ==================================

    public void Initialize()
    {
        m_TopicSelectionHandler1.Initialize(OnTopicChosen);
        m_TopicSelectionHandler2.Initialize(OnTopicChosen);

        // The spoken bubble is not tappable, so it is given no tap callback.
        m_ConversationHandler.Initialize(null);
    }

    /// <summary>
    /// Sets the 2 Topic Selection types, and the callback for when one is chosen
    /// </summary>
    public void ShowTopicSelection(GameEnums.eConversationTopicType topic1, GameEnums.eConversationTopicType topic2,
        System.Action<GameEnums.eConversationTopicType> onTopicChosenCallback)
    {
        // While the video mode hides the UI, nothing is shown and the callback is never
        // registered.
        if (!SingletonComponent<BDHVideoMode>.IsInstanceNull)
        {
            if (SingletonComponent<BDHVideoMode>.Instance.IsHidingUI == true)
            {
                return;
            }
        }

        HideConversationBubble();

        m_TopicSelectionHandler1.Show(topic1);
        m_TopicSelectionHandler2.Show(topic2);

        if (onTopicChosenCallback != null)
        {
            // The callback is added rather than assigned, so calling ShowTopicSelection again
            // before a choice stacks callbacks. They are cleared only by a choice or by
            // HideTopicSelection.
            m_OnTopicChosen += onTopicChosenCallback;
        }
    }

    /// <summary>
    /// Handles hiding the 2 topic selection handlers.
    /// </summary>
    public void HideTopicSelection()
    {
        if (m_TopicSelectionHandler1 != null)
        {
            m_TopicSelectionHandler1.Hide();
        }
        if (m_TopicSelectionHandler2 != null)
        {
            m_TopicSelectionHandler2.Hide();
        }

        // Hiding drops any pending callback, so a later tap will not report a choice.
        m_OnTopicChosen = null;
    }

    /// <summary>
    /// Shows the conversation topic icon.
    /// </summary>
    /// <param name="topicType"></param>
    public void ShowConversationBubble(GameEnums.eConversationTopicType topicType, CharacterComponent character)
    {
        if(!SingletonComponent<BDHVideoMode>.IsInstanceNull)
        {
            if(SingletonComponent<BDHVideoMode>.Instance.IsHidingUI == true)
            {
                return;
            }
        }

        // This also drops a pending topic choice callback.
        HideTopicSelection();

        if (m_ConversationHandler != null)
        {
            m_ConversationHandler.Show(topicType, character);
        }
    }

    /// <summary>
    /// Hides the conversation topic icon
    /// </summary>
    public void HideConversationBubble()
    {
        m_ConversationHandler.Hide();
    }

    /// <summary>
    /// Triggers the selected topic to play the "selected animation", and the
    /// unselected topic to play the "unselected animation"  Finally
    /// calls the onAnimationdOneCallback, if provided.
    /// </summary>
    public void PlayTopicSelectedAnimation(GameEnums.eConversationTopicType chosenTopicType, System.Action onAnimationDoneCallback)
    {
        // Determans which topic handler is selected and unselected
        CharacterTopicSelectionHandler selectedTopicHandler =  m_TopicSelectionHandler1.CurrentTopicType == chosenTopicType? m_TopicSelectionHandler1 : m_TopicSelectionHandler2;
        // If neither handler holds the chosen topic, handler 2 counts as selected and handler 1 as
        // unselected.
        CharacterTopicSelectionHandler unselectedTopicHandler = (selectedTopicHandler != m_TopicSelectionHandler1? m_TopicSelectionHandler1 : m_TopicSelectionHandler2);

        // Plays the animations
        selectedTopicHandler.PlaySelectedAnimation(onAnimationDoneCallback);
        unselectedTopicHandler.PlayNotSelectedAnimation();
    }

    // ===================  Event Handlers ==================================

    /// <summary>
    /// Gets calle dwhen a topic is chosen.  Send the information along
    /// the handlers callback
    /// </summary>
    /// <param name="topicType"></param>
    private void OnTopicChosen(GameEnums.eConversationTopicType topicType)
    {
        // The callback is cleared after the first choice, so only one choice is reported per show.
        if (m_OnTopicChosen != null)
        {
            m_OnTopicChosen(topicType);
        }

        // Kills the callback
        m_OnTopicChosen = null;
    }
}
