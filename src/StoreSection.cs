/*
 * Base class for one section of the store: it holds the section id, buy button and pack
 * controller, and gives subclasses virtual hooks to initialize, show, hide and react to purchases.
 * Sections request a switch to another section by invoking the transition callback, which the
 * owning store view subscribes to.
 */
using System;
using UnityEngine;

public class StoreSection : MonoBehaviour
{
    [SerializeField]
    [Header("StoreSection - Parameters")]
    protected GameEnums.eStoreSectionType m_StoreSectionId;

    [SerializeField]
    [Header("StoreSection - Components")]
    protected RalvovikStoreBuyButton                  m_StoreBuyButton;
    [SerializeField]
    protected RalvovikSinglePackStorePackController   m_StorePackController;

    protected bool                                                      m_IsInitialized;
    protected Action<GameEnums.eStoreSectionType>   m_OnTransitionToNextSection;
    protected string                                m_PackName = string.Empty;

    public GameEnums.eStoreSectionType StoreSectionId
    {
        get { return m_StoreSectionId; }
    }

    public event Action<GameEnums.eStoreSectionType>  OnTransitionToNextSection
    {
        add
        {
            // Removing before adding means each handler is attached at most once, however often it
            // subscribes.
            m_OnTransitionToNextSection -= value;
            m_OnTransitionToNextSection += value;
        }
        remove
        {
            m_OnTransitionToNextSection -= value;
        }
    }

    public bool IsStoreSectionValid
    {
        // The owning view closes the store when a transition targets a section whose flag is
        // false.
        get { return m_IsInitialized; }
    }

    protected virtual void OnDestroy()
    {
        m_OnTransitionToNextSection = null;
    }

    public virtual bool IsPackIdCompatible(string packName)
    {
        // By default a section never accepts an entry pack id, so it can only be reached through a
        // transition.
        return false;
    }


    public virtual void Initialize(string entryPackId)
    {
        // Every section starts hidden without animation; overrides call this base before their own
        // setup.
        HideSection(true);
    }

    public virtual void ShowSection(bool snap = false)
    {
    }

    public virtual void HideSection(bool snap = false)
    {
    }

    public virtual void ChangePackName(string packName)
    {
        m_PackName = packName;
        // Requires the pack controller to be assigned; the name is forwarded so its visual
        // updates.
        m_StorePackController.AssignPackName(m_PackName);
    }
    
    public virtual void OnPurchaseSuccesful()
    {
        if(m_StoreBuyButton != null)
        {
            m_StoreBuyButton.gameObject.SetActive(false);
        }
    }
}
