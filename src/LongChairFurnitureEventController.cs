/// <summary>
/// Builds this furniture's event interactions: the base set first, then one group conversation
/// interaction registered through SetupBEI.
/// </summary>
public class LongChairFurnitureEventController : BaseFurnitureEventController
{
#region PRIVATE_AND_PROTECTED_FUNCTIONS
    /// <summary>
    /// Instantiate Base Event Interactions
    /// </summary>
    protected override void GenerateBEI()
    {
        base.GenerateBEI();

        BaseEventInteraction groupConversationBEI = new GroupConversationEventInteraction();
        SetupBEI(groupConversationBEI, true, 1, true, true);
    }
#endregion
}
