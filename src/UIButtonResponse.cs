/// <summary>
/// Callback a UIButton raises on press, release, fire or cancel.
/// </summary>
public delegate void UIButtonResponse();
