/*
 * Builds the cookbook's home page by turning each serialized ButtonData entry into a navigation
 * button on the HomePageScroller, looking up its recipe item by name through RecipeService. Page
 * lifecycle calls switch the scroller on and off and reset its positions. Opening the page queues
 * a voice-over once when any button reports a new recipe. A hint timer is ticked every frame and
 * stopped on destroy.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class CookbookHomePage : CookbookPageBase
{
    private const float HINT_VO_DURATION = 15f;

    [SerializeField] protected HomePageScroller m_Scroller;
    [SerializeField] protected List<ButtonData> m_ButtonData = new List<ButtonData>();

    protected List<BaseNavigationButton> m_NavigationButtons = new List<BaseNavigationButton>();
    /// <summary>
    /// Runs for HINT_VO_DURATION seconds; Update advances it each frame.
    /// </summary>
    protected Timer m_HintTimer = new Timer(HINT_VO_DURATION);

    //-------------------------------------------------------------------------

    [Serializable]
    public class ButtonData
    {
        /// <summary>
        /// Request passed to listeners when this button's page change fires.
        /// </summary>
        [SerializeField] protected CookbookController.PageChangeRequestData m_NavigationRequest;
        [SerializeField] protected string m_Text;
        /// <summary>
        /// Only its ItemName is used; the live RecipeItem is looked up from RecipeService in Init.
        /// </summary>
        [SerializeField] protected RecipeItem m_RecipeItemVisuals;

        public CookbookController.PageChangeRequestData NavigationRequest
        {
            get { return m_NavigationRequest; }
        }
        public string Text
        {
            get { return m_Text; }
        }
        public RecipeItem RecipeItemVisuals
        {
            get { return m_RecipeItemVisuals; }
        }
    }

    //-------------------------------------------------------------------------

    private void Update()
    {
        if (m_HintTimer != null)
        {
            m_HintTimer.Update();
        }
    }

    //-------------------------------------------------------------------------

    private void OnDestroy()
    {
        if (m_HintTimer != null)
        {
            m_HintTimer.Stop();
            // Drops the completion callback so the timer cannot call into this destroyed page.
            m_HintTimer.m_OnDone = null;
        }
    }

    //---------------------------------------------------------------------------------

    public override void Init()
    {
        base.Init();
        // The scroller must be initialized before navigation buttons are added to it.
        m_Scroller.Init();

        // Initialize navigation buttons
        for (int i = 0; i < m_ButtonData.Count; i++)
        {
            ButtonData curButtonData = m_ButtonData[i];
            // Each button shows the service's RecipeItem rather than the serialized one, so
            // service state such as newly added recipes is reflected.
            RecipeItem curRecipeItem = ApplicationServices.Instance.RecipeService.GetRecipeItem(curButtonData.RecipeItemVisuals.ItemName);
            BaseNavigationButton navigationButton = m_Scroller.AddNavigationButton(curButtonData.NavigationRequest, curButtonData.Text, curRecipeItem);
            m_NavigationButtons.Add(navigationButton);
        }
    }

    //---------------------------------------------------------------------------------

    public override void AddPageChangeListener(Action<CookbookController.PageChangeRequestData> listener)
    {
        // Listeners are attached by the scroller to each navigation button's PageChangeRequest.
        m_Scroller.AddPageChangeListener(listener);
    }
    
    //---------------------------------------------------------------------------------

    public override void OnPageOpen()
    {
        m_Scroller.Enable(true);
        m_Scroller.SetupPositions();

        // The foreach casts each stored button to HomePageNavigationButton, so every button the
        // scroller returns must be of that type.
        foreach (HomePageNavigationButton navigationButton in m_NavigationButtons)
        {
            if (navigationButton.HasNewRecipe)
            {
                // Queued once and the loop stops at the first new recipe, so several new recipes
                // still give one voice-over.
                VOController.PlayVoiceOverQueuedOnce("COOKBOOK_NEW_RECIPES_ADDED_RANDOM");
                break;
            }
        }
    }

    //---------------------------------------------------------------------------------

    public override void OnPageClose()
    {
        m_Scroller.Enable(false);
        // Stops running scroller tweens so they cannot move entries while the page is closed.
        m_Scroller.KillTweeners();
    }

    //---------------------------------------------------------------------------------

    public override void OnPageShown()
    {
        m_Scroller.SetupPositions();
    }

    //---------------------------------------------------------------------------------

    public override void OnPageHidden()
    {
    }

    //---------------------------------------------------------------------------------

    protected void OnVoHintTimerDone()
    {
        VOController.PlayVoiceOver("COOKBOOK_OPEN_HINT");
    }
}
