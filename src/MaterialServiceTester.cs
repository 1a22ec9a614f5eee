using UnityEngine;

/// <summary>
/// This is a tester script that runs the MaterialProviderService.
/// </summary>
public class MaterialServiceTester : MonoBehaviour
{
    #region Public members

    [SerializeField]
    protected MaterialProviderService m_Service;
    [SerializeField]
    protected Renderer m_PlankA;
    [SerializeField]
    protected Renderer m_PlankB;
    [SerializeField]
    protected Renderer m_PlankC;
    [SerializeField]
    protected Renderer m_PlankD;

    #endregion Public members

    #region Unity callbacks

    private void Awake()
    {
        // The service has to be initialized before any material is registered with it.
        m_Service.Initialize();
        Test();
    }

    #endregion Unity callbacks

    public void Test()
    {
        //register the material of each plank with our m_Service, with our parent house renderer caching enabled.
        m_PlankA.sharedMaterial = m_Service.RegisterMaterialToDictionary(m_PlankA.sharedMaterial, true, m_PlankA);
        // Each plank's material is replaced by whatever the service returns on registration, which
        // can be a shared instance instead of the original.
        m_PlankB.sharedMaterial = m_Service.RegisterMaterialToDictionary(m_PlankB.sharedMaterial, true, m_PlankB);
        m_PlankC.sharedMaterial = m_Service.RegisterMaterialToDictionary(m_PlankC.sharedMaterial, true, m_PlankC);
        m_PlankD.sharedMaterial = m_Service.RegisterMaterialToDictionary(m_PlankD.sharedMaterial, true, m_PlankD);

        // This makes a fresh copy of B's material, then asks the service for a matching registered
        // one, which checks that the lookup works on an unregistered duplicate.
        m_PlankA.sharedMaterial = new Material(m_PlankB.sharedMaterial);
        m_PlankA.sharedMaterial = m_Service.GetSimilarMaterial(m_PlankA.sharedMaterial, m_PlankA);
    }
}
