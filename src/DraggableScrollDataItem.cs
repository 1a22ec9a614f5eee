/// <summary>
/// Item of a list whose containers can be dragged out.
/// </summary>
public class DraggableScrollDataItem : ScrollDataItem
{
}
