/*
 * Displays one navigation entry and, when its button fires, hands the page change request it holds
 * to every subscriber of PageChangeRequest. Init fills that request from a given one, looks the
 * ingredient up again through the recipe service, then enables the button and marks it in use.
 * LoadVisuals places an item visual from Resources under the visual anchor and scales it uniformly
 * to fit the collider. It can also pick a colour ramp from a static index that all buttons share
 * and advance in turn. Awake and OnDestroy subscribe and unsubscribe the button's fire event as a
 * pair.
 */
using UnityEngine;

/// <summary>
/// This class is responsible for holding data relavent to navigation
/// </summary>
public class BaseNavigationButton : MonoBehaviour
{
    #region Subevents
    /// <summary>
    /// Removing the handler before adding it means a handler subscribed twice is still called only
    /// once per press, and a single remove clears it.
    /// </summary>
    public event System.Action<CookbookController.PageChangeRequestData> PageChangeRequest
    {
        add
        {
            m_PageChangeRequest -= value;
            m_PageChangeRequest += value;
        }

        remove
        {
            m_PageChangeRequest -= value;
        }
    }
    #endregion

#pragma warning disable 649
    #region Class Variables

    [SerializeField]
    protected UIButton m_Button;

    [SerializeField]
    protected CookbookController.PageChangeRequestData m_RequestData;

    [SerializeField]
    protected TextMesh m_TextMesh;

    [SerializeField]
    protected Transform m_VisualAnchor;
    [SerializeField]
    protected BoxCollider m_BoxCollider;

    [SerializeField]
    protected bool m_CycleColorRamp;
    [SerializeField]
    protected MultiColorRamp m_MultiColorRamp;

    /// <summary>
    /// Set by Init and read or written through InUse; nothing else in this class reads it.
    /// </summary>
    protected bool m_InUse;
    /// <summary>
    /// Static, so every button draws from one shared position in the colour ramp cycle; LoadVisuals
    /// advances it and ResetColorRampCycle sets it back to 0.
    /// </summary>
    protected static int s_ColorRampIndex = 0;

    [SerializeField]
    protected ItemDataHolder m_ItemVisuals; // visuals on grid

    protected System.Action<CookbookController.PageChangeRequestData> m_PageChangeRequest;
    #endregion
#pragma warning restore 649

    #region Properties
    public bool InUse
    {
        get => m_InUse;

        set
        {
            m_InUse = value;
        }
    }
    #endregion

    #region Monobehaviour Functions
    /// <summary>
    /// Pairs with OnDestroy, so OnButtonFired is hooked only while this object exists.
    /// </summary>
    private void Awake()
    {
        if (m_Button != null)
        {
            m_Button.ButtonFiredResponse += OnButtonFired;
        }
    }

    private void OnDestroy()
    {
        if (m_Button != null)
        {
            m_Button.ButtonFiredResponse -= OnButtonFired;
        }
    }
    #endregion

    #region Public Functions
    public static void ResetColorRampCycle()
    {
        s_ColorRampIndex = 0;
    }

    /// <summary>
    /// Copies the page type and category from the request but not the ingredient object itself; the
    /// button also becomes enabled and in use.
    /// </summary>
    public virtual void Init(CookbookController.PageChangeRequestData request)
    {
        m_RequestData.m_PageType = request.m_PageType;
        // Reads request.m_IngredientSearch.ItemName, so the request must carry a non-null
        // ingredient; the stored item is whatever the recipe service returns for that name.
        m_RequestData.m_IngredientSearch = ApplicationServices.Instance.RecipeService.GetRecipeItem(request.m_IngredientSearch.ItemName);
        m_RequestData.m_CategorySearch = request.m_CategorySearch;

        m_Button.m_IsEnabled = true;
        m_InUse = true;
    }

    public void SetText(string text)
    {
        if (m_TextMesh != null)
        {
            m_TextMesh.text = text;
        }
    }

    public virtual void LoadVisuals(string path)
    {
        ItemDataHolder visualsFromPath = Resources.Load<ItemDataHolder>(path);
        if (visualsFromPath != null)
        {
            m_ItemVisuals = Instantiate(visualsFromPath);
            m_ItemVisuals.transform.SetParent(m_VisualAnchor);
            m_ItemVisuals.transform.localPosition = Vector3.zero;

            // get smaller value of x, y at which will determine the visual scale, want uniform scale
            // as if we have a non-uniform scale, our visual could be squeezed to an unintentional scale.
            float minAxis = (m_BoxCollider.size.x < m_BoxCollider.size.y ? m_BoxCollider.size.x : m_BoxCollider.size.y);

            // Example: a collider of size 2 x 1.5 gives a uniform local scale of 1.5, times the
            // multiplier of 1.
            m_ItemVisuals.transform.localScale = Vector3.one * minAxis * VISUAL_SCALE_MULTIPLIER;

            m_ItemVisuals.GiftVisual.gameObject.SetActive(false);
            m_ItemVisuals.NumberedSprite.gameObject.SetActive(false);

            if (m_CycleColorRamp)
            {
                // Example with RampCount 3: successive buttons get ramps 0, 1, 2, then 0 again, as
                // the modulo wraps the shared index.
                m_MultiColorRamp.SetRamp(s_ColorRampIndex);
                ++s_ColorRampIndex;
                s_ColorRampIndex %= m_MultiColorRamp.RampData.RampCount;
            }
        }
    }

    public virtual void RefreshVisuals()
    {
    }
    #endregion

    #region Protected Functions
    const float VISUAL_SCALE_MULTIPLIER = 1f;

    /// <summary>
    /// The voice-over check runs before the request is raised, and subscribers receive the data
    /// stored by Init or serialized on the component.
    /// </summary>
    protected virtual void OnButtonFired()
    {
        TryPlayVO();

        m_PageChangeRequest?.Invoke(m_RequestData);
    }
    #endregion

    #region Private Functions
    protected virtual void TryPlayVO()
    {
        if (m_RequestData.m_PageType == CookbookController.ePageType.Search)
        {
            // no VO for search result
            return;
        }

        if (m_RequestData.m_CategorySearch != Recipe.eCategory.None)
        {
            // Categories don't have VO for now
            return;
        }
    }
    #endregion
}
