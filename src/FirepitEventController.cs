/*
 * Furniture event controller for a garden firepit: Initialize runs the base setup before starting
 * the firepit controller, and each generated interaction is a group conversation registered
 * through SetupBEI.
 */
using UnityEngine;

public class FirepitEventController : BaseFurnitureEventController
{
    #region Exposed Fields
    [SerializeField] protected FirepitController m_GardenFirepitController;
    #endregion

    #region Exposed Functions
    public override void Initialize(SaveLoadHandler handler)
    {
        base.Initialize(handler);
        
        m_GardenFirepitController.Init();
    }
    #endregion

    #region GenerateBEI Function
    protected override void GenerateBEI()
    {
        base.GenerateBEI();

        BaseEventInteraction eventInteraction = new GroupConversationEventInteraction();
        SetupBEI(eventInteraction);
    }
    #endregion GenerateBEI Function
}
