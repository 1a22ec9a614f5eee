/*
 * Shows an upsell popup whose message depends on which tray opened it. The tray type arrives in
 * the view parameters, is parsed into GameEnums.eTrayType and picks a localization key. Both
 * buttons close the popup through the flow's CLOSE action, and the join button then opens the
 * store. Button handlers are attached in Awake and detached in OnDestroy.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class ConsumableUpsellPopupView : View
{
    //-------------------------------------------------------------------
    #region Constants
    private const string PREFAB_PATH = "SpriteAtlases/ConsumableUpsell";
    /// <summary>
    /// Format string passed to string.Format in SwitchUpsellSprite.
    /// </summary>
    private const string SPRITE_NAME_FORMAT = "Upsell_{0}";
    private const string PRODUCE_KEY = "PRODUCE_KEY";
    private const string SEED_KEY = "SEED_KEY";
    #endregion

    //-------------------------------------------------------------------
    #region Private Variables
    [SerializeField] private UIButton m_CloseButton = null;
    [SerializeField] private UIButton m_JoinButton = null;

    [SerializeField] private LocalizedText m_UpsellText = null;
    [SerializeField] private AlriLix m_AlriLix = null;

    /// <summary>
    /// Keeps its previous value when the tray parameter is absent; on a fresh instance that is the
    /// enum's zero value.
    /// </summary>
    private GameEnums.eTrayType m_FromTrayType;
    #endregion

    //------------------------------------------------------------------
    #region Callbacks
    protected override void Awake()
    {
        base.Awake();

        if (m_CloseButton != null)
        {
            // Wired in Awake rather than OnViewLoaded, so the buttons respond whatever parameters
            // the view receives.
            m_CloseButton.ButtonFiredResponse += OnCloseButtonFired;
        }

        if (m_JoinButton != null)
        {
            m_JoinButton.ButtonFiredResponse += OnJoinButtonFired;
        }
    }

    public override void OnViewLoaded(Dictionary<string, object> parameters)
    {
        if (parameters.ContainsKey("ConsumableUpsellTrayType"))
        {
            // The value is converted with ToString and parsed by enum name. Passing either the
            // enum itself or its name works; any other string makes Enum.Parse throw.
            m_FromTrayType = (GameEnums.eTrayType)System.Enum.Parse(typeof(GameEnums.eTrayType), parameters["ConsumableUpsellTrayType"].ToString());
        }

        // The text is set before base.OnViewLoaded runs.
        SetUpsellText();

        base.OnViewLoaded(parameters);
    }

    protected override void OnDestroy()
    {
        if (m_CloseButton != null)
        {
            m_CloseButton.ButtonFiredResponse -= OnCloseButtonFired;
        }

        if (m_JoinButton != null)
        {
            m_JoinButton.ButtonFiredResponse -= OnJoinButtonFired;
        }

        base.OnDestroy();
    }

    private void OnCloseButtonFired()
    {
        FlowManager.Instance.TriggerAction("CLOSE", null, null, LoadSceneMode.Additive);
    }

    private void OnJoinButtonFired()
    {
        // Closes the popup first, then opens the store.
        FlowManager.Instance.TriggerAction("CLOSE", null, null, LoadSceneMode.Additive);
        ApplicationServices.Instance.StoreService.OpenStore();
    }
    #endregion

    //------------------------------------------------------------------
    #region Protected Functions
    private void SetUpsellText()
    {
        if (m_FromTrayType == GameEnums.eTrayType.PRODUCE)
        {
            // Only PRODUCE and CROP_SEEDS change the key; any other tray type keeps whatever key
            // the LocalizedText already had.
            m_UpsellText.SetKey(PRODUCE_KEY);
        }
        else if (m_FromTrayType == GameEnums.eTrayType.CROP_SEEDS)
        {
            m_UpsellText.SetKey(SEED_KEY);
        }

        // Refreshes even when no key was set, so the text is redrawn either way.
        m_UpsellText.ForceRefresh();
    }

    private void SwitchUpsellSprite()
    {
        string path = string.Format(PREFAB_PATH);

        if (!string.IsNullOrEmpty(path))
        {
            // Loads the atlas data from Resources; if nothing is found at the path, the current
            // collection and sprite are left unchanged.
            AlriLixAtlasData alriLixAtlasData = Resources.Load<AlriLixAtlasData>(path);
            if (alriLixAtlasData != null)
            {
                // The collection is switched before the sprite, so the sprite name is looked up in
                // the new atlas.
                m_AlriLix.SwitchCollection(alriLixAtlasData);

                string spriteName = string.Format(SPRITE_NAME_FORMAT);

                if (!string.IsNullOrEmpty(spriteName))
                {
                    m_AlriLix.SwitchSprite(spriteName);
                }
            }
        }
    }
    #endregion
}
