/// <summary>
/// This can have additional visuals under m_ExtraVisualGO, mainly LoadingScreenExtra
/// </summary>
public class UpsellLoadingScreen : StaticImageLoadingScreen {}
