using System;

/// <summary>
/// Most enums here number their members implicitly from 0. Inserting a member shifts every later
/// value, while any integer already stored keeps its old number.
/// </summary>
public static partial class GameEnums
{
    public enum eMaterialSplats{ypv_cs_bleedbaseCS_Splat01, ypv_cs_bleedbaseCS_Splat02, ypv_cs_bleedbaseCS_Splat03}

    public enum eLifeEvents
    {
        NONE,
        BIRD_POO,
        GLITCH_JELLY,
        GLITCH_SPRAY,
        GLITCH_SPRINKLE,
        MEDIA_PIE,
        DOG_CLEANUP,
    }

    public enum eBalloonType
    {
        TRAY,
        LONDON_EYE,
        CONTEXTUAL_TRAY
    }

    public enum eDynamicSurfaceType
    {
        NONE,           // No particular behaviour and can be put on any surface
        TABLE,
        FLOOR,
        CHAIR,
        CUBE,
        /// <summary>
        /// Flat surfaces whose main surface should be used interchangeably to take focus.
        ///  - BaseShelf and IdlewoodShelf
        /// </summary>
        INTERCHANGEABLE_SURFACE
    }

    public enum eStaticSurfaceType
    {
        NONE,       // No particular behaviour and can be put on any surface
        MIRROR,
        SHOWER_CURTAIN_HANGER,  // All of the interactable object from shower curtain
        MIRROR_SHELF,           // All of the interactable object from mirror shelf, toothbrush, paste etc.
        SHOWER_WALL_SHELF,
        WALL,
        BENCH_WALL,
        VACATION_PHOTO_FRAME,
        MIRROR_SHOWER_CURTAIN
    }
        

    public enum eSurfaceCategory
    {
        NONE,
        STATIC, 
        DYNAMIC
    }

    public enum eActivityAnimation
    {
        NONE,
        IDLE,       // Non specific idle animation
        EAT, // idle using cutlery
        SIT,
        COMPUTER_USE,
        READ,
        THINK_WISH,
        // expression animation
        WAVE,
        LAUGH,
        // aural idling animations
        DRINK,
        /// <summary>
        /// Sitting musical duets and drum kit are the only ones that would need the following music activity animation to have animation length
        ///  - ADD_BASS
        ///  - ADD_ELECTRIC_GUITAR
        ///  - ADD_ACOUSTIC_GUITAR
        ///  - MUSIC_DUET_ROCK_BAND
        ///  [] DRUM_KIT is right hand only, does not require any prep animation
        /// </summary>
        MUSIC_PLAY_LOOP,
        /// <summary>
        /// Singing has a prep
        ///  - MUSIC_DUET_ROCK_BAND
        ///  - SING_KARAOKE
        /// </summary>
        MUSIC_PREP,
        ADD_BASS,
        ADD_ELECTRIC_GUITAR,
        ADD_ACOUSTIC_GUITAR,
        MUSIC_DUET_ROCK_BAND, // plays musical duets
        HIGHLIGHT_CHARACTER,
        NEW_CUSTOMIZATION_SEQUENCE, // played when picking up new item
        YOGA, // played during yoga
        DANCE, //played during dance floor
        PET_HOLD_OBJECT, // played when holding animal on the hand
        MOVIE_WATCH_SIT,
        SOFT_DANCING
    }

    public enum eCustomButtonType
    {
        NONE,
        MIRROR_SHELF,
        SHOWER_CURTAIN_HOLDER,
        VACATION_PHOTO_SHELF,
        SHOWER_WALL_SHELF
    }

    #region Gardening

    #endregion;

    public enum eIdleAnimation
    {
        EnergySurge,
        EnergySurgeHover,
        EnergySurgeStat,
        HellaRadical,
        RadicalHover,
        RadicalStat,
        Overflowing,
        LovlyStatue,
        KneeHighs,
        MiniMatchElbows,
        MiniMatchSit,
        MiniMatchUpright,
        Rock,
        RockStatue,
        Rockin,
        RulerElbows,
        RulerSit,
        RulerUpright,
        Zip,
    }

    /// <summary>
    /// No member has the value 0, so default(eMouthControllerState) has no name and prints as "0".
    /// Members combine with |, so NORMAL | MOUTH_OVERRIDED is 5.
    /// </summary>
    [Flags]
    public enum eMouthControllerState
    {
        NORMAL = 1,
        ALTERNATE = 2,
        MOUTH_OVERRIDED = 4,
        OTHER = 8
    }
}
