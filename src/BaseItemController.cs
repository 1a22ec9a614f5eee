/// <summary>
/// Subject of a list of items: tells its observers when an item is selected or snapped into place
/// and when a scroll it was asked for has finished.
/// </summary>
public class BaseItemController : SubjectObserver
{
	public enum eNotifyState { ITEM_SELECTED, ITEM_SNAPPED, SCROLL_FINISHED }
}
