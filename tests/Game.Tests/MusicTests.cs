using System.Reflection;
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class MusicTests : EngineTest
{
    private static MusicInstrument Instrument(MusicInstrument.eInstruments type, Vector3 position)
    {
        MusicInstrument instrument = new GameObject(type.ToString()).AddComponent<MusicInstrument>();
        instrument.transform.position = position;
        typeof(MusicInstrument).GetField("m_Instrument", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(instrument, type);
        typeof(MusicInstrument).GetField("m_MusicParticleSystem", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(instrument, instrument.gameObject.AddComponent<ParticleSystem>());
        return instrument;
    }

    [Fact]
    public void APlayedInstrumentUnmutesOnlyItsOwnBandTrackAtItsPlaceAndTheBandStopsWhenNoneIsPlayed()
    {
        if (ApplicationServices.IsInstanceNull)
            Program.BuildLaunchScene();
        EngineLoop.Run(1f / 30f, 3);
        GameObject ownServices = null;
        if (GameServices.Instance == null)
            (ownServices = new GameObject("GameServices")).AddComponent<GameServices>();
        GameServices services = GameServices.Instance;
        BandMusicControllerService band = new GameObject("BandMusicControllerService").AddComponent<BandMusicControllerService>();
        FieldInfo bandField = typeof(GameServices).GetField("m_BandMusicControllerService", BindingFlags.Instance | BindingFlags.NonPublic);
        object sceneBand = bandField.GetValue(services);
        bandField.SetValue(services, band);
        band.Init();
        MusicInstrument guitar = Instrument(MusicInstrument.eInstruments.ELECTRIC_GUITAR, new Vector3(2f, 0f, 1f));

        guitar.Play(null);
        EngineLoop.Run(0.1f, 5);
        LoopingSFX3DHandler[] tracks = band.GetComponentsInChildren<LoopingSFX3DHandler>();
        Assert.Equal(8, tracks.Length);
        LoopingSFX3DHandler heard = Assert.Single(tracks, t => !t.LoopingAudioSource.mute);
        Assert.Equal(guitar.transform.position, heard.transform.position);
        Assert.True(AudioManager.Instance.IsLooping3DSFXPlaying("ElectricGuitarTrack", band.gameObject));

        guitar.Stop();
        EngineLoop.Run(0.1f, 5);
        Assert.False(guitar.IsPlaying);
        Assert.False(AudioManager.Instance.IsLooping3DSFXPlaying("ElectricGuitarTrack", band.gameObject));
        Assert.False(AudioManager.Instance.IsLooping3DSFXPlaying("DrumTrack", band.gameObject));
        bandField.SetValue(services, sceneBand);
        Object.Destroy(band.gameObject);
        Object.Destroy(guitar.gameObject);
        Object.Destroy(ownServices);
        EngineLoop.Step(0.1f);
    }
}
