/// <summary>
/// Builds this feeder's event interactions: the base set first, then one puppy feeder interaction
/// registered through SetupBEI.
/// </summary>
public class PuppyFeederFEC : BaseFurnitureEventController
{
#region PRIVATE_AND_PROTECTED_FUNCTIONS
    /// <summary>
    /// Instantiate Base Event Interactions
    /// </summary>
    protected override void GenerateBEI()
    {
        base.GenerateBEI();

        BaseEventInteraction puppyFeederBEI = new PuppyFeederBEI();
        SetupBEI(puppyFeederBEI, true, 1, true, true);
    }
#endregion
}
