/// <summary>
/// Builds the vanity's event interactions: the base set first, then one joinable group conversation
/// interaction registered through SetupBEI.
/// </summary>
public class VanityFurnitureEventController : BaseFurnitureEventController
{
#region PRIVATE_AND_PROTECTED_FUNCTIONS
    /// <summary>
    /// Instantiate Base Event Interactions
    /// </summary>
    protected override void GenerateBEI()
    {
        base.GenerateBEI();

        BaseEventInteraction joinableConversationBEI = new JoinableGroupConversationEventInteraction();
        SetupBEI(joinableConversationBEI, true, 1, true, true);
    }
#endregion
}
