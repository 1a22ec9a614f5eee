using System;

/// <summary>
/// Most enums here number their members implicitly from 0. Inserting a member shifts every later
/// value, while any integer already stored keeps its old number.
/// </summary>
public class GameEnums
{
    public enum eGender
    {
        NONE = 0,
        FEMALE,
        MALE
    }

    public enum eSpeciesType
    {
        NONE = 0,
        HUMAN,
        CAT,
        DOG
    }

    public enum eMaterialSplats{ypv_cs_bleedbaseCS_Splat01, ypv_cs_bleedbaseCS_Splat02, ypv_cs_bleedbaseCS_Splat03}

    /// <summary>
    /// INVALID is -1 and NONE is 0, so default(eAttributes) is NONE. Counting on implicitly, COPPER
    /// is 22, and SMALL, MEDIUM and LARGE are 23, 24 and 25.
    /// </summary>
    public enum eAttributes
    {
        INVALID = -1,
        NONE = 0,
        RED,
        ORANGE,
        YELLOW,
        GREEN,
        BLUE,
        VIOLET,
        PINK,
        BLACK,
        WHITE,
        GRAY,
        BROWN,
        CREAM,
        PEACH,
        DARK_GREEN,
        DARK_BLUE,
        REFLECTIVE,
        METALLIC,
        MATTE,
        HIGH_GLOSS,
        SILVER,
        GOLD,
        COPPER,
        /// <summary>
        /// What the size values will represent: SMALL, MEDIUM, LARGE
        ///  - DRESSES
        ///  - BALLERINA DRESS
        ///  - VESTS
        ///  - BOTTOMS
        /// </summary>
        SMALL,
        MEDIUM,
        LARGE
    }
    
    /// <summary>
    /// WISH_RELATED turns members into strings with ToString, so renaming a member changes that
    /// text too.
    /// </summary>
    public enum eActivityType
    {
        NONE,
        COMPUTER,
        DANCE_FLOOR,
        DISHWASHING,
        MOVIE_NIGHT,
        MUSIC_DRUMS,
        MUSIC_PIANO,
        MUSIC_SING,
        PET_CATCH_OBJECT,
        PHOTOSHOOT,
        POOL_DIVE,
        POOL_DJ_TABLE,
        POOL_SLIDE,
        POOL_SWIM,
        PUPPY_FEEDER,
        SLEEPING,
        VIRTUAL_MIRROR_DRESSUP,
        HAIR_STYLING,
        YOGA
    }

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

    /// <summary>
    /// NONE is the last member, with value 14, so default(eCharacters) is the first member (0), not
    /// NONE. A field that was never set therefore reads as a real character, not as "no character".
    /// </summary>
    public enum eCharacters
    {
        BARBIE,
        BLISSA,
        CHELSEA,
        DAISY,
        DJ,
        HONEY,
        KEN,
        NIKKI,
        RENEE,
        ROOKIE,
        SKIPPER,
        STACIE,
        TAFFY,
        TERESA,
        NONE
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

    public enum eTrayType
    {
        NONE = 0,
        WATER_TRAY,
        COLOR_TRAY,
        HAIR_COLOR_TRAY,
        TEXTURE_TRAY,
        OBJECT_TRAY,
        OBJECT_LIST_TRAY,
        DRESSUP_TRAY,
        RESTOCKING_TRAY,
        CLEANUP_TRAY,
        FOOD_TRAY,
        USABLES_TRAY,
        PROPS,
        POOL,
        PET_TOYS,
        DECORATIONS,
        FLOWERS_AND_VASES,
        CHECK_IN_TRAY,
		WISH_TRAY,
        VIRTUAL_MIRROR_CLOTHING_TRAY,
		HAIR_STYLE,
        GAME_INTRO_TRAY,
        MAIN_MENU_TRAY,
        SETTINGS_TRAY,
        HAIR_STYLING_HAIR_TRAY,
        HAIR_STYLING_SKIPPER_HAIR_TRAY,
        HAIR_STYLING_RENEE_HAIR_TRAY,
        HAIR_STYLING_NIKKI_HAIR_TRAY,
        HAIR_STYLING_STACIE_HAIR_TRAY,
        HAIR_STYLING_TERESA_HAIR_TRAY,
        HAIR_STYLING_CHELSEA_HAIR_TRAY,
        HAIR_STYLING_KEN_HAIR_TRAY,
        HAIR_STYLING_DAISY_HAIR_TRAY,
        PET_VIRTUAL_MIRROR_CLOTHING_TRAY,
        PET_VIRTUAL_MIRROR_HEAD_ACCESSORIES_TRAY,
        PET_VIRTUAL_MIRROR_NECK_ACCESSORIES_TRAY,
    }

    public enum eContextualTray
    {
        NONE,
        WALL_CLEANUP,
        CLEANUP,
        SURFACE_DECORATIONS,
        WALL_DECORATIONS,
        BALLOON,
        WALLPAPERS_AND_FLOORS,
        COLORS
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

    /// <summary>
    /// Members are grouped as crops, trees, then flowers. Every non-NONE member has entries in the
    /// Garden tables, which must grow with this enum.
    /// </summary>
    public enum ePlantType
    {

        NONE,
        // Crops
        TOMATO,
        BROCCOLI,
        STRAWBERRY,
        GREEN_PEPPER, 
        POTATO,
        CARROT,
        WATERMELON,
        CORN,
        LETTUCE,
        PINEAPPLE,
        CUCUMBER,
        COTTON_CANDY,
        CANDY_CANE,
        // Trees
        LEMON_TREE,
        APPLE_TREE,
        ORANGE_TREE,
        COCOA_TREE,
        SWIRLY_LOLLIPOP_TREE,
        BANANA_TREE,
        CHERRY_TREE,
        KIWI_TREE,
        MANGO_TREE,
        GRAPE_TREE,
        // Flowers
        SUNFLOWER,
        TULIP, 
        ROSE, 
        LILIES, 
        BIRD_OF_PARADISE, 
        ANEMONE, 
        ORCHID, 
        FUSCHIA, 
        GERBERA, 
        LAVENDER
    }

    public enum ePlantCategory
    {
        NONE,
        CROPS,
        TREES,
        FLOWERS
    }

    /// <summary>
    /// default(eCropsState) is SEEDLING, so a state that was never set reads as a seedling.
    /// </summary>
    public enum eCropsState
    {
        SEEDLING,
        LEAVES,
        BLOOMING,
        RIPE,
        ROTTEN,
        TREE_SPROUT,
        TREE_MATURE_LEAVES,
        TREE_OLD_LEAVES,
        TREE_OLD_BLOOMING,
        TREE_OLD_RIPE
    }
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

    /// <summary>
    /// GROUND is 2, leaving bit value 1 unused. HasFlag(NONE) is true for every value, so test for
    /// NONE with ==. FIRST | SECOND is 12.
    /// </summary>
    [Flags]
    public enum eFloor
    {
        NONE = 0,
        GROUND = 2,
        FIRST = 4,
        SECOND = 8,
        TERRACE = 16,
        GARDEN = 32
    }

    /// <summary>
    /// HAIR_BRUSH is 1 and HAIR_SPRAY 2, so default(eHairToolType) is 0. That value has no member
    /// and matches no inner key of CHARACTER_TO_HAIR_FROM_TOOL.
    /// </summary>
    public enum eHairToolType
    {
        HAIR_BRUSH = 1,
        HAIR_SPRAY
    }
}
