/// <summary>
/// Offers splashing and chatting; the list order decides which interaction activates first.
/// </summary>
public class PoolAreaFurnitureEventController : BaseFurnitureEventController
{
#region PRIVATE_AND_PROTECTED_FUNCTIONS
    /// <summary>
    /// Instantiate Base Event Interactions
    /// </summary>
    protected override void GenerateBEI()
    {
        base.GenerateBEI();

        NonCyclicSplashAttackBEI splashAttackBEI = new NonCyclicSplashAttackBEI();
        SetupBEI(splashAttackBEI, true, 1, true, true);

        NonCyclicGroupConversationBEI groupConversationBEI = new NonCyclicGroupConversationBEI();
        SetupBEI(groupConversationBEI, true, 1, true, true);
    }

    /// <summary>
    /// On BEI Recycled
    /// </summary>
    protected override void OnBEIRecycled()
    {
        // Reordering must happen before the base recycles the list so the new order applies to the
        // next activation.
        ShuffleBEIList();

        base.OnBEIRecycled();
    }

    /// <summary>
    /// OnObjectAddedToSurface
    /// </summary>
    /// <param name="surfaceComponent">Surface that the object was added to</param>
    /// <param name="interactiveObject">Interactive object being added</param>
    protected override void OnObjectAddedToSurface(SurfaceComponent surfaceComponent, InteractiveObject interactiveObject)
    {
        base.OnObjectAddedToSurface(surfaceComponent, interactiveObject);

        // Only characters are affected; other objects placed on the pool area are left to the base
        // handling.
        CharacterComponent component = interactiveObject.GetInteractiveComponent<CharacterComponent>();
        if (component != null)
        {
            // Characters added to the pool area will front load swimming over other acts
            component.WishReceiver.ForceValidateActivityWish(GameEnums.eActivityType.POOL_SWIM);
        }
    }

    /// <summary>
    /// Temporary hack to ensure that NonCyclicSplashAttackBEI gets priority
    /// in the activation queue.
    /// </summary>
    private void ShuffleBEIList()
    {
        // Reversing flips the order set in GenerateBEI, so the two interactions swap priority on
        // every recycle rather than the splash always leading.
        m_BaseEventInteractionList.Reverse();
    }
#endregion
}
