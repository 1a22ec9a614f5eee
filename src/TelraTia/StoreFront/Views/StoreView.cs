namespace TelraTia.StoreFront.Views
{
    /// <summary>A view of the store; the store decides how it closes.</summary>
    public abstract class StoreView : View
    {
        protected abstract void CloseStore();
    }
}
