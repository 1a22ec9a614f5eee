/// <summary>
/// Forwards each pitch change from the DJ table to the band's music service.
/// </summary>
public class MusicBandDJTablePitchComponent : DJPitchInteractiveComponent
{
    protected override void OnPitchChanged()
    {
        base.OnPitchChanged();

        GameServices.Instance.BandMusicControllerService.SetPitch(m_CurrentPitch);
    }
}
