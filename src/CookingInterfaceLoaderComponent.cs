/*
 * Creates the cooking-panel object for a cooking tool and ties it to that tool. In UI mode the
 * performance tier picks the low-end or high-end prefab; otherwise the no-UI prefab is used. The
 * instance is linked to the tool's anchor group and to the tool and its transformation component
 * before its Initialize runs, which the panel component needs. The instance is then parented under
 * the tool.
 */
using UnityEngine;
using TelraTia.Extensions;

public class CookingInterfaceLoaderComponent : BaseInteractiveComponent
{
    /// <summary>
    /// Resources paths of the panel prefabs loaded in Initialize.
    /// </summary>
    private const string COOKING_INTERFACE_HIGH_PATH = "Prefabs/Gameplay/Kitchen/CookingSpecifics/CookingInterface/CookingInterface_HighEnd";
    private const string COOKING_INTERFACE_LOW_PATH = "Prefabs/Gameplay/Kitchen/CookingSpecifics/CookingInterface/CookingInterface_LowEnd";
    private const string COOKING_INTERFACE_NO_UI = "Prefabs/Gameplay/Kitchen/CookingSpecifics/CookingInterface/CookingInterface_NoUI";

    /// <summary>
    /// Read in Awake; stays UNDEFINED when the tier service is missing.
    /// </summary>
    private BDHTierSystemService.eFeatureStatus m_FeatureStatus = BDHTierSystemService.eFeatureStatus.UNDEFINED;
    private InteractiveObject m_CachedCookingInterface = null;
    /// <summary>
    /// Stays null when no prefab was instantiated or the prefab has no CookingInterfaceComponent.
    /// </summary>
    private CookingInterfaceComponent m_LoadedCookingInterfaceComponent = null;

    public CookingInterfaceComponent LoadedCookingInterfaceComponent
    {
        get
        {
            return m_LoadedCookingInterfaceComponent;
        }
    }

    private void Awake()
    {
        if(!ApplicationServices.IsInstanceNull && ApplicationServices.Instance.BDHTierSystem != null)
        {
            m_FeatureStatus = ApplicationServices.Instance.BDHTierSystem.GetFeatureStatus(BDHTierSystemService.eFeatureID.PERFORMANCE_HEAVY_GAMEPLAY_ELEMENTS);
        }
    }

    public override void Initialize(InteractiveObject interactiveObject)
    {
        base.Initialize(interactiveObject);

        if(CookingInterfaceComponent.COOKING_UI_ENABLED)
        {
            // Only LOW, MID and HIGH are handled. Any other status, UNDEFINED included,
            // instantiates nothing in UI mode, so the tool gets no panel.
            switch (m_FeatureStatus)
            {
                case BDHTierSystemService.eFeatureStatus.LOW:
                    m_CachedCookingInterface = Instantiate(Resources.Load<InteractiveObject>(COOKING_INTERFACE_LOW_PATH));
                    break;
                case BDHTierSystemService.eFeatureStatus.MID:
                case BDHTierSystemService.eFeatureStatus.HIGH:
                    m_CachedCookingInterface = Instantiate(Resources.Load<InteractiveObject>(COOKING_INTERFACE_HIGH_PATH));
                    break;
            }
        }
        else
        {
            m_CachedCookingInterface = Instantiate(Resources.Load<InteractiveObject>(COOKING_INTERFACE_NO_UI));
        }

        if (m_CachedCookingInterface != null)
        {
            m_LoadedCookingInterfaceComponent = m_CachedCookingInterface.GetInteractiveComponent<CookingInterfaceComponent>();

            if (m_LoadedCookingInterfaceComponent != null)
            {
                CookingAnchorGroupStackableComponent cookingAnchorGroupStackableComponent = m_InteractiveObject.GetInteractiveComponent<CookingAnchorGroupStackableComponent>();

                if (cookingAnchorGroupStackableComponent != null)
                {
                    // Gives the tool's anchor group its panel component.
                    cookingAnchorGroupStackableComponent.LinkCookingInterfaceToStackableComponent(m_LoadedCookingInterfaceComponent);
                }

                // Must come before the Initialize call below, because CookingInterfaceComponent
                // reads components from the linked tool while it initializes.
                m_LoadedCookingInterfaceComponent.LinkReferenceCookingTool(m_InteractiveObject, m_InteractiveObject.GetInteractiveComponent<CookingTransformationComponent>());
            }

            m_CachedCookingInterface.Initialize();
            // Parenting comes first, so ResetLocalValues then works relative to the tool's
            // transform.
            m_CachedCookingInterface.transform.parent = m_InteractiveObject.transform;
            m_CachedCookingInterface.transform.ResetLocalValues();
        }
    }
}
