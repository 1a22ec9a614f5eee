/// <summary>
/// Callbacks for a native popup's cancel or other button, identified by string index.
/// </summary>
public interface INativePopupListener
{
    void OnNativePopupCancel(string buttonIndex);
    void OnNativePopupOtherButton(string buttonIndex);
}
