/*
 * Loads and attaches the vase interface object for a vase. Awake reads the device tier for
 * performance-heavy gameplay elements and treats MID as HIGH. Initialize, which relies on that
 * value, builds a resource path from the interface path, the vase size attribute and the tier, and
 * instantiates that prefab. It then links the prefab to this object's vase stack group and
 * transformation component, initializes it, and parents it under the vase at zero local offset.
 */
using TelraTia;
using TelraTia.Extensions;
using UnityEngine;

public class VaseInterfaceLoaderComponent : BaseInteractiveComponent
{
    private const string VASE_INTERFACE_PATH = "Prefabs/Gameplay/Gardening/BouquetVase/VaseInterface";

    [SerializeField]
    private GameEnums.eAttributes m_VaseSize;

    private BDHTierSystemService.eFeatureStatus m_FeatureStatus;
    private VaseInterfaceComponent m_LoadedVaseInterfaceComponent;
    private InteractiveObject m_CachedVaseInterface;

    public VaseInterfaceComponent LoadedVaseInterfaceComponent { get { return m_LoadedVaseInterfaceComponent; } }

    private void Awake()
    {
        if (ApplicationServices.IsInstanceNull == false && ApplicationServices.Instance.BDHTierSystem != null)
        {
            // When the service or tier system is missing, m_FeatureStatus keeps the enum's default
            // value.
            m_FeatureStatus = ApplicationServices.Instance.BDHTierSystem.GetFeatureStatus(BDHTierSystemService.eFeatureID.PERFORMANCE_HEAVY_GAMEPLAY_ELEMENTS);
            if (m_FeatureStatus == BDHTierSystemService.eFeatureStatus.MID)
                m_FeatureStatus = BDHTierSystemService.eFeatureStatus.HIGH;
        }
    }

    public override void Initialize(InteractiveObject interactiveObject)
    {
        base.Initialize(interactiveObject);

        string vaseSizeString = m_VaseSize.ToString().EnumToAssetName();
        string featureStatus = m_FeatureStatus.ToString().EnumToAssetName();
        // The path has the form VASE_INTERFACE_PATH_size_tier. Both parts go through
        // EnumToAssetName, so each serialized size and tier value needs a matching prefab under
        // Resources.
        string vasePath = string.Format("{0}_{1}_{2}", VASE_INTERFACE_PATH, vaseSizeString, featureStatus);
        m_CachedVaseInterface = Instantiate(Resources.Load<InteractiveObject>(vasePath));
        if (m_CachedVaseInterface != null)
        {
            m_LoadedVaseInterfaceComponent = m_CachedVaseInterface.GetInteractiveComponent<VaseInterfaceComponent>();

            if (m_LoadedVaseInterfaceComponent != null)
            {
                VaseAnchorGroupStackableComponent vaseGroupComponent = m_InteractiveObject.GetInteractiveComponent<VaseAnchorGroupStackableComponent>();
                if (vaseGroupComponent != null)
                {
                    vaseGroupComponent.LinkInterfaceToStackableComponent(m_LoadedVaseInterfaceComponent);
                }

                m_LoadedVaseInterfaceComponent.LinkReferenceInteractiveObject(m_InteractiveObject, m_InteractiveObject.GetInteractiveComponent<TransformationComponent>());
            }

            // The interface is initialized before it is parented. ResetLocalValues then places it
            // at the vase's own pivot.
            m_CachedVaseInterface.Initialize();
            m_CachedVaseInterface.transform.parent = m_InteractiveObject.transform;
            m_CachedVaseInterface.transform.ResetLocalValues();
        }
    }
}
