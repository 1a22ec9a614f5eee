/*
 * Slides a cookbook panel in and out of view and moves between its pages with a stack, where the
 * top entry is the page on screen. Init must run first: it caches the closed position, wires the
 * buttons, initialises every page, registers ProcessPageChangeRequest as each page's change
 * listener, copies the transition material, then restores the saved request or opens Home. Opening
 * a page pushes onto m_PageStack and runs a fade on the material copy, and the back button pops.
 * PageChangeRequestData carries the target page and its filters and persists them under three
 * SaveManager keys. ShowCookbook and CloseCookbook tween the panel, and OnCookBookHidden finishes
 * each slide.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class CookbookController : MonoBehaviour
{
    public enum ePageType
    {
        None = 0, // used for imitating null value
        Home,
        Search,
        RecipeCollection
    }

    [Serializable]
    public class PageChangeRequestData
    {
        public ePageType m_PageType;
        public Recipe.eCategory m_CategorySearch;      // category to filter recipes on
        [HideInInspector]
        public RecipeItem m_IngredientSearch;  // ingredient to filter recipes on

        // strings for accessing/saving recipe state to PlayerData.
        const string COOKBOOK_PAGE_TYPE_KEY = "COOKBOOK_PAGE_TYPE";
        const string COOKBOOK_CATEGORY_SEARCH_KEY = "COOKBOOK_CATEGORY_SEARCH";
        const string COOKBOOK_INGREDIENT_SEARCH_KEY = "COOKBOOK_INGREDIENT_SEARCH";

        /// <summary>
        /// Only the page-type key is checked, so a save holding only filter keys does not count as
        /// saved data.
        /// </summary>
        public bool HasSaveData
        {
            get
            {
                return SaveManager.Instance.ContainsKey(COOKBOOK_PAGE_TYPE_KEY);
            }
        }

        public void Clean()
        {
            m_PageType = ePageType.None;
            m_IngredientSearch = null;
            m_CategorySearch = Recipe.eCategory.None;
        }

        /// <summary>
        /// Enums are stored as ints and the ingredient by ItemName; the ingredient key is removed
        /// when there is no ingredient so a stale one is not restored later.
        /// </summary>
        public void Save()
        {
            SaveManager.Instance.Save(COOKBOOK_PAGE_TYPE_KEY, (int)m_PageType);
            SaveManager.Instance.Save(COOKBOOK_CATEGORY_SEARCH_KEY, (int)m_CategorySearch);
            if (m_IngredientSearch != null)
            {
                SaveManager.Instance.Save(COOKBOOK_INGREDIENT_SEARCH_KEY, m_IngredientSearch.ItemName);
            }
            else
            {
                SaveManager.Instance.Remove(COOKBOOK_INGREDIENT_SEARCH_KEY);
            }
        }
        
        /// <summary>
        /// Each field is set only when its key exists, so missing keys leave the defaults; for
        /// example, with no page-type key m_PageType stays at its default of 0, which is None.
        /// </summary>
        public static PageChangeRequestData LoadLastSavedRequest()
        {
            PageChangeRequestData request = new PageChangeRequestData();
            if (SaveManager.Instance.ContainsKey(COOKBOOK_PAGE_TYPE_KEY))
            {
                request.m_PageType = (ePageType)SaveManager.Instance.Load(COOKBOOK_PAGE_TYPE_KEY, 0);
            }

            if(SaveManager.Instance.ContainsKey(COOKBOOK_INGREDIENT_SEARCH_KEY))
            {
                string ingredientName = SaveManager.Instance.Load(COOKBOOK_INGREDIENT_SEARCH_KEY,string.Empty);
                // The name is looked up again in the recipe service, and if it no longer resolves
                // the ingredient filter is dropped.
                RecipeItem ingredient = ApplicationServices.Instance.RecipeService.GetRecipeItem(ingredientName);
                if(ingredient != null)
                {
                    request.m_IngredientSearch = ingredient;
                }
            }

            if (SaveManager.Instance.ContainsKey(COOKBOOK_CATEGORY_SEARCH_KEY))
            {
                request.m_CategorySearch = (Recipe.eCategory)SaveManager.Instance.Load(COOKBOOK_CATEGORY_SEARCH_KEY, 0);
            }
            
            return request;
        }

        /// <summary>
        /// Removing all three keys makes HasSaveData false, so the next Init with state loading
        /// opens Home.
        /// </summary>
        public static void ClearSaveData()
        {
            SaveManager.Instance.Remove(COOKBOOK_PAGE_TYPE_KEY);
            SaveManager.Instance.Remove(COOKBOOK_CATEGORY_SEARCH_KEY);
            SaveManager.Instance.Remove(COOKBOOK_INGREDIENT_SEARCH_KEY);
        }
    }

    [Serializable]
    public class PageData
    {
        [SerializeField]
        protected ePageType m_PageType;
        [SerializeField]
        protected CookbookPageBase m_Page;

        public ePageType PageType
        {
            get { return m_PageType; }
            set { m_PageType = value; }
        }

        public CookbookPageBase Page
        {
            get { return m_Page; }
            set { m_Page = value; }
        }
    }

    public const string COOKBOOK_PREFAB_PATH = "Prefabs/Cookbook/CookbookController";
    public const string ALPHA_RATIO = "_AlphaRatio";

    protected const float COOKBOOK_OPEN_CLOSE_DURATION = 0.5f;
    protected const float TRANSITION_FADE_DURATION = 0.5f;

    [SerializeField]
    protected UIButton m_BackButton;
    [SerializeField]
    protected UIButton m_CloseButton;
    [SerializeField]
    protected Renderer m_TransitionQuadRenderer;
    [SerializeField]
    protected Transform m_LeftBackgroundAnchor;
    [SerializeField]
    protected List<PageData> m_PageData = new List<PageData>();

    /// <summary>
    /// Navigation history; the bottom entry is the first page opened and the back button never pops
    /// below it.
    /// </summary>
    protected Stack<PageData> m_PageStack = new Stack<PageData>();

    /// <summary>
    /// Runtime copy of the transition quad's material, owned and destroyed by this controller.
    /// </summary>
    protected Material m_TransitionQuadMaterialCopy;
    protected Tweener m_OpenCookbookTweener;
    protected Tweener m_TransitionTweener;

    protected Action<bool> m_OnCookbookAnimationDone;

    protected Vector3 m_CachedCookbookInitialPos;
    protected Transform m_CachedContextualTrayParent;

    /// <summary>
    /// Removing before adding keeps each handler subscribed at most once, however many times it is
    /// added.
    /// </summary>
    public event Action<bool> OnCookbookAnimationDone
    {
        add
        {
            m_OnCookbookAnimationDone -= value;
            m_OnCookbookAnimationDone += value;
        }
        remove
        {
            m_OnCookbookAnimationDone -= value;
        }
    }

    protected TrayHandler TrayHandler
    {
        get { return GameServices.Instance.UIService.TrayHandler; }
    }

    /// <summary>
    /// A material built with new Material is not freed with the GameObject, hence the explicit
    /// Destroy; tweens are killed so their callbacks cannot reach this destroyed object.
    /// </summary>
    private void OnDestroy()
    {
        if (m_BackButton != null)
        {
            m_BackButton.ButtonFiredResponse -= OnBackButtonPressed;
        }

        if (m_CloseButton != null)
        {
            m_CloseButton.ButtonFiredResponse -= OnCloseButtonPressed;
        }

        if (m_TransitionQuadMaterialCopy != null)
        {
            Destroy(m_TransitionQuadMaterialCopy);
            m_TransitionQuadMaterialCopy = null;
        }
        if (m_TransitionTweener != null)
        {
            m_TransitionTweener.Kill();
            m_TransitionTweener = null;
        }
        if (m_OpenCookbookTweener != null)
        {
            m_OpenCookbookTweener.Kill();
            m_OpenCookbookTweener = null;
        }
    }

    public void Init(bool loadCookbookState)
    {
        // Must run before the tray is reparented below, because it caches the tray's current
        // parent for restoring on close.
        SetupCookbookPosition();

        if (!loadCookbookState)
        {
            // When a saved state is loaded the tray is not reparented here.
            this.TrayHandler.CurrentContextualTray.transform.parent = transform;
        }

        //Setup Buttons
        if (m_BackButton != null)
        {
            m_BackButton.ButtonFiredResponse += OnBackButtonPressed;
        }
        if (m_CloseButton != null)
        {
            m_CloseButton.ButtonFiredResponse += OnCloseButtonPressed;
        }

        // Every page is initialised, subscribed and hidden; only the page opened below is
        // activated.
        for (int i = m_PageData.Count - 1; i >= 0; --i )
        {
            m_PageData[i].Page.Init();
            m_PageData[i].Page.AddPageChangeListener(ProcessPageChangeRequest);
            m_PageData[i].Page.gameObject.SetActive(false);
        }

		//Copy Transition Quad Material
        if (m_TransitionQuadRenderer != null)
        {
            // The fade animates _AlphaRatio on this copy only, leaving the shared material
            // unchanged.
            m_TransitionQuadMaterialCopy = new Material(m_TransitionQuadRenderer.sharedMaterial);
            m_TransitionQuadMaterialCopy.name += "_Copy";
            m_TransitionQuadRenderer.sharedMaterial = m_TransitionQuadMaterialCopy;
        }

        PageChangeRequestData loadData = PageChangeRequestData.LoadLastSavedRequest();
        if (loadCookbookState && loadData.HasSaveData)
        {
            LoadCookbookState(loadData);
        }
        else
        {
            OpenPage(ePageType.Home);
        }

        // The stack is never empty here, since both branches above push a page.
        m_BackButton.gameObject.SetActive(m_PageStack.Peek().PageType != ePageType.Home);
    }

    /// <summary>
    /// Slides to local x 0; when the slide completes, OnCookBookHidden(false, ...) turns off the
    /// in-game cameras and tells every page it has been shown.
    /// </summary>
    public void ShowCookbook()
    {
        m_OpenCookbookTweener = transform.DOLocalMoveX(0f, COOKBOOK_OPEN_CLOSE_DURATION, false)
            .SetEase(Ease.OutCirc)
            .OnComplete(() => OnCookBookHidden(false, false));

        if (m_PageStack.Count > 0)
        {
            m_PageStack.Peek().Page.OnPageOpen();
        }

        //Reset to first color and backlight buttons.
        BaseNavigationButton.ResetColorRampCycle();
    }

    /// <summary>
    /// Kills any running page fade, saves and closes the top page, then slides back to the world
    /// position cached by SetupCookbookPosition; openStore is passed through to the completion
    /// handler.
    /// </summary>
    public void CloseCookbook(bool openStore)
    {
        GameServices.Instance.CameraInteractiveObjectService.EnableInGameCameras(true);

        if (m_TransitionTweener != null)
        {
            m_TransitionTweener.Kill();
        }

        if (m_PageStack.Count > 0)
        {
            m_PageStack.Peek().Page.SavePage();
            m_PageStack.Peek().Page.OnPageClose();
        }

        if (m_OpenCookbookTweener != null)
        {
            m_OpenCookbookTweener.Kill();
        }

        m_OpenCookbookTweener = transform.DOMove(m_CachedCookbookInitialPos, COOKBOOK_OPEN_CLOSE_DURATION, false)
            .SetEase(Ease.OutCirc)
            .OnComplete(() => OnCookBookHidden(true, openStore));
    }

    public void LoadCookbookState(PageChangeRequestData request)
    {
        // If anything other than home is specified in the request data, make sure we go back to home when the user clicks back normally
        if(request.m_PageType != ePageType.Home)
        {
            m_PageStack.Push(GetData(ePageType.Home));
        }

        // Push saved type
        m_PageStack.Push(GetData(request.m_PageType));
        // Restoring skips the fade: the saved page is activated and opened at once.
        m_PageStack.Peek().Page.gameObject.SetActive(true);
        m_PageStack.Peek().Page.OnPageOpen();
        // Filtering runs before LoadPage and after the push, because FilterPage works on the top
        // of the stack.
        FilterPage(request);
        m_PageStack.Peek().Page.LoadPage();
    }

    /// <summary>
    /// Raised by pages; the filter must follow OpenPage because it acts on the newly pushed page,
    /// and the request is then saved for the next restore.
    /// </summary>
    public void ProcessPageChangeRequest(PageChangeRequestData request)
    {
        OpenPage(request.m_PageType);
        FilterPage(request);
        request.Save();
    }

	#region Private Methods
    protected void OpenPage(ePageType type)
    {
        if (m_PageStack.Count > 0)
        {
            PageData currentPage = m_PageStack.Peek();
            //If user is trying to open the same page as well the buffer page will be used
            if (m_PageStack.Peek().PageType == type)
            {
                // Looked up before the pop because GetBufferData excludes the page at the top of
                // the stack.
                PageData bufferPageData = GetBufferData(type);

                if (bufferPageData == null)
                {
                    // With no second entry of this type the request is ignored and the stack is
                    // unchanged.
                    Debug.LogError("No buffer page found." + type + " Page not opening.");
                    return;
                }

                m_PageStack.Pop();
                m_PageStack.Push(bufferPageData);
            }
            else    //Else simply push the page data specified if there is a valid page to open to
            {
                m_PageStack.Push(GetData(type));
            }

            PlayChangePageSequence(currentPage, m_PageStack.Peek());
        }
        else //If for some reason there are no pages in the stack then simply push the page data specified
        {
            m_PageStack.Push(GetData(type));
            m_PageStack.Peek().Page.gameObject.SetActive(true);
            m_PageStack.Peek().Page.OnPageOpen();
        }
    }

    protected void OnBackButtonPressed()
    {
        // We should never be able to pop the home page off the stack
        if (m_PageStack.Count > 1)
        {
            // Arguments evaluate left to right: Pop yields the page being left, then Peek yields
            // the page under it.
            PlayChangePageSequence(m_PageStack.Pop(), m_PageStack.Peek(), false);
            m_PageStack.Peek().Page.OnPageOpen();
        }
    }

    /// <summary>
    /// Fades _AlphaRatio to 1 in 0.25 s; only at full cover are the pages swapped and the back
    /// button updated, then it fades back to 0, so the swap happens behind the quad.
    /// </summary>
    protected void PlayChangePageSequence(PageData currentPage, PageData nextPage, bool scrollLeft = true)
    {
        if (m_TransitionTweener != null)
        {
            // A killed tween does not run its OnComplete, so a pending swap from an earlier call
            // is dropped.
            m_TransitionTweener.Kill();
        }

        //Disable Cookbook buttons while transitioning pages. Will be disabled forever if nothing is done to fix it.  Can be fixed with "m_PageStack.Peek().Page.OnPageOpen()"
        SingletonComponent<TouchManager>.Instance.IsHandlingTouches = false;
        nextPage.Page.OnPageOpen();

        //Perform change page transition
        m_TransitionTweener = m_TransitionQuadMaterialCopy.DOFloat(1f, ALPHA_RATIO, 0.25f)
             .OnComplete(() =>
                         {
                             SingletonComponent<TouchManager>.Instance.IsHandlingTouches = true;;
                             currentPage.Page.OnPageClose();
                             currentPage.Page.gameObject.SetActive(false);
                             nextPage.Page.gameObject.SetActive(true);
                             m_BackButton.gameObject.SetActive(nextPage.PageType != ePageType.Home);
                             m_TransitionTweener = m_TransitionQuadMaterialCopy.DOFloat(0f, ALPHA_RATIO, 0.25f); 
                         });
    }

    /// <summary>
    /// Returns the first entry of this type, or null if none is configured.
    /// </summary>
    protected PageData GetData(ePageType type)
    {
        return m_PageData.Find((PageData data) => { return data.PageType == type; });
    }
    
    protected PageData GetBufferData(ePageType type)
    {
        // Calls Peek, which throws on an empty stack, so it is only used when the stack has
        // entries.
        return m_PageData.Find((PageData data) => { return data.PageType == type && data != m_PageStack.Peek(); });
    }
    
    /// <summary>
    /// isHidden is true after the close slide and false after the open slide, so the event is only
    /// ever raised with true.
    /// </summary>
    protected void OnCookBookHidden(bool isHidden, bool openStore)
    {
        if (isHidden)
        {
            //Re-Position back the contextual tray
            this.TrayHandler.CurrentContextualTray.transform.parent = m_CachedContextualTrayParent;

            GameServices.Instance.UIService.ShowDefaultPanels(false);

            //Clean up current PageData
            for (int i = 0; i < m_PageData.Count; ++i )
            {
                m_PageData[i].Page.OnPageHidden();
            }

            if (m_OnCookbookAnimationDone != null)
            {
                m_OnCookbookAnimationDone(isHidden);
            }

            if (openStore)
            {
                ApplicationServices.Instance.StoreService.OpenStore(null);
            }
        }
        else
        {
            GameServices.Instance.CameraInteractiveObjectService.EnableInGameCameras(false);

            //Let PageData know that the Cookbook has been shown
            for (int i = 0; i < m_PageData.Count; ++i)
            {
                m_PageData[i].Page.OnPageShown();
            }
        }
    }
	#region FilterPages
    /// <summary>
    /// Only RecipeCollection filters, casting the top page to CookbookRecipePage; an assigned
    /// ingredient takes precedence over the category, and with neither the page is left unfiltered.
    /// </summary>
    protected void FilterPage(PageChangeRequestData request)
    {
        switch (request.m_PageType)
        {
            case ePageType.Home:
                {
                    break;
                }
            case ePageType.Search:
                {

                    break;
                }
            case ePageType.RecipeCollection:
                {
                    CookbookRecipePage page = (CookbookRecipePage)m_PageStack.Peek().Page;
                    if (request.m_IngredientSearch != null && request.m_IngredientSearch.IsAssigned)
                    {
                        RecipeItem ingredient = ApplicationServices.Instance.RecipeService.GetRecipeItem(request.m_IngredientSearch.ItemName);
                        page.FilterPage(ingredient);
                    }
                    else if(request.m_CategorySearch != Recipe.eCategory.None)
                    {
                        page.FilterPage(request.m_CategorySearch);
                    }
                    break;
                }
        }
    }
    #endregion
    protected void SetupCookbookPosition()
    {
        // Positions the panel beside the trays: x = right anchor world x + |left background anchor
        // local x|, e.g. 3 + |-2| = 5; y and z are kept, and the result is the position the close
        // slide returns to.
        this.TrayHandler.IsIdleDisabled = true;

        //Get position offset for the trays
        float xOffset = (this.TrayHandler.RightAnchor.position.x + Mathf.Abs(m_LeftBackgroundAnchor.localPosition.x));

        transform.position = new Vector3(xOffset, transform.position.y, transform.position.z);
        m_CachedCookbookInitialPos = transform.position;
        m_CachedContextualTrayParent = this.TrayHandler.CurrentContextualTray.transform.parent;
    }

    protected void OnCloseButtonPressed()
    {
        CloseCookbook(false);
    }
	#endregion
}
