/*
 * Gathers the game's fixed strings, numbers and lookup tables in one class, split by topic into
 * nested static classes such as Store, Garden, LayerInfo and InteractiveObjectSFXs. Most members
 * are const, and their values are compiled into each caller. The static readonly tables, Unity
 * layer lookups and Chartboost locations are built once, when the class that declares them is
 * first initialised, in the order they appear in that class. Several tables restate one another,
 * such as character to formatted name and back, plant type to produce id and back, or the human
 * and animal lists against the species map. Nothing here derives one from another, so an edit to
 * one needs the matching edit to the others. Each dictionary initializer calls Add, so a repeated
 * key throws during type initialisation, and many maps cover only part of their enum, so an
 * indexer lookup for a missing key throws KeyNotFoundException.
 */
using System.Collections.Generic;
using UnityEngine;
using ChartboostSDK;
using TelraTia.Extensions;

/// <summary>
/// A plain class whose members are all static or const, so callers read GameConstants.X without
/// creating an instance. Each nested static class is its own type with its own static
/// initialisation, so reading a Garden field builds the Garden tables without building the Store
/// ones.
/// </summary>
public class GameConstants
{
    /// <summary>
    /// Unlike the const fields around it, this is a mutable static field. It is not inlined into
    /// callers, and any code can change it at runtime, so readers see whatever value was last
    /// written rather than the initial true.
    /// </summary>
    public static bool CHARTBOOST_ENABLED = true;
    /// <summary>
    /// Each *_KEY and *_SCENE_NAME pair holds different text for the same destination, for example
    /// GAME_SCENE against GameScene, so the two strings are not interchangeable wherever one is
    /// compared with the other.
    /// </summary>
    public const string GAME_SCENE_KEY = "GAME_SCENE";
    public const string GAME_SCENE_NAME = "GameScene";
    public const string STORE_VIEW_KEY = "STORE";
    public const string STORE_SCENE_NAME = "Store";
    /// <summary>
    /// The single-pack store has its own key and scene name, separate from STORE and Store.
    /// SINGLE_PACK_STORE contains STORE, so a Contains test for STORE matches both, and only exact
    /// comparison keeps them apart.
    /// </summary>
    public const string SINGLE_PACK_STORE_VIEW_KEY = "SINGLE_PACK_STORE";
    public const string SINGLE_PACK_STORE_SCENE_NAME = "SinglePackStore";
    /// <summary>
    /// The loading and plain close values share the prefix CLOSE_GAME_SCENE, so a StartsWith test
    /// on the shorter value matches both, and only exact comparison tells them apart.
    /// </summary>
    public const string CLOSE_GAME_SCENE_LOADING = "CLOSE_GAME_SCENE_LOADING";
    public const string CLOSE_GAME_SCENE = "CLOSE_GAME_SCENE";
    public const string CLOSE_MAIN_MENU = "CLOSE_MAIN_MENU";
    /// <summary>
    /// These four buffer-related values are const, so they are copied into every caller at compile
    /// time, and changing one here takes effect in another assembly only once that assembly is
    /// rebuilt.
    /// </summary>
    public const string GO_TO_BUFFER = "GO_TO_BUFFER";
    public const string BUFFER_FROM = "BUFFER_FROM";
    public const string BUFFER_KEY = "BUFFER";
    public const string NEXT_ACTION = "NEXT_ACTION";
    public const string SETTINGS_VIEW_KEY = "SETTINGS";
    public const string MAIN_MENU_KEY = "MAIN_MENU";
    public const string MAIN_MENU_SCENE_NAME = "MainMenu";
    public const string VIRTUAL_MIRROR_KEY = "VIRTUAL_MIRROR";
    public const string VIRTUAL_MIRROR_SCENE_NAME = "VirtualMirrorScene";
    /// <summary>
    /// The pet key and scene name extend the plain mirror ones. PET_VIRTUAL_MIRROR contains
    /// VIRTUAL_MIRROR and PetVirtualMirrorScene contains VirtualMirrorScene, so a Contains test on
    /// the plain value also matches the pet one.
    /// </summary>
    public const string PET_VIRTUAL_MIRROR_KEY = "PET_VIRTUAL_MIRROR";
    public const string PET_VIRTUAL_MIRROR_SCENE_NAME = "PetVirtualMirrorScene";
    public const string HAIR_STYLING_KEY = "HAIR_STYLING";
    public const string HAIR_STYLING_SCENE_NAME = "HairStylingScene";
    public const string DIALOG_PROMPT_VIEW_KEY = "DIALOG_PROMPT";
    public const string RESTOCKING_POPUP_KEY = "RESTOCKING_POPUP";
    /// <summary>
    /// GO_TO_SETTINGS is the start of GO_TO_SETTINGS_LOADING, so a prefix test on it matches both
    /// actions, and exact comparison is needed to separate them.
    /// </summary>
    public const string GO_TO_SETTINGS = "GO_TO_SETTINGS";
    public const string GO_TO_SETTINGS_LOADING = "GO_TO_SETTINGS_LOADING";
    public const string GO_TO_GAME_SCENE = "GO_TO_GAME_SCENE";
    public const string PLAY = "PLAY";
    public const string GO_TO_MAIN_MENU = "GO_TO_MAIN_MENU";
    /// <summary>
    /// CLOSE is also the start of CLOSE_GAME_SCENE, CLOSE_GAME_SCENE_LOADING and CLOSE_MAIN_MENU,
    /// so only exact matching keeps this action apart from those three.
    /// </summary>
    public const string CLOSE = "CLOSE";
    public const string GO_TO_VIRTUAL_MIRROR = "GO_TO_VIRTUAL_MIRROR";
    public const string GO_TO_PET_VIRTUAL_MIRROR = "GO_TO_PET_VIRTUAL_MIRROR";
    public const string GO_TO_HAIR_STYLING = "GO_TO_HAIR_STYLING";
    /// <summary>
    /// The field name says STORE_UPSELL but the stored text is GO_TO_UPSELL_POPUP. Comparisons see
    /// the text, so a search for literals worded like the field name will not find code that uses
    /// the raw string.
    /// </summary>
    public const string GO_TO_STORE_UPSELL_POPUP = "GO_TO_UPSELL_POPUP";
    public const string STORE_UPSELL_SCENE_NAME = "StoreUpsellPopup";
    public const string STORE_UPSELL_KEY = "STORE_UPSELL";
    /// <summary>
    /// Unlike the store upsell action above, this value repeats its field name exactly, so the two
    /// upsell actions differ in both name and text.
    /// </summary>
    public const string GO_TO_CONSUMABLE_UPSELL_POPUP = "GO_TO_CONSUMABLE_UPSELL_POPUP";

    /// <summary>
    /// The confirmation popup pairs an action string with a scene name. Like the other pairs, the
    /// two are different strings and serve different lookups.
    /// </summary>
    public const string GO_TO_CONFIRMATION_POPUP = "GO_TO_CONFIRMATION_POPUP";
    public const string CONFIRMATION_POPUP_SCENE_NAME = "ConfirmationPopup";

    /// <summary>
    /// The value keeps the _KEY suffix of its field name inside the string itself, so the stored
    /// text ends in _KEY.
    /// </summary>
    public const string STORE_LOADED_ACTION_KEY = "STORE_LOADED_ACTION_KEY";

    /// <summary>
    /// The value CHARACTER_KEY is much shorter than the field name. Anything that reads or writes
    /// this parameter by text uses CHARACTER_KEY, not the field name.
    /// </summary>
    public const string VIRTUAL_MIRROR_CHARACTER_PARAMETER_KEY = "CHARACTER_KEY";
    public const string VIRTUAL_MIRROR_CHARACTER_CLOTHES_CHANGE_COUNT = "CHARACTER_CLOTHES_CHANGE_COUNT";

    /// <summary>
    /// The Easter upsell follows the same action and scene-name pattern as the store upsell, with
    /// its own distinct strings.
    /// </summary>
    public const string GO_TO_EASTER_UPSELL_POPUP = "GO_TO_EASTER_UPSELL_POPUP";
    public const string EASTER_UPSELL_POPUP_SCENE_NAME = "EasterUpsellPopup";

    #region Data Server Keys
    public const string DATA_SERVER_CLIENT_APP_NAME = "RenroVex2.0.1";
    public const string APP_ID = "APP_ID_PLACEHOLDER";
    public const string FLURRY_KEY = "FLURRY_API_KEY_PLACEHOLDER";
    #endregion

    #region MoreApps
    /// <summary>
    /// Both prefab paths share the Prefabs/MoreApps/ folder and have no file extension. The
    /// main-menu and in-game variants differ only in the last segment.
    /// </summary>
    public const string MAIN_MENU_MORE_APPS_BUTTON_PREFAB_PATH = "Prefabs/MoreApps/MoreAppsButtonMainMenu";
    public const string INGAME_MORE_APPS_BUTTON_PREFAB_PATH = "Prefabs/MoreApps/MoreAppsButtonInGame";

    /// <summary>
    /// Separates camera object names, which are const strings, from tunable values, which are
    /// mutable statics.
    /// </summary>
    public static class CameraInfo
    {
        public static class CameraNames
        {
            /// <summary>
            /// GAME_SCENE_CAMERA lacks the _NAME suffix its siblings carry, but it holds the same
            /// kind of value, a camera object name.
            /// </summary>
            public const string GAME_SCENE_CAMERA = "GameSceneCamera";
            public const string MAIN_MENU_CAMERA_NAME = "MainMenuCamera";
            public const string VIRTUAL_MIRROR_CAMERA_NAME = "VirtualMirrorSceneCamera";
            public const string STORE_MAIN_CAMERA_NAME = "StoreMainCamera";
        }

        public static class Values
        {
            /// <summary>
            /// Static, not const or readonly, so the duration can be reassigned at runtime. 1.0f is
            /// only the value it starts with.
            /// </summary>
            public static float CAMERA_FLOOR_CHANGE_DURATION = 1.0f;
        }
    }

    // Chartboost
    public const bool CHARTBOOST_SHOW_INTERSTITIALS = true;
    /// <summary>
    /// CBLocation.locationFromName turns a location name into a Chartboost location object. This
    /// runs in a static field initializer, so the SDK call happens when GameConstants is
    /// initialised, no later than the first read of one of its static fields, rather than when an
    /// ad is first requested.
    /// </summary>
    public static CBLocation CHARTBOOST_LAUNCH = CBLocation.locationFromName("BDH_Launch");
    /// <summary>
    /// Built the same way as CHARTBOOST_LAUNCH from a different name. Both are mutable static
    /// fields, so reassigning one changes the location that later readers get.
    /// </summary>
    public static CBLocation CHARTBOOST_MAIN_MENU = CBLocation.locationFromName("BDH_MainMenu");
    /// <summary>
    /// These two stay plain strings rather than CBLocation objects. Using them where a CBLocation
    /// is required means converting them first, for example with CBLocation.locationFromName as
    /// above.
    /// </summary>
    public static string CHARTBOOST_CHARACTER_TRAY_CLOSED = "CharacterTray";
    public static string CHARTBOOST_CUSTOMIZATION_TRAY_CLOSED = "Customization";

    /// <summary>
    /// A mutable static string rather than a const, so its text is read from the field at runtime
    /// and can be reassigned.
    /// </summary>
    public static string ADVERTISEMENT_WARNING = "ADVERTISEMENT_WARNING";

    /// <summary>
    /// The same text as MAIN_MENU_SCENE_NAME, MainMenu, so a comparison against either matches.
    /// Because it is a static field rather than a const, it can be reassigned at runtime without
    /// affecting MAIN_MENU_SCENE_NAME.
    /// </summary>
    public static string MORE_APPS_MAIN_MENU = MAIN_MENU_SCENE_NAME;
    /// <summary>
    /// The in-game counterpart is a plain literal, not tied to any scene name as the main-menu
    /// value is.
    /// </summary>
    public static string MORE_APPS_INGAME = "InGame";
    #endregion

    /// <summary>
    /// Mutable static like the Chartboost strings above, so it is read at runtime and is not
    /// compiled into callers.
    /// </summary>
    public static string ANDROID_BENCHMARK_KEY = "ANDROID_BENCHMARK_KEY";

    #region Store And Popup Keys
    /// <summary>
    /// ALL_PACKS holds UnlockEverything, while Store.UNLOCK_ALL_PACK_ID holds UnlockAll. They are
    /// different strings and cannot stand in for each other in a comparison.
    /// </summary>
    public const string ALL_PACKS = "UnlockEverything";
    public const string STORE_PRODUCTS_XML_URL = "";
    public const string STORE_KEY = "GOOGLE_PLAY_LICENSE_KEY_PLACEHOLDER";
    public const string APPSTORE_APP_ID = "APPSTORE_APP_ID_PLACEHOLDER";
    public const string PRIVACY_POLICY_URL = "https://www.studio.example/?p=privacy&hide_topbar=yes";
    /// <summary>
    /// The popup key adds a GO_TO_ prefix to the text of DIALOG_PROMPT_VIEW_KEY, so the action that
    /// opens the prompt and the prompt's view key are separate strings.
    /// </summary>
    public const string MESSAGE_BOX_POPUP_KEY = "GO_TO_DIALOG_PROMPT";
    /// <summary>
    /// The same text, MESSAGE, as YES_NO_MESSAGE_BOX_TEXT_KEY below, so the plain and the yes/no
    /// message box read their text under one key name.
    /// </summary>
    public const string MESSAGE_BOX_TEXT_KEY = "MESSAGE";
    public const string NO_BUTTON_KEY = "NO_BUTTON";
    /// <summary>
    /// The value names a cancel button rather than repeating the field name. Likewise
    /// YES_BUTTON_MSG below holds CONFIRM_BUTTON_MSG, so the text and the field wording differ for
    /// both buttons.
    /// </summary>
    public const string NO_BUTTON_MSG = "CANCEL_BUTTON_MSG";
    public const string RESET_POPUP_KEY = "";
    public const string TITLE_MESSAGE_BOX_KEY = "TITLE";
    public const string YES_BUTTON_KEY = "YES_BUTTON";
    public const string YES_BUTTON_MSG = "CONFIRM_BUTTON_MSG";
    /// <summary>
    /// The confirmed, cancelled and closed actions are three distinct keys, so closing the dialog
    /// is a separate outcome from choosing No.
    /// </summary>
    public const string YES_BUTTON_ACTION = "CONFIRMED_ACTION";
    public const string NO_BUTTON_ACTION = "CANCELLED_ACTION";
    public const string CLOSED_BUTTON_ACTION = "CLOSED_ACTION";
    public const string YES_NO_MESSAGE_BOX_TEXT_KEY = "MESSAGE";
    /// <summary>
    /// Like MESSAGE_BOX_POPUP_KEY, this starts with GO_TO_ and ends in DIALOG_PROMPT. Only the
    /// YES_NO_ part in the middle differs, so prefix or suffix tests alone cannot separate the two.
    /// </summary>
    public const string YES_NO_POPUP_KEY = "GO_TO_YES_NO_DIALOG_PROMPT";
    /// <summary>
    /// The exit prompt uses three keys: the question, the confirm choice and the cancel choice. The
    /// confirm and cancel values say EXIT and STAY, not the field wording.
    /// </summary>
    public const string EXIT_GAME_MESSAGE_KEY = "EXIT_GAME_QUESTION";
    public const string EXIT_GAME_CONFIRM_KEY = "EXIT_GAME_EXIT";
    public const string EXIT_GAME_CANCEL_KEY = "EXIT_GAME_STAY";
    public const string AGE_GATE_POPUP_KEY = "GO_TO_AGE_GATE";
    /// <summary>
    /// The stored text, STORE_IAP_DISABLED, differs from the field name's wording, so the field
    /// name cannot be used to search for the raw string.
    /// </summary>
    public const string PURCHASE_RESTRICTED_KEY = "STORE_IAP_DISABLED";
    public const string STORE_PRODUCT_KEY = "Product";
    public const string CAROUSEL_IPHONE = "BardiePelsaviaVipClub_CarousselleIphone";
    #endregion

    #region Characters And Trays
    /// <summary>
    /// Fifteen keys, every listed character plus NONE: eleven map to FEMALE, three to MALE, and
    /// NONE to NONE. The initializer calls Add for each pair, so a second entry for the same
    /// character would throw while GameConstants initialises. A character added to the enum without
    /// an entry here makes the indexer throw KeyNotFoundException.
    /// </summary>
    public static readonly Dictionary<GameEnums.eCharacters, GameEnums.eGender> CHARACTER_TO_GENDER = new Dictionary<GameEnums.eCharacters, GameEnums.eGender>()
    {
        {GameEnums.eCharacters.RALVOVIK, GameEnums.eGender.FEMALE},
        {GameEnums.eCharacters.BLISSA, GameEnums.eGender.FEMALE},
        {GameEnums.eCharacters.CHELSEA, GameEnums.eGender.FEMALE},
        {GameEnums.eCharacters.DAISY, GameEnums.eGender.FEMALE},
        {GameEnums.eCharacters.DJ, GameEnums.eGender.MALE},
        {GameEnums.eCharacters.HONEY, GameEnums.eGender.FEMALE},
        {GameEnums.eCharacters.KEN, GameEnums.eGender.MALE},
        {GameEnums.eCharacters.NIKKI, GameEnums.eGender.FEMALE},
        {GameEnums.eCharacters.RENEE, GameEnums.eGender.FEMALE},
        {GameEnums.eCharacters.ROOKIE, GameEnums.eGender.MALE},
        {GameEnums.eCharacters.SKIPPER, GameEnums.eGender.FEMALE},
        {GameEnums.eCharacters.STACIE, GameEnums.eGender.FEMALE},
        {GameEnums.eCharacters.TAFFY, GameEnums.eGender.FEMALE},
        {GameEnums.eCharacters.TERESA, GameEnums.eGender.FEMALE},
        {GameEnums.eCharacters.NONE, GameEnums.eGender.NONE}
    };

    /// <summary>
    /// Uses the same fifteen keys as CHARACTER_TO_GENDER, in the same order: nine HUMAN, four DOG,
    /// one CAT and NONE. The nine HUMAN entries are exactly Character.HUMAN_CHARACTERS, and the DOG
    /// and CAT entries together are exactly Character.ANIMAL_CHARACTERS. Those lists are written
    /// out separately, so a change here needs the matching change there.
    /// </summary>
    public static readonly Dictionary<GameEnums.eCharacters, GameEnums.eSpeciesType> CHARACTER_TO_SPECIES = new Dictionary<GameEnums.eCharacters, GameEnums.eSpeciesType>()
    {
        {GameEnums.eCharacters.RALVOVIK, GameEnums.eSpeciesType.HUMAN},
        {GameEnums.eCharacters.BLISSA, GameEnums.eSpeciesType.CAT},
        {GameEnums.eCharacters.CHELSEA, GameEnums.eSpeciesType.HUMAN},
        {GameEnums.eCharacters.DAISY, GameEnums.eSpeciesType.HUMAN},
        {GameEnums.eCharacters.DJ, GameEnums.eSpeciesType.DOG},
        {GameEnums.eCharacters.HONEY, GameEnums.eSpeciesType.DOG},
        {GameEnums.eCharacters.KEN, GameEnums.eSpeciesType.HUMAN},
        {GameEnums.eCharacters.NIKKI, GameEnums.eSpeciesType.HUMAN},
        {GameEnums.eCharacters.RENEE, GameEnums.eSpeciesType.HUMAN},
        {GameEnums.eCharacters.ROOKIE, GameEnums.eSpeciesType.DOG},
        {GameEnums.eCharacters.SKIPPER, GameEnums.eSpeciesType.HUMAN},
        {GameEnums.eCharacters.STACIE, GameEnums.eSpeciesType.HUMAN},
        {GameEnums.eCharacters.TAFFY, GameEnums.eSpeciesType.DOG},
        {GameEnums.eCharacters.TERESA, GameEnums.eSpeciesType.HUMAN},
        {GameEnums.eCharacters.NONE, GameEnums.eSpeciesType.NONE}
    };

    /// <summary>
    /// Holds the same fourteen name-to-character pairs as
    /// Character.FORMATTED_NAME_TO_CHARACTER_TYPE_DICTIONARY, with no NONE entry. As separate
    /// dictionaries they only stay equal if both are edited together. A name outside the fourteen
    /// makes the indexer throw, while TryGetValue returns false instead.
    /// </summary>
    public static readonly Dictionary<string, GameEnums.eCharacters> ITEM_ID_TO_CHARACTER_TYPE_DICTIONARY = new Dictionary<string, GameEnums.eCharacters>
            {
                { "BarbieInteractiveObject", GameEnums.eCharacters.RALVOVIK},
                { "KenInteractiveObject", GameEnums.eCharacters.KEN},
                { "NikkiInteractiveObject", GameEnums.eCharacters.NIKKI},
                { "TeresaInteractiveObject", GameEnums.eCharacters.TERESA},
                { "SkipperInteractiveObject", GameEnums.eCharacters.SKIPPER},
                { "ReneeInteractiveObject", GameEnums.eCharacters.RENEE},
                { "DaisyInteractiveObject", GameEnums.eCharacters.DAISY},
                { "TaffyInteractiveObject", GameEnums.eCharacters.TAFFY},
                { "DJInteractiveObject", GameEnums.eCharacters.DJ},
                { "HoneyInteractiveObject", GameEnums.eCharacters.HONEY},
                { "RookieInteractiveObject", GameEnums.eCharacters.ROOKIE},
                { "BlissaInteractiveObject", GameEnums.eCharacters.BLISSA},
                { "ChelseaInteractiveObject", GameEnums.eCharacters.CHELSEA},
                { "StacieInteractiveObject", GameEnums.eCharacters.STACIE},
            };

    /// <summary>
    /// Seven tray types. The same seven appear, split into groups, in WINNABLE_TRAY_CATEGORIES
    /// below. List.Contains is a linear scan, so a membership test makes at most seven comparisons.
    /// </summary>
    public static readonly List<GameEnums.eTrayType> CUSTOMIZATION_TRAYS = new List<GameEnums.eTrayType>()
    {
        GameEnums.eTrayType.PROPS,
        GameEnums.eTrayType.POOL,
        GameEnums.eTrayType.PET_TOYS,
        GameEnums.eTrayType.DECORATIONS,
        GameEnums.eTrayType.FLOWERS_AND_VASES,
        GameEnums.eTrayType.COLOR_TRAY,
        GameEnums.eTrayType.TEXTURE_TRAY
    };

    /// <summary>
    /// Three groups: TEXTURE_TRAY alone, COLOR_TRAY alone, then the five remaining customization
    /// trays. Their union is exactly CUSTOMIZATION_TRAYS and no tray appears twice, so each tray
    /// belongs to exactly one group: index 0 for texture, 1 for colour, 2 for the rest, e.g. POOL
    /// is in group 2. readonly guards only the outer reference, so the inner lists can still be
    /// changed at runtime.
    /// </summary>
    public static readonly List<List<GameEnums.eTrayType>> WINNABLE_TRAY_CATEGORIES = new List<List<GameEnums.eTrayType>>()
    {
        new List<GameEnums.eTrayType> { GameEnums.eTrayType.TEXTURE_TRAY },
        new List<GameEnums.eTrayType> { GameEnums.eTrayType.COLOR_TRAY },
        new List<GameEnums.eTrayType>
        {
            GameEnums.eTrayType.PROPS,
            GameEnums.eTrayType.POOL,
            GameEnums.eTrayType.PET_TOYS,
            GameEnums.eTrayType.DECORATIONS,
            GameEnums.eTrayType.FLOWERS_AND_VASES
        }
    };

    /// <summary>
    /// Three pet mirror trays: clothing, head accessories and neck accessories. None of them is in
    /// CUSTOMIZATION_TRAYS.
    /// </summary>
    public static readonly List<GameEnums.eTrayType> PET_CLOTHING_TRAYS = new List<GameEnums.eTrayType>()
    {
        GameEnums.eTrayType.PET_VIRTUAL_MIRROR_CLOTHING_TRAY,
        GameEnums.eTrayType.PET_VIRTUAL_MIRROR_HEAD_ACCESSORIES_TRAY,
        GameEnums.eTrayType.PET_VIRTUAL_MIRROR_NECK_ACCESSORIES_TRAY
    };
    #endregion

    #region General Constants
    /// <summary>
    /// Holds shared loop caps, sentinel-style default values and two sound indices used across
    /// unrelated systems.
    /// </summary>
    public static class Common
    {
        /// <summary>
        /// Three caps of 10, 100 and 999 passes, named for vertical casts, general loops and
        /// calculations. A loop capped by one of them ends after that many passes whether or not it
        /// reached its goal.
        /// </summary>
        public const int WHILE_LOOP_VERTICAL_CAST_ITERATION_LIMIT = 10;
        public const int WHILE_LOOP_ITERATION_LIMIT = 100;
        public const int WHILE_LOOP_CALCULATION_ITERATION_LIMIT = 999;
        /// <summary>
        /// float.MaxValue compares as larger than any finite float. A running minimum seeded with
        /// it is therefore replaced by the first real value. Arithmetic on it can round back to the
        /// same value or overflow to infinity.
        /// </summary>
        public const float DEFAULT_FLOAT_VALUE = float.MaxValue;
        /// <summary>
        /// int.MaxValue is 2147483647. In C#'s default unchecked context, adding 1 wraps it to
        /// int.MinValue, -2147483648, so arithmetic on this default turns it into the smallest int.
        /// </summary>
        public const int DEFAULT_INT_VALUE = int.MaxValue;
        /// <summary>
        /// 0.00009, just under 0.0001. Under a test such as Mathf.Abs(a - b) &lt; this, 0.50004 and
        /// 0.5 differ by 0.00004 and count as equal, while 0.5001 and 0.5 do not.
        /// </summary>
        public const float UNITY_INSPECTOR_FLOAT_EPSILON = 0.00009f;
        /// <summary>
        /// Each component is float.MaxValue, the same as DEFAULT_FLOAT_VALUE. Vector3 is a struct,
        /// so reading this field yields a copy, and changing that copy leaves the shared value as
        /// it was.
        /// </summary>
        public static readonly Vector3 DEFAULT_VECTOR_3_VALUE = Vector3.one * float.MaxValue;
        /// <summary>
        /// 0 and 1 match the two-string arrays in InteractiveObjectSFXs.INTERACTIVE_OBJ_TO_SFX,
        /// which hold the open sound first and the close sound second. One-string entries there,
        /// such as Sponge, have no index 1, so these indices only fit the two-string layout.
        /// </summary>
        public const int OPEN_SFX = 0;
        public const int CLOSE_SFX = 1;
        public const float DEFAULT_VO_WAIT_TIME = 30f;
    }
    #endregion

    #region Character Constants
    /// <summary>
    /// Animation tags, character lookup tables and character grouping lists. Its tables are built
    /// when Character is first used, separately from the outer class.
    /// </summary>
    public static class Character
    {
        /// <summary>
        /// Each tag's string value is what gets matched, not the field name. Most values drop the
        /// _ANIMATION_TAG or _TAG ending, but EATING_IN_BOWL_TAG and HOLD_ANIMAL_TAG keep _TAG
        /// inside their strings, so those two must be matched with the suffix included.
        /// </summary>
        public const string DRAG_ANIMATION_TAG = "DRAG";
        public const string IDLE_ANIMATION_TAG = "IDLE";
        public const string SHOWER_IDLE_ANIMATION_TAG = "SHOWER_IDLE";
        public const string SIT_ANIMATION_TAG = "SIT";
        public const string EAT_ANIMATION_TAG = "EAT";
        public const string DRINK_ANIMATION_TAG = "DRINK";
        public const string COMPUTER_USE_ANIMATION_TAG = "COMPUTER_USE";
        public const string READ_ANIMATION_TAG = "READ";
        public const string THINK_WISH_ANIMATION_TAG = "THINK_WISH";
        public const string WAVE_ANIMATION_TAG = "WAVE";
        public const string LAUGH_ANIMATION_TAG = "LAUGH";
        public const string NEW_CUSTOMIZATION_ANIMATION_TAG = "NEW_CUSTOMIZATION";
        /// <summary>
        /// ANIMAL_HOLD_OBJECT and HOLD_ANIMAL_TAG below use similar words but are distinct strings.
        /// Swapping one for the other matches a different tag.
        /// </summary>
        public const string ANIMAL_HOLD_OBJECT_TAG = "ANIMAL_HOLD_OBJECT";
        public const string EATING_IN_BOWL_TAG = "EATING_IN_BOWL_TAG";
        public const string CONVERSATION_ANIMATION_TAG = "CONVERSATION";
        public const string REACTION_ANIMATION_TAG = "REACTION";
        public const string PLAY_ACOUSTIC_GUITAR_ANIMATION_TAG = "PLAY_ACOUSTIC_GUITAR";
        public const string PLAY_ELECTRIC_GUITAR_ANIMATION_TAG = "PLAY_ELECTRIC_GUITAR";
        public const string PLAY_UKULELE_ANIMATION_TAG = "PLAY_UKULELE";
        public const string PLAY_BASS_ANIMATION_TAG = "PLAY_BASS";
        public const string HOLD_ANIMAL_TAG = "HOLD_ANIMAL_TAG";
        public const string PLAYFUL_ANTICIPATION_ANIMATION_TAG = "PLAYFUL_ANTICIPATION";
        public const string DANCING_TAG = "DANCING";
        public const string SINGING_TAG = "SINGING";
        public const string HAND_WASHING_TAG = "HAND_WASHING";
        public const string PHOTO_POSING_TAG = "PHOTO_POSING";
        /// <summary>
        /// SOFT_DANCING contains DANCING, so a Contains or EndsWith test for DANCING matches both,
        /// and only exact comparison separates them.
        /// </summary>
        public const string SOFT_DANCING_TAG = "SOFT_DANCING";

        /// <summary>
        /// Store tags all begin with STORE_, which keeps them apart from in-game tags. STORE_WAVE
        /// and STORE_IDLE still contain WAVE and IDLE, so only exact matching distinguishes them.
        /// </summary>
        public const string STORE_IDLE_TAG = "STORE_IDLE";
        public const string STORE_SPECIAL_TAG = "STORE_SPECIAL";
        public const string STORE_WAVE_TAG = "STORE_WAVE";
        public const string STORE_CUSTOMIZATION_REACTION_TAG = "STORE_CUSTOMIZATION_REACTION";

        public const string FTUX_TAG = "FTUX";

        /// <summary>
        /// Nine entries, one per human character, each with its own hair-styling tray type. Animal
        /// characters and NONE have no key, so the indexer throws KeyNotFoundException for them,
        /// and TryGetValue or ContainsKey avoids that.
        /// </summary>
        public static readonly Dictionary<GameEnums.eCharacters, GameEnums.eTrayType> CHARACTER_TO_HAIR_TRAY_TYPE = new Dictionary<GameEnums.eCharacters, GameEnums.eTrayType>()
        {
            {GameEnums.eCharacters.RALVOVIK, GameEnums.eTrayType.HAIR_STYLING_HAIR_TRAY},
            {GameEnums.eCharacters.CHELSEA, GameEnums.eTrayType.HAIR_STYLING_CHELSEA_HAIR_TRAY},
            {GameEnums.eCharacters.DAISY , GameEnums.eTrayType.HAIR_STYLING_DAISY_HAIR_TRAY},
            {GameEnums.eCharacters.KEN , GameEnums.eTrayType.HAIR_STYLING_KEN_HAIR_TRAY},
            {GameEnums.eCharacters.NIKKI , GameEnums.eTrayType.HAIR_STYLING_NIKKI_HAIR_TRAY},
            {GameEnums.eCharacters.RENEE , GameEnums.eTrayType.HAIR_STYLING_RENEE_HAIR_TRAY},
            {GameEnums.eCharacters.SKIPPER , GameEnums.eTrayType.HAIR_STYLING_SKIPPER_HAIR_TRAY},
            {GameEnums.eCharacters.STACIE, GameEnums.eTrayType.HAIR_STYLING_STACIE_HAIR_TRAY},
            {GameEnums.eCharacters.TERESA , GameEnums.eTrayType.HAIR_STYLING_TERESA_HAIR_TRAY},
        };

        /// <summary>
        /// A two-level lookup: character first, then hair tool, giving an item id; for example,
        /// [DAISY][HAIR_BRUSH] yields Hair04InteractiveObject. The outer keys are the same nine
        /// human characters as CHARACTER_TO_HAIR_TRAY_TYPE, and each inner map has only HAIR_BRUSH
        /// and HAIR_SPRAY. Each inner dictionary is its own instance, so editing one character's
        /// map leaves the rest unchanged.
        /// </summary>
        public static readonly Dictionary<GameEnums.eCharacters, Dictionary<GameEnums.eHairToolType, string>> CHARACTER_TO_HAIR_FROM_TOOL = new Dictionary<GameEnums.eCharacters, Dictionary<GameEnums.eHairToolType, string>>
        {
            {GameEnums.eCharacters.RALVOVIK, new Dictionary<GameEnums.eHairToolType, string>
                {
                    { GameEnums.eHairToolType.HAIR_BRUSH, "Hair33BarbieInteractiveObject" },
                    { GameEnums.eHairToolType.HAIR_SPRAY, "Hair29BarbieInteractiveObject" }, 
                }
            },
            {GameEnums.eCharacters.DAISY, new Dictionary<GameEnums.eHairToolType, string>
                {
                    { GameEnums.eHairToolType.HAIR_BRUSH, "Hair04InteractiveObject" },
                    { GameEnums.eHairToolType.HAIR_SPRAY, "Hair24DaisyInteractiveObject" }, 
                }
            },
            {GameEnums.eCharacters.NIKKI, new Dictionary<GameEnums.eHairToolType, string>
                {
                    { GameEnums.eHairToolType.HAIR_BRUSH, "Hair32NikkiInteractiveObject" },
                    { GameEnums.eHairToolType.HAIR_SPRAY, "Hair34NikkiInteractiveObject" }, 
                }
            },
            {GameEnums.eCharacters.SKIPPER, new Dictionary<GameEnums.eHairToolType, string>
                {
                    { GameEnums.eHairToolType.HAIR_BRUSH, "Hair30SkipperInteractiveObject" },
                    { GameEnums.eHairToolType.HAIR_SPRAY, "Hair02InteractiveObject" }, 
                }
            },
            {GameEnums.eCharacters.TERESA, new Dictionary<GameEnums.eHairToolType, string>
                {
                    { GameEnums.eHairToolType.HAIR_BRUSH, "Hair21TeresaInteractiveObject" },
                    { GameEnums.eHairToolType.HAIR_SPRAY, "Hair23TeresaInteractiveObject" }, 
                }
            },
            {GameEnums.eCharacters.CHELSEA, new Dictionary<GameEnums.eHairToolType, string>
                {
                    { GameEnums.eHairToolType.HAIR_BRUSH, "Hair25ChelseaInteractiveObject" },
                    { GameEnums.eHairToolType.HAIR_SPRAY, "Hair26ChelseaInteractiveObject" }, 
                }
            },
            {GameEnums.eCharacters.RENEE, new Dictionary<GameEnums.eHairToolType, string>
                {
                    { GameEnums.eHairToolType.HAIR_BRUSH, "Hair11InteractiveObject" },
                    { GameEnums.eHairToolType.HAIR_SPRAY, "Hair22ReneeInteractiveObject" }, 
                }
            },
            {GameEnums.eCharacters.KEN, new Dictionary<GameEnums.eHairToolType, string>
                {
                    { GameEnums.eHairToolType.HAIR_BRUSH, "MaleHair03InteractiveObject" },
                    { GameEnums.eHairToolType.HAIR_SPRAY, "MaleHair06InteractiveObject" }, 
                }
            },
            {GameEnums.eCharacters.STACIE, new Dictionary<GameEnums.eHairToolType, string>
                {
                    { GameEnums.eHairToolType.HAIR_BRUSH, "Hair36StacieInteractiveObject" },
                    { GameEnums.eHairToolType.HAIR_SPRAY, "Hair38StacieInteractiveObject" }, 
                }
            },
        };

        /// <summary>
        /// The reverse of FORMATTED_NAME_TO_CHARACTER_TYPE_DICTIONARY below, with fourteen
        /// characters and NONE left out, so the indexer throws for NONE. RALVOVIK's formatted name
        /// is not its enum name plus a suffix, so names have to come from this table rather than
        /// from ToString().
        /// </summary>
        public static readonly Dictionary<GameEnums.eCharacters, string> CHARACTER_TYPE_TO_FORMATTED_NAME_DICTIONARY = new Dictionary<GameEnums.eCharacters, string>()
        {
            {GameEnums.eCharacters.RALVOVIK, "BarbieInteractiveObject"},
            {GameEnums.eCharacters.BLISSA, "BlissaInteractiveObject"},
            {GameEnums.eCharacters.CHELSEA, "ChelseaInteractiveObject"},
            {GameEnums.eCharacters.DAISY, "DaisyInteractiveObject"},
            {GameEnums.eCharacters.DJ, "DJInteractiveObject"},
            {GameEnums.eCharacters.HONEY, "HoneyInteractiveObject"},
            {GameEnums.eCharacters.KEN,"KenInteractiveObject"},
            {GameEnums.eCharacters.NIKKI, "NikkiInteractiveObject"},
            {GameEnums.eCharacters.RENEE, "ReneeInteractiveObject"},
            {GameEnums.eCharacters.ROOKIE, "RookieInteractiveObject"},
            {GameEnums.eCharacters.SKIPPER, "SkipperInteractiveObject"},
            {GameEnums.eCharacters.STACIE, "StacieInteractiveObject"},
            {GameEnums.eCharacters.TAFFY, "TaffyInteractiveObject"},
            {GameEnums.eCharacters.TERESA, "TeresaInteractiveObject"}
        };

        /// <summary>
        /// Built as a separate dictionary rather than inverted from the one above, but it holds the
        /// exact inverse. A round trip such as DAISY to DaisyInteractiveObject to DAISY returns the
        /// starting value only while both tables are edited together. String keys use the default
        /// case-sensitive comparer, so a lowercase spelling would not be found.
        /// </summary>
        public static readonly Dictionary<string, GameEnums.eCharacters> FORMATTED_NAME_TO_CHARACTER_TYPE_DICTIONARY = new Dictionary<string, GameEnums.eCharacters>()
        {
            {"BarbieInteractiveObject",		GameEnums.eCharacters.RALVOVIK},
            {"BlissaInteractiveObject",		GameEnums.eCharacters.BLISSA},
            {"ChelseaInteractiveObject",	GameEnums.eCharacters.CHELSEA},
            {"DaisyInteractiveObject",		GameEnums.eCharacters.DAISY},
            {"DJInteractiveObject",			GameEnums.eCharacters.DJ},
            {"HoneyInteractiveObject",		GameEnums.eCharacters.HONEY},
            {"KenInteractiveObject",		GameEnums.eCharacters.KEN},
            {"NikkiInteractiveObject",		GameEnums.eCharacters.NIKKI},
            {"ReneeInteractiveObject",		GameEnums.eCharacters.RENEE},
            {"RookieInteractiveObject",		GameEnums.eCharacters.ROOKIE},
            {"SkipperInteractiveObject",	GameEnums.eCharacters.SKIPPER},
            {"StacieInteractiveObject",		GameEnums.eCharacters.STACIE},
            {"TaffyInteractiveObject",		GameEnums.eCharacters.TAFFY},
            {"TeresaInteractiveObject",		GameEnums.eCharacters.TERESA}
        };

        /// <summary>
        /// The nine HUMAN entries of CHARACTER_TO_SPECIES, in a fixed order.
        /// HUMAN_CHARACTERS_FORMATTED_NAMES lists their formatted names in the same order, so
        /// position i in one names the same character as position i in the other.
        /// </summary>
        public static readonly List<GameEnums.eCharacters> HUMAN_CHARACTERS = new List<GameEnums.eCharacters>()
        {
            GameEnums.eCharacters.RALVOVIK,
            GameEnums.eCharacters.KEN,
            GameEnums.eCharacters.NIKKI,
            GameEnums.eCharacters.TERESA,
            GameEnums.eCharacters.SKIPPER,
            GameEnums.eCharacters.RENEE,
            GameEnums.eCharacters.DAISY,
            GameEnums.eCharacters.CHELSEA,
            GameEnums.eCharacters.STACIE
        };

        /// <summary>
        /// Matches HUMAN_CHARACTERS position by position, and each string equals the
        /// CHARACTER_TYPE_TO_FORMATTED_NAME_DICTIONARY value for that character. Reordering one
        /// list without the other breaks any pairing by index.
        /// </summary>
        public static readonly List<string> HUMAN_CHARACTERS_FORMATTED_NAMES = new List<string>()
        {
            "BarbieInteractiveObject",
            "KenInteractiveObject",
            "NikkiInteractiveObject",
            "TeresaInteractiveObject",
            "SkipperInteractiveObject",
            "ReneeInteractiveObject",
            "DaisyInteractiveObject",
            "ChelseaInteractiveObject",
            "StacieInteractiveObject"
        };

        /// <summary>
        /// The four DOG characters and the one CAT character from CHARACTER_TO_SPECIES, five in
        /// all. Together with HUMAN_CHARACTERS it covers all fourteen characters, with NONE in
        /// neither list.
        /// </summary>
        public static readonly List<GameEnums.eCharacters> ANIMAL_CHARACTERS = new List<GameEnums.eCharacters>()
        {
            GameEnums.eCharacters.DJ,
            GameEnums.eCharacters.HONEY,
            GameEnums.eCharacters.ROOKIE,
            GameEnums.eCharacters.TAFFY,
            GameEnums.eCharacters.BLISSA
        };

        /// <summary>
        /// Same order as ANIMAL_CHARACTERS, so index i names the same animal in both lists.
        /// </summary>
        public static readonly List<string> ANIMAL_CHARACTERS_FORMATTED_NAMES = new List<string>()
        {
            "DJInteractiveObject",
            "HoneyInteractiveObject",
            "RookieInteractiveObject",
            "TaffyInteractiveObject",
            "BlissaInteractiveObject"
        };
    }

    #endregion

    #region Clothing Constants
    public static class Clothing
    {
        /// <summary>
        /// Seven swimsuit item ids. List.Contains compares exact strings, so an id that differs in
        /// case or suffix is not found.
        /// </summary>
        public static readonly List<string> FEMALE_SWIMSUITS_NAMES = new List<string>()
        {
            "BarbieSwimSuitInteractiveObject",
            "BarbieSwimSuit02InteractiveObject",
            "BarbieSwimSuit03InteractiveObject",
            "BarbieSwimSuit04InteractiveObject",
            "BarbieSwimSuit05InteractiveObject",
            "BarbieSwimSuit06InteractiveObject",
            "BarbieSwimSuit07InteractiveObject"
        };

        /// <summary>
        /// Fifteen yoga pieces: seven tops, Tex01 to Tex07, and eight bottoms, Tex01 to Tex08, so
        /// the bottoms have one texture more than the tops. Tops and bottoms share one list, so
        /// membership says an item is yoga clothing but not which part it is.
        /// </summary>
        public static readonly List<string> FEMALE_YOGA_CLOTHING_NAMES = new List<string>()
        {
            "TopYoga02Tex01InteractiveObject",
            "TopYoga02Tex02InteractiveObject",
            "TopYoga02Tex03InteractiveObject",
            "TopYoga02Tex04InteractiveObject",
            "TopYoga02Tex05InteractiveObject",
            "TopYoga02Tex06InteractiveObject",
            "TopYoga02Tex07InteractiveObject",

            "BottomYoga02Tex01InteractiveObject",
            "BottomYoga02Tex02InteractiveObject",
            "BottomYoga02Tex03InteractiveObject",
            "BottomYoga02Tex04InteractiveObject",
            "BottomYoga02Tex05InteractiveObject",
            "BottomYoga02Tex06InteractiveObject",
            "BottomYoga02Tex07InteractiveObject",
            "BottomYoga02Tex08InteractiveObject"
        };

        #region Animal Clothing
        /// <summary>
        /// Many-to-one: each piece id maps to the full-outfit visual it belongs to, so several keys
        /// share one value; the three chef pieces, for example, all give
        /// AnimalChefOutfitFullVisual. Because values repeat, this cannot be inverted into a
        /// dictionary without losing pieces, and finding every piece of an outfit means scanning
        /// the values. Texture variants of the same piece map to separate visuals, such as the
        /// Tex01 and Tex02 tops of one dress.
        /// </summary>
        public static readonly Dictionary<string, string> ANIMAL_OUTFIT_PIECE_TO_FULL_OUTFIT_VISUAL = new Dictionary<string, string>
        {
            { "AnimalCollarChef01InteractiveObject", "AnimalChefOutfitFullVisual" },
            { "AnimalHatChef01Tex01InteractiveObject", "AnimalChefOutfitFullVisual"},
            { "AnimalTopChef01Tex01InteractiveObject" , "AnimalChefOutfitFullVisual"},

            { "AnimalCollarBonny01Tex01InteractiveObject" , "AnimalBonnyOutfit01FullVisual" },
            { "AnimalHatBonny01Tex01InteractiveObject" , "AnimalBonnyOutfit01FullVisual" },
            { "AnimalTopBonny01Tex01InteractiveObject" , "AnimalBonnyOutfit01FullVisual" },

            { "AnimalCollarBonny01Tex02InteractiveObject" , "AnimalBonnyOutfit02FullVisual"},
            { "AnimalHatBonny01Tex02InteractiveObject" , "AnimalBonnyOutfit02FullVisual" },
            { "AnimalTopBonny01Tex02InteractiveObject" , "AnimalBonnyOutfit02FullVisual" },

            { "AnimalTopBallerina01Tex01InteractiveObject" , "AnimalBallerinaOutfit01FullVisual" },
            { "AnimalTopBallerina01Tex02InteractiveObject" , "AnimalBallerinaOutfit02FullVisual" },

            { "AnimalTopBathrobe01Tex01InteractiveObject" , "AnimalBathrobeOutfit01FullVisual" },
            { "AnimalTopBathrobe01Tex02InteractiveObject" , "AnimalBathrobeOutfit02FullVisual" },

            { "AnimalTopDress01Tex01InteractiveObject" , "AnimalDress01Outfit01FullVisual"},
            { "AnimalTopDress01Tex02InteractiveObject" , "AnimalDress01Outfit02FullVisual" },

            { "AnimalTopDress02Tex01InteractiveObject" , "AnimalDress02Outfit01FullVisual"},
            { "AnimalTopDress02Tex02InteractiveObject" , "AnimalDress02Outfit02FullVisual" },
            { "AnimalTopDress02Tex03InteractiveObject" , "AnimalDress02Outfit03FullVisual" },
            { "AnimalTopDress02Tex04InteractiveObject" , "AnimalDress02Outfit04FullVisual" },

            { "AnimalCollarGameDevMic01Tex01InteractiveObject" , "AnimalGameDevOutfit01FullVisual" },
            { "AnimalTopGameDev01Tex01InteractiveObject" , "AnimalGameDevOutfit01FullVisual" },
            { "AnimalGlassesGameDev01Tex01InteractiveObject" , "AnimalGameDevOutfit01FullVisual" },

            { "AnimalCollarGameDevMic01Tex02InteractiveObject" , "AnimalGameDevOutfit02FullVisual" },
            { "AnimalTopGameDev01Tex02InteractiveObject" , "AnimalGameDevOutfit02FullVisual" },
            { "AnimalGlassesGameDev01Tex02InteractiveObject" , "AnimalGameDevOutfit02FullVisual" },

            { "AnimalTopGarden01Tex01InteractiveObject" , "AnimalGardenOutfit01FullVisual" },
            { "AnimalTopGarden01Tex02InteractiveObject" , "AnimalGardenOutfit02FullVisual" },

            { "AnimalTopHipHop01Tex01InteractiveObject" ,"AnimalHipHop01Outfit01FullVisual"},
            { "AnimalCollarHipHopHeadPhones01Tex01InteractiveObject" ,"AnimalHipHop01Outfit01FullVisual"},
            { "AnimalHipHopHat01Tex01InteractiveObject" , "AnimalHipHop01Outfit01FullVisual"},

            { "AnimalTopHipHop01Tex02InteractiveObject" , "AnimalHipHop01Outfit02FullVisual"},
            { "AnimalCollarHipHopHeadPhones01Tex02InteractiveObject" , "AnimalHipHop01Outfit02FullVisual"},
            { "AnimalHipHopHat01Tex02InteractiveObject" , "AnimalHipHop01Outfit02FullVisual"},

            { "AnimalTopHipHop02Tex01InteractiveObject" , "AnimalHipHop02Outfit01FullVisual"},
            { "AnimalCollarHipHopChain01Tex01InteractiveObject" , "AnimalHipHop02Outfit01FullVisual"},
            { "AnimalHipHopCap01Tex01InteractiveObject" , "AnimalHipHop02Outfit01FullVisual"},
            { "AnimalGlassesHipHop01Tex01InteractiveObject" , "AnimalHipHop02Outfit01FullVisual"},

            { "AnimalTopHipHop02Tex02InteractiveObject" ,"AnimalHipHop02Outfit02FullVisual"},
            { "AnimalCollarHipHopChain01Tex02InteractiveObject" , "AnimalHipHop02Outfit02FullVisual"},
            { "AnimalHipHopCap01Tex02InteractiveObject" , "AnimalHipHop02Outfit02FullVisual"},
            { "AnimalGlassesHipHop01Tex02InteractiveObject" , "AnimalHipHop02Outfit02FullVisual"},

            { "AnimalCollarPainter01Tex01InteractiveObject" , "AnimalPainterOutfit01FullVisual"},
            { "AnimalHatPainter01Tex01InteractiveObject" , "AnimalPainterOutfit01FullVisual"},
            { "AnimalTopPainter01Tex01InteractiveObject" , "AnimalPainterOutfit01FullVisual"},

            { "AnimalTopPyjama01Tex01InteractiveObject" , "AnimalPyjamaOutfit01FullVisual"},
            { "AnimalTopPyjama01Tex02InteractiveObject" , "AnimalPyjamaOutfit02FullVisual"},
            { "AnimalTopPyjama01Tex03InteractiveObject" , "AnimalPyjamaOutfit03FullVisual"},
            { "AnimalTopPyjama01Tex04InteractiveObject" , "AnimalPyjamaOutfit04FullVisual"},

            { "AnimalTopDanceDress01Tex01InteractiveObject", "AnimalDanceDressOutfit01FullVisual" },
            { "AnimalHeadBow01Tex01InteractiveObject", "AnimalDanceDressOutfit01FullVisual" },
            { "AnimalTopDanceDress01Tex02InteractiveObject", "AnimalDanceDressOutfit02FullVisual" },
            { "AnimalHeadBow01Tex02InteractiveObject", "AnimalDanceDressOutfit02FullVisual" },

            { "AnimalMohawk01Tex01InteractiveObject" , "AnimalJeanJacketOutfit01FullVisual" },
            { "AnimalTopJeanJacket01Tex01InteractiveObject" , "AnimalJeanJacketOutfit01FullVisual" },
            { "AnimalGlassesGoogles01Tex01InteractiveObject" , "AnimalJeanJacketOutfit01FullVisual" },

            { "AnimalMohawk01Tex02InteractiveObject" , "AnimalJeanJacketOutfit02FullVisual" },
            { "AnimalTopJeanJacket01Tex02InteractiveObject" , "AnimalJeanJacketOutfit02FullVisual" },
            { "AnimalGlassesShades01Tex01InteractiveObject" , "AnimalJeanJacketOutfit02FullVisual" },
            { "AnimalGlassesShades01Tex02InteractiveObject" , "AnimalJeanJacketOutfit02FullVisual" },

            { "AnimalTopSurfer01Tex01InteractiveObject" , "AnimalSurferOutfit01FullVisual" },
            { "AnimalTopSurfer01Tex02InteractiveObject" , "AnimalSurferOutfit02FullVisual" },

            { "AnimalTopWaterSuitShark01Tex01InteractiveObject" , "AnimalSharkOutfit01FullVisual" },
            { "AnimalTopWaterSuitShark01Tex02InteractiveObject" , "AnimalSharkOutfit02FullVisual" },

            { "AnimalTopWaterSuitShorts01Tex01InteractiveObject" ,"AnimalWaterShorts01FullVisual"},
            { "AnimalTopWaterSuitShorts01Tex02InteractiveObject" ,"AnimalWaterShorts02FullVisual"},

            { "AnimalTopWaterSuit01Tex01InteractiveObject" , "AnimalWaterSuit01FullVisual"},
            { "AnimalTopWaterSuit01Tex02InteractiveObject" , "AnimalWaterSuit02FullVisual"},
        
            { "AnimalTopYoga01Tex01InteractiveObject" , "AnimalYoga01FullVisual" },
            { "AnimalTopYoga01Tex02InteractiveObject" , "AnimalYoga02FullVisual"},
            };

        #endregion
    }

    #endregion

    #region House Info Constants
    public static class HouseInfo
    {
        /// <summary>
        /// A const float of 8 units, compiled into callers, so changing it needs a rebuild of every
        /// assembly that reads it.
        /// </summary>
        public const float FLOOR_HEIGHT = 8.0f;
        /// <summary>
        /// This id and the bedroom id below are static and mutable, unlike the const room ids after
        /// them. They are read from the field at runtime rather than compiled into callers, and
        /// they can be reassigned.
        /// </summary>
        public static string KITCHEN_ROOM_ID = "RoomKitchen";
        public static string RALVOVIK_BEDROOM_ROOM_ID = "RoomBarbieBedroom";
        /// <summary>
        /// Hall ids are numbered by floor from 0 to 2, one hall per floor, so the number in each
        /// string matches the floor index in its field name.
        /// </summary>
        public const string HALL_FLOOR_0_ROOM_ID = "RoomHallFloor0";
        public const string HALL_FLOOR_1_ROOM_ID = "RoomHallFloor1";
        public const string HALL_FLOOR_2_ROOM_ID = "RoomHallFloor2";
        public const string LIVINGROOM_ROOM_ID = "RoomLivingRoom";
        public const string STUDY_ROOM_ID = "RoomStudy";
        public const string BATHROOM_ROOM_ID = "RoomBathroom";
        public const string TERRACE_ROOM_ID = "RoomRoofTerrace";
        public const string GARDEN_ROOM_ID = "RoomGarden";

        public const string MAIN_MENU_ID = "MainMenu";
        /// <summary>
        /// Two features, each tied to one room: BATHROOM_CONTENT to the bathroom and GARDEN_CONTENT
        /// to the garden. Feature types without an entry are absent keys, so lookups for them need
        /// TryGetValue. Each inner list is a separate, mutable List instance.
        /// </summary>
        public static readonly Dictionary<FeatureByPlatformService.eFeatureType, List<string>> ROOM_IDS_BY_FEATURE = new Dictionary<FeatureByPlatformService.eFeatureType, List<string>>
        {
            {FeatureByPlatformService.eFeatureType.BATHROOM_CONTENT, new List<string> { BATHROOM_ROOM_ID } },
            {FeatureByPlatformService.eFeatureType.GARDEN_CONTENT, new List<string> { GARDEN_ROOM_ID } },
        };

        /// <summary>
        /// Three sizes map to vase visual ids. The LARGE id says Big rather than Large, so the id
        /// has to be taken from this table instead of being built from the enum name. Any other
        /// eAttributes value has no entry.
        /// </summary>
        public static readonly Dictionary<GameEnums.eAttributes, string> SIZE_TO_VASE_VISUAL_ID = new Dictionary<GameEnums.eAttributes, string>
        {
            { GameEnums.eAttributes.SMALL, "SmallFlowerVase" },
            { GameEnums.eAttributes.MEDIUM, "MediumFlowerVase" },
            { GameEnums.eAttributes.LARGE, "BigFlowerVase" }
        };

        /// <summary>
        /// Nests per-room hotspot object names by room, so each anchor name is reached through its
        /// room's path.
        /// </summary>
        public static class Rooms
        {
            public static class BarbieBathroom
            {
                public static class Hotspots
                {
                    /// <summary>
                    /// The anchor object name for hair styling in the bathroom. Matching by exact
                    /// name means any object renamed in the scene no longer matches.
                    /// </summary>
                    public const string HAIR_STYLING_OBJECT_NAME = "HairStylingCharacterAnchorInteractiveObject";
                }
            }

            public static class BarbieBedroom
            {
                public static class Hotspots
                {
                    /// <summary>
                    /// The plain and pet mirror anchors differ only by the Pet prefix, and the
                    /// plain name is the ending of the pet one, so an EndsWith test on the plain
                    /// name would match both.
                    /// </summary>
                    public const string VIRTUAL_MIRROR_OBJECT_NAME = "VirtualMirrorCharacterAnchorInteractiveObject";
                    public const string PET_VIRTUAL_MIRROR_OBJECT_NAME = "PetVirtualMirrorCharacterAnchorInteractiveObject";
                }
            }
        }

        public static class Floors
        {
            /// <summary>
            /// Each floor maps to three ambience names in START, LOOP, END order, so index 0
            /// starts, 1 loops and 2 ends. FIRST and SECOND hold arrays with identical names but as
            /// separate instances. Floors with no entry make the indexer throw.
            /// </summary>
            public static readonly Dictionary<GameEnums.eFloor, string[]> FLOOR_TO_AMB = new Dictionary<GameEnums.eFloor, string[]>
            {
                {GameEnums.eFloor.FIRST, new string[] {"BDH_AMB_RoomTone_START", "BDH_AMB_RoomTone_LOOP", "BDH_AMB_RoomTone_END"}},
                {GameEnums.eFloor.SECOND, new string[] {"BDH_AMB_RoomTone_START", "BDH_AMB_RoomTone_LOOP", "BDH_AMB_RoomTone_END"}},
                {GameEnums.eFloor.TERRACE, new string[] {"BDH_Patio_AMB_START", "BDH_Patio_AMB_LOOP", "BDH_Patio_AMB_END"}},
                {GameEnums.eFloor.GARDEN, new string[] {"BDH_Garden_AMB_START", "BDH_Garden_AMB_LOOP", "BDH_Garden_AMB_END"}},
            };
        }

        public static class Distributor
        {
            public const string FOOD_ELEVATOR_SAVE_KEY = "FoodElevatorSaveFile";

            /// <summary>
            /// Built from the const above, so it holds FoodElevatorSaveFile and follows any change
            /// to that constant's value. It has one entry.
            /// </summary>
            public static readonly List<string> DISTRIBUTOR_SAVE_KEYS = new List<string>()
            {
                FOOD_ELEVATOR_SAVE_KEY
            };
        }

    }
    #endregion;

    #region Store Constants
    public static class Store
    {
        /// <summary>
        /// UnlockAll is the id used in STORE_BOX_ORDER and in the game-scene snap order.
        /// GameConstants.ALL_PACKS is a different string.
        /// </summary>
        public const string UNLOCK_ALL_PACK_ID = "UnlockAll";
        public const string DEFAULT_PACK_ID = "DefaultPack";
        /// <summary>
        /// Each box and the subscription exclusive have a separate unlock id made by appending
        /// Unlock. Those three unlock ids and both box ids are in PACKS_TO_EXCLUDE, while
        /// SUBSCRIPTION_EXCLUSIVE_PACK_ID is not.
        /// </summary>
        public const string SUBSCRIPTION_EXCLUSIVE_PACK_ID = "SubscriptionExclusive";
        public const string SUBSCRIPTION_EXCLUSIVE_UNLOCK_PACK_ID = "SubscriptionExclusiveUnlock";
        public const string PAINTER_BOX_PACK_ID = "PainterBox";
        public const string PAINTER_BOX_UNLOCK_PACK_ID = "PainterBoxUnlock";
        public const string DECORATOR_BOX_PACK_ID = "DecoratorBox";
        public const string DECORATOR_BOX_UNLOCK_PACK_ID = "DecoratorBoxUnlock";
        /// <summary>
        /// The plain and store-suffixed ids hold identical text, 1Month here and 1MonthTrial7
        /// below, so comparing against either gives the same result.
        /// </summary>
        public const string ONE_MONTH_PACK_ID = "1Month";
        public const string ONE_MONTH_PACK_ID_GOOGLEPLAY = "1Month";
        public const string ONE_MONTH_7_TRIAL_PACK_ID = "1MonthTrial7";
        public const string ONE_MONTH_7_TRIAL_PACK_ID_GOOGLEPLAY = "1MonthTrial7";
        /// <summary>
        /// Twelve-month ids are both found by the Month keyword below, just as the one-month ids
        /// are.
        /// </summary>
        public const string TWELVE_MONTH_PACK_ID = "12Months";
        public const string TWELVE_MONTH_7_TRIAL_PACK_ID = "12MonthsTrial7";
        public const string THREE_BUNDLE_FASHION_DANCE_PARTY_BUNDLE_ID = "ThreeBundleFashionDanceParty";
        public const string TWO_BUNDLE_KEN_AND_THE_PUPS_BUNDLE_ID = "TwoBundleKenAndThePups";
        public const string TERESA_RENEE_BUNDLE_ID = "TeresaReneeBundle";
        public const string MASTER_DECORATOR_BUNDLE_ID = "MasterDecoratorBundle";
        public const string PUPPY_PACK_ID = "PuppyPack";
        public const string POOL_PARTY_PACK_ID = "PoolParty";
        public const string FASHION_PHOTOSHOOT_PACK_ID = "FashionPhotoshoot";
        public const string DANCE_PARTY_PACK_ID = "DanceParty";
        public const string ROCK_BAND_PACK_ID = "RockBand";
        public const string TERESA_PACK_ID = "Teresa";
        public const string RENEE_PACK_ID = "Renee";
        public const string NIKKI_PACK_ID = "Nikki";
        public const string DAISY_PACK_ID = "Daisy";
        public const string CHELSEA_PACK_ID = "Chelsea";
        public const string STACIE_PACK_ID = "Stacie";
        public const string HAIR_SALON_ID = "HairSalon";
        public const string BLISSA_ID = "Blissa";
        public const string DREAMTOPIA_DRESS_ID = "Dreamtopia";
        public const string DAILY_GIFTS_ID = "DailyGifts";
        public const string SPLASH_PARTY_ID = "SplashParty";
        /// <summary>
        /// The field spells FASION, but the stored text is FashionParty, and the text is what
        /// comparisons use.
        /// </summary>
        public const string FASION_PARTY_ID = "FashionParty";
        public const string ROCK_PARTY_ID = "RockParty";
        public const string PUPPY_PARTY_ID = "PuppyParty";
        /// <summary>
        /// The four bundle ids, each also in STORE_BOX_ORDER. Being built from the constants, they
        /// follow any change to those values.
        /// </summary>
        public static readonly List<string> BUNDLE_PACKS_IDS = new List<string>()
        {
            MASTER_DECORATOR_BUNDLE_ID,
            TWO_BUNDLE_KEN_AND_THE_PUPS_BUNDLE_ID,
            THREE_BUNDLE_FASHION_DANCE_PARTY_BUNDLE_ID,
            TERESA_RENEE_BUNDLE_ID
        };
        /// <summary>
        /// The two box ids, both also in PACKS_TO_EXCLUDE.
        /// </summary>
        public static readonly List<string> DECORATION_PACKS_IDS = new List<string>
        {
            DECORATOR_BOX_PACK_ID,
            PAINTER_BOX_PACK_ID
        };
        /// <summary>
        /// Twenty-one ids in display order, so IndexOf gives a position: PUPPY_PACK_ID at 7 and
        /// DAILY_GIFTS_ID at 20, while an unlisted id gives -1. The first two entries are literals
        /// equal to ONE_MONTH_PACK_ID and ONE_MONTH_7_TRIAL_PACK_ID rather than references to them,
        /// so changing those constants does not change this list. RENEE_PACK_ID appears both here
        /// and in PACKS_TO_EXCLUDE.
        /// </summary>
        public static readonly List<string> STORE_BOX_ORDER = new List<string>()
        {
            "1Month",
            "1MonthTrial7",
            TWELVE_MONTH_PACK_ID,
            TWELVE_MONTH_7_TRIAL_PACK_ID,
            UNLOCK_ALL_PACK_ID,
            THREE_BUNDLE_FASHION_DANCE_PARTY_BUNDLE_ID,
            TWO_BUNDLE_KEN_AND_THE_PUPS_BUNDLE_ID,
            PUPPY_PACK_ID,
            HAIR_SALON_ID,
            POOL_PARTY_PACK_ID,
            FASHION_PHOTOSHOOT_PACK_ID,
            DANCE_PARTY_PACK_ID,
            ROCK_BAND_PACK_ID,
            TERESA_RENEE_BUNDLE_ID,
            RENEE_PACK_ID,
            MASTER_DECORATOR_BUNDLE_ID,
            CHELSEA_PACK_ID,
            STACIE_PACK_ID,
            BLISSA_ID,
            DREAMTOPIA_DRESS_ID,
            DAILY_GIFTS_ID
        };

        /// <summary>
        /// Ten ids: the default pack, four single-character packs, both boxes, their two unlock ids
        /// and the subscription-exclusive unlock.
        /// </summary>
        public static readonly List<string> PACKS_TO_EXCLUDE = new List<string>()
        {
            DEFAULT_PACK_ID,
            NIKKI_PACK_ID,
            DAISY_PACK_ID,
            TERESA_PACK_ID,
            DECORATOR_BOX_PACK_ID,
            PAINTER_BOX_PACK_ID,
            DECORATOR_BOX_UNLOCK_PACK_ID,
            PAINTER_BOX_UNLOCK_PACK_ID,
            SUBSCRIPTION_EXCLUSIVE_UNLOCK_PACK_ID,
            RENEE_PACK_ID,
        };

        /// <summary>
        /// A fixed-length array of two ids. readonly stops the field being reassigned, but its
        /// elements can still be replaced.
        /// </summary>
        public static readonly string[] UNIQUE_PACKS_TO_CHECK_CHILD_PACKS = new string[]
        {
            HAIR_SALON_ID,
            FASHION_PHOTOSHOOT_PACK_ID,
        };

        /// <summary>
        /// Seven ids in snap order, with UNLOCK_ALL_PACK_ID first, then the activity packs, and
        /// HAIR_SALON_ID last.
        /// </summary>
        public static readonly List<string> ORDER_OF_BOX_TO_SNAP_TO_IN_GAMESCENE = new List<string>()
        {
            UNLOCK_ALL_PACK_ID,
            POOL_PARTY_PACK_ID,
            ROCK_BAND_PACK_ID,
            DANCE_PARTY_PACK_ID,
            FASHION_PHOTOSHOOT_PACK_ID,
            PUPPY_PACK_ID,
            HAIR_SALON_ID
        };

        /// <summary>
        /// Five sequence names. Four equal the BOX_TO_VO_STORE_SCENE values for the photoshoot,
        /// pool, dance and rock band boxes. The puppy entry here, STORE_PUPPY_PACK_SEQUENCE,
        /// differs from that table's puppy value.
        /// </summary>
        public static readonly List<string> STORE_BOX_VOS = new List<string>()
        {
            "STORE_DANCE_PACK_SEQUENCE",
            "STORE_ROCKBAND_PACK_SEQUENCE",
            "STORE_PHOTOSHOOT_PACK_SEQUENCE",
            "STORE_POOL_SEQUENCE",
            "STORE_PUPPY_PACK_SEQUENCE",
        };

        /// <summary>
        /// A case-sensitive Contains test on Month matches all four subscription ids, 1Month,
        /// 1MonthTrial7, 12Months and 12MonthsTrial7. None of the other pack ids in Store contain
        /// Month, so the test picks out exactly those four.
        /// </summary>
        public const string SUBSCRIPTION_PACK_GLOBAL_KEYWORD = "Month";

        /// <summary>
        /// Two distinct source tags for store visits, from the seed spotlight popup and from the
        /// daily gift popup.
        /// </summary>
        public const string FROM_SEED_SPOTLIGHT_POPUP = "FromSeedSpotlightPopup";
        public const string FROM_DAILY_GIFT_POPUP = "FromDailyGiftPopup";

        public const string PURCHASED_VIP_KEY = "PurchasedVIP";

        /// <summary>
        /// Three VIP box ids, all of which are also in STORE_BOX_ORDER.
        /// </summary>
        public static readonly List<string> VIP_STORE_BOX_PACK_IDS = new List<string>()
        {
           DREAMTOPIA_DRESS_ID,
           BLISSA_ID,
           DAILY_GIFTS_ID,
        };
        /// <summary>
        /// Four bundle ids, none of which appear in STORE_BOX_ORDER. FASION_PARTY_ID contributes
        /// the text FashionParty.
        /// </summary>
        public static readonly string[] SINGLE_PACK_BUNDLES = new string[]
        {
           SPLASH_PARTY_ID,
           FASION_PARTY_ID,
           ROCK_PARTY_ID,
           PUPPY_PARTY_ID
        };
    }
    #endregion

    #region Game Progression Saving Constants
    public static class GameProgression
    {
        public static class Ftux
        {
            /// <summary>
            /// The value ends in PLAYED while the field ends in DONE, so the stored text differs
            /// from the field wording. The flags after it repeat their field names.
            /// </summary>
            public const string FTUX_MAIN_MENU_DONE = "FTUX_MAIN_MENU_PLAYED";
            public const string FTUX_GAMESCENE_DONE = "FTUX_GAMESCENE_DONE";

            public const string FTUX_FIRST_TIME_DRAG_DONE = "FTUX_FIRST_TIME_DRAG_DONE";
            public const string FTUX_FIRST_TIME_TRANSFORMATION_DONE = "FTUX_FIRST_TIME_TRANSFORMATION_DONE";

            /// <summary>
            /// Each first-time flag holds its own field name as text, so a key seen at runtime can
            /// be traced back to its field by searching for that text.
            /// </summary>
            public const string FTUX_FIRST_TIME_CONTAINER_OPENED_DONE = "FTUX_FIRST_TIME_CONTAINER_OPENED_DONE";
            public const string FTUX_FIRST_TIME_BALLOON_EARNED_DONE = "FTUX_FIRST_TIME_BALLOON_EARNED_DONE";
            public const string FTUX_FIRST_TIME_BALLOON_POPPED_DONE = "FTUX_FIRST_TIME_BALLOON_POPPED_DONE";
            public const string FTUX_FIRST_TIME_SURFACE_EARNED_DONE = "FTUX_FIRST_TIME_SURFACE_EARNED_DONE";
            public const string FTUX_FIRST_TIME_WALL_DECO_EARNED_DONE = "FTUX_FIRST_TIME_WALL_DECO_EARNED_DONE";
            public const string FTUX_FIRST_TIME_WALLPAPER_EARNED_DONE = "FTUX_FIRST_TIME_WALLPAPER_EARNED_DONE";
            public const string FTUX_FIRST_TIME_COLOR_EARNED_DONE = "FTUX_FIRST_TIME_COLOR_EARNED_DONE";
            public const string FTUX_FIRST_TIME_TRAY_OPENED_DONE = "FTUX_FIRST_TIME_TRAY_OPENED_DONE";
            public const string FTUX_FIRST_TIME_MAIN_MENU_OPENED_DONE = "FTUX_FIRST_TIME_MAIN_MENU_OPENED_DONE";

            public const string FTUX_FIRST_WISH_COMPLETED = "FTUX_FIRST_WISH_COMPLETED";

            /// <summary>
            /// Four unlock flags, one each for the floor decoration, wall decoration, colour and
            /// wallpaper trays.
            /// </summary>
            public const string FTUX_FLOOR_DECORATION_TRAY_UNLOCKED = "FTUX_FLOOR_DECORATION_TRAY_UNLOCKED";
            public const string FTUX_WALL_DECORATION_TRAY_UNLOCKED = "FTUX_WALL_DECORATION_TRAY_UNLOCKED";
            public const string FTUX_COLORS_TRAY_UNLOCKED = "FTUX_COLORS_TRAY_UNLOCKED";
            public const string FTUX_WALLPAPERS_TRAY_UNLOCKED = "FTUX_WALLPAPERS_TRAY_UNLOCKED";

            public const string FTUX_FIRST_VO_FINISHED = "FTUX_FIRST_VO_FINISHED";
            public const string FTUX_COMPLETE_VO_PLAYED = "FTUX_COMPLETE_VO_PLAYED";

            public const string FTUX_CAN_SHOW_AD = "FTUX_CAN_SHOW_AD";

            /// <summary>
            /// The two kitchen wish flags that FTUX_HIDDEN_OBJECTS below refers to.
            /// </summary>
            public const string FTUX_KITCHEN_FIRST_WISH_DONE = "FTUX_KITCHEN_FIRST_WISH_DONE";
            public const string FTUX_KITCHEN_SECOND_WISH_DONE = "FTUX_KITCHEN_SECOND_WISH_DONE";

            /// <summary>
            /// Maps two object names to the flags above: Fridge0 to the first kitchen wish, Mixer
            /// to the second. The values reference the constants, so changing a constant's text
            /// changes the map with it. Object names not listed have no entry, and the indexer
            /// throws for them.
            /// </summary>
            public static readonly Dictionary<string, string> FTUX_HIDDEN_OBJECTS = new Dictionary<string, string>()
            {
                    {"Fridge0",         FTUX_KITCHEN_FIRST_WISH_DONE},
                    {"Mixer",           FTUX_KITCHEN_SECOND_WISH_DONE}
            };
        }

        public static class HeartRewards
        {
            public const string SAVED_HEARTS_KEY = "SAVED_HEARTS_KEY";
        }
    }
    #endregion

    #region Layer information
    /// <summary>
    /// Keeps three views of the same layers apart: Layers holds layer indices, LayerNames the
    /// names, and LayerMasks bit masks. For any layer other than index 0, the index and the mask
    /// are different numbers, so one cannot be passed where the other is expected.
    /// </summary>
    public static class LayerInfo
    {
        public static class Layers
        {
            /// <summary>
            /// NameToLayer returns the index of a named layer, or -1 if the project has no layer by
            /// that name. These calls run in the static initializer of Layers, once, the first time
            /// one of its fields is read.
            /// </summary>
            public static readonly int INTERACTABLE_LAYER = LayerMask.NameToLayer("Interactable");
            public static readonly int HIGHLIGHT_LAYER = LayerMask.NameToLayer("Highlight");
            /// <summary>
            /// Default is Unity's built-in layer 0, so this holds 0.
            /// </summary>
            public static readonly int DEFAULT_LAYER = LayerMask.NameToLayer("Default");
            public static readonly int CANVAS_LAYER = LayerMask.NameToLayer("Canvas");
            public static readonly int SELECTED_LAYER = LayerMask.NameToLayer("Selected");
            public static readonly int HIGHLIGHT_HINT_LAYER = LayerMask.NameToLayer("HighlightHint");
            public static readonly int REFLECTION_LAYER = LayerMask.NameToLayer("Reflection");
            public static readonly int FLOOR_LAYER = LayerMask.NameToLayer("Floor");
            /// <summary>
            /// UI is Unity's built-in layer 5, so this holds 5.
            /// </summary>
            public static readonly int UI_LAYER = LayerMask.NameToLayer("UI");
            /// <summary>
            /// The layer name here is CharacterLayerChange, the same text as
            /// LayerNames.CHARACTER_LAYER_CHANGE.
            /// </summary>
            public static readonly int CHARACTER_LAYER_CHANGE_LAYER = LayerMask.NameToLayer("CharacterLayerChange");
            public static readonly int CHARACTER_LAYER = LayerMask.NameToLayer("Character");
            public static readonly int STORE_LAYER = LayerMask.NameToLayer("Store");
            public static readonly int STORE_GUI_LAYER = LayerMask.NameToLayer("StoreGUI");
        }

        /// <summary>
        /// Const copies of the names passed to NameToLayer above. Layers spells its names as
        /// literals rather than using these, so the two classes have to be edited together.
        /// </summary>
        public static class LayerNames
        {
            public const string INTERACTABLE_LAYER_NAME = "Interactable";
            public const string HIGHLIGHT_LAYER_NAME = "Highlight";
            public const string DEFAULT_LAYER_NAME = "Default";
            public const string CANVAS_LAYER_NAME = "Canvas";
            public const string SELECTED_LAYER_NAME = "Selected";
            public const string HIGHLIGHT_HINT_LAYER_NAME = "HighlightHint";
            public const string REFLECTION_LAYER_NAME = "Reflection";
            public const string FLOOR_LAYER_NAME = "Floor";
            public const string UI_LAYER_NAME = "UI";
            /// <summary>
            /// This field lacks the _NAME suffix its siblings carry, but it still holds a layer
            /// name.
            /// </summary>
            public const string CHARACTER_LAYER_CHANGE = "CharacterLayerChange";
            public const string CHARACTER_LAYER_NAME = "Character";
            public const string STORE_LAYER_NAME = "Store";
            public const string STORE_GUI_LAYER_NAME = "StoreGUI";
        }

        /// <summary>
        /// GetMask builds a bit mask from names: a layer at index n gives 1 &lt;&lt; n, so Default
        /// at index 0 gives 1 and UI at index 5 would give 32. Eleven layers have masks here; UI
        /// and StoreGUI do not.
        /// </summary>
        public static class LayerMasks
        {
            public static readonly LayerMask INTERACTABLE_LAYERMASK = LayerMask.GetMask(LayerNames.INTERACTABLE_LAYER_NAME);
            public static readonly LayerMask HIGHLIGHT_LAYERMASK = LayerMask.GetMask(LayerNames.HIGHLIGHT_LAYER_NAME);
            /// <summary>
            /// Despite the name DEFAULT_LAYER, this is a mask with value 1 for the Default layer,
            /// not the index 0 held in Layers.DEFAULT_LAYER.
            /// </summary>
            public static readonly LayerMask DEFAULT_LAYER = LayerMask.GetMask(LayerNames.DEFAULT_LAYER_NAME);
            public static readonly LayerMask CANVAS_LAYERMASK = LayerMask.GetMask(LayerNames.CANVAS_LAYER_NAME);
            public static readonly LayerMask HIGHLIGHT_HINT_LAYERMASK = LayerMask.GetMask(LayerNames.HIGHLIGHT_HINT_LAYER_NAME);
            /// <summary>
            /// SELECTED_LAYER here is also a mask, while Layers.SELECTED_LAYER is an index. The
            /// same field name in the two classes holds different numbers.
            /// </summary>
            public static readonly LayerMask SELECTED_LAYER = LayerMask.GetMask(LayerNames.SELECTED_LAYER_NAME);
            public static readonly LayerMask REFLECTION_LAYERMASK = LayerMask.GetMask(LayerNames.REFLECTION_LAYER_NAME);
            public static readonly LayerMask FLOOR_LAYERMASK = LayerMask.GetMask(LayerNames.FLOOR_LAYER_NAME);
            /// <summary>
            /// A mask for the same layer whose index is Layers.CHARACTER_LAYER_CHANGE_LAYER. The
            /// two fields share a name but not a value.
            /// </summary>
            public static readonly LayerMask CHARACTER_LAYER_CHANGE_LAYER = LayerMask.GetMask(LayerNames.CHARACTER_LAYER_CHANGE);
            public static readonly LayerMask CHARACTER_LAYERMASK = LayerMask.GetMask(LayerNames.CHARACTER_LAYER_NAME);
            public static readonly LayerMask STORE_LAYERMASK = LayerMask.GetMask(LayerNames.STORE_LAYER_NAME);
        }
    }
    #endregion

    #region Debug Info
    /// <summary>
    /// Gameplay-friendly debug helper constants
    /// </summary>
    public static class DebugInfo
    {
        /// <summary>
        /// Debug Tools
        /// </summary>
        public static class DrawGizmos
        {
            /// <summary>
            /// The draw surface component gizmos
            /// </summary>
            public static readonly bool ALWAYS_DRAW_SURFACE_COMPONENT_GIZMOS = false;
            /// <summary>
            /// The draw gridspace gisamos
            /// </summary>
            public static bool DRAW_GRIDSPACE_GISMOS = false;

            /// <summary>
            /// The draw interactive object colliders
            /// </summary>
            public static bool DRAW_INTERACTIVE_OBJECT_COLLIDERS = false;
            /// <summary>
            /// The draw interactable component colliders
            /// </summary>
            public static bool DRAW_INTERACTABLE_COMPONENT_COLLIDERS = false;
            /// <summary>
            /// The draw visual behaviour component colliders
            /// </summary>
            public static bool DRAW_VISUAL_BEHAVIOUR_COMPONENT_COLLIDERS = false;

            /// <summary>
            /// Draws Notice radius of the character
            /// </summary>
            public static readonly bool CHARACTER_NOTICE_RADIUS = true;

            /// <summary>
            /// Draws interaction blockers
            /// </summary>
            public static readonly bool DRAW_INTERACTION_BLOCKERS_OFFLINE = false;
        }

        /// <summary>
        /// Debug Log Messages Toggle
        /// </summary>
        public static class LogMessages
        {
            /// <summary>
            /// Log item is not destined to be destroyed.
            /// </summary>
            public static readonly bool ITEM_SPAWNING_STATUS_SUCCESS = false;
            /// <summary>
            /// Log item is destined to be destroyed.
            /// </summary>
            public static readonly bool ITEM_SPAWNING_STATUS_FAILURE = true;
            /// <summary>
            /// Disable the message stating Surface is not instantaiate parent on interactive object.
            /// </summary>
            public static readonly bool DISABLE_SURFACE_COLLIDER_ATTACHE_FAIL_MESSAGE = true;
            /// <summary>
            /// Log interactionblocker being blocking.
            /// </summary>
            public static readonly bool INTERACTION_BLOCKER_BLOCKING_INFO = false;
            /// <summary>
            /// Log movement messages of interaction manager
            /// </summary>
            public static readonly bool INTERACTION_MANAGER_MOVEMENT_INFO = false;
            /// <summary>
            /// Log raycast result.
            /// </summary>
            public static readonly bool PHYSICS_HELPER_RAY_CAST_INFO = false;
            /// <summary>
            /// Log collider's parent interactive object's visual content
            /// </summary>
            public static readonly bool INTERACTIVE_OBJECT_RAYCAST_DATA_CONTENT = false;
            /// <summary>
            /// Log raycast's intersection point with plane used to move the collider.
            /// </summary>
            public static readonly bool INTERACTION_OBJECT_OFFSET_ON_DRAG = false;
            /// <summary>
            /// Log save manager messages
            /// </summary>
            public static readonly bool BDH_SAVE_MANAGER_INFO = false;
            /// <summary>
            /// Log Event Invocation Callback
            /// </summary>
            public static readonly bool EVENT_SERVICE_LOG_MESSAGE = false;
            /// <summary>
            /// Log Furniture Event Controller Messages
            /// </summary>
            public static readonly bool FURNITURE_EVENT_CONTROLLER_LOG_MESSAGE = false;
            /// <summary>
            /// Log Animation Controller Messages
            /// </summary>
            public static readonly bool ANIMATION_CONTROLLER_LOG_MESSAGE = false;
            /// <summary>
            /// Log Item Performance Service Actions
            /// </summary>
            public static readonly bool ITEM_PERFORMANCE_SERVICE_DELETE_OBJECT_MESSAGE = false;
            /// <summary>
            /// Log Daily Gift Timer Test Messages
            /// </summary>
            public static readonly bool DAILY_GIFT_TIMER_ENABLE_CHECK_MESSAGE = false;
            /// <summary>
            /// Log DVD Player Messages
            /// </summary>
            public static readonly bool DVD_PLAYER_CONTROLLER_MESSAGES = false;
            /// <summary>
            /// Log seed gift algorithm messages
            /// </summary>
            public static readonly bool DEBUG_SEED_GIFT_ALGORITHEM_MESSAGES = false;
            /// <summary>
            /// Log pet clothing remove messages
            /// </summary>
            public static readonly bool DEBUG_PET_CLOTHING_REMOVE_MESSAGES = false;
			/// <summary>
			/// Log pet clothing item is new messages
			/// </summary>
			public static readonly bool DEBUG_PET_CLOTHING_ITEM_IS_NEW_MESSAGES = true;
        }

        /// <summary>
        /// Like LogMessages, this flag is static readonly and fixed once Others is initialised.
        /// Unlike a const, its value is read from the field at runtime rather than copied into
        /// callers.
        /// </summary>
        public static class Others
        {
            /// <summary>
            /// Log drawing of raycast rays.
            /// </summary>
            public static readonly bool DRAW_RAYCAST_RAY = true;
        }

        /// <summary>
        /// Debug InteractiveObject
        /// </summary>
        public static class InteractiveObject
        {
            /// <summary>
            /// Interactive Object will perform integrity check on start.
            /// </summary>
            public static readonly bool PERFORM_INTEGRITY_CHECK_ON_START = true;
            /// <summary>
            /// Display a message when an object is being destroyed prematurely
            /// </summary>
            public static readonly bool DISPLAY_PREMATURE_DELETION_INFO = false;
        }

        /// <summary>
        /// Debug Winnable Objects
        /// </summary>
        public static class WinnableObjects
        {
            /// <summary>
            /// Enable this to unlock all items in the game/treasure chest on startup.
            /// </summary>
            public static readonly bool UNLOCK_ALL_ITEMS = false;
        }

        /// <summary>
        /// Debug Save and Load
        /// </summary>
        public static class SAVE_LOAD
        {
            /// <summary>
            /// Whether to save the json file as human readable
            /// </summary>
            public static readonly bool SAVE_JSON_FILE_AS_HUMANLY_READABLE = false;
            /// <summary>
            /// Whether to use default save file when there is no save files, or the load failede
            /// </summary>
            public static readonly bool USE_DEFAULT_SAVE_FILES = true;
        }

        /// <summary>
        /// Holds one readonly flag, false as written. Since it is not const, the C# compiler keeps
        /// any branch on it in the compiled code.
        /// </summary>
        public static class GridSpace
        {
            public static readonly bool GRID_SPACE_RUNTIME_INTEGRITY_CHECK = false;
        }
    }
    #endregion

    #region AudioVolumes
    /// <summary>
    /// Volumes as fractions of full. Unity's AudioSource.volume takes values from 0 to 1, and every
    /// value here falls within that range.
    /// </summary>
    public static class AudioVolumes
    {
        // Music
        public const float MAIN_MENU_MUSIC_VOLUME = 0.35f;
        /// <summary>
        /// The store plays at 0.8, the mirror at 0.5 and the main menu at 0.35, so the store is the
        /// loudest of the three and the main menu the quietest.
        /// </summary>
        public const float STORE_MUSIC_VOLUME = 0.8f;
        public const float VIRTUAL_MIRROR_MUSIC_VOLUME = 0.5f;
        /// <summary>
        /// The in-game range runs from MIN 0.1 to MAX 0.85, a span of 0.75. Mathf.Lerp(MIN, MAX,
        /// 0.5f) gives 0.475, midway between them.
        /// </summary>
        public const float IN_GAME_BACKGROUND_MUSIC_VOLUME_MAX = 0.85f;
        public const float IN_GAME_BACKGROUND_MUSIC_VOLUME_MIN = 0.1f;

        // SFX
        public const float GIFT_PAYOFF_SFX_VOLUME = 0.65f;
    }
    #endregion

    #region Shader Keywords
    /// <summary>
    /// Shader names, keyword names and material property names as strings. Each must match the
    /// shader source exactly: Shader.Find returns null for a name it cannot find, and setting a
    /// property the shader does not declare has no visible effect.
    /// </summary>
    public static class ShaderKeywords
    {
        /// <summary>
        /// ON and OFF are separate keyword strings. Enabling one on a material does not by itself
        /// disable the other.
        /// </summary>
        public const string GAME_LIGHTING_ON = "GAME_LIGHTING_ON";
        public const string GAME_LIGHTING_OFF = "GAME_LIGHTING_OFF";

        /// <summary>
        /// Each name is the full path a shader declares, and Shader.Find matches the whole string,
        /// including the part before the slash.
        /// </summary>
        public const string SHADER_UNLIT_BLEND_COLOR_STENCIL_CULL_NAME = "Barbie/UnlitBlendColorStencilCull";
        public const string SHADER_UNLIT_BLEND_COLOR_NAME = "AlriLix/UnlitBlendColor";
        public const string SHADER_UNLIT_BLEND_COLOR_ZWRITE_ON_NAME = "AlriLix/UnlitBlendColorZWriteOn";
        /// <summary>
        /// Unlit/Texture is one of Unity's built-in shaders, unlike the project-defined paths
        /// around it.
        /// </summary>
        public const string SHADER_UNLIT_TEXTURE_NAME = "Unlit/Texture";
        public const string SHADER_UNLIT_TRANSPARENT = "TelraTia/Unlit Transparent";

        /// <summary>
        /// UI variants of the character and array-light shaders, each a separate shader path from
        /// its in-game counterpart below.
        /// </summary>
        public const string SHADER_ARRAY_LIGHT_SHADOW_NO_VERTEX_COLOR_UI_NAME = "Barbie/UI/ArrayLightShaderShadowsNoVertexUI";
        public const string SHADER_CHARACTER_SINGLE_UV_UI_NAME = "Barbie/UI/CharacterSingleUVUI";
        public const string SHADER_ARRAY_LIGHT_TRANSPARENT_UI_NAME = "Barbie/UI/ArrayLightShaderTransparentUI";
        public const string SHADER_CHARACTER_UV2_UI_NAME = "Barbie/UI/CharacterUV2UISets";

        /// <summary>
        /// Five shaders share the Custom3Lights path. Four of them are targets of
        /// CHARACTER_SHADER_ARRAY_TO_3_LIGHTS below.
        /// </summary>
        public const string SHADER_CUSTOM_3_LIGHTS_IN_GAME_UI = "Barbie/Custom3Lights/3LightsTray";
        public const string SHADER_CUSTOM_3_LIGHTS_CHARACTER = "Barbie/Custom3Lights/3LightsCharacter";
        public const string SHADER_CUSTOM_3_LIGHTS_CHARACTER_UV2 = "Barbie/Custom3Lights/3LightsCharacterUV2";
        public const string SHADER_CUSTOM_3_LIGHTS_CHARACTER_TRANSPARENT = "Barbie/Custom3Lights/3LightsCharacterTransparent";
        public const string SHADER_CUSTOM_3_LIGHTS_CHARACTER_HAIR = "Barbie/Custom3Lights/3LightsCharacterHair";

        /// <summary>
        /// Mirror variants have their own shader paths, separate from both the UI and the in-game
        /// ones.
        /// </summary>
        public const string SHADER_VIRTUAL_MIRROR_CHARACTER_UV2_UI_NAME = "Barbie/UI/VirtualMirrorCharacterUV2UISets";
        public const string SHADER_VIRTUAL_MIRROR_CHARACTER_SINGLE_UV_UI_NAME = "Barbie/UI/VirtualMirrorCharacterSingleUVUI";
        public const string SHADER_VIRTUAL_MIRROR_ARRAY_LIGHT_TRANSPARENT_UI_NAME = "Barbie/UI/VirtualMirrorArrayLightShaderTransparentUI";
        public const string SHADER_VIRTUAL_MIRROR_CUSTOM_3_LIGHTS_CHARACTER_HAIR = "Barbie/Custom3Lights/VirtualMirror3LightsCharacterHair";

        public const string SHADER_COLOR_RAMP_UNLIT_BLEND_COLOR_STENCIL_CULL = "Barbie/ColorRampUnlitBlendColorStencilCull";
        public const string SHADER_ARRAY_LIGHT_3_LIGHTS = "Barbie/InGame/ArrayLight3Lights";
        /// <summary>
        /// In-game shaders. Four of them are the keys of CHARACTER_SHADER_ARRAY_TO_3_LIGHTS.
        /// </summary>
        public const string SHADER_CHARACTER_SINGLE_UV_NAME = "Barbie/InGame/CharacterSingleUV";
        public const string SHADER_ARRAY_LIGHT_SHADOW_NO_VERTEX_COLOR_NAME = "Barbie/InGame/ArrayLightShaderShadowsNoVertex";
        public const string SHADER_ARRAY_LIGHT_TRANSPARENT_NAME = "Barbie/InGame/ArrayLightTransparent";
        public const string SHADER_CHARACTER_UV2_NAME = "Barbie/InGame/CharacterUV2";
        public const string SHADER_ARRAY_LIGHT_CHARACTER_HAIR = "Barbie/InGame/ArrayLightShadowsColoredHair";

        public const string SHADER_ARRAY_LIGHT_SHADER_LAMPS = "Barbie/VFX/ArrayLightShaderLamps";

        public const string SHADER_ALRILIX_3D_NAME = "Barbie/AlriLix3D";

        /// <summary>
        /// Material property names start with an underscore, as Unity shader property names do.
        /// These are the exact names to pass to Material getters and setters.
        /// </summary>
        public const string SHADER_TRANSPARENCY_UI_PROPERTY_NAME = "_Transparency";
        public const string SHADER_MAX_TRANSPARENCY_PROPERTY_NAME = "_MaxTransparency";
        public const string SHADER_TINT_COLOR_PROPERTY_NAME = "_TintColor";
        public const string SHADER_MAIN_COLOR_PROPERTY_NAME = "_Color";
        public const string SHADER_MAIN_TEXTURE_PROPERTY_NAME = "_MainTex";
        public const string SHADER_CUTOUT_TEXTURE_PROPERTY_NAME = "_CutoutTex";
        public const string SHADER_LERP_TEXTURE_PROPERTY_NAME = "_LerpTex";
        /// <summary>
        /// The same text, _TextureBlend, as SHADER_RELATED.SHADER_TEXTURE_BLEND_VALUE_NAME, so both
        /// fields name one property.
        /// </summary>
        public const string SHADER_TEXTURE_BLEND_PROPERTY_NAME = "_TextureBlend";
        /// <summary>
        /// The main, fill and rim lights each have a direction key and a colour key, six keys in
        /// all.
        /// </summary>
        public const string CUSTOM_MAIN_LIGHT_DIRECTION_KEY = "_MainLightDir";
        public const string CUSTOM_MAIN_LIGHT_COLOR_KEY = "_MainLightColor";
        public const string CUSTOM_FILL_LIGHT_DIRECTION_KEY = "_FillLightDir";
        public const string CUSTOM_FILL_LIGHT_COLOR_KEY = "_FillLightColor";
        public const string CUSTOM_RIM_LIGHT_DIRECTION_KEY = "_RimLightDir";
        public const string CUSTOM_RIM_LIGHT_COLOR_KEY = "_RimLightColor";
        /// <summary>
        /// A top and a bottom height position, a pair of bounds kept under separate property names.
        /// </summary>
        public const string CLIP_HEIGHT_POSITION_TOP = "_PositionTop";
        public const string CLIP_HEIGHT_POSITION_BOTTOM = "_PositionBottom";
        public const string SECOND_TEXTURE = "_SecondTex";
        public const string SECOND_TEXTURE_VISIBILITY = "_SecondTexOpacity";
        public const string COLOR_RAMP_PROPERTY = "_RampTex";
        public const string WINDOW_REFLECTION_INTENSITY = "_ReflectIntensity";

        /// <summary>
        /// Maps four in-game shader names to their custom three-light counterparts, e.g.
        /// SHADER_CHARACTER_UV2_NAME to SHADER_CUSTOM_3_LIGHTS_CHARACTER_UV2. Keys and values are
        /// the consts above, so changing a shader's text there updates this map too. Shaders
        /// outside these four, including the UI and mirror variants, have no entry.
        /// </summary>
        public static readonly Dictionary<string, string> CHARACTER_SHADER_ARRAY_TO_3_LIGHTS = new Dictionary<string, string>()
        {
            { SHADER_CHARACTER_SINGLE_UV_NAME, SHADER_CUSTOM_3_LIGHTS_CHARACTER },
            { SHADER_CHARACTER_UV2_NAME, SHADER_CUSTOM_3_LIGHTS_CHARACTER_UV2 },
            { SHADER_ARRAY_LIGHT_TRANSPARENT_NAME, SHADER_CUSTOM_3_LIGHTS_CHARACTER_TRANSPARENT },
            { SHADER_ARRAY_LIGHT_CHARACTER_HAIR, SHADER_CUSTOM_3_LIGHTS_CHARACTER_HAIR }
        };
    }
    #endregion

    #region Interactive Object SFX
    public static class InteractiveObjectSFXs
    {
        /// <summary>
        /// Four static readonly sound names for eating and drinking: generic human, generic animal,
        /// juicy and drink.
        /// </summary>
        public static readonly string GENERIC_HUMAN_CONSUMABLE_SFX = "BDH_FI_GenericEat";
        public static readonly string GENERIC_ANIMAL_CONSUMABLE_SFX = "BDH_FI_Pet_Eat";
        public static readonly string JUICY_CONSUMABLE_SFX = "BDH_FI_JuicyEat";
        public static readonly string GENERIC_DRINK_CONSUMABLE_SFX = "BDH_Drinking";
        /// <summary>
        /// Six names: the START, LOOP and END sounds of the normal and steak cooking sets. Contains
        /// is exact, so each part of a set has to be listed on its own.
        /// </summary>
        public static readonly List<string> LOW_PASS_IGNORE_SFXS = new List<string>()
        {
            "BDH_FI_SteakCook_START",
            "BDH_FI_SteakCook_LOOP",
            "BDH_FI_SteakCook_END",

            "BDH_FI_NormalCook_START",
            "BDH_FI_NormalCook_LOOP",
            "BDH_FI_NormalCook_END",
        };

        /// <summary>
        /// A plain list despite TO in its name, holding nine object ids that are matched exactly,
        /// so Tomato and SlicedTomato need separate entries.
        /// </summary>
        public static readonly List<string> JUICY_CONSUMABLE_TO_SFX = new List<string>()
        {
            "Lemon",
            "Orange",
            "RocketPopsicle",
            "Spaghetti",
            "FettucciniAlfredo",
            "Strawberry",
            "SunnySideEgg_Cooked",
            "Tomato",
            "SlicedTomato",
        };

        /// <summary>
        /// Each cookable id maps to a three-name array in START, LOOP, END order, using either the
        /// boil set or the steak-cook set. Every entry builds its own array, so changing one item's
        /// array does not affect others with the same names. Ids that also appear in other tables,
        /// such as Orange and Tomato, have independent entries in each.
        /// </summary>
        public static readonly Dictionary<string, string[]> COOKABLE_TO_SFX_LOOP = new Dictionary<string, string[]>
        {
            { "WaterBottle", new string[] 
                {
                    "BDH_FI_Boil_START",
                    "BDH_FI_Boil_LOOP",
                    "BDH_FI_Boil_END",
                }
            },

            { "SteakCooked", new string[]
                {
                    "BDH_FI_SteakCook_START",
                    "BDH_FI_SteakCook_LOOP",
                    "BDH_FI_SteakCook_END",
                }
            },

            { "FishChip", new string[]
                {
                    "BDH_FI_SteakCook_START",
                    "BDH_FI_SteakCook_LOOP",
                    "BDH_FI_SteakCook_END",
                }
            },

            { "Egg", new string[]
                {
                    "BDH_FI_SteakCook_START",
                    "BDH_FI_SteakCook_LOOP",
                    "BDH_FI_SteakCook_END",
                 }
            },

            { "FishRaw", new string[]
                {
                    "BDH_FI_SteakCook_START",
                    "BDH_FI_SteakCook_LOOP",
                    "BDH_FI_SteakCook_END",
                 }
            },

            {"SlicedFishRaw", new string[]
                {
                    "BDH_FI_SteakCook_START",
                    "BDH_FI_SteakCook_LOOP",
                    "BDH_FI_SteakCook_END",
                 }
            },

            {"GreenPepper", new string[]
                {
                    "BDH_FI_SteakCook_START",
                    "BDH_FI_SteakCook_LOOP",
                    "BDH_FI_SteakCook_END",
                 }
            },

            {"Ham", new string[]
                {
                    "BDH_FI_SteakCook_START",
                    "BDH_FI_SteakCook_LOOP",
                    "BDH_FI_SteakCook_END",
                 }
            },

            {"GlazedHamSlice", new string[]
                {
                    "BDH_FI_SteakCook_START",
                    "BDH_FI_SteakCook_LOOP",
                    "BDH_FI_SteakCook_END",
                 }
            },

            {"HamSlice", new string[]
                {
                    "BDH_FI_SteakCook_START",
                    "BDH_FI_SteakCook_LOOP",
                    "BDH_FI_SteakCook_END",
                 }
            },

            {"HoneyGlazedHam", new string[]
                {
                    "BDH_FI_SteakCook_START",
                    "BDH_FI_SteakCook_LOOP",
                    "BDH_FI_SteakCook_END",
                 }
            },

            {"HoneySlicedHam_AutoLoader", new string[]
                {
                    "BDH_FI_SteakCook_START",
                    "BDH_FI_SteakCook_LOOP",
                    "BDH_FI_SteakCook_END",
                 }
            },

            {"SlicedHam_AutoLoader", new string[]
                {
                    "BDH_FI_SteakCook_START",
                    "BDH_FI_SteakCook_LOOP",
                    "BDH_FI_SteakCook_END",
                 }
            },

            {"HotDog", new string[]
                {
                    "BDH_FI_SteakCook_START",
                    "BDH_FI_SteakCook_LOOP",
                    "BDH_FI_SteakCook_END",
                 }
            },

            {"MilkCarton", new string[]
                {
                    "BDH_FI_Boil_START",
                    "BDH_FI_Boil_LOOP",
                    "BDH_FI_Boil_END",
                 }
            },

            {"Noodles", new string[]
                {
                    "BDH_FI_Boil_START",
                    "BDH_FI_Boil_LOOP",
                    "BDH_FI_Boil_END",
                 }
            },

            {"Orange", new string[]
                {
                    "BDH_FI_Boil_START",
                    "BDH_FI_Boil_LOOP",
                    "BDH_FI_Boil_END",
                 }
            },

            {"Pancake", new string[]
                {
                    "BDH_FI_SteakCook_START",
                    "BDH_FI_SteakCook_LOOP",
                    "BDH_FI_SteakCook_END",
                 }
            },

            {"PancakeRaw", new string[]
                {
                    "BDH_FI_SteakCook_START",
                    "BDH_FI_SteakCook_LOOP",
                    "BDH_FI_SteakCook_END",
                 }
            },

            {"PancakeMix", new string[]
                {
                    "BDH_FI_SteakCook_START",
                    "BDH_FI_SteakCook_LOOP",
                    "BDH_FI_SteakCook_END",
                 }
            },

            {"Ramen", new string[]
                {
                    "BDH_FI_Boil_START",
                    "BDH_FI_Boil_LOOP",
                    "BDH_FI_Boil_END",
                 }
            },

            {"FrenchToast", new string[]
                {
                    "BDH_FI_SteakCook_START",
                    "BDH_FI_SteakCook_LOOP",
                    "BDH_FI_SteakCook_END",
                 }
            },

            {"GroundBeef_Raw", new string[]
                {
                    "BDH_FI_SteakCook_START",
                    "BDH_FI_SteakCook_LOOP",
                    "BDH_FI_SteakCook_END",
                 }
            },

            {"SteakRaw", new string[]
                {
                    "BDH_FI_SteakCook_START",
                    "BDH_FI_SteakCook_LOOP",
                    "BDH_FI_SteakCook_END",
                 }
            },

            {"RiceBag", new string[]
                {
                    "BDH_FI_Boil_START",
                    "BDH_FI_Boil_LOOP",
                    "BDH_FI_Boil_END",
                }
            },

            {"RiceBall", new string[]
                {
                    "BDH_FI_SteakCook_START",
                    "BDH_FI_SteakCook_LOOP",
                    "BDH_FI_SteakCook_END",
                 }
            },

            {"RicePatty", new string[]
                {
                    "BDH_FI_SteakCook_START",
                    "BDH_FI_SteakCook_LOOP",
                    "BDH_FI_SteakCook_END",
                 }
            },

            {"RocketPopsicle", new string[]
                {
                    "BDH_FI_SteakCook_START",
                    "BDH_FI_SteakCook_LOOP",
                    "BDH_FI_SteakCook_END",
                 }
            },

            {"SausageRaw", new string[]
                {
                    "BDH_FI_SteakCook_START",
                    "BDH_FI_SteakCook_LOOP",
                    "BDH_FI_SteakCook_END",
                 }
            },

            {"SunnySideEgg_Raw", new string[]
                {
                    "BDH_FI_SteakCook_START",
                    "BDH_FI_SteakCook_LOOP",
                    "BDH_FI_SteakCook_END",
                 }
            },

            {"SunnySideEgg_Cooked", new string[]
                {
                    "BDH_FI_SteakCook_START",
                    "BDH_FI_SteakCook_LOOP",
                    "BDH_FI_SteakCook_END",
                 }
            },

            {"BlankCookedPasta", new string[]
                {
                    "BDH_FI_Boil_START",
                    "BDH_FI_Boil_LOOP",
                    "BDH_FI_Boil_END",
                 }
            },

            {"Tomato", new string[]
                {
                    "BDH_FI_Boil_START",
                    "BDH_FI_Boil_LOOP",
                    "BDH_FI_Boil_END",
                 }
            },

            {"Broccoli", new string[]
                {
                    "BDH_FI_Boil_START",
                    "BDH_FI_Boil_LOOP",
                    "BDH_FI_Boil_END",
                 }
            },

            {"PotatoRaw", new string[]
                {
                    "BDH_FI_Boil_START",
                    "BDH_FI_Boil_LOOP",
                    "BDH_FI_Boil_END",
                 }
            }
        };

        /// <summary>
        /// One sound per object id, with many ids sharing a sound: fruit-like items use FruitStack,
        /// most others ObjectStack, and there are cup, plate, pan, leafy, creamy and garden
        /// variants. Keys are compared exactly, and because the initializer calls Add for each
        /// pair, a repeated id would throw while the class initialises.
        /// </summary>
        public static readonly Dictionary<string, string> STACKABLE_TO_SFX = new Dictionary<string, string>
        {
            {"Apple", "BDH_FI_FruitStack"},
            {"Banana", "BDH_FI_FruitStack"},
            {"Strawberry", "BDH_FI_FruitStack"},
            {"Orange", "BDH_FI_FruitStack"},
            {"Lemon", "BDH_FI_FruitStack"},
            { "WaterBottle", "BDH_FI_ObjectStack" },
            { "Bread", "BDH_FI_ObjectStack"},
            {"SlicedBread", "BDH_FI_FruitStack"},
            {"SlicedBread_AutoLoader" , "BDH_FI_FruitStack"},
            {"Broccoli", "BDH_FI_FruitStack"},
            {"BurgerBunBottom", "BDH_FI_FruitStack"},
            {"BurgerBunBottomGrilled", "BDH_FI_FruitStack"},
            {"BurgerBunTop", "BDH_FI_FruitStack"},
            {"BurgerBunTopGrilled", "BDH_FI_FruitStack"},
            {"Butter", "BDH_FI_FruitStack"},
            {"Choco_CakeLayer01", "BDH_FI_ObjectStack"},
            {"Choco_CakeLayer02", "BDH_FI_ObjectStack"},
            {"Choco_CakeLayer03", "BDH_FI_ObjectStack"},
            {"Rainbow_CakeLayer01", "BDH_FI_ObjectStack"},
            {"Rainbow_CakeLayer02", "BDH_FI_ObjectStack"},
            {"Rainbow_CakeLayer03", "BDH_FI_ObjectStack"},
            {"RedVelvet_CakeLayer01", "BDH_FI_ObjectStack"},
            {"RedVelvet_CakeLayer02", "BDH_FI_ObjectStack"},
            {"RedVelvet_CakeLayer03", "BDH_FI_ObjectStack"},
            {"Strawberry_CakeLayer01", "BDH_FI_ObjectStack"},
            {"Strawberry_CakeLayer02", "BDH_FI_ObjectStack"},
            {"Strawberry_CakeLayer03", "BDH_FI_ObjectStack"},
            {"Vanille_CakeLayer01", "BDH_FI_ObjectStack"},
            {"Vanille_CakeLayer02", "BDH_FI_ObjectStack"},
            {"Vanille_CakeLayer03", "BDH_FI_ObjectStack"},
            {"ChocolateCakeSlice", "BDH_FI_FruitStack"},
            {"RainbowCakeSlice", "BDH_FI_FruitStack"},
            {"RedVelvetCakeSlice", "BDH_FI_FruitStack"},
            {"StrawberryCakeSlice", "BDH_FI_FruitStack"},
            {"Cheese", "BDH_FI_ObjectSmallStack"},
            {"SlicedCheese", "BDH_FI_ObjectSmallStack"},
            {"SlicedCheese_AutoLoader", "BDH_FI_ObjectSmallStack"},
            {"ChocolateBar", "BDH_FI_ObjectSmallStack"},
            {"FruitClosedPieCooked", "BDH_FI_ObjectSmallStack"},
            {"SlicedClosedFruitPie_AutoLoader", "BDH_FI_ObjectSmallStack"},
            {"FruitClosedPieSlice", "BDH_FI_ObjectSmallStack"},
            {"MeatClosedPieCooked", "BDH_FI_ObjectSmallStack"},

            {"MeatClosedPieSlice", "BDH_FI_ObjectSmallStack"},
            {"SlicedClosedMeatPie_AutoLoader", "BDH_FI_ObjectSmallStack"},
            {"FishCooked", "BDH_FI_ObjectStack"},
            {"SlicedFishCooked", "BDH_FI_ObjectStack"},
            {"FrenchToast", "BDH_FI_ObjectStack"},
            {"GroundBeef_Cooked", "BDH_FI_ObjectStack"},
            {"SteakCooked", "BDH_FI_ObjectStack"},
            {"GiantChocolateCookieSlice", "BDH_FI_ObjectStack"},
            {"SlicedCookie_AutoLoader", "BDH_FI_ObjectStack"},
            {"SlicedChocolateCookie_AutoLoader", "BDH_FI_ObjectStack"},
            {"SlicedChocolateCookieWhippedCream_AutoLoader", "BDH_FI_ObjectStack"},
            {"GiantCookieSlice", "BDH_FI_ObjectStack"},
            {"GiantChocolateCookieSliceWhippedCream", "BDH_FI_ObjectStack"},
            {"GiantCookieSliceWhippedCream", "BDH_FI_ObjectStack"},
            {"FishChip", "BDH_FI_ObjectStack"},
            {"Croissant", "BDH_FI_ObjectStack"},
            {"DeviledEgg", "BDH_FI_ObjectStack"},
            {"DeviledEgg_AutoLoader", "BDH_FI_ObjectStack"},
            {"Dough", "BDH_FI_ObjectStack"},
            {"FishRaw", "BDH_FI_ObjectStack"},
            {"SlicedFishRaw", "BDH_FI_ObjectStack"},
            {"FlatDough", "BDH_FI_ObjectStack"},
            {"Flour", "BDH_FI_ObjectStack"},
            {"RiceBag", "BDH_FI_ObjectStack"},
            {"Ham", "BDH_FI_ObjectStack"},
            {"HoneyGlazedHam", "BDH_FI_ObjectStack"},
            {"HamSlice", "BDH_FI_ObjectStack"},
            {"HoneySlicedHam_AutoLoader", "BDH_FI_ObjectStack"},
            {"GlazedHamSlice", "BDH_FI_ObjectStack"},
            {"HotDog", "BDH_FI_ObjectStack"},
            {"Lettuce", "BDH_FI_LeafyStack"},
            {"SlicedLettuce", "BDH_FI_LeafyStack"},
            {"MacAndCheese", "BDH_FI_CreamyStack"},
            {"Pancake", "BDH_FI_ObjectStack"},
            {"PancakeRaw", "BDH_FI_ObjectStack"},
            {"PancakeWhippedCream", "BDH_FI_ObjectStack"},
            {"Pepperoni", "BDH_FI_ObjectStack"},
            {"SlicedPepperoni", "BDH_FI_ObjectStack"},
            {"Pie", "BDH_FI_ObjectStack"},
            {"PieSlice", "BDH_FI_ObjectStack"},
            {"SlicedPie_AutoLoader", "BDH_FI_ObjectStack"},
            {"PizzaCrust", "BDH_FI_ObjectStack"},
            {"PopcornBucket", "BDH_FI_ObjectStack"},
            {"GroundBeef_Raw", "BDH_FI_ObjectStack"},
            {"SteakRaw", "BDH_FI_ObjectStack"},
            {"Ramen", "BDH_HI_CupDown"},
            {"RicePatty", "BDH_FI_ObjectStack"},
            {"Salad", "BDH_HI_CupDown"},
            {"Salt", "BDH_FI_FruitStack"},
            {"Pepper", "BDH_FI_FruitStack"},
            {"SunnySideEgg_Cooked", "BDH_FI_ObjectStack"},
            {"SunnySideEgg_Raw", "BDH_FI_ObjectStack"},
            {"Sushi", "BDH_FI_ObjectStack"},
            {"Sushi_AutoLoader", "BDH_FI_ObjectStack"},
            {"TofuSlice", "BDH_FI_ObjectStack"},
            {"Tomato", "BDH_FI_ObjectStack"},
            {"SlicedTomato", "BDH_FI_ObjectStack"},
            {"KetchupBottle", "BDH_HI_CupDown"},
            {"MustardBottle", "BDH_HI_CupDown"},
            {"BerrySoda", "BDH_HI_CupDown"},
            {"BlackSoda", "BDH_HI_CupDown"},
            {"CakePlate", "BDH_HI_PlateDown"},
            {"Plate", "BDH_HI_PlateDown"},
            {"CookingPan", "BDH_HI_PanDown"},
            {"SquareCookingPan", "BDH_HI_PanDown"},
            {"Saucepan", "BDH_HI_PanDown"},

            {"SaucepanLid", "BDH_HI_PanDown"},
            {"PieTray", "BDH_HI_PanDown"},
            {"MuffinTray", "BDH_HI_PanDown"},
            {"Glass", "BDH_HI_CupDown"},
            {"TeaSetCup1Pink", "BDH_HI_PlateDown"},
            {"TeaSetCupBlue", "BDH_HI_PlateDown"},
            {"TeaSetCupGreen", "BDH_HI_PlateDown"},
            {"TeaSetCupMilkVerser", "BDH_HI_PlateDown"},
            {"TeaSetCupOrange", "BDH_HI_PlateDown"},
            {"TeaSetCupPink", "BDH_HI_PlateDown"},
            {"TeaSetCupPink2Dent", "BDH_HI_PlateDown"},
            {"TeaSetCupPurple", "BDH_HI_PlateDown"},
            {"TeaSetCupSugarPot", "BDH_HI_PlateDown"},
            {"TeaSetDishBlue", "BDH_HI_PlateDown"},
			{"TeaSetDishChelsea", "BDH_HI_PlateDown"},
			{"TeaSetDishDent2", "BDH_HI_PlateDown"},
            {"TeaSetDishGreen", "BDH_HI_PlateDown"},
            {"TeaSetDishOrange", "BDH_HI_PlateDown"},
            {"TeaSetDishPink", "BDH_HI_PlateDown"},
            {"TeaSetDishPurple", "BDH_HI_PlateDown"},
            {"StuffedGreenPepper", "BDH_FI_ObjectStack"},
            {"SmallKnife", "BDH_FI_ObjectStack"},
            {"ButterKnife", "BDH_FI_ObjectStack"},
            {"BBQSpatula", "BDH_FI_ObjectStack"},
            {"BBQPincers", "BDH_FI_ObjectStack"},
            {"Fork", "BDH_FI_ObjectStack"},
            {"Spoon", "BDH_FI_ObjectStack"},
            {"Whisk", "BDH_FI_ObjectStack"},
            {"LargeVase1", "BDH_Garden_FlowerPotDown"},
            {"LargeVase2", "BDH_Garden_FlowerPotDown"},
            {"LargeVase3", "BDH_Garden_FlowerPotDown"},
            {"MediumVase1", "BDH_Garden_FlowerPotDown"},
            {"MediumVase2", "BDH_Garden_FlowerPotDown"},
            {"MediumVase3", "BDH_Garden_FlowerPotDown"},
            {"SmallVase1", "BDH_Garden_FlowerPotDown"},
            {"SmallVase2", "BDH_Garden_FlowerPotDown"},
            {"SmallVase3", "BDH_Garden_FlowerPotDown"},
            {"Anemone", "BDH_Garden_HarvestedFlowerDrop"},
            {"BirdOfParadise", "BDH_Garden_HarvestedFlowerDrop"},
            {"Fuschia", "BDH_Garden_HarvestedFlowerDrop"},
            {"Gerbera", "BDH_Garden_HarvestedFlowerDrop"},
            {"Lavender", "BDH_Garden_HarvestedFlowerDrop"},
            {"Lilies", "BDH_Garden_HarvestedFlowerDrop"},
            {"Orchid", "BDH_Garden_HarvestedFlowerDrop"},
            {"Rose", "BDH_Garden_HarvestedFlowerDrop"},
            {"Sunflower", "BDH_Garden_HarvestedFlowerDrop"},
            {"Tulip", "BDH_Garden_HarvestedFlowerDrop"},
            {"GardenWateringCan", "BDH_Garden_WateringCanDrop"},
            {"GardenShovel", "BDH_Garden_ToolDrop"},
            {"GardenFertilizer", "BDH_Garden_FetilizerDrop"},
            {"GardenAxe", "BDH_Garden_ToolDrop"},
        };

        /// <summary>
        /// The same ten flower ids that STACKABLE_TO_SFX maps to a drop sound, all mapped here to
        /// one snap sound. They also equal the produce ids of the ten FLOWERS plant types in
        /// Garden.PLANT_TYPE_TO_PRODUCE_OBJECT_ID.
        /// </summary>
        public static readonly Dictionary<string, string> HANDS_RECEIVE_OBJECT_TO_SFX = new Dictionary<string, string>
        {
            { "Anemone", "BDH_Garden_HarvestedFlowerSnap"},
            { "BirdOfParadise", "BDH_Garden_HarvestedFlowerSnap"},
            { "Fuschia", "BDH_Garden_HarvestedFlowerSnap"},
            { "Gerbera", "BDH_Garden_HarvestedFlowerSnap"},
            { "Lavender", "BDH_Garden_HarvestedFlowerSnap"},
            { "Lilies", "BDH_Garden_HarvestedFlowerSnap"},
            { "Orchid", "BDH_Garden_HarvestedFlowerSnap"},
            { "Rose", "BDH_Garden_HarvestedFlowerSnap"},
            { "Sunflower", "BDH_Garden_HarvestedFlowerSnap"},
            { "Tulip", "BDH_Garden_HarvestedFlowerSnap"},
        };


        /// <summary>
        /// Arrays come in three shapes: two names for open then close, one name for a single sound,
        /// and three names for START, LOOP and END. Code reading an entry has to go by the array's
        /// length, because a fixed index fits only one shape.
        /// </summary>
        public static readonly Dictionary<string, string[]> INTERACTIVE_OBJ_TO_SFX = new Dictionary<string, string[]>
        {
            {"KitchenTopCabinet", new string[]{"BDH_Rooms_CupboardOpen", "BDH_Rooms_CupboardClose"}},
            {"CabinetTapOpenObject", new string[]{"BDH_Rooms_CupboardOpen", "BDH_Rooms_CupboardClose"}},
            {"Cabinet", new string[]{"BDH_Rooms_CupboardOpen", "BDH_Rooms_CupboardClose"}},
            {"CenterCabinet", new string[]{"BDH_Rooms_CupboardOpen", "BDH_Rooms_CupboardClose"}},
            {"RightCabinet", new string[]{"BDH_Rooms_CupboardOpen", "BDH_Rooms_CupboardClose"}},
            {"LeftCabinet", new string[]{"BDH_Rooms_CupboardOpen", "BDH_Rooms_CupboardClose"}},
            {"DiningBuffetCabinet", new string[]{"BDH_Rooms_CupboardOpen", "BDH_Rooms_CupboardClose"}},
            {"TopCabinetDoorObject", new string[]{"BDH_Rooms_CupboardOpen", "BDH_Rooms_CupboardClose"}},
            {"BottomCabinetDoorObject", new string[]{"BDH_Rooms_CupboardOpen", "BDH_Rooms_CupboardClose"}},

            {"SecretDrawer", new string[]{"BDH_Rooms_DrawerOpen", "BDH_Rooms_DrawerClose"}},
            {"TopDrawer", new string[]{"BDH_Rooms_DrawerOpen", "BDH_Rooms_DrawerClose"}},
            {"TopDrawer1", new string[]{"BDH_Rooms_DrawerOpen", "BDH_Rooms_DrawerClose"}},
            {"TopDrawer2", new string[]{"BDH_Rooms_DrawerOpen", "BDH_Rooms_DrawerClose"}},
            {"TopLeftDrawer", new string[]{"BDH_Rooms_DrawerOpen", "BDH_Rooms_DrawerClose"}},
            {"TopRightDrawer", new string[]{"BDH_Rooms_DrawerOpen", "BDH_Rooms_DrawerClose"}},
            {"BottomDrawer", new string[]{"BDH_Rooms_DrawerOpen", "BDH_Rooms_DrawerClose"}},
            {"BottomDrawer1", new string[]{"BDH_Rooms_DrawerOpen", "BDH_Rooms_DrawerClose"}},
            {"BottomDrawer2", new string[]{"BDH_Rooms_DrawerOpen", "BDH_Rooms_DrawerClose"}},
            {"BottomLeftDrawer", new string[]{"BDH_Rooms_DrawerOpen", "BDH_Rooms_DrawerClose"}},
            {"BottomRightDrawer", new string[]{"BDH_Rooms_DrawerOpen", "BDH_Rooms_DrawerClose"}},
            {"BigLeftBottomDrawer", new string[]{"BDH_Rooms_DrawerOpen", "BDH_Rooms_DrawerClose"}},
            {"BigLeftMiddleDrawer", new string[]{"BDH_Rooms_DrawerOpen", "BDH_Rooms_DrawerClose"}},
            {"SmallLeftDrawer", new string[]{"BDH_Rooms_DrawerOpen", "BDH_Rooms_DrawerClose"}},
            {"SmallLeftCenterDrawer", new string[]{"BDH_Rooms_DrawerOpen", "BDH_Rooms_DrawerClose"}},
            {"BigRightBottomDrawer", new string[]{"BDH_Rooms_DrawerOpen", "BDH_Rooms_DrawerClose"}},
            {"BigRightMiddleDrawer", new string[]{"BDH_Rooms_DrawerOpen", "BDH_Rooms_DrawerClose"}},
            {"SmallRightCenterDrawer", new string[]{"BDH_Rooms_DrawerOpen", "BDH_Rooms_DrawerClose"}},
            {"SmallRightDrawer", new string[]{"BDH_Rooms_DrawerOpen", "BDH_Rooms_DrawerClose"}},
            {"DeskDrawer", new string[]{"BDH_Rooms_DrawerOpen", "BDH_Rooms_DrawerClose"}},
            {"Drawer", new string[]{"BDH_Rooms_DrawerOpen", "BDH_Rooms_DrawerClose"}},
            {"DrawerObject", new string[]{"BDH_Rooms_DrawerOpen", "BDH_Rooms_DrawerClose"}},

            {"CabinetObjectL", new string[]{"BDH_Rooms_CupboardOpen", "BDH_Rooms_CupboardClose"}},
            {"CabinetObjectR", new string[]{"BDH_Rooms_CupboardOpen", "BDH_Rooms_CupboardClose"}},
            {"TapOpenObject1", new string[]{"BDH_Rooms_CupboardOpen", "BDH_Rooms_CupboardClose"}},
            {"TapOpenObject2", new string[]{"BDH_Rooms_CupboardOpen", "BDH_Rooms_CupboardClose"}},
            {"TapOpenObject3", new string[]{"BDH_Rooms_CupboardOpen", "BDH_Rooms_CupboardClose"}},
            {"KitchenOven", new string[]{"BDH_Kitch_OvenOpen", "BDH_Rooms_DrawerClose"}},
            {"KitchenDishWasher", new string[]{"BDH_Kitch_DishWashOpen", "BDH_Kitch_DishWashClose"}},
            {"CakeMakerDoor", new string[]{"BDH_Kitch_FridgeOpen", "BDH_Kitch_FridgeClose"}},
            {"LeftSideFridgeDoor", new string[]{"BDH_Kitch_FridgeOpen", "BDH_Kitch_FridgeClose"}},
            {"FridgeDoorBottom", new string[]{"BDH_Kitch_FridgeOpen", "BDH_Kitch_FridgeClose"}},
            {"FridgeTopAndPaintable", new string[]{"BDH_Kitch_FridgeOpen", "BDH_Kitch_FridgeClose"}},
            {"FridgeTopDrawer", new string[]{"BDH_Kitch_FridgeDrawerOpen", "BDH_Kitch_FridgeDrawerClose"}},
            {"FridgeBottomDrawer", new string[]{"BDH_Kitch_FridgeDrawerOpen", "BDH_Kitch_FridgeDrawerClose"}},

            {"RoofDoorInteractiveObject", new string[]{"BDH_Patio_GarageOpen", "BDH_Patio_GarageClose"}},
            {"WindowInteractiveObject", new string[]{"BDH_BRoom_PationOpen", "BDH_BRoom_PatioClose"}},
            {"TreasureChestInteractiveObject", new string[]{"BDH_BRoom_ChestOpen", "BDH_BRoom_ChestClose"}},
            {"Safe", new string[]{"BDH_LR_SafeOpen", "BDH_LR_SafeClose"}},


            {"WashCloth", new string[]{"BDH_Kitch_Rag_START", "BDH_Kitch_Rag_LOOP", "BDH_Kitch_Rag_END"}},
            {"Sponge", new string[]{"BDH_HI_WetWash"}},
            {"RollingPin", new string[]{"BDH_FI_RollingPin"}},
            {"KitchenSinkInteractiveObject", new string[]{"BDH_Kitch_Faucet_START", "BDH_Kitch_Faucet_LOOP", "BDH_Kitch_Faucet_END"}},
            {"GardenHoseInteractiveObject", new string[]{"BDH_Patio_Faucet_START", "BDH_Patio_Faucet_LOOP", "BDH_Patio_Faucet_END"}},
            {"LeftDoorTapOpenObject", new string[]{"BDH_Bath_ShowerDoorOpen", "BDH_Bath_ShowerDoorClose"}},
            {"LeftDoorHandleInteractiveObject", new string[]{"BDH_Bath_ShowerDoorOpen", "BDH_Bath_ShowerDoorClose"}},
            {"RightDoorTapOpenObject", new string[]{"BDH_Bath_ShowerDoorOpen", "BDH_Bath_ShowerDoorClose"}},
            {"RightDoorHandleInteractiveObject", new string[]{"BDH_Bath_ShowerDoorOpen", "BDH_Bath_ShowerDoorClose"}},
        };
    }
    #endregion

    #region Contextual Tray
    public static class ContextualTrayRelated
    {
        /// <summary>
        /// Created empty. readonly stops the field being reassigned but not entries being added, so
        /// any content comes from code that adds it at runtime, and until then every indexer lookup
        /// throws KeyNotFoundException.
        /// </summary>
        public static readonly Dictionary<GameEnums.eContextualTray, List<string>> TRAY_CATEGORY_TO_OPEN_CLOSE_SFX = new Dictionary<GameEnums.eContextualTray, List<string>>();
    }
    #endregion

    #region LimitValues
    public static class Limits
    {
        /// <summary>
        /// 0.75 as a scale threshold, so an object at scale 0.7 falls below it and one at 0.8 falls
        /// above it.
        /// </summary>
        public const float MIN_INTERACTIVE_OBJECT_SCALE_THRESHOLD = 0.75f;
        /// <summary>
        /// 4.0 as a height cap for stacks. With layers 1.5 high, two reach 3.0 and a third would
        /// reach 4.5, which is over the cap.
        /// </summary>
        public const float MAX_UNIVERSAL_STACK_HEIGHT = 4.0f;
    }
    #endregion

    #region Units
    public static class Units
    {
        // Units of measurement that are based off of device specs
        public const float FALLBACK_GRID_SPACE_UNIT = 0.45f; // the measurment unit for game object space around game objects, used when the tier is undefined
        public const float HIGH_END_GRID_SPACE_UNIT = 0.35f; // the smaller the number, the more things can be fitted on a surface
        /// <summary>
        /// MID matches HIGH at 0.35 and LOW matches the fallback at 0.45, so the four constants
        /// hold only two distinct sizes.
        /// </summary>
        public const float MID_END_GRID_SPACE_UNIT = 0.35f;
        public const float LOW_END_GRID_SPACE_UNIT = 0.45f;

        /// <summary>
        /// Maps each listed tier status to a grid unit: UNDEFINED and DISABLED to the fallback
        /// 0.45, LOW to 0.45, MID and HIGH to 0.35. A DISABLED status therefore gets the same
        /// coarser unit as UNDEFINED. A status added to the enum later needs an entry here, or the
        /// indexer throws.
        /// </summary>
        public static readonly Dictionary<BDHTierSystemService.eFeatureStatus, float> FEATURE_STATUS_TO_GRID_SPACE_UNIT = new Dictionary<BDHTierSystemService.eFeatureStatus, float>
        {
            { BDHTierSystemService.eFeatureStatus.UNDEFINED, FALLBACK_GRID_SPACE_UNIT },
            { BDHTierSystemService.eFeatureStatus.LOW, LOW_END_GRID_SPACE_UNIT},
            { BDHTierSystemService.eFeatureStatus.MID, MID_END_GRID_SPACE_UNIT},
            { BDHTierSystemService.eFeatureStatus.HIGH, HIGH_END_GRID_SPACE_UNIT},
            { BDHTierSystemService.eFeatureStatus.DISABLED, FALLBACK_GRID_SPACE_UNIT},

        };
    }
    #endregion

    #region Store VOs
    public static class StoreVOConstants
    {
        /// <summary>
        /// Twelve box ids whose text matches Store constants but which are written as literals, so
        /// changing a Store id does not update these keys. This map has no Blissa key, while
        /// BOX_TO_VO_GAME_SCENE below has one.
        /// </summary>
        public static readonly Dictionary<string, string> BOX_TO_VO_STORE_SCENE = new Dictionary<string, string>()
        {
            { "FashionPhotoshoot", "STORE_PHOTOSHOOT_PACK_SEQUENCE"},
            { "PuppyPack", "PUPPIES_STORE_BOX_VIDEO"},
            { "PoolParty", "STORE_POOL_SEQUENCE"},
            { "DanceParty", "STORE_DANCE_PACK_SEQUENCE" },
            { "RockBand", "STORE_ROCKBAND_PACK_SEQUENCE" },
            { "HairSalon", "STORE_HAIR_SALON_SEQUENCE" },
            { "Nikki", "STORE_SINGLE_NIKKI_PACK_1"},
            {"Teresa", "STORE_SINGLE_TERESA_PACK_1"},
            {"Renee", "STORE_SINGLE_RENEE_PACK_1"},
            {"Daisy", "STORE_SINGLE_DAISY_PACK_1"},
            {"Stacie", "STORE_SINGLE_STACIE_PACK_1"},
            {"Chelsea", "STORE_SINGLE_CHELSEA_PACK_1"},
        };
        /// <summary>
        /// Thirteen keys: the twelve of BOX_TO_VO_STORE_SCENE plus Blissa. HairSalon maps to a
        /// different sequence here than in the store-scene map, and every other shared key has the
        /// same value in both.
        /// </summary>
        public static readonly Dictionary<string, string> BOX_TO_VO_GAME_SCENE = new Dictionary<string, string>()
        {
            { "FashionPhotoshoot", "STORE_PHOTOSHOOT_PACK_SEQUENCE"},
            { "PuppyPack", "PUPPIES_STORE_BOX_VIDEO"},
            { "PoolParty", "STORE_POOL_SEQUENCE"},
            { "DanceParty", "STORE_DANCE_PACK_SEQUENCE" },
            { "RockBand", "STORE_ROCKBAND_PACK_SEQUENCE" },
            { "HairSalon", "HAIR_SALON_STORE_BOX_VIDEO" },
            { "Nikki", "STORE_SINGLE_NIKKI_PACK_1"},
            {"Teresa", "STORE_SINGLE_TERESA_PACK_1"},
            {"Renee", "STORE_SINGLE_RENEE_PACK_1"},
            {"Daisy", "STORE_SINGLE_DAISY_PACK_1"},
            {"Stacie", "STORE_SINGLE_STACIE_PACK_1"},
            {"Chelsea", "STORE_SINGLE_CHELSEA_PACK_1"},
            {"Blissa", "STORE_SINGLE_BLISSA_PACK_1"},
        };
    }
    #endregion

    #region Common Save Manager Save Keys
    public static class CommonSaveManagerKeys
    {
        public static class VOS
        {
            /// <summary>
            /// Two first-time flags for voice-over prompts, each holding its own field name as
            /// text.
            /// </summary>
            public const string IS_FIRST_TIME_SHOWING_RESTOCK = "IS_FIRST_TIME_SHOWING_RESTOCK";
            public const string IS_FIRST_TIME_SHOWING_CLEANUP = "IS_FIRST_TIME_SHOWING_CLEANUP";


            /// <summary>
            /// Eight keys in pairs, an EXIT and a SEQUENCE key for each of four trays. It is a
            /// plain static field, neither readonly nor const, so the list can be edited and the
            /// field itself replaced at runtime.
            /// </summary>
            public static List<string> VO_SAVE_KEYS = new List<string>() { "FTUX_TRAY_COLORS_EXIT",
                                                                              "FTUX_TRAY_COLORS_SEQUENCE",
                                                                              "FTUX_TRAY_SURFACE_DECO_EXIT",
                                                                              "FTUX_TRAY_SURFACE_DECO_SEQUENCE",
                                                                              "FTUX_TRAY_WALLPAPER_EXIT",
                                                                              "FTUX_TRAY_WALLPAPER_SEQUENCE",
                                                                              "FTUX_TRAY_WALL_DECO_EXIT",
                                                                              "FTUX_TRAY_WALL_DECO_SEQUENCE"};
        }

        public static class VIRTUALMIRROR
        {
            public const string SAVED_PLAY_PET_NEW_ITEM_PARTICLE_EFFECT_KEY = "PlayPetNewItemParticleEffectKey";
        }

        public static class TELEMETRY
        {
            /// <summary>
            /// Four telemetry save keys, each starting with SAVED_ and repeating its field name.
            /// </summary>
            public const string SAVED_GAME_TIME_SECONDS = "SAVED_GAME_TIME_SECONDS";
            public const string SAVED_FIRST_TIME_PURCHASE = "SAVED_FIRST_TIME_PURCHASE";
            public const string SAVED_TOTAL_PURCHASES = "SAVED_TOTAL_PURCHASES";
            public const string SAVED_TOTAL_DAILY_GIFTS = "SAVED_TOTAL_DAILY_GIFTS";
            /// <summary>
            /// d is the .NET standard short date format specifier, so DateTime.ToString("d")
            /// follows the current culture: month first under en-US, day first under en-GB. Parsing
            /// such a string under a different culture can fail or swap day and month.
            /// </summary>
            public const string DATETIME_SHORT_FORMATTER = "d";

            // Garden User Properties
            public const string GARDE_ENTERED_VIP_USER_PROPERTY = "GardenVIPVisited";
            /// <summary>
            /// Each of the two user properties pairs with a save key below, VIP with VIP and
            /// non-VIP with non-VIP.
            /// </summary>
            public const string GARDE_ENTERED_NON_VIP_USER_PROPERTY = "GardenNonVIPVisited";

            // Garden Save Keys
            public const string GARDEN_ENTERED_VIP_COUNT_SAVE_KEY = "SAVED_GARDEN_ENTERED_VIP_COUNT";
            /// <summary>
            /// The save keys start with SAVED_, unlike the property names above, so the stored
            /// counter and the reported property are different strings.
            /// </summary>
            public const string GARDEN_ENTERED_NON_VIP_COUNT_SAVE_KEY = "SAVED_GARDEN_ENTERED_NON_VIP_COUNT";
        }
    }
    #endregion

    #region Sound Handler
    /// <summary>
    /// Twenty-four distinct loop key strings. Since no two values are equal, each loop has a key of
    /// its own.
    /// </summary>
    public static class SFXLoopNames
    {
        /// <summary>
        /// AmbienceSFX is contained in RoomAmbienceSFX, PoolAmbienceSFX and BathtubAmbienceSFX, so
        /// a Contains test on it matches all four.
        /// </summary>
        public const string AMBIENCE_SFX_KEY = "AmbienceSFX";
        public const string ROOM_AMBIENCE_SFX_KEY = "RoomAmbienceSFX";
        public const string POOL_AMBIENCE_SFX_KEY = "PoolAmbienceSFX";
        public const string ANIMAL_TREAT_WAIT_KEY = "AnimalTreatWaitSFX";
        public const string TRANSFORMATION_SFX_KEY = "TransformationSFX";
        public const string CHALK_SFX_KEY = "ChalkSFX";
        /// <summary>
        /// FaucetSFX is contained in ShowerFaucetSFX and LavatoryFaucetSFX, so only exact
        /// comparison separates the three.
        /// </summary>
        public const string FAUCET_SFX_KEY = "FaucetSFX";
        public const string FIREPLACE_SFX_KEY = "FireplaceSFX";
        public const string YOGA_SFX_KEY = "YogaSFX";
        public const string DANCE_FLOOR_MUSIC_KEY = "DanceFloorMusic";
        public const string GIFT_PAYOFF_KEY = "GiftPayoffloopingSFX";
        public const string BBQ_KEY = "BBQSFX";
        public const string STEAK_GRILL_KEY = "SteakGrillSFX";
        public const string STOVE_COOK_KEY = "StoveCookSFX";
        public const string LIQUID_POUR_KEY = "LiquidPourSFX";
        public const string BATHTUB_AMBIENCE_SFX_KEY = "BathtubAmbienceSFX";
        public const string GIFT_SHOWER_SFX_KEY = "GiftShowerSFX";
        public const string SAUCE_PAN_BOILLING_SFX_KEY = "SaucePanBoilingSFX";
        public const string SAUCE_PAN_LID_RATTLE_SFX_KEY = "SaucePanLidRattleSFX";
        public const string RESTOCKING_TRUCK_SFX_KEY = "RestockingTruckSFX";
        public const string SHOWER_DRAWING_SFX_KEY = "ShowerDrawingSFX";
        public const string SHOWER_FAUCET_SFX_KEY = "ShowerFaucetSFX";
        public const string KITCHEN_JUICER_KEY = "KitchenJuicerSFX";
        public const string LAVATORY_FAUCET_KEY = "LavatoryFaucetSFX";
    }
    #endregion

    #region Analytics
    public static class TELEMETRY_RELATED
    {
        /// <summary>
        /// MainMenu, the same text as MAIN_MENU_SCENE_NAME and HouseInfo.MAIN_MENU_ID.
        /// </summary>
        public const string DEFAULT_FUNNEL = "MainMenu";
        /// <summary>
        /// Seven source values; all but MAIN_MENU_BUTTON end in _UPSELL, so a suffix test on
        /// _UPSELL picks out the six upsell sources.
        /// </summary>
        public const string GIFT_UPSELL = "GIFT_UPSELL";
        public const string MAIN_MENU_BANNER_UPSELL = "MAIN_MENU_BANNER_UPSELL";
        public const string SETTINGS_UPSELL = "SETTINGS_UPSELL";
        public const string CLOTHING_UPSELL = "CLOTHING_UPSELL";
        public const string CHARACTER_TRAY_UPSELL = "CHARACTER_TRAY_UPSELL";
        public const string CONTEXTUAL_TRAY_UPSELL = "CONTEXTUAL_TRAY_UPSELL";
        public const string INGAME_BOX_UPSELL = "INGAME_BOX_UPSELL";
        public const string MAIN_MENU_BUTTON = "MAIN_MENU_BUTTON";
        /// <summary>
        /// Two parameter names, one for the popup type and one for the upsold item's id.
        /// </summary>
        public const string FROM_POPUP_TYPE = "FROM_POPUP_TYPE";
        public const string UPSELL_ITEM_ID = "UPSELL_ITEM_ID";
        /// <summary>
        /// The VIP and non-VIP seed inventory values differ only by the Non before VIP.
        /// </summary>
        public const string SEEDS_INVENTORY_NON_VIP = "SeedsInventoryNonVIP";
        public const string SEEDS_INVENTORY_VIP = "SeedsInventoryVIP";
    }
    #endregion

    #region Store Related

    public static class STORE_RELATED
    {
        /// <summary>
        /// Maps eighteen activity types to a pack name built by calling ToString() on a
        /// PackDefinitionData member and passing the result through EnumToAssetName. Seven
        /// activities map to the default pack, four to pool party and three to rock band. Dance
        /// floor, photoshoot, puppy feeder and hair styling map to one pack each. The conversion
        /// runs once, when STORE_RELATED is first used, so the results are fixed for the session,
        /// and activities absent here make the indexer throw.
        /// </summary>
        public static readonly Dictionary<GameEnums.eActivityType, string> ACTIVITY_TO_STORE_PACK_DICTIONARY = new Dictionary<GameEnums.eActivityType, string>
        {
            { GameEnums.eActivityType.COMPUTER, PackDefinitionData.DEFAULT_PACK.ToString().EnumToAssetName() },
            { GameEnums.eActivityType.DANCE_FLOOR, PackDefinitionData.DANCE_PARTY.ToString().EnumToAssetName() },
            { GameEnums.eActivityType.DISHWASHING, PackDefinitionData.DEFAULT_PACK.ToString().EnumToAssetName() },
            { GameEnums.eActivityType.MOVIE_NIGHT, PackDefinitionData.DEFAULT_PACK.ToString().EnumToAssetName() },
            { GameEnums.eActivityType.MUSIC_DRUMS, PackDefinitionData.ROCK_BAND.ToString().EnumToAssetName() },
            { GameEnums.eActivityType.MUSIC_PIANO, PackDefinitionData.ROCK_BAND.ToString().EnumToAssetName() },
            { GameEnums.eActivityType.MUSIC_SING, PackDefinitionData.ROCK_BAND.ToString().EnumToAssetName() },
            { GameEnums.eActivityType.PET_CATCH_OBJECT, PackDefinitionData.DEFAULT_PACK.ToString().EnumToAssetName() },
            { GameEnums.eActivityType.PHOTOSHOOT, PackDefinitionData.FASHION_PHOTOSHOOT.ToString().EnumToAssetName() },
            { GameEnums.eActivityType.POOL_DIVE, PackDefinitionData.POOL_PARTY.ToString().EnumToAssetName() },
            { GameEnums.eActivityType.POOL_DJ_TABLE, PackDefinitionData.POOL_PARTY.ToString().EnumToAssetName() },
            { GameEnums.eActivityType.POOL_SLIDE, PackDefinitionData.POOL_PARTY.ToString().EnumToAssetName() },
            { GameEnums.eActivityType.POOL_SWIM, PackDefinitionData.POOL_PARTY.ToString().EnumToAssetName() },
            { GameEnums.eActivityType.PUPPY_FEEDER, PackDefinitionData.PUPPY_PACK.ToString().EnumToAssetName() },
            { GameEnums.eActivityType.SLEEPING, PackDefinitionData.DEFAULT_PACK.ToString().EnumToAssetName() },
            { GameEnums.eActivityType.VIRTUAL_MIRROR_DRESSUP, PackDefinitionData.DEFAULT_PACK.ToString().EnumToAssetName() },
            { GameEnums.eActivityType.YOGA, PackDefinitionData.DEFAULT_PACK.ToString().EnumToAssetName() },
            { GameEnums.eActivityType.HAIR_STYLING, PackDefinitionData.HAIR_SALON.ToString().EnumToAssetName() },
        };
    }
    #endregion

    #region Wish Items Display
    public static class WISH_ITEM_DISPLAY_PARAMETERS
    {
        /// <summary>
        /// Keys end in (Clone), the suffix Unity's Instantiate adds to an object's name, so they
        /// match instantiated copies but not the prefab's own name. Read as Euler angles, 325 about
        /// z equals -35 and 315 about x equals -45.
        /// </summary>
        public static readonly Dictionary<string, Vector3> WISH_TO_ROTATION = new Dictionary<string, Vector3>
        {
            { "ChocolateBar(Clone)", new Vector3(0f, 0f, 325f)},
            { "GlazedHamSlice(Clone)", new Vector3(315f, 0f, 0f)}
        };
    }
    #endregion

    #region Daily Gift
    public static class DailyGift
    {
        /// <summary>
        /// Nine gift days. With DAILY_GIFT_ANIMAL_OUTFIT_DAYS_MODULO of 3, a check of day % 3 == 0
        /// over days 0 to 8 picks days 0, 3 and 6, three days in all.
        /// </summary>
        public const int DAILY_GIFT_DAYS_COUNT = 9;
        public const int DAILY_GIFT_BASIC_SEEDS_COUNT = 2;
        /// <summary>
        /// The tree seed count is 1, against 2 for other basic seeds and 3 for VIP seeds.
        /// </summary>
        public const int DAILY_GIFT_BASIC_SEEDS_COUNT_TREE = 1;
        public const int DAILY_GIFT_VIP_SEEDS_COUNT = 3;
        /// <summary>
        /// Fertilizer and consumable counts are both 3, the same as the VIP seed count.
        /// </summary>
        public const int DAILY_GIFT_FERTILIZER_COUNT = 3;
        public const int DAILY_GIFT_CONSUMMABLES_COUNT = 3;
        public const int DAILY_GIFT_ANIMAL_OUTFIT_DAYS_MODULO = 3;
    }
    #endregion;

    #region Hair Salon
    /// <summary>
    /// Fifty-two names, 26 main colours and 26 secondary colours, each value identical to its field
    /// name. nameof(MainColor05InteractiveObject) and the constant therefore give the same string.
    /// </summary>
    public static class HairSalonColorNames
    {
        public const string MainColor01InteractiveObject = "MainColor01InteractiveObject";
        public const string MainColor02InteractiveObject = "MainColor02InteractiveObject";
        public const string MainColor03InteractiveObject = "MainColor03InteractiveObject";
        public const string MainColor04InteractiveObject = "MainColor04InteractiveObject";
        public const string MainColor05InteractiveObject = "MainColor05InteractiveObject";
        public const string MainColor06InteractiveObject = "MainColor06InteractiveObject";
        public const string MainColor07InteractiveObject = "MainColor07InteractiveObject";
        public const string MainColor08InteractiveObject = "MainColor08InteractiveObject";
        public const string MainColor09InteractiveObject = "MainColor09InteractiveObject";
        public const string MainColor10InteractiveObject = "MainColor10InteractiveObject";
        public const string MainColor11InteractiveObject = "MainColor11InteractiveObject";
        public const string MainColor12InteractiveObject = "MainColor12InteractiveObject";
        public const string MainColor13InteractiveObject = "MainColor13InteractiveObject";
        public const string MainColor14InteractiveObject = "MainColor14InteractiveObject";
        public const string MainColor15InteractiveObject = "MainColor15InteractiveObject";
        public const string MainColor16InteractiveObject = "MainColor16InteractiveObject";
        public const string MainColor17InteractiveObject = "MainColor17InteractiveObject";
        public const string MainColor18InteractiveObject = "MainColor18InteractiveObject";
        public const string MainColor19InteractiveObject = "MainColor19InteractiveObject";
        public const string MainColor20InteractiveObject = "MainColor20InteractiveObject";
        public const string MainColor21InteractiveObject = "MainColor21InteractiveObject";
        public const string MainColor22InteractiveObject = "MainColor22InteractiveObject";
        public const string MainColor23InteractiveObject = "MainColor23InteractiveObject";
        public const string MainColor24InteractiveObject = "MainColor24InteractiveObject";
        public const string MainColor25InteractiveObject = "MainColor25InteractiveObject";
        public const string MainColor26InteractiveObject = "MainColor26InteractiveObject";
        public const string SecondaryColor01InteractiveObject = "SecondaryColor01InteractiveObject";
        public const string SecondaryColor02InteractiveObject = "SecondaryColor02InteractiveObject";
        public const string SecondaryColor03InteractiveObject = "SecondaryColor03InteractiveObject";
        public const string SecondaryColor04InteractiveObject = "SecondaryColor04InteractiveObject";
        public const string SecondaryColor05InteractiveObject = "SecondaryColor05InteractiveObject";
        public const string SecondaryColor06InteractiveObject = "SecondaryColor06InteractiveObject";
        public const string SecondaryColor07InteractiveObject = "SecondaryColor07InteractiveObject";
        public const string SecondaryColor08InteractiveObject = "SecondaryColor08InteractiveObject";
        public const string SecondaryColor09InteractiveObject = "SecondaryColor09InteractiveObject";
        public const string SecondaryColor10InteractiveObject = "SecondaryColor10InteractiveObject";
        public const string SecondaryColor11InteractiveObject = "SecondaryColor11InteractiveObject";
        public const string SecondaryColor12InteractiveObject = "SecondaryColor12InteractiveObject";
        public const string SecondaryColor13InteractiveObject = "SecondaryColor13InteractiveObject";
        public const string SecondaryColor14InteractiveObject = "SecondaryColor14InteractiveObject";
        public const string SecondaryColor15InteractiveObject = "SecondaryColor15InteractiveObject";
        public const string SecondaryColor16InteractiveObject = "SecondaryColor16InteractiveObject";
        public const string SecondaryColor17InteractiveObject = "SecondaryColor17InteractiveObject";
        public const string SecondaryColor18InteractiveObject = "SecondaryColor18InteractiveObject";
        public const string SecondaryColor19InteractiveObject = "SecondaryColor19InteractiveObject";
        public const string SecondaryColor20InteractiveObject = "SecondaryColor20InteractiveObject";
        public const string SecondaryColor21InteractiveObject = "SecondaryColor21InteractiveObject";
        public const string SecondaryColor22InteractiveObject = "SecondaryColor22InteractiveObject";
        public const string SecondaryColor23InteractiveObject = "SecondaryColor23InteractiveObject";
        public const string SecondaryColor24InteractiveObject = "SecondaryColor24InteractiveObject";
        public const string SecondaryColor25InteractiveObject = "SecondaryColor25InteractiveObject";
        public const string SecondaryColor26InteractiveObject = "SecondaryColor26InteractiveObject";
    }
    #endregion

    #region Render Queues

    /// <summary>
    /// Unity draws lower render queues first. 2000 is its Geometry queue and 3000 its Transparent
    /// queue, so the values here decide which of two transparent objects draws on top.
    /// </summary>
    public static class RENDER_QUEUES
    {
        public const int DEFAULT = 2000;
        public const int TRANPARENT_QUEUE_DEFAULT = 3000;
        /// <summary>
        /// 3001, written as a literal. It equals TRANPARENT_QUEUE_DEFAULT + 1 but is not derived
        /// from it, so a change to the default would not move this value.
        /// </summary>
        public const int VIRTUAL_MIRROR_TRANSPARENT_CLOTHING_ADD_ON = 3001;

        /// <summary>
        /// FURNITURE_HIGHLIGHT is 3000, and both the furniture and the character renderer during
        /// highlight are 3001, so both draw after the highlight and tie with each other. The
        /// clothing add-on moves from 3000 by default to 3002 during highlight, drawing after both.
        /// </summary>
        public const int FURNITURE_HIGHLIGHT = TRANPARENT_QUEUE_DEFAULT;
        public const int FURNITURE_RENDERER_DURING_HIGHLIGHT = FURNITURE_HIGHLIGHT + 1;
        public const int CHARACTER_RENDERER_DURING_HIGHLIGHT = TRANPARENT_QUEUE_DEFAULT + 1;
        public const int TRANSPARENT_CLOTHING_ADD_ON_DEFAULT = TRANPARENT_QUEUE_DEFAULT;
        public const int TRANSPARENT_CLOTHING_ADD_ON_HIGHLIGHT = TRANPARENT_QUEUE_DEFAULT + 2;
        /// <summary>
        /// Another literal 3001, the same queue as the highlighted furniture and character
        /// renderers.
        /// </summary>
        public const int UI_LOADING_BARBIE_ON_WALLPAPER = 3001;
        /// <summary>
        /// 1999 is one below the Geometry queue, so items at this queue draw before opaque objects
        /// at 2000.
        /// </summary>
        public const int ITEM_IN_COOKING_INTERFACE = 1999;

    }
    #endregion

    #region Backstop Work Arounds
    public static class SHADER_RELATED
    {
        /// <summary>
        /// The same _TextureBlend text as ShaderKeywords.SHADER_TEXTURE_BLEND_PROPERTY_NAME, so
        /// both fields name one property.
        /// </summary>
        public const string SHADER_TEXTURE_BLEND_VALUE_NAME = "_TextureBlend";
    }
    #endregion

    #region Object Paths
    public static class OBJECT_PATHS
    {
        /// <summary>
        /// A path with forward slashes and no file extension, like the MoreApps button paths above.
        /// </summary>
        public const string ACTIVITY_ARROW_HINT = "Prefabs/Hints/ActivityAnchorArrowHint";
    }
    #endregion

    #region Special Objects

    public static class SPECIAL_OBJECTS
    {
        /// <summary>
        /// Three instrument ids, matched exactly by List.Contains.
        /// </summary>
        public static readonly List<string> SHOULD_NOT_BE_DELETED_OBJECTS = new List<string>
        {
            "AcousticGuitar",
            "Bass",
            "ElectricGuitar"
        };
    }
    #endregion

    #region WishRelated

    public static class WISH_RELATED
    {
        /// <summary>
        /// Holds the enum member name DANCE_FLOOR as a string, built with ToString() at
        /// initialisation. An eActivityType has to be converted the same way before a Contains
        /// check on this list.
        /// </summary>
        public static readonly List<string> WISH_ACTIVITY_IGNORE_ANIMATION_LIST = new List<string>
        {
            GameEnums.eActivityType.DANCE_FLOOR.ToString(),
        };

        /// <summary>
        /// Reads LayerInfo.Layers.DEFAULT_LAYER when WISH_RELATED initialises, which first
        /// initialises LayerInfo.Layers. The Default layer is index 0, so this holds 0, an index
        /// rather than a mask.
        /// </summary>
        public static readonly int WISH_LAYER = GameConstants.LayerInfo.Layers.DEFAULT_LAYER;

    }
    #endregion

    #region Restocking
    public static class RestockingInfo
    {
        /// <summary>
        /// Four holiday sock ids, matched exactly, so any other sock id is not on this list.
        /// </summary>
        public static readonly List<string> NON_RESTOCKABLE_OBJECT_NAMES = new List<string>
        {
            "HolidaySockBlue",
            "HolidaySockGreen",
            "HolidaySockPurple",
            "HolidaySockRed"
        };
    }

    #endregion

    #region Life Event Data

    /// <summary>
    /// Lookups for other events need TryGetValue or ContainsKey, because the indexer throws
    /// KeyNotFoundException on a missing key.
    /// </summary>
    public static class LifeEventInfo
    {
        /// <summary>
        /// Keyed by Pelsavia.LifeEvents.LifeEvent.LifeEventID, not GameEnums.eLifeEvents,
        /// although both define DOG_CLEANUP. Only that event disables anything, and only
        /// MOVIE_NIGHT; events without an entry are absent keys.
        /// </summary>
        public static readonly Dictionary<Pelsavia.LifeEvents.LifeEvent.LifeEventID, List<GameEnums.eActivityType>> LIFE_EVENT_DISABLED_ACTIVITIES = new Dictionary<Pelsavia.LifeEvents.LifeEvent.LifeEventID, List<GameEnums.eActivityType>>
        {
            { Pelsavia.LifeEvents.LifeEvent.LifeEventID.DOG_CLEANUP, new List<GameEnums.eActivityType> { GameEnums.eActivityType.MOVIE_NIGHT } }
        };
    }

    #endregion

    #region Cooking Interface
    public static class CookingInterface
    {
        /// <summary>
        /// Six object ids, each mapping to a sprite name equal to itself. Ids not listed have no
        /// sprite entry.
        /// </summary>
        public static readonly Dictionary<string, string> COOKING_INTERFACE_SPRITES = new Dictionary<string, string>
        {
            { "CookingPan",      "CookingPan" },
            { "Saucepan", "Saucepan" },
            { "SquareCookingPan",   "SquareCookingPan" },
            { "Mixer",           "Mixer"},
            { "MixingBowl",      "MixingBowl"},
            { "BakingTray",      "BakingTray" },
        };
    }
    #endregion

    #region Soft Dance
    public static class SOFT_DANCE_MUSIC_RADIUSES
    {
        /// <summary>
        /// Each Vector2 holds two distances with x below y: 5 and 15 for the DJ table, 7 and 15 for
        /// the dance floor and the band, so the last two hold equal values.
        /// </summary>
        public static readonly Vector2 TERRACE_DJ_TABLE_RADIUS = new Vector2(5f, 15f);
        public static readonly Vector2 DANCE_FLOOR_RADIUS = new Vector2(7f, 15f);
        public static readonly Vector2 MUSIC_BAND_RADIUS = new Vector2(7f, 15f);
    }
    #endregion

    #region Garden
    public static class Garden
    {
        /// <summary>
        /// A folder path ending in a slash, so a name can be appended directly: PLANT_PREFAB_PATH +
        /// "Tomato" gives Prefabs/Gameplay/Gardening/Plants/Tomato.
        /// </summary>
        public const string PLANT_PREFAB_PATH = "Prefabs/Gameplay/Gardening/Plants/";
        /// <summary>
        /// Unlike the plant path, this has no trailing slash, so appending a name directly would
        /// join the two without a separator.
        /// </summary>
        public const string SEED_DATA_PATH = "ScriptableObjects/SeedData";
        public const string FREE_USER_NO_SEEDS = "FreeUserNoSeeds";

        /// <summary>
        /// Ten crop states map to ids in States, which is declared below; that order is fine
        /// because its members are const. TREE_SPROUT keeps Tree in its id, while the four tree
        /// states after it drop it, so TREE_OLD_RIPE gives OldRipe. States.DELETE_SELF has no crop
        /// state mapping to it.
        /// </summary>
        public static readonly Dictionary<GameEnums.eCropsState, string> CROPS_STATE_TO_STATE_ID = new Dictionary<GameEnums.eCropsState, string>
        {
            { GameEnums.eCropsState.SEEDLING, States.SEEDLING },
            { GameEnums.eCropsState.LEAVES, States.LEAVES },
            { GameEnums.eCropsState.BLOOMING, States.BLOOMING },
            { GameEnums.eCropsState.RIPE, States.RIPE },
            { GameEnums.eCropsState.ROTTEN, States.ROTTEN },
            { GameEnums.eCropsState.TREE_SPROUT, States.TREE_SPROUT },
            { GameEnums.eCropsState.TREE_MATURE_LEAVES, States.MATURE_LEAVES },
            { GameEnums.eCropsState.TREE_OLD_LEAVES, States.OLD_LEAVES },
            { GameEnums.eCropsState.TREE_OLD_BLOOMING, States.OLD_BLOOMING },
            { GameEnums.eCropsState.TREE_OLD_RIPE, States.OLD_RIPE },
        };

        public static class States
        {
            public const string SEEDLING = "Seedling";
            public const string LEAVES = "Leaves";
            public const string BLOOMING = "Blooming";
            public const string RIPE = "Ripe";
            public const string ROTTEN = "Rotten";
            /// <summary>
            /// DeleteSelf is the only state id that no eCropsState maps to in
            /// CROPS_STATE_TO_STATE_ID.
            /// </summary>
            public const string DELETE_SELF = "DeleteSelf";

            public const string TREE_SPROUT = "TreeSprout";
            public const string MATURE_LEAVES = "MatureLeaves";
            public const string OLD_LEAVES = "OldLeaves";
            public const string OLD_BLOOMING = "OldBlooming";
            public const string OLD_RIPE = "OldRipe";
        }

        /// <summary>
        /// Crop stages in growth order, so IndexOf gives the step: SEEDLING 0, LEAVES 1, BLOOMING
        /// 2, RIPE 3, ROTTEN 4. The stage after index i sits at i + 1, and ROTTEN at 4 has none
        /// after it.
        /// </summary>
        public static readonly List<string> CROP_GROWNTH_STAGES = new List<string>
        {
            States.SEEDLING,
            States.LEAVES,
            States.BLOOMING,
            States.RIPE,
            States.ROTTEN
        };

        /// <summary>
        /// Five tree stages from TreeSprout to OldRipe. The last three are exactly
        /// TREE_MATURE_STAGES below.
        /// </summary>
        public static readonly List<string> TREE_PRE_MATURE_GROWTH_STAGES = new List<string>()
        {
            States.TREE_SPROUT,
            States.MATURE_LEAVES,
            States.OLD_LEAVES,
            States.OLD_BLOOMING,
            States.OLD_RIPE
        };

        /// <summary>
        /// The final three entries of TREE_PRE_MATURE_GROWTH_STAGES, so Contains on this list tells
        /// whether a tree state is one of those three.
        /// </summary>
        public static readonly List<string> TREE_MATURE_STAGES = new List<string>()
        {
            States.OLD_LEAVES,
            States.OLD_BLOOMING,
            States.OLD_RIPE
        };
        /// <summary>
        /// OldRipe, the last entry of both tree lists above. As a const, it is compiled into
        /// callers.
        /// </summary>
        public const string TREE_MATURE_STATE = States.OLD_RIPE;

        /// <summary>
        /// 2f, so a duration multiplied by it doubles: 60 seconds becomes 120.
        /// </summary>
        public static readonly float DEFAULT_WATER_TIME_MULTIPLIER = 2f;
        /// <summary>
        /// TimeSpan's three-argument constructor takes hours, minutes and seconds, so (0, 3, 0) is
        /// three minutes.
        /// </summary>
        public static readonly System.TimeSpan DEFAULT_WATERING_EFFECT_TIME_SPAN = new System.TimeSpan(0, 3, 0); // 180 seconds

        /// <summary>
        /// Thirty-three plant types: thirteen CROPS, ten TREES and ten FLOWERS. A type missing here
        /// makes the indexer throw.
        /// </summary>
        public static readonly Dictionary<GameEnums.ePlantType, GameEnums.ePlantCategory> PLANT_TYPE_TO_CATEGORY = new Dictionary<GameEnums.ePlantType, GameEnums.ePlantCategory>
        {
            { GameEnums.ePlantType.TOMATO, GameEnums.ePlantCategory.CROPS },
            { GameEnums.ePlantType.BROCCOLI, GameEnums.ePlantCategory.CROPS },
            { GameEnums.ePlantType.STRAWBERRY, GameEnums.ePlantCategory.CROPS },
            { GameEnums.ePlantType.GREEN_PEPPER, GameEnums.ePlantCategory.CROPS },
            { GameEnums.ePlantType.POTATO, GameEnums.ePlantCategory.CROPS },
            { GameEnums.ePlantType.CARROT, GameEnums.ePlantCategory.CROPS },
            { GameEnums.ePlantType.WATERMELON, GameEnums.ePlantCategory.CROPS },
            { GameEnums.ePlantType.CORN, GameEnums.ePlantCategory.CROPS },
            { GameEnums.ePlantType.LETTUCE, GameEnums.ePlantCategory.CROPS },
            { GameEnums.ePlantType.PINEAPPLE, GameEnums.ePlantCategory.CROPS },
            { GameEnums.ePlantType.CUCUMBER, GameEnums.ePlantCategory.CROPS },
            { GameEnums.ePlantType.COTTON_CANDY, GameEnums.ePlantCategory.CROPS },
            { GameEnums.ePlantType.CANDY_CANE, GameEnums.ePlantCategory.CROPS },
            { GameEnums.ePlantType.LEMON_TREE, GameEnums.ePlantCategory.TREES },
            { GameEnums.ePlantType.APPLE_TREE, GameEnums.ePlantCategory.TREES },
            { GameEnums.ePlantType.ORANGE_TREE, GameEnums.ePlantCategory.TREES },
            { GameEnums.ePlantType.COCOA_TREE, GameEnums.ePlantCategory.TREES },
            { GameEnums.ePlantType.SWIRLY_LOLLIPOP_TREE, GameEnums.ePlantCategory.TREES },
            { GameEnums.ePlantType.BANANA_TREE, GameEnums.ePlantCategory.TREES },
            { GameEnums.ePlantType.CHERRY_TREE, GameEnums.ePlantCategory.TREES },
            { GameEnums.ePlantType.KIWI_TREE, GameEnums.ePlantCategory.TREES },
            { GameEnums.ePlantType.MANGO_TREE, GameEnums.ePlantCategory.TREES },
            { GameEnums.ePlantType.GRAPE_TREE, GameEnums.ePlantCategory.TREES },
            { GameEnums.ePlantType.SUNFLOWER, GameEnums.ePlantCategory.FLOWERS },
            { GameEnums.ePlantType.TULIP, GameEnums.ePlantCategory.FLOWERS },
            { GameEnums.ePlantType.ROSE, GameEnums.ePlantCategory.FLOWERS },
            { GameEnums.ePlantType.LILIES, GameEnums.ePlantCategory.FLOWERS },
            { GameEnums.ePlantType.BIRD_OF_PARADISE, GameEnums.ePlantCategory.FLOWERS },
            { GameEnums.ePlantType.ANEMONE, GameEnums.ePlantCategory.FLOWERS },
            { GameEnums.ePlantType.ORCHID, GameEnums.ePlantCategory.FLOWERS },
            { GameEnums.ePlantType.FUSCHIA, GameEnums.ePlantCategory.FLOWERS },
            { GameEnums.ePlantType.GERBERA, GameEnums.ePlantCategory.FLOWERS },
            { GameEnums.ePlantType.LAVENDER, GameEnums.ePlantCategory.FLOWERS },
        };

        /// <summary>
        /// Maps the same thirty-three types to the object id each harvest produces. Some ids add a
        /// suffix, such as PotatoRaw for POTATO and Pineapple_Whole for PINEAPPLE, so ids have to
        /// be looked up rather than built from names.
        /// </summary>
        public static readonly Dictionary<GameEnums.ePlantType, string> PLANT_TYPE_TO_PRODUCE_OBJECT_ID = new Dictionary<GameEnums.ePlantType, string>()
        {
            { GameEnums.ePlantType.BROCCOLI, "Broccoli" },
            { GameEnums.ePlantType.STRAWBERRY, "Strawberry" },
            { GameEnums.ePlantType.GREEN_PEPPER, "GreenPepper" },
            { GameEnums.ePlantType.TOMATO, "Tomato" },
            { GameEnums.ePlantType.POTATO, "PotatoRaw" },
            { GameEnums.ePlantType.CARROT, "Carrot" },
            { GameEnums.ePlantType.WATERMELON, "Watermelon" },
            { GameEnums.ePlantType.CORN, "Corn" },
            { GameEnums.ePlantType.LETTUCE, "Lettuce" },
            { GameEnums.ePlantType.PINEAPPLE, "Pineapple_Whole" },
            { GameEnums.ePlantType.CUCUMBER, "Cucumber" },
            { GameEnums.ePlantType.COTTON_CANDY, "CottonCandy" },
            { GameEnums.ePlantType.CANDY_CANE, "CandyCaneFood" },
            { GameEnums.ePlantType.LEMON_TREE, "Lemon" },
            { GameEnums.ePlantType.APPLE_TREE, "Apple" },
            { GameEnums.ePlantType.ORANGE_TREE, "Orange" },
            { GameEnums.ePlantType.COCOA_TREE, "CocoaBean" },
            { GameEnums.ePlantType.SWIRLY_LOLLIPOP_TREE, "Lollipop" },
            { GameEnums.ePlantType.BANANA_TREE, "Banana" },
            { GameEnums.ePlantType.CHERRY_TREE, "Cherries" },
            { GameEnums.ePlantType.KIWI_TREE, "Kiwi" },
            { GameEnums.ePlantType.MANGO_TREE, "Mango_Whole" },
            { GameEnums.ePlantType.GRAPE_TREE, "Grapes" },
            { GameEnums.ePlantType.SUNFLOWER, "Sunflower" },
            { GameEnums.ePlantType.TULIP, "Tulip" },
            { GameEnums.ePlantType.ROSE, "Rose" },
            { GameEnums.ePlantType.LILIES, "Lilies" },
            { GameEnums.ePlantType.BIRD_OF_PARADISE, "BirdOfParadise" },
            { GameEnums.ePlantType.ANEMONE, "Anemone" },
            { GameEnums.ePlantType.ORCHID, "Orchid" },
            { GameEnums.ePlantType.FUSCHIA, "Fuschia" },
            { GameEnums.ePlantType.GERBERA, "Gerbera" },
            { GameEnums.ePlantType.LAVENDER, "Lavender" }
        };

        /// <summary>
        /// Every key is GardenSeed_ followed by the plant type's enum name, such as
        /// GardenSeed_GREEN_PEPPER for GREEN_PEPPER, so "GardenSeed_" + type.ToString() rebuilds
        /// each of the thirty-three keys.
        /// </summary>
        public static readonly Dictionary<string, GameEnums.ePlantType> SEED_BAG_ID_TO_PLANT_TYPE = new Dictionary<string, GameEnums.ePlantType>
        {
            { "GardenSeed_BROCCOLI", GameEnums.ePlantType.BROCCOLI},
            { "GardenSeed_STRAWBERRY", GameEnums.ePlantType.STRAWBERRY},
            { "GardenSeed_GREEN_PEPPER", GameEnums.ePlantType.GREEN_PEPPER},
            { "GardenSeed_TOMATO", GameEnums.ePlantType.TOMATO},
            { "GardenSeed_POTATO", GameEnums.ePlantType.POTATO},
            { "GardenSeed_CARROT", GameEnums.ePlantType.CARROT},
            { "GardenSeed_WATERMELON", GameEnums.ePlantType.WATERMELON},
            { "GardenSeed_CORN", GameEnums.ePlantType.CORN},
            { "GardenSeed_LETTUCE", GameEnums.ePlantType.LETTUCE},
            { "GardenSeed_PINEAPPLE", GameEnums.ePlantType.PINEAPPLE},
            { "GardenSeed_CUCUMBER", GameEnums.ePlantType.CUCUMBER},
            { "GardenSeed_COTTON_CANDY", GameEnums.ePlantType.COTTON_CANDY},
            { "GardenSeed_CANDY_CANE", GameEnums.ePlantType.CANDY_CANE},
            { "GardenSeed_LEMON_TREE", GameEnums.ePlantType.LEMON_TREE},
            { "GardenSeed_APPLE_TREE", GameEnums.ePlantType.APPLE_TREE},
            { "GardenSeed_ORANGE_TREE", GameEnums.ePlantType.ORANGE_TREE},
            { "GardenSeed_COCOA_TREE", GameEnums.ePlantType.COCOA_TREE},
            { "GardenSeed_SWIRLY_LOLLIPOP_TREE", GameEnums.ePlantType.SWIRLY_LOLLIPOP_TREE},
            { "GardenSeed_BANANA_TREE", GameEnums.ePlantType.BANANA_TREE},
            { "GardenSeed_CHERRY_TREE", GameEnums.ePlantType.CHERRY_TREE},
            { "GardenSeed_KIWI_TREE", GameEnums.ePlantType.KIWI_TREE},
            { "GardenSeed_MANGO_TREE", GameEnums.ePlantType.MANGO_TREE},
            { "GardenSeed_GRAPE_TREE", GameEnums.ePlantType.GRAPE_TREE},
            { "GardenSeed_SUNFLOWER", GameEnums.ePlantType.SUNFLOWER},
            { "GardenSeed_TULIP", GameEnums.ePlantType.TULIP},
            { "GardenSeed_ROSE", GameEnums.ePlantType.ROSE},
            { "GardenSeed_LILIES", GameEnums.ePlantType.LILIES},
            { "GardenSeed_BIRD_OF_PARADISE", GameEnums.ePlantType.BIRD_OF_PARADISE},
            { "GardenSeed_ANEMONE", GameEnums.ePlantType.ANEMONE},
            { "GardenSeed_ORCHID", GameEnums.ePlantType.ORCHID},
            { "GardenSeed_FUSCHIA", GameEnums.ePlantType.FUSCHIA},
            { "GardenSeed_GERBERA", GameEnums.ePlantType.GERBERA},
            { "GardenSeed_LAVENDER", GameEnums.ePlantType.LAVENDER},
        };

        /// <summary>
        /// The exact reverse of PLANT_TYPE_TO_PRODUCE_OBJECT_ID, written separately. A round trip
        /// such as POTATO to PotatoRaw to POTATO holds only while both maps are kept in step. Ids
        /// such as Orange and Tomato are also keys in the sound tables, so the same item can be
        /// looked up in each.
        /// </summary>
        public static readonly Dictionary<string, GameEnums.ePlantType> PRODUCE_OBJECT_ID_TO_PLANT_TYPE = new Dictionary<string, GameEnums.ePlantType>
        {
            {"Broccoli", GameEnums.ePlantType.BROCCOLI},
            {"Strawberry", GameEnums.ePlantType.STRAWBERRY},
            {"GreenPepper", GameEnums.ePlantType.GREEN_PEPPER},
            {"Tomato", GameEnums.ePlantType.TOMATO},
            {"PotatoRaw", GameEnums.ePlantType.POTATO},
            {"Carrot", GameEnums.ePlantType.CARROT},
            {"Watermelon", GameEnums.ePlantType.WATERMELON},
            {"Corn", GameEnums.ePlantType.CORN},
            {"Lettuce", GameEnums.ePlantType.LETTUCE},
            {"Pineapple_Whole", GameEnums.ePlantType.PINEAPPLE},
            {"Cucumber", GameEnums.ePlantType.CUCUMBER},
            {"CottonCandy", GameEnums.ePlantType.COTTON_CANDY},
            {"CandyCaneFood", GameEnums.ePlantType.CANDY_CANE},
            {"Lemon", GameEnums.ePlantType.LEMON_TREE},
            {"Apple", GameEnums.ePlantType.APPLE_TREE},
            {"Orange", GameEnums.ePlantType.ORANGE_TREE},
            {"CocoaBean", GameEnums.ePlantType.COCOA_TREE},
            {"Lollipop", GameEnums.ePlantType.SWIRLY_LOLLIPOP_TREE},
            {"Banana", GameEnums.ePlantType.BANANA_TREE},
            {"Cherries", GameEnums.ePlantType.CHERRY_TREE},
            {"Kiwi", GameEnums.ePlantType.KIWI_TREE},
            {"Mango_Whole", GameEnums.ePlantType.MANGO_TREE},
            {"Grapes", GameEnums.ePlantType.GRAPE_TREE},
            {"Sunflower", GameEnums.ePlantType.SUNFLOWER},
            {"Tulip", GameEnums.ePlantType.TULIP},
            {"Rose", GameEnums.ePlantType.ROSE},
            {"Lilies", GameEnums.ePlantType.LILIES},
            {"BirdOfParadise", GameEnums.ePlantType.BIRD_OF_PARADISE},
            {"Anemone", GameEnums.ePlantType.ANEMONE},
            {"Orchid", GameEnums.ePlantType.ORCHID},
            {"Fuschia", GameEnums.ePlantType.FUSCHIA},
            {"Gerbera", GameEnums.ePlantType.GERBERA},
            {"Lavender", GameEnums.ePlantType.LAVENDER},
        };

        /// <summary>
        /// Weights of 5, 3, 1 and 0 sum to 9. In a weighted draw over one seed of each type, COMMON
        /// is chosen 5/9 of the time, about 55.6%, UNCOMMON 3/9, about 33.3%, and RARE 1/9, about
        /// 11.1%. NONE, with weight 0, is never chosen.
        /// </summary>
        public static readonly Dictionary<SeedData.eSeedValueType, int> SEED_VALUE_TYPE_TO_BASE_OBTAIN_WEIGHT = new Dictionary<SeedData.eSeedValueType, int>
        {
            { SeedData.eSeedValueType.NONE, 0 },
            { SeedData.eSeedValueType.COMMON, 5 },
            { SeedData.eSeedValueType.UNCOMMON, 3 },
            { SeedData.eSeedValueType.RARE, 1 }
        };

        /// <summary>
        /// Crops and flowers each list SEEDLING, LEAVES and BLOOMING, the first three crop stages,
        /// as separate list instances. TREES has no entry, so the indexer throws for trees and
        /// TryGetValue returns false.
        /// </summary>
        public static readonly Dictionary<GameEnums.ePlantCategory, List<string>> FERTILIZER_PLANT_CATEGORY_TO_STATE_SKIP_DICTIONARY = new Dictionary<GameEnums.ePlantCategory, List<string>>
        {
            { GameEnums.ePlantCategory.CROPS, new List<string> { States.SEEDLING, States.LEAVES, States.BLOOMING } },
            { GameEnums.ePlantCategory.FLOWERS, new List<string> { States.SEEDLING, States.LEAVES, States.BLOOMING } }
        };

        /// <summary>
        /// 1f between consecutive state changes, so advancing through three states takes 3 units in
        /// total.
        /// </summary>
        public const float DELAY_BETWEEN_STATES = 1f;

        /// <summary>
        /// The four-argument TimeSpan constructor takes days, hours, minutes and seconds, so (0, 0,
        /// 2, 2) is 2 minutes 2 seconds, 122 seconds in all.
        /// </summary>
        public static readonly System.TimeSpan TREE_MATURE_TO_OLD_TIME_SPAN = new System.TimeSpan(0, 0, 2, 2);
    }

    #endregion

    #region Application Versions
    public static class BDHSystem
    {
        public static class ApplicationVersions
        {
            /// <summary>
            /// HashSet lookups are exact string matches, so 1.6 and 1.6.0 are both listed, while
            /// 1.6.1 would not match.
            /// </summary>
            public static readonly HashSet<string> ONE_POINT_SIX = new HashSet<string>()
            {
                "1.6",
                "1.6.0"
            };

            /// <summary>
            /// Three spellings for the 2.0 line: 2.0, 2.0.0 and 2.0.1. A version string such as
            /// 2.0.2 would not match.
            /// </summary>
            public static readonly HashSet<string> TWO_POINT_ZERO = new HashSet<string>()
            {
                "2.0",
                "2.0.0",
                "2.0.1"
            };
        }

        /// <summary>
        /// Holds a reference to the TWO_POINT_ZERO set itself, not a copy, so a version added to
        /// that set is also covered here. ONE_POINT_SIX is not in the list. Checking a version
        /// means calling Contains on each set in turn.
        /// </summary>
        public static readonly List<HashSet<string>> APPLICATION_VERSIONS_TO_RESET_ROOM_SAVE_FILES = new List<HashSet<string>>
        {
            ApplicationVersions.TWO_POINT_ZERO
        };
    }

    #endregion
}
