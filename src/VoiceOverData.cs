/// <summary>
/// Declares string keys as public compile-time constants in a static class that cannot be
/// instantiated, so other code can name a key by identifier instead of typing a literal. Every
/// value is spelled exactly like its identifier, so nameof(VOConstants.X) yields the same text as X
/// itself. Related keys are grouped only by naming patterns, such as numbered steps, lettered
/// variants and trailing _SEQUENCE, _RANDOM or _ALT words, and nothing here links one key to
/// another. Any grouping or choice among keys therefore comes from the code that reads them.
/// Because these are const, a consumer in another assembly embeds the value when it is compiled,
/// and it keeps the old text until it is rebuilt.
/// </summary>
public static class VOConstants
{
    // Characters
    public const string CH_NAME_KEN = "CH_NAME_KEN";
    /// <summary>
    /// Together with CH_NAME_KEN just above, fourteen keys share the CH_NAME_ prefix, ending at
    /// CH_NAME_DJ. String equality in C# is ordinal and case-sensitive by default, so comparing
    /// against "ch_name_rookie", or against this value with a trailing space, does not match.
    /// </summary>
    public const string CH_NAME_ROOKIE = "CH_NAME_ROOKIE";
    public const string CH_NAME_SKIPPER = "CH_NAME_SKIPPER";
    public const string CH_NAME_TAFFY = "CH_NAME_TAFFY";
    public const string CH_NAME_STACIE = "CH_NAME_STACIE";
    public const string CH_NAME_BLISSA = "CH_NAME_BLISSA";
    public const string CH_NAME_NIKKI = "CH_NAME_NIKKI";
    public const string CH_NAME_HONEY = "CH_NAME_HONEY";
    public const string CH_NAME_BARBIE = "CH_NAME_BARBIE";
    public const string CH_NAME_RENEE = "CH_NAME_RENEE";
    public const string CH_NAME_TERESA = "CH_NAME_TERESA";
    public const string CH_NAME_CHELSEA = "CH_NAME_CHELSEA";
    public const string CH_NAME_DAISY = "CH_NAME_DAISY";
    /// <summary>
    /// Closes the character group. No key below starts with CH_NAME_, so StartsWith("CH_NAME_")
    /// splits this class's values cleanly into its two commented groups.
    /// </summary>
    public const string CH_NAME_DJ = "CH_NAME_DJ";
    
    // Voice Overs
    public const string BATHROOM_GIRLS_TO_KEN = "BATHROOM_GIRLS_TO_KEN";
    /// <summary>
    /// Uses the same three words as BATHROOM_GIRLS_TO_KEN above in a different order, so the two
    /// are distinct strings. Constants are resolved by name, so declaration order carries no
    /// meaning.
    /// </summary>
    public const string BATHROOM_KEN_TO_GIRLS = "BATHROOM_KEN_TO_GIRLS";
    public const string BDH_INTRO = "BDH_INTRO";
    /// <summary>
    /// These COOKING_FREE_ keys are declared ahead of the COOKBOOK_ and CHARACTER_ keys, although
    /// most of the list runs alphabetically. Placement has no effect, but anyone scanning for
    /// COOKING_ keys should also check COOKING_RECIPE_ and COOKING_SUBSCRIBER_ further down.
    /// </summary>
    public const string COOKING_FREE_HINT = "COOKING_FREE_HINT";
    public const string COOKING_FREE_TAP_LOCKED = "COOKING_FREE_TAP_LOCKED";
    /// <summary>
    /// This key is declared away from COOKBOOK_NEW_RECIPES_ADDED, yet that shorter value is a
    /// prefix of this one, so StartsWith on it matches both. RECIPES differs by one letter from
    /// RECIPE: "COOKBOOK_NEW_RECIPE" prefixes eleven values, including all eight DISCOVERED keys,
    /// while "COOKBOOK_NEW_RECIPES" prefixes only three.
    /// </summary>
    public const string COOKBOOK_NEW_RECIPES_ADDED_RANDOM = "COOKBOOK_NEW_RECIPES_ADDED_RANDOM";
    public const string COOKBOOK_NEW_RECIPES_AVAILABLE = "COOKBOOK_NEW_RECIPES_AVAILABLE";
    public const string CHARACTER_COMING_SOON_ALT = "CHARACTER_COMING_SOON_ALT";
    /// <summary>
    /// The female and male keys differ only by the FE in FEMALE, so Contains("MALE") or
    /// EndsWith("MALE_1") matches both values. Telling them apart takes whole-string equality or a
    /// test for "_MALE_" with its leading underscore, which "CHARACTER_LOCKED_FEMALE_1" does not
    /// contain.
    /// </summary>
    public const string CHARACTER_LOCKED_FEMALE_1 = "CHARACTER_LOCKED_FEMALE_1";
    public const string CHARACTER_LOCKED_MALE_1 = "CHARACTER_LOCKED_MALE_1";
    /// <summary>
    /// Steps _1 to _3 are followed by CLEANUP_ACQUIRED_SEQUENCE, and all four start with
    /// "CLEANUP_ACQUIRED_". Collecting numbered steps by that prefix needs a further filter:
    /// int.TryParse on the suffix succeeds for "3" and fails for "SEQUENCE".
    /// </summary>
    public const string CLEANUP_ACQUIRED_1 = "CLEANUP_ACQUIRED_1";
    public const string CLEANUP_ACQUIRED_2 = "CLEANUP_ACQUIRED_2";
    public const string CLEANUP_ACQUIRED_3 = "CLEANUP_ACQUIRED_3";
    public const string CLEANUP_ACQUIRED_SEQUENCE = "CLEANUP_ACQUIRED_SEQUENCE";
    public const string CLEANUP_CONFIRMATION = "CLEANUP_CONFIRMATION";
    public const string COOKBOOK_ACQUIRED = "COOKBOOK_ACQUIRED";
    /// <summary>
    /// Nine values start with COOKBOOK_CATEGORY_: BAKING, DESSERT, MEAT, PASTA, SIDE_DISHES and
    /// SPECIALTIES, plus OPEN_1, SCROLL_HINT and SEARCH. SIDE_DISHES holds its own underscore, so
    /// Split('_') returns four parts for it against three for "COOKBOOK_CATEGORY_MEAT".
    /// </summary>
    public const string COOKBOOK_CATEGORY_BAKING = "COOKBOOK_CATEGORY_BAKING";
    public const string COOKBOOK_CATEGORY_DESSERT = "COOKBOOK_CATEGORY_DESSERT";
    public const string COOKBOOK_CATEGORY_MEAT = "COOKBOOK_CATEGORY_MEAT";
    public const string COOKBOOK_CATEGORY_OPEN_1 = "COOKBOOK_CATEGORY_OPEN_1";
    public const string COOKBOOK_CATEGORY_PASTA = "COOKBOOK_CATEGORY_PASTA";
    public const string COOKBOOK_CATEGORY_SCROLL_HINT = "COOKBOOK_CATEGORY_SCROLL_HINT";
    public const string COOKBOOK_CATEGORY_SEARCH = "COOKBOOK_CATEGORY_SEARCH";
    public const string COOKBOOK_CATEGORY_SIDE_DISHES = "COOKBOOK_CATEGORY_SIDE_DISHES";
    public const string COOKBOOK_CATEGORY_SPECIALTIES = "COOKBOOK_CATEGORY_SPECIALTIES";
    public const string COOKBOOK_NEW_RECIPES_ADDED = "COOKBOOK_NEW_RECIPES_ADDED";
    /// <summary>
    /// Eight keys begin COOKBOOK_NEW_RECIPE_DISCOVERED_: 1_A, 1_A_RANDOM, 1_B, 1_C, 1_D, 1_D_001,
    /// 1_D_ALT and 2. Several are prefixes of others; "..._1_D" prefixes both "..._1_D_001" and
    /// "..._1_D_ALT". Only exact equality picks out one of them.
    /// </summary>
    public const string COOKBOOK_NEW_RECIPE_DISCOVERED_1_A = "COOKBOOK_NEW_RECIPE_DISCOVERED_1_A";
    public const string COOKBOOK_NEW_RECIPE_DISCOVERED_1_A_RANDOM = "COOKBOOK_NEW_RECIPE_DISCOVERED_1_A_RANDOM";
    public const string COOKBOOK_NEW_RECIPE_DISCOVERED_1_B = "COOKBOOK_NEW_RECIPE_DISCOVERED_1_B";
    public const string COOKBOOK_NEW_RECIPE_DISCOVERED_1_C = "COOKBOOK_NEW_RECIPE_DISCOVERED_1_C";
    public const string COOKBOOK_NEW_RECIPE_DISCOVERED_1_D = "COOKBOOK_NEW_RECIPE_DISCOVERED_1_D";
    /// <summary>
    /// The trailing 001 is text, not a number. int.Parse of that segment gives 1, but formatting 1
    /// back gives "1", not "001". Building this key from a number therefore needs three-digit
    /// padding, for example 1.ToString("D3").
    /// </summary>
    public const string COOKBOOK_NEW_RECIPE_DISCOVERED_1_D_001 = "COOKBOOK_NEW_RECIPE_DISCOVERED_1_D_001";
    public const string COOKBOOK_NEW_RECIPE_DISCOVERED_1_D_ALT = "COOKBOOK_NEW_RECIPE_DISCOVERED_1_D_ALT";
    public const string COOKBOOK_NEW_RECIPE_DISCOVERED_2 = "COOKBOOK_NEW_RECIPE_DISCOVERED_2";
    /// <summary>
    /// EndsWith("_REWARD") matches this key, COOKBOOK_TAP_REWARD below, and FTUX_1ST_HEART_REWARD
    /// elsewhere in the class.
    /// </summary>
    public const string COOKBOOK_NEW_REWARD = "COOKBOOK_NEW_REWARD";
    /// <summary>
    /// FTUX sits in the middle of this value rather than at the start, so StartsWith("FTUX_") does
    /// not return it. The same holds for every NEW_FTUX_ key further down.
    /// </summary>
    public const string COOKBOOK_OPEN_FTUX_1 = "COOKBOOK_OPEN_FTUX_1";
    public const string COOKBOOK_OPEN_HINT = "COOKBOOK_OPEN_HINT";
    /// <summary>
    /// COOKBOOK_SEARCH_HINT and COOKBOOK_CATEGORY_SEARCH both contain SEARCH but are separate
    /// values with no other tie between them.
    /// </summary>
    public const string COOKBOOK_SEARCH_HINT = "COOKBOOK_SEARCH_HINT";
    public const string COOKBOOK_TAP_REWARD = "COOKBOOK_TAP_REWARD";
    public const string COOKBOOK_TAP_VIP = "COOKBOOK_TAP_VIP";
    /// <summary>
    /// Steps _1 to _4 are followed by a _RANDOM key. As with every constant here, RANDOM is plain
    /// text, and nothing in this class chooses among the numbered values.
    /// </summary>
    public const string COOKING_RECIPE_COMPLETE_1 = "COOKING_RECIPE_COMPLETE_1";
    public const string COOKING_RECIPE_COMPLETE_2 = "COOKING_RECIPE_COMPLETE_2";
    public const string COOKING_RECIPE_COMPLETE_3 = "COOKING_RECIPE_COMPLETE_3";
    public const string COOKING_RECIPE_COMPLETE_4 = "COOKING_RECIPE_COMPLETE_4";
    public const string COOKING_RECIPE_COMPLETE_RANDOM = "COOKING_RECIPE_COMPLETE_RANDOM";
    /// <summary>
    /// Only two keys carry the COOKING_SUBSCRIBER_ prefix. The COOKING_FREE_ prefix declared near
    /// the top also covers exactly two.
    /// </summary>
    public const string COOKING_SUBSCRIBER_OPEN = "COOKING_SUBSCRIBER_OPEN";
    public const string COOKING_SUBSCRIBER_RESTOCK_HINT = "COOKING_SUBSCRIBER_RESTOCK_HINT";
    /// <summary>
    /// Three lettered variants, A to C, come before a _RANDOM key. In ordinal sorting the
    /// characters after PRESSED_ compare as 'A', 'B', 'C', 'R', so _RANDOM sorts last.
    /// </summary>
    public const string CUSTOMIZATION_BUTTON_PRESSED_A = "CUSTOMIZATION_BUTTON_PRESSED_A";
    public const string CUSTOMIZATION_BUTTON_PRESSED_B = "CUSTOMIZATION_BUTTON_PRESSED_B";
    public const string CUSTOMIZATION_BUTTON_PRESSED_C = "CUSTOMIZATION_BUTTON_PRESSED_C";
    public const string CUSTOMIZATION_BUTTON_PRESSED_RANDOM = "CUSTOMIZATION_BUTTON_PRESSED_RANDOM";
    /// <summary>
    /// Ten keys start with DAILY_CALENDAR_, split by their third word into FINAL_REWARD_ (five),
    /// FREE_UPSELL_ (one), HINT_ (two) and SUBSCRIBER_ (two). The HINT_ pair puts FREE and
    /// SUBSCRIBER at the end, while the other two families put that word right after CALENDAR_.
    /// </summary>
    public const string DAILY_CALENDAR_FINAL_REWARD_GUIDE = "DAILY_CALENDAR_FINAL_REWARD_GUIDE";
    public const string DAILY_CALENDAR_FINAL_REWARD_REVEAL_1 = "DAILY_CALENDAR_FINAL_REWARD_REVEAL_1";
    public const string DAILY_CALENDAR_FINAL_REWARD_REVEAL_2 = "DAILY_CALENDAR_FINAL_REWARD_REVEAL_2";
    public const string DAILY_CALENDAR_FINAL_REWARD_REVEAL_3 = "DAILY_CALENDAR_FINAL_REWARD_REVEAL_3";
    public const string DAILY_CALENDAR_FINAL_REWARD_REVEAL_RANDOM = "DAILY_CALENDAR_FINAL_REWARD_REVEAL_RANDOM";
    public const string DAILY_CALENDAR_FREE_UPSELL_1 = "DAILY_CALENDAR_FREE_UPSELL_1";
    public const string DAILY_CALENDAR_HINT_FREE = "DAILY_CALENDAR_HINT_FREE";
    public const string DAILY_CALENDAR_HINT_SUBSCRIBER = "DAILY_CALENDAR_HINT_SUBSCRIBER";
    public const string DAILY_CALENDAR_SUBSCRIBER_CHOICE = "DAILY_CALENDAR_SUBSCRIBER_CHOICE";
    public const string DAILY_CALENDAR_SUBSCRIBER_CLAIM_PREVIOUS = "DAILY_CALENDAR_SUBSCRIBER_CLAIM_PREVIOUS";
    /// <summary>
    /// Five lettered variants, A to E, then a _RANDOM key. The same A-to-E-plus-RANDOM shape recurs
    /// in EVENT_REACTION_, GIFT_OPEN_ and TRANSFORMATION_FOOD_, but each set is independent text.
    /// </summary>
    public const string DECORATION_REACTION_A = "DECORATION_REACTION_A";
    public const string DECORATION_REACTION_B = "DECORATION_REACTION_B";
    public const string DECORATION_REACTION_C = "DECORATION_REACTION_C";
    public const string DECORATION_REACTION_D = "DECORATION_REACTION_D";
    public const string DECORATION_REACTION_E = "DECORATION_REACTION_E";
    public const string DECORATION_REACTION_RANDOM = "DECORATION_REACTION_RANDOM";
    /// <summary>
    /// This family holds numbered steps 1 to 3 plus _COMPLETE, _CONFIRM and _SEQUENCE. The CLEANUP_
    /// and GROCERIES_ families spell CONFIRMATION in full, so Contains("CONFIRMATION") skips
    /// DEFAULT_FREE_UNLOCK_CONFIRM, while Contains("CONFIRM") finds all three.
    /// </summary>
    public const string DEFAULT_FREE_UNLOCK_1 = "DEFAULT_FREE_UNLOCK_1";
    public const string DEFAULT_FREE_UNLOCK_2 = "DEFAULT_FREE_UNLOCK_2";
    public const string DEFAULT_FREE_UNLOCK_3 = "DEFAULT_FREE_UNLOCK_3";
    public const string DEFAULT_FREE_UNLOCK_COMPLETE = "DEFAULT_FREE_UNLOCK_COMPLETE";
    public const string DEFAULT_FREE_UNLOCK_CONFIRM = "DEFAULT_FREE_UNLOCK_CONFIRM";
    public const string DEFAULT_FREE_UNLOCK_SEQUENCE = "DEFAULT_FREE_UNLOCK_SEQUENCE";
    /// <summary>
    /// Eight emotion words follow. CONFUSION stands alone; the other seven have _A and _B variants,
    /// and only FRUSTRATION and PANIC also carry a _RANDOM key.
    /// </summary>
    public const string EMOTION_CONFUSION = "EMOTION_CONFUSION";
    public const string EMOTION_EXCITEMENT_A = "EMOTION_EXCITEMENT_A";
    public const string EMOTION_EXCITEMENT_B = "EMOTION_EXCITEMENT_B";
    public const string EMOTION_FRUSTRATION_A = "EMOTION_FRUSTRATION_A";
    public const string EMOTION_FRUSTRATION_B = "EMOTION_FRUSTRATION_B";
    public const string EMOTION_FRUSTRATION_RANDOM = "EMOTION_FRUSTRATION_RANDOM";
    public const string EMOTION_IDEA_A = "EMOTION_IDEA_A";
    public const string EMOTION_IDEA_B = "EMOTION_IDEA_B";
    public const string EMOTION_JOY_A = "EMOTION_JOY_A";
    public const string EMOTION_JOY_B = "EMOTION_JOY_B";
    public const string EMOTION_LAUGHTER_A = "EMOTION_LAUGHTER_A";
    public const string EMOTION_LAUGHTER_B = "EMOTION_LAUGHTER_B";
    public const string EMOTION_PANIC_A = "EMOTION_PANIC_A";
    public const string EMOTION_PANIC_B = "EMOTION_PANIC_B";
    public const string EMOTION_PANIC_RANDOM = "EMOTION_PANIC_RANDOM";
    public const string EMOTION_SURPRISE_A = "EMOTION_SURPRISE_A";
    public const string EMOTION_SURPRISE_B = "EMOTION_SURPRISE_B";
    public const string EVENT_REACTION_A = "EVENT_REACTION_A";
    public const string EVENT_REACTION_B = "EVENT_REACTION_B";
    public const string EVENT_REACTION_C = "EVENT_REACTION_C";
    public const string EVENT_REACTION_D = "EVENT_REACTION_D";
    public const string EVENT_REACTION_E = "EVENT_REACTION_E";
    public const string EVENT_REACTION_RANDOM = "EVENT_REACTION_RANDOM";
    /// <summary>
    /// Digits rather than letters mark these variants, as in COOKING_RECIPE_COMPLETE_ and
    /// GIFT_TAP_HINT_. A pattern built on a single trailing letter before _RANDOM does not match
    /// them.
    /// </summary>
    public const string EXTRA_UPSELL_BUNDLE_1 = "EXTRA_UPSELL_BUNDLE_1";
    public const string EXTRA_UPSELL_BUNDLE_2 = "EXTRA_UPSELL_BUNDLE_2";
    public const string EXTRA_UPSELL_BUNDLE_3 = "EXTRA_UPSELL_BUNDLE_3";
    public const string EXTRA_UPSELL_BUNDLE_RANDOM = "EXTRA_UPSELL_BUNDLE_RANDOM";
    /// <summary>
    /// In the FTUX_1ST_ keys, the digit is part of the word 1ST and has no numeric meaning. Ordinal
    /// sorting places FTUX_1ST_ before FTUX_GARDEN_ because '1' precedes 'G'.
    /// </summary>
    public const string FTUX_1ST_FURNITURE = "FTUX_1ST_FURNITURE";
    public const string FTUX_1ST_HEART_APPEARS = "FTUX_1ST_HEART_APPEARS";
    public const string FTUX_1ST_HEART_APPEARS_SEQUENCE = "FTUX_1ST_HEART_APPEARS_SEQUENCE";
    public const string FTUX_1ST_HEART_REWARD = "FTUX_1ST_HEART_REWARD";
    public const string FTUX_1ST_WALLPAPER = "FTUX_1ST_WALLPAPER";
    /// <summary>
    /// "FTUX_1ST_WISH_" prefixes seven values: _1, _2, _SEQUENCE and the four
    /// FTUX_1ST_WISH_COMPLETE_ keys. Collecting the first wish's steps by that prefix alone also
    /// picks up the completion keys.
    /// </summary>
    public const string FTUX_1ST_WISH_1 = "FTUX_1ST_WISH_1";
    public const string FTUX_1ST_WISH_2 = "FTUX_1ST_WISH_2";
    public const string FTUX_1ST_WISH_COMPLETE_1 = "FTUX_1ST_WISH_COMPLETE_1";
    public const string FTUX_1ST_WISH_COMPLETE_2 = "FTUX_1ST_WISH_COMPLETE_2";
    /// <summary>
    /// The _ALT value exists beside _2 rather than in its place. "FTUX_1ST_WISH_COMPLETE_2" is a
    /// prefix of this one.
    /// </summary>
    public const string FTUX_1ST_WISH_COMPLETE_2_ALT = "FTUX_1ST_WISH_COMPLETE_2_ALT";
    public const string FTUX_1ST_WISH_COMPLETE_SEQUENCE = "FTUX_1ST_WISH_COMPLETE_SEQUENCE";
    public const string FTUX_1ST_WISH_SEQUENCE = "FTUX_1ST_WISH_SEQUENCE";
    /// <summary>
    /// Thirteen keys start FTUX_GARDEN_SEQUENCE_, and in them SEQUENCE is a middle word followed by
    /// a step name. That is the reverse of the trailing _SEQUENCE used elsewhere, so
    /// EndsWith("_SEQUENCE") matches none of the thirteen.
    /// </summary>
    public const string FTUX_GARDEN_SEQUENCE_END = "FTUX_GARDEN_SEQUENCE_END";
    public const string FTUX_GARDEN_SEQUENCE_FERTILIZER_1 = "FTUX_GARDEN_SEQUENCE_FERTILIZER_1";
    public const string FTUX_GARDEN_SEQUENCE_FERTILIZER_2 = "FTUX_GARDEN_SEQUENCE_FERTILIZER_2";
    public const string FTUX_GARDEN_SEQUENCE_FERTILIZER_3 = "FTUX_GARDEN_SEQUENCE_FERTILIZER_3";
    public const string FTUX_GARDEN_SEQUENCE_HARVEST = "FTUX_GARDEN_SEQUENCE_HARVEST";
    public const string FTUX_GARDEN_SEQUENCE_HOE = "FTUX_GARDEN_SEQUENCE_HOE";
    public const string FTUX_GARDEN_SEQUENCE_INTRO = "FTUX_GARDEN_SEQUENCE_INTRO";
    /// <summary>
    /// The PRE_ keys name the same tools as later keys in this family: PRE_FERTILIZER with
    /// FERTILIZER_1 to _3, PRE_SHOVEL with SHOVEL, and PRE_WATERING with WATERING_CAN. Matching on
    /// the tool word alone therefore returns both the PRE_ and the plain keys.
    /// </summary>
    public const string FTUX_GARDEN_SEQUENCE_PRE_FERTILIZER = "FTUX_GARDEN_SEQUENCE_PRE_FERTILIZER";
    public const string FTUX_GARDEN_SEQUENCE_PRE_SEED_BAG = "FTUX_GARDEN_SEQUENCE_PRE_SEED_BAG";
    public const string FTUX_GARDEN_SEQUENCE_PRE_SHOVEL = "FTUX_GARDEN_SEQUENCE_PRE_SHOVEL";
    public const string FTUX_GARDEN_SEQUENCE_PRE_WATERING = "FTUX_GARDEN_SEQUENCE_PRE_WATERING";
    public const string FTUX_GARDEN_SEQUENCE_SHOVEL = "FTUX_GARDEN_SEQUENCE_SHOVEL";
    public const string FTUX_GARDEN_SEQUENCE_WATERING_CAN = "FTUX_GARDEN_SEQUENCE_WATERING_CAN";
    /// <summary>
    /// FERTILIZE here lacks the final R. Contains("FERTILIZER") finds the four FERTILIZER keys of
    /// the sequence family but not this one, while Contains("FERTILIZE") finds all five.
    /// </summary>
    public const string FTUX_GARDEN_FERTILIZE_HINT = "FTUX_GARDEN_FERTILIZE_HINT";
    /// <summary>
    /// Numbered steps 1 to 3 with a trailing _SEQUENCE key. FTUX_INTRO_KITCHEN_,
    /// FTUX_TRAY_CHARACTERS_OPEN_ and several STORE_ packs share this shape.
    /// </summary>
    public const string FTUX_HEART_POP_1 = "FTUX_HEART_POP_1";
    public const string FTUX_HEART_POP_2 = "FTUX_HEART_POP_2";
    public const string FTUX_HEART_POP_3 = "FTUX_HEART_POP_3";
    public const string FTUX_HEART_POP_SEQUENCE = "FTUX_HEART_POP_SEQUENCE";
    public const string FTUX_HOME_BUTTON_INFO = "FTUX_HOME_BUTTON_INFO";
    /// <summary>
    /// FTUX_INTRO_KITCHEN_ keys are separate from the NEW_FTUX_KITCHEN_ keys further down. Neither
    /// set's prefix matches the other's values.
    /// </summary>
    public const string FTUX_INTRO_KITCHEN_1 = "FTUX_INTRO_KITCHEN_1";
    public const string FTUX_INTRO_KITCHEN_2 = "FTUX_INTRO_KITCHEN_2";
    public const string FTUX_INTRO_KITCHEN_3 = "FTUX_INTRO_KITCHEN_3";
    public const string FTUX_INTRO_KITCHEN_SEQUENCE = "FTUX_INTRO_KITCHEN_SEQUENCE";
    /// <summary>
    /// Two numbered steps plus _SEQUENCE, the shortest step set under FTUX_INTRO_.
    /// </summary>
    public const string FTUX_INTRO_MM_1 = "FTUX_INTRO_MM_1";
    public const string FTUX_INTRO_MM_2 = "FTUX_INTRO_MM_2";
    public const string FTUX_INTRO_MM_SEQUENCE = "FTUX_INTRO_MM_SEQUENCE";
    public const string FTUX_TRAY_CHARACTERS_OPEN_1 = "FTUX_TRAY_CHARACTERS_OPEN_1";
    public const string FTUX_TRAY_CHARACTERS_OPEN_2 = "FTUX_TRAY_CHARACTERS_OPEN_2";
    public const string FTUX_TRAY_CHARACTERS_OPEN_3 = "FTUX_TRAY_CHARACTERS_OPEN_3";
    public const string FTUX_TRAY_CHARACTERS_OPEN_SEQUENCE = "FTUX_TRAY_CHARACTERS_OPEN_SEQUENCE";
    /// <summary>
    /// The COLORS_, WALLPAPER_ and WALL_DECO_ families under FTUX_TRAY_ each add an _EXIT key to
    /// steps 1 to 3 and a _SEQUENCE key, giving five values per prefix. FTUX_TRAY_SURFACE_DECO_ has
    /// the same extras but four numbered steps.
    /// </summary>
    public const string FTUX_TRAY_COLORS_1 = "FTUX_TRAY_COLORS_1";
    public const string FTUX_TRAY_COLORS_2 = "FTUX_TRAY_COLORS_2";
    public const string FTUX_TRAY_COLORS_3 = "FTUX_TRAY_COLORS_3";
    public const string FTUX_TRAY_COLORS_EXIT = "FTUX_TRAY_COLORS_EXIT";
    public const string FTUX_TRAY_COLORS_SEQUENCE = "FTUX_TRAY_COLORS_SEQUENCE";
    public const string FTUX_TRAY_FURNITURE_1 = "FTUX_TRAY_FURNITURE_1";
    public const string FTUX_TRAY_FURNITURE_2 = "FTUX_TRAY_FURNITURE_2";
    public const string FTUX_TRAY_FURNITURE_3 = "FTUX_TRAY_FURNITURE_3";
    /// <summary>
    /// The FAIL_ keys also start with FTUX_TRAY_FURNITURE_, so that prefix returns eight values:
    /// three steps, FAIL_1 to _3, FAIL_RANDOM and _SEQUENCE.
    /// </summary>
    public const string FTUX_TRAY_FURNITURE_FAIL_1 = "FTUX_TRAY_FURNITURE_FAIL_1";
    public const string FTUX_TRAY_FURNITURE_FAIL_2 = "FTUX_TRAY_FURNITURE_FAIL_2";
    public const string FTUX_TRAY_FURNITURE_FAIL_3 = "FTUX_TRAY_FURNITURE_FAIL_3";
    public const string FTUX_TRAY_FURNITURE_FAIL_RANDOM = "FTUX_TRAY_FURNITURE_FAIL_RANDOM";
    public const string FTUX_TRAY_FURNITURE_SEQUENCE = "FTUX_TRAY_FURNITURE_SEQUENCE";
    /// <summary>
    /// Numbering in this family starts at 0, so its steps run 0 to 3. A count that begins at 1
    /// reaches _1, _2 and _3 and never reaches this first key.
    /// </summary>
    public const string FTUX_TRAY_SURFACE_DECO_0 = "FTUX_TRAY_SURFACE_DECO_0";
    public const string FTUX_TRAY_SURFACE_DECO_1 = "FTUX_TRAY_SURFACE_DECO_1";
    public const string FTUX_TRAY_SURFACE_DECO_2 = "FTUX_TRAY_SURFACE_DECO_2";
    public const string FTUX_TRAY_SURFACE_DECO_3 = "FTUX_TRAY_SURFACE_DECO_3";
    public const string FTUX_TRAY_SURFACE_DECO_EXIT = "FTUX_TRAY_SURFACE_DECO_EXIT";
    public const string FTUX_TRAY_SURFACE_DECO_SEQUENCE = "FTUX_TRAY_SURFACE_DECO_SEQUENCE";
    public const string FTUX_TRAY_WALLPAPER_1 = "FTUX_TRAY_WALLPAPER_1";
    public const string FTUX_TRAY_WALLPAPER_2 = "FTUX_TRAY_WALLPAPER_2";
    public const string FTUX_TRAY_WALLPAPER_3 = "FTUX_TRAY_WALLPAPER_3";
    public const string FTUX_TRAY_WALLPAPER_EXIT = "FTUX_TRAY_WALLPAPER_EXIT";
    public const string FTUX_TRAY_WALLPAPER_SEQUENCE = "FTUX_TRAY_WALLPAPER_SEQUENCE";
    /// <summary>
    /// StartsWith("FTUX_TRAY_WALL") matches both the WALL_DECO_ keys here and the WALLPAPER_ keys
    /// above, ten values in all. Adding the underscore, "FTUX_TRAY_WALL_", narrows the match to the
    /// five WALL_DECO_ keys, because WALLPAPER has no underscore after WALL.
    /// </summary>
    public const string FTUX_TRAY_WALL_DECO_1 = "FTUX_TRAY_WALL_DECO_1";
    public const string FTUX_TRAY_WALL_DECO_2 = "FTUX_TRAY_WALL_DECO_2";
    public const string FTUX_TRAY_WALL_DECO_3 = "FTUX_TRAY_WALL_DECO_3";
    public const string FTUX_TRAY_WALL_DECO_EXIT = "FTUX_TRAY_WALL_DECO_EXIT";
    public const string FTUX_TRAY_WALL_DECO_SEQUENCE = "FTUX_TRAY_WALL_DECO_SEQUENCE";
    /// <summary>
    /// FTUX_GARDEN_1 to _34 are declared in ordinal string order rather than numeric order: 1, 10
    /// to 19, 2, 20 to 29, 3, 30 to 34, then 4 to 9. Every number from 1 to 34 appears once.
    /// Numeric ordering needs the suffix parsed; for example, "34" gives 34.
    /// </summary>
    public const string FTUX_GARDEN_1 = "FTUX_GARDEN_1";
    public const string FTUX_GARDEN_10 = "FTUX_GARDEN_10";
    public const string FTUX_GARDEN_11 = "FTUX_GARDEN_11";
    public const string FTUX_GARDEN_12 = "FTUX_GARDEN_12";
    public const string FTUX_GARDEN_13 = "FTUX_GARDEN_13";
    public const string FTUX_GARDEN_14 = "FTUX_GARDEN_14";
    public const string FTUX_GARDEN_15 = "FTUX_GARDEN_15";
    public const string FTUX_GARDEN_16 = "FTUX_GARDEN_16";
    public const string FTUX_GARDEN_17 = "FTUX_GARDEN_17";
    public const string FTUX_GARDEN_18 = "FTUX_GARDEN_18";
    public const string FTUX_GARDEN_19 = "FTUX_GARDEN_19";
    /// <summary>
    /// Two follows nineteen here because the first differing characters are '1' in "19" and '2' in
    /// "2". "FTUX_GARDEN_2" is itself a prefix of "FTUX_GARDEN_20" to "_29", so those sort directly
    /// after it.
    /// </summary>
    public const string FTUX_GARDEN_2 = "FTUX_GARDEN_2";
    public const string FTUX_GARDEN_20 = "FTUX_GARDEN_20";
    public const string FTUX_GARDEN_21 = "FTUX_GARDEN_21";
    public const string FTUX_GARDEN_22 = "FTUX_GARDEN_22";
    public const string FTUX_GARDEN_23 = "FTUX_GARDEN_23";
    public const string FTUX_GARDEN_24 = "FTUX_GARDEN_24";
    public const string FTUX_GARDEN_25 = "FTUX_GARDEN_25";
    public const string FTUX_GARDEN_26 = "FTUX_GARDEN_26";
    public const string FTUX_GARDEN_27 = "FTUX_GARDEN_27";
    public const string FTUX_GARDEN_28 = "FTUX_GARDEN_28";
    public const string FTUX_GARDEN_29 = "FTUX_GARDEN_29";
    public const string FTUX_GARDEN_3 = "FTUX_GARDEN_3";
    public const string FTUX_GARDEN_30 = "FTUX_GARDEN_30";
    public const string FTUX_GARDEN_31 = "FTUX_GARDEN_31";
    public const string FTUX_GARDEN_32 = "FTUX_GARDEN_32";
    public const string FTUX_GARDEN_33 = "FTUX_GARDEN_33";
    public const string FTUX_GARDEN_34 = "FTUX_GARDEN_34";
    public const string FTUX_GARDEN_4 = "FTUX_GARDEN_4";
    public const string FTUX_GARDEN_5 = "FTUX_GARDEN_5";
    public const string FTUX_GARDEN_6 = "FTUX_GARDEN_6";
    public const string FTUX_GARDEN_7 = "FTUX_GARDEN_7";
    public const string FTUX_GARDEN_8 = "FTUX_GARDEN_8";
    public const string FTUX_GARDEN_9 = "FTUX_GARDEN_9";
    /// <summary>
    /// GARDEN_FREE_ and GARDEN_SUBSCRIBER_ keys place the plan word second, while
    /// SEED_RELEASE_FREE_ and SEED_RELEASE_SUBSCRIBER_ place it third. Contains("_FREE_") finds
    /// both layouts, but not DAILY_CALENDAR_HINT_FREE, which ends with FREE.
    /// </summary>
    public const string GARDEN_FREE_NO_SEEDS = "GARDEN_FREE_NO_SEEDS";
    public const string GARDEN_FREE_TAP_PLOT_UPSELL = "GARDEN_FREE_TAP_PLOT_UPSELL";
    public const string GARDEN_FREE_USER_TAP_VIP_ITEM = "GARDEN_FREE_USER_TAP_VIP_ITEM";
    public const string GARDEN_NEW_INGREDIENT_1 = "GARDEN_NEW_INGREDIENT_1";
    /// <summary>
    /// Only the first hint has an alternate, and "GARDEN_PLANTS_RIPE_HINT_1" is a prefix of its
    /// _ALT key.
    /// </summary>
    public const string GARDEN_PLANTS_RIPE_HINT_1 = "GARDEN_PLANTS_RIPE_HINT_1";
    public const string GARDEN_PLANTS_RIPE_HINT_1_ALT = "GARDEN_PLANTS_RIPE_HINT_1_ALT";
    public const string GARDEN_PLANTS_RIPE_HINT_2 = "GARDEN_PLANTS_RIPE_HINT_2";
    public const string GARDEN_SUBSCRIBER_SEED_TRAY_FIRST_OPEN = "GARDEN_SUBSCRIBER_SEED_TRAY_FIRST_OPEN";
    public const string GARDEN_TREE_WRONG_PLOT = "GARDEN_TREE_WRONG_PLOT";
    public const string GIFT_OPEN_A = "GIFT_OPEN_A";
    public const string GIFT_OPEN_B = "GIFT_OPEN_B";
    public const string GIFT_OPEN_C = "GIFT_OPEN_C";
    public const string GIFT_OPEN_D = "GIFT_OPEN_D";
    public const string GIFT_OPEN_E = "GIFT_OPEN_E";
    public const string GIFT_OPEN_RANDOM = "GIFT_OPEN_RANDOM";
    /// <summary>
    /// GIFT_TAP_HINT_ and TRAY_GIFT_TAP both contain "GIFT_TAP". Contains("GIFT_TAP") returns four
    /// values, while StartsWith("GIFT_TAP") returns only the three hint keys.
    /// </summary>
    public const string GIFT_TAP_HINT_1 = "GIFT_TAP_HINT_1";
    public const string GIFT_TAP_HINT_2 = "GIFT_TAP_HINT_2";
    public const string GIFT_TAP_HINT_RANDOM = "GIFT_TAP_HINT_RANDOM";
    /// <summary>
    /// This family mirrors the CLEANUP_ACQUIRED_ layout with two steps instead of three. It also
    /// has a _SEQUENCE key, and its _CONFIRMATION key falls outside the ACQUIRED_ prefix.
    /// </summary>
    public const string GROCERIES_ACQUIRED_1 = "GROCERIES_ACQUIRED_1";
    public const string GROCERIES_ACQUIRED_2 = "GROCERIES_ACQUIRED_2";
    public const string GROCERIES_ACQUIRED_SEQUENCE = "GROCERIES_ACQUIRED_SEQUENCE";
    public const string GROCERIES_CONFIRMATION = "GROCERIES_CONFIRMATION";
    /// <summary>
    /// Here STORE_ sits in the middle of the value, so StartsWith("STORE_") misses this key even
    /// though it matches the STORE_HAIR_SALON_ keys further down. PUPPIES_STORE_BOX_VIDEO is built
    /// the same way.
    /// </summary>
    public const string HAIR_SALON_STORE_BOX_VIDEO = "HAIR_SALON_STORE_BOX_VIDEO";
    /// <summary>
    /// Seven values begin HEART_FULL_: A to C, _RANDOM, _REMINDER, _TAP_HINT and _TAP_HINT_RANDOM.
    /// Two of them end in _RANDOM, so the text before that suffix, not the suffix itself, tells
    /// which set a random key belongs to.
    /// </summary>
    public const string HEART_FULL_A = "HEART_FULL_A";
    public const string HEART_FULL_B = "HEART_FULL_B";
    public const string HEART_FULL_C = "HEART_FULL_C";
    public const string HEART_FULL_RANDOM = "HEART_FULL_RANDOM";
    public const string HEART_FULL_REMINDER = "HEART_FULL_REMINDER";
    public const string HEART_FULL_TAP_HINT = "HEART_FULL_TAP_HINT";
    public const string HEART_FULL_TAP_HINT_RANDOM = "HEART_FULL_TAP_HINT_RANDOM";
    /// <summary>
    /// HOUSE_DESIGN_ mixes numbered pairs (ACQUIRED_, FLOWERS_OPEN_, PAINT_OPEN_, WALLPAPER_OPEN_)
    /// with single _OPEN keys for VASES and WALL_DECO. As with the tray keys,
    /// StartsWith("HOUSE_DESIGN_WALL") matches both the two WALLPAPER_ values and the WALL_DECO_
    /// value.
    /// </summary>
    public const string HOUSE_DESIGN_ACQUIRED_1 = "HOUSE_DESIGN_ACQUIRED_1";
    public const string HOUSE_DESIGN_ACQUIRED_2 = "HOUSE_DESIGN_ACQUIRED_2";
    public const string HOUSE_DESIGN_FLOWERS_OPEN_1 = "HOUSE_DESIGN_FLOWERS_OPEN_1";
    public const string HOUSE_DESIGN_FLOWERS_OPEN_2 = "HOUSE_DESIGN_FLOWERS_OPEN_2";
    public const string HOUSE_DESIGN_PAINT_OPEN_1 = "HOUSE_DESIGN_PAINT_OPEN_1";
    public const string HOUSE_DESIGN_PAINT_OPEN_2 = "HOUSE_DESIGN_PAINT_OPEN_2";
    public const string HOUSE_DESIGN_VASES_OPEN = "HOUSE_DESIGN_VASES_OPEN";
    public const string HOUSE_DESIGN_WALLPAPER_OPEN_1 = "HOUSE_DESIGN_WALLPAPER_OPEN_1";
    public const string HOUSE_DESIGN_WALLPAPER_OPEN_2 = "HOUSE_DESIGN_WALLPAPER_OPEN_2";
    public const string HOUSE_DESIGN_WALL_DECO_OPEN = "HOUSE_DESIGN_WALL_DECO_OPEN";
    /// <summary>
    /// INFO_BATHROOM_ topics pair numbered lines with a _SEQUENCE key, whereas the INFO_BEDROOM_
    /// and INFO_KITCHEN_ topics below pair them with a bare key. Both layouts exist side by side,
    /// so code built around one convention will not find keys of the other.
    /// </summary>
    public const string INFO_BATHROOM_BATH_1 = "INFO_BATHROOM_BATH_1";
    public const string INFO_BATHROOM_BATH_2 = "INFO_BATHROOM_BATH_2";
    public const string INFO_BATHROOM_BATH_SEQUENCE = "INFO_BATHROOM_BATH_SEQUENCE";
    /// <summary>
    /// The digits in these keys are text, so nothing in this class requires them to be consecutive.
    /// HAIRCHAIR's numbers run 1, 3 and 4, so a count upward from 1 that stops at the first key it
    /// cannot find ends after _1.
    /// </summary>
    public const string INFO_BATHROOM_HAIRCHAIR_1 = "INFO_BATHROOM_HAIRCHAIR_1";
    public const string INFO_BATHROOM_HAIRCHAIR_3 = "INFO_BATHROOM_HAIRCHAIR_3";
    public const string INFO_BATHROOM_HAIRCHAIR_4 = "INFO_BATHROOM_HAIRCHAIR_4";
    public const string INFO_BATHROOM_HAIRCHAIR_SEQUENCE = "INFO_BATHROOM_HAIRCHAIR_SEQUENCE";
    public const string INFO_BATHROOM_SHOWER_1 = "INFO_BATHROOM_SHOWER_1";
    public const string INFO_BATHROOM_SHOWER_2 = "INFO_BATHROOM_SHOWER_2";
    public const string INFO_BATHROOM_SHOWER_SEQUENCE = "INFO_BATHROOM_SHOWER_SEQUENCE";
    public const string INFO_BATHROOM_VANITY_1 = "INFO_BATHROOM_VANITY_1";
    public const string INFO_BATHROOM_VANITY_2 = "INFO_BATHROOM_VANITY_2";
    public const string INFO_BATHROOM_VANITY_3 = "INFO_BATHROOM_VANITY_3";
    public const string INFO_BATHROOM_VANITY_SEQUENCE = "INFO_BATHROOM_VANITY_SEQUENCE";
    /// <summary>
    /// Each INFO_BEDROOM_ topic has a bare key such as INFO_BEDROOM_BED next to its numbered keys.
    /// The bare value prefixes every numbered one, so StartsWith on the bare key also returns the
    /// bare key itself; for BED that gives three values.
    /// </summary>
    public const string INFO_BEDROOM_BED = "INFO_BEDROOM_BED";
    public const string INFO_BEDROOM_BED_1 = "INFO_BEDROOM_BED_1";
    public const string INFO_BEDROOM_BED_2 = "INFO_BEDROOM_BED_2";
    public const string INFO_BEDROOM_COMPUTER = "INFO_BEDROOM_COMPUTER";
    public const string INFO_BEDROOM_COMPUTER_1 = "INFO_BEDROOM_COMPUTER_1";
    public const string INFO_BEDROOM_COMPUTER_2 = "INFO_BEDROOM_COMPUTER_2";
    public const string INFO_BEDROOM_COMPUTER_3 = "INFO_BEDROOM_COMPUTER_3";
    /// <summary>
    /// MIRROR and YOGA reach four numbered lines, the most among the bedroom topics; BED stops at
    /// two, COMPUTER and PHOTOBOOTH at three.
    /// </summary>
    public const string INFO_BEDROOM_MIRROR = "INFO_BEDROOM_MIRROR";
    public const string INFO_BEDROOM_MIRROR_1 = "INFO_BEDROOM_MIRROR_1";
    public const string INFO_BEDROOM_MIRROR_2 = "INFO_BEDROOM_MIRROR_2";
    public const string INFO_BEDROOM_MIRROR_3 = "INFO_BEDROOM_MIRROR_3";
    public const string INFO_BEDROOM_MIRROR_4 = "INFO_BEDROOM_MIRROR_4";
    public const string INFO_BEDROOM_PHOTOBOOTH = "INFO_BEDROOM_PHOTOBOOTH";
    public const string INFO_BEDROOM_PHOTOBOOTH_1 = "INFO_BEDROOM_PHOTOBOOTH_1";
    public const string INFO_BEDROOM_PHOTOBOOTH_2 = "INFO_BEDROOM_PHOTOBOOTH_2";
    public const string INFO_BEDROOM_PHOTOBOOTH_3 = "INFO_BEDROOM_PHOTOBOOTH_3";
    public const string INFO_BEDROOM_YOGA = "INFO_BEDROOM_YOGA";
    public const string INFO_BEDROOM_YOGA_1 = "INFO_BEDROOM_YOGA_1";
    public const string INFO_BEDROOM_YOGA_2 = "INFO_BEDROOM_YOGA_2";
    public const string INFO_BEDROOM_YOGA_3 = "INFO_BEDROOM_YOGA_3";
    public const string INFO_BEDROOM_YOGA_4 = "INFO_BEDROOM_YOGA_4";
    /// <summary>
    /// This family belongs to no room word. Its _2_ALT is declared between _2 and _3, and
    /// "INFO_GARBAGE_CAN_2" is a prefix of it.
    /// </summary>
    public const string INFO_GARBAGE_CAN = "INFO_GARBAGE_CAN";
    public const string INFO_GARBAGE_CAN_1 = "INFO_GARBAGE_CAN_1";
    public const string INFO_GARBAGE_CAN_2 = "INFO_GARBAGE_CAN_2";
    public const string INFO_GARBAGE_CAN_2_ALT = "INFO_GARBAGE_CAN_2_ALT";
    public const string INFO_GARBAGE_CAN_3 = "INFO_GARBAGE_CAN_3";
    /// <summary>
    /// The hall keys use both layouts: ELEVATOR has a bare key with _1 and _2, and SLIDE has _1 to
    /// _3 with a _SEQUENCE key. SLIDE also appears inside INFO_TERRACE_POOLSLIDE and the
    /// WISH_HINT_SLIDE_ keys, so Contains("SLIDE") reaches beyond the hall.
    /// </summary>
    public const string INFO_HALL_ELEVATOR = "INFO_HALL_ELEVATOR";
    public const string INFO_HALL_ELEVATOR_1 = "INFO_HALL_ELEVATOR_1";
    public const string INFO_HALL_ELEVATOR_2 = "INFO_HALL_ELEVATOR_2";
    public const string INFO_HALL_SLIDE_1 = "INFO_HALL_SLIDE_1";
    public const string INFO_HALL_SLIDE_2 = "INFO_HALL_SLIDE_2";
    public const string INFO_HALL_SLIDE_3 = "INFO_HALL_SLIDE_3";
    public const string INFO_HALL_SLIDE_SEQUENCE = "INFO_HALL_SLIDE_SEQUENCE";
    /// <summary>
    /// Eleven INFO_KITCHEN_ topics follow, and each has a bare key alongside two or three numbered
    /// ones: BLACKBOARD, CAKEMAKER, DUMBWAITER, FOOD_MIXER, FOOD_PRINTER, FRYINGPAN, JUICEBAR,
    /// OVEN, PUPPYTABLE, SINK and TABLE.
    /// </summary>
    public const string INFO_KITCHEN_BLACKBOARD = "INFO_KITCHEN_BLACKBOARD";
    public const string INFO_KITCHEN_BLACKBOARD_1 = "INFO_KITCHEN_BLACKBOARD_1";
    public const string INFO_KITCHEN_BLACKBOARD_2 = "INFO_KITCHEN_BLACKBOARD_2";
    public const string INFO_KITCHEN_CAKEMAKER = "INFO_KITCHEN_CAKEMAKER";
    public const string INFO_KITCHEN_CAKEMAKER_1 = "INFO_KITCHEN_CAKEMAKER_1";
    public const string INFO_KITCHEN_CAKEMAKER_2 = "INFO_KITCHEN_CAKEMAKER_2";
    public const string INFO_KITCHEN_CAKEMAKER_3 = "INFO_KITCHEN_CAKEMAKER_3";
    public const string INFO_KITCHEN_DUMBWAITER = "INFO_KITCHEN_DUMBWAITER";
    public const string INFO_KITCHEN_DUMBWAITER_1 = "INFO_KITCHEN_DUMBWAITER_1";
    public const string INFO_KITCHEN_DUMBWAITER_2 = "INFO_KITCHEN_DUMBWAITER_2";
    public const string INFO_KITCHEN_DUMBWAITER_3 = "INFO_KITCHEN_DUMBWAITER_3";
    /// <summary>
    /// FOOD_MIXER and FOOD_PRINTER share the INFO_KITCHEN_FOOD_ prefix, which matches seven values
    /// across both topics: four for the mixer and three for the printer.
    /// </summary>
    public const string INFO_KITCHEN_FOOD_MIXER = "INFO_KITCHEN_FOOD_MIXER";
    public const string INFO_KITCHEN_FOOD_MIXER_1 = "INFO_KITCHEN_FOOD_MIXER_1";
    public const string INFO_KITCHEN_FOOD_MIXER_2 = "INFO_KITCHEN_FOOD_MIXER_2";
    public const string INFO_KITCHEN_FOOD_MIXER_3 = "INFO_KITCHEN_FOOD_MIXER_3";
    public const string INFO_KITCHEN_FOOD_PRINTER = "INFO_KITCHEN_FOOD_PRINTER";
    public const string INFO_KITCHEN_FOOD_PRINTER_1 = "INFO_KITCHEN_FOOD_PRINTER_1";
    public const string INFO_KITCHEN_FOOD_PRINTER_2 = "INFO_KITCHEN_FOOD_PRINTER_2";
    public const string INFO_KITCHEN_FRYINGPAN = "INFO_KITCHEN_FRYINGPAN";
    public const string INFO_KITCHEN_FRYINGPAN_1 = "INFO_KITCHEN_FRYINGPAN_1";
    public const string INFO_KITCHEN_FRYINGPAN_2 = "INFO_KITCHEN_FRYINGPAN_2";
    public const string INFO_KITCHEN_FRYINGPAN_3 = "INFO_KITCHEN_FRYINGPAN_3";
    public const string INFO_KITCHEN_JUICEBAR = "INFO_KITCHEN_JUICEBAR";
    public const string INFO_KITCHEN_JUICEBAR_1 = "INFO_KITCHEN_JUICEBAR_1";
    public const string INFO_KITCHEN_JUICEBAR_2 = "INFO_KITCHEN_JUICEBAR_2";
    public const string INFO_KITCHEN_JUICEBAR_3 = "INFO_KITCHEN_JUICEBAR_3";
    public const string INFO_KITCHEN_OVEN = "INFO_KITCHEN_OVEN";
    public const string INFO_KITCHEN_OVEN_1 = "INFO_KITCHEN_OVEN_1";
    public const string INFO_KITCHEN_OVEN_2 = "INFO_KITCHEN_OVEN_2";
    public const string INFO_KITCHEN_PUPPYTABLE = "INFO_KITCHEN_PUPPYTABLE";
    public const string INFO_KITCHEN_PUPPYTABLE_1 = "INFO_KITCHEN_PUPPYTABLE_1";
    public const string INFO_KITCHEN_PUPPYTABLE_2 = "INFO_KITCHEN_PUPPYTABLE_2";
    public const string INFO_KITCHEN_PUPPYTABLE_3 = "INFO_KITCHEN_PUPPYTABLE_3";
    public const string INFO_KITCHEN_SINK = "INFO_KITCHEN_SINK";
    public const string INFO_KITCHEN_SINK_1 = "INFO_KITCHEN_SINK_1";
    public const string INFO_KITCHEN_SINK_2 = "INFO_KITCHEN_SINK_2";
    /// <summary>
    /// INFO_KITCHEN_TABLE is not a prefix of INFO_KITCHEN_PUPPYTABLE. EndsWith("TABLE") still
    /// matches both bare keys, and Contains("TABLE") also matches the INFO_TERRACE_DJTABLE values.
    /// </summary>
    public const string INFO_KITCHEN_TABLE = "INFO_KITCHEN_TABLE";
    public const string INFO_KITCHEN_TABLE_1 = "INFO_KITCHEN_TABLE_1";
    public const string INFO_KITCHEN_TABLE_2 = "INFO_KITCHEN_TABLE_2";
    /// <summary>
    /// Seven of the eight INFO_LIVINGROOM_ topics have a bare key; FXCONSOLE has only its _1 value.
    /// </summary>
    public const string INFO_LIVINGROOM_DANCEFLOOR = "INFO_LIVINGROOM_DANCEFLOOR";
    public const string INFO_LIVINGROOM_DANCEFLOOR_1 = "INFO_LIVINGROOM_DANCEFLOOR_1";
    public const string INFO_LIVINGROOM_DANCEFLOOR_2 = "INFO_LIVINGROOM_DANCEFLOOR_2";
    public const string INFO_LIVINGROOM_DANCEFLOOR_3 = "INFO_LIVINGROOM_DANCEFLOOR_3";
    public const string INFO_LIVINGROOM_DRUMS = "INFO_LIVINGROOM_DRUMS";
    public const string INFO_LIVINGROOM_DRUMS_1 = "INFO_LIVINGROOM_DRUMS_1";
    public const string INFO_LIVINGROOM_DRUMS_2 = "INFO_LIVINGROOM_DRUMS_2";
    public const string INFO_LIVINGROOM_FIREPLACE = "INFO_LIVINGROOM_FIREPLACE";
    public const string INFO_LIVINGROOM_FIREPLACE_1 = "INFO_LIVINGROOM_FIREPLACE_1";
    public const string INFO_LIVINGROOM_FIREPLACE_2 = "INFO_LIVINGROOM_FIREPLACE_2";
    public const string INFO_LIVINGROOM_FIREPLACE_3 = "INFO_LIVINGROOM_FIREPLACE_3";
    public const string INFO_LIVINGROOM_FXCONSOLE_1 = "INFO_LIVINGROOM_FXCONSOLE_1";
    public const string INFO_LIVINGROOM_GUITARS = "INFO_LIVINGROOM_GUITARS";
    public const string INFO_LIVINGROOM_GUITARS_1 = "INFO_LIVINGROOM_GUITARS_1";
    public const string INFO_LIVINGROOM_GUITARS_2 = "INFO_LIVINGROOM_GUITARS_2";
    public const string INFO_LIVINGROOM_MOVIE = "INFO_LIVINGROOM_MOVIE";
    public const string INFO_LIVINGROOM_MOVIE_1 = "INFO_LIVINGROOM_MOVIE_1";
    public const string INFO_LIVINGROOM_MOVIE_2 = "INFO_LIVINGROOM_MOVIE_2";
    public const string INFO_LIVINGROOM_MOVIE_3 = "INFO_LIVINGROOM_MOVIE_3";
    public const string INFO_LIVINGROOM_MOVIE_4 = "INFO_LIVINGROOM_MOVIE_4";
    public const string INFO_LIVINGROOM_PIANO = "INFO_LIVINGROOM_PIANO";
    public const string INFO_LIVINGROOM_PIANO_1 = "INFO_LIVINGROOM_PIANO_1";
    public const string INFO_LIVINGROOM_PIANO_2 = "INFO_LIVINGROOM_PIANO_2";
    public const string INFO_LIVINGROOM_POPCORN = "INFO_LIVINGROOM_POPCORN";
    public const string INFO_LIVINGROOM_POPCORN_1 = "INFO_LIVINGROOM_POPCORN_1";
    public const string INFO_LIVINGROOM_POPCORN_2 = "INFO_LIVINGROOM_POPCORN_2";
    public const string INFO_LIVINGROOM_POPCORN_3 = "INFO_LIVINGROOM_POPCORN_3";
    /// <summary>
    /// Terrace topics split the same way. DJTABLE, GRILL and POOLSLIDE have bare keys with numbered
    /// lines, while DIVINGBOARD, LONG_CHAIRS and TUBES have only _1.
    /// </summary>
    public const string INFO_TERRACE_DIVINGBOARD_1 = "INFO_TERRACE_DIVINGBOARD_1";
    public const string INFO_TERRACE_DJTABLE = "INFO_TERRACE_DJTABLE";
    public const string INFO_TERRACE_DJTABLE_1 = "INFO_TERRACE_DJTABLE_1";
    public const string INFO_TERRACE_DJTABLE_2 = "INFO_TERRACE_DJTABLE_2";
    public const string INFO_TERRACE_GRILL = "INFO_TERRACE_GRILL";
    public const string INFO_TERRACE_GRILL_1 = "INFO_TERRACE_GRILL_1";
    public const string INFO_TERRACE_GRILL_2 = "INFO_TERRACE_GRILL_2";
    public const string INFO_TERRACE_GRILL_3 = "INFO_TERRACE_GRILL_3";
    public const string INFO_TERRACE_LONG_CHAIRS_1 = "INFO_TERRACE_LONG_CHAIRS_1";
    public const string INFO_TERRACE_POOLSLIDE = "INFO_TERRACE_POOLSLIDE";
    public const string INFO_TERRACE_POOLSLIDE_1 = "INFO_TERRACE_POOLSLIDE_1";
    public const string INFO_TERRACE_POOLSLIDE_2 = "INFO_TERRACE_POOLSLIDE_2";
    public const string INFO_TERRACE_POOLSLIDE_3 = "INFO_TERRACE_POOLSLIDE_3";
    public const string INFO_TERRACE_TUBES_1 = "INFO_TERRACE_TUBES_1";
    public const string MAINMENU_CALL_TO_ACTION = "MAINMENU_CALL_TO_ACTION";
    public const string MAINMENU_WELCOME_A = "MAINMENU_WELCOME_A";
    public const string MAINMENU_WELCOME_B = "MAINMENU_WELCOME_B";
    public const string MAINMENU_WELCOME_RANDOM = "MAINMENU_WELCOME_RANDOM";
    /// <summary>
    /// This key starts a run of NEW_ values. StartsWith("NEW_") returns NEW_APP_UNLOCKED_,
    /// NEW_DAILY_REWARD_ and both NEW_FTUX_ families together.
    /// </summary>
    public const string NEW_APP_UNLOCKED_1 = "NEW_APP_UNLOCKED_1";
    public const string NEW_APP_UNLOCKED_2 = "NEW_APP_UNLOCKED_2";
    public const string NEW_APP_UNLOCKED_3 = "NEW_APP_UNLOCKED_3";
    public const string NEW_APP_UNLOCKED_SEQUENCE = "NEW_APP_UNLOCKED_SEQUENCE";
    /// <summary>
    /// NEW_DAILY_REWARD_ holds only two values, a step numbered 4 and EXIT_1. Because they start
    /// with NEW_, they share no prefix with the DAILY_CALENDAR_ keys.
    /// </summary>
    public const string NEW_DAILY_REWARD_4 = "NEW_DAILY_REWARD_4";
    public const string NEW_DAILY_REWARD_EXIT_1 = "NEW_DAILY_REWARD_EXIT_1";
    /// <summary>
    /// NEW_FTUX_KITCHEN_1 to _12 appear in ordinal order: 1, 10, 11, 12, then 2 to 9. Four named
    /// keys share the prefix: CHOCOLATE_APPLE_IDEA, FIND_CHOCOLATE, FRIDGE_SEQUENCE and
    /// TRANSITION_1. int.TryParse on the text after the prefix succeeds for the twelve steps and
    /// fails for those four.
    /// </summary>
    public const string NEW_FTUX_KITCHEN_1 = "NEW_FTUX_KITCHEN_1";
    public const string NEW_FTUX_KITCHEN_10 = "NEW_FTUX_KITCHEN_10";
    public const string NEW_FTUX_KITCHEN_11 = "NEW_FTUX_KITCHEN_11";
    public const string NEW_FTUX_KITCHEN_12 = "NEW_FTUX_KITCHEN_12";
    public const string NEW_FTUX_KITCHEN_2 = "NEW_FTUX_KITCHEN_2";
    public const string NEW_FTUX_KITCHEN_3 = "NEW_FTUX_KITCHEN_3";
    public const string NEW_FTUX_KITCHEN_4 = "NEW_FTUX_KITCHEN_4";
    public const string NEW_FTUX_KITCHEN_5 = "NEW_FTUX_KITCHEN_5";
    public const string NEW_FTUX_KITCHEN_6 = "NEW_FTUX_KITCHEN_6";
    public const string NEW_FTUX_KITCHEN_7 = "NEW_FTUX_KITCHEN_7";
    public const string NEW_FTUX_KITCHEN_8 = "NEW_FTUX_KITCHEN_8";
    public const string NEW_FTUX_KITCHEN_9 = "NEW_FTUX_KITCHEN_9";
    /// <summary>
    /// CHOCOLATE appears in different positions in this key and in FIND_CHOCOLATE.
    /// Contains("CHOCOLATE") returns both, while StartsWith("NEW_FTUX_KITCHEN_CHOCOLATE") returns
    /// only this one.
    /// </summary>
    public const string NEW_FTUX_KITCHEN_CHOCOLATE_APPLE_IDEA = "NEW_FTUX_KITCHEN_CHOCOLATE_APPLE_IDEA";
    public const string NEW_FTUX_KITCHEN_FIND_CHOCOLATE = "NEW_FTUX_KITCHEN_FIND_CHOCOLATE";
    public const string NEW_FTUX_KITCHEN_FRIDGE_SEQUENCE = "NEW_FTUX_KITCHEN_FRIDGE_SEQUENCE";
    public const string NEW_FTUX_KITCHEN_TRANSITION_1 = "NEW_FTUX_KITCHEN_TRANSITION_1";
    /// <summary>
    /// Part-two keys are spelled PART_2_ with an underscore, and part-one keys PART1_ without.
    /// "NEW_FTUX_GET_SMARTPHONE_PART_" therefore returns only the five part-two values, and
    /// "NEW_FTUX_GET_SMARTPHONE_PART1" only the three part-one values.
    /// </summary>
    public const string NEW_FTUX_GET_SMARTPHONE_PART_2_1 = "NEW_FTUX_GET_SMARTPHONE_PART_2_1";
    public const string NEW_FTUX_GET_SMARTPHONE_PART_2_1_ALT = "NEW_FTUX_GET_SMARTPHONE_PART_2_1_ALT";
    public const string NEW_FTUX_GET_SMARTPHONE_PART_2_2 = "NEW_FTUX_GET_SMARTPHONE_PART_2_2";
    public const string NEW_FTUX_GET_SMARTPHONE_PART_2_3 = "NEW_FTUX_GET_SMARTPHONE_PART_2_3";
    public const string NEW_FTUX_GET_SMARTPHONE_PART_2_4 = "NEW_FTUX_GET_SMARTPHONE_PART_2_4";
    public const string NEW_FTUX_GET_SMARTPHONE_PART1_1 = "NEW_FTUX_GET_SMARTPHONE_PART1_1";
    public const string NEW_FTUX_GET_SMARTPHONE_PART1_2 = "NEW_FTUX_GET_SMARTPHONE_PART1_2";
    public const string NEW_FTUX_GET_SMARTPHONE_PART1_3 = "NEW_FTUX_GET_SMARTPHONE_PART1_3";
    /// <summary>
    /// Like HAIR_SALON_STORE_BOX_VIDEO, this key puts the topic first and STORE_ in the middle. The
    /// STORE_PUPPY_PACK_ keys begin with STORE_ and use PUPPY rather than PUPPIES.
    /// </summary>
    public const string PUPPIES_STORE_BOX_VIDEO = "PUPPIES_STORE_BOX_VIDEO";
    /// <summary>
    /// RESTOCKING_ has two hints, a PROMPT_SEQUENCE key and two TABLET_ keys. Here _SEQUENCE
    /// follows PROMPT rather than a run of numbered steps named PROMPT.
    /// </summary>
    public const string RESTOCKING_HINT_1 = "RESTOCKING_HINT_1";
    public const string RESTOCKING_HINT_2 = "RESTOCKING_HINT_2";
    public const string RESTOCKING_PROMPT_SEQUENCE = "RESTOCKING_PROMPT_SEQUENCE";
    public const string RESTOCKING_TABLET_CLEANUP = "RESTOCKING_TABLET_CLEANUP";
    public const string RESTOCKING_TABLET_SUPPLIES = "RESTOCKING_TABLET_SUPPLIES";
    /// <summary>
    /// Fourteen single-word plant keys run from BANANA to WATERMELON. They are interleaved
    /// alphabetically with the FIRST_TIME, FREE_, HARVESTING, HINT, MONTH_OF, SUBSCRIBER_ and
    /// SUBSEQUENT_DAYS_ keys, so they do not form one contiguous block.
    /// </summary>
    public const string SEED_RELEASE_BANANA = "SEED_RELEASE_BANANA";
    public const string SEED_RELEASE_BLUEBERRY = "SEED_RELEASE_BLUEBERRY";
    public const string SEED_RELEASE_CHERRY = "SEED_RELEASE_CHERRY";
    public const string SEED_RELEASE_COCOA = "SEED_RELEASE_COCOA";
    /// <summary>
    /// COCOA is the only plant key with a variant, and "SEED_RELEASE_COCOA" is a prefix of
    /// COCOA_ALT.
    /// </summary>
    public const string SEED_RELEASE_COCOA_ALT = "SEED_RELEASE_COCOA_ALT";
    public const string SEED_RELEASE_CORN = "SEED_RELEASE_CORN";
    public const string SEED_RELEASE_CUCUMBER = "SEED_RELEASE_CUCUMBER";
    public const string SEED_RELEASE_FIRST_TIME = "SEED_RELEASE_FIRST_TIME";
    public const string SEED_RELEASE_FIRST_TIME_ALT = "SEED_RELEASE_FIRST_TIME_ALT";
    public const string SEED_RELEASE_FIRST_TIME_RANDOM = "SEED_RELEASE_FIRST_TIME_RANDOM";
    /// <summary>
    /// "SEED_RELEASE_FREE_" prefixes five values: this hint and the four LAST_DAY keys. The plain
    /// SEED_RELEASE_HINT is outside that prefix.
    /// </summary>
    public const string SEED_RELEASE_FREE_HINT = "SEED_RELEASE_FREE_HINT";
    /// <summary>
    /// SEED_RELEASE_FREE_LAST_DAY_ and SEED_RELEASE_SUBSCRIBER_LAST_DAY_ carry the same four
    /// suffixes: A, A_ALT, B and RANDOM. Replacing FREE with SUBSCRIBER turns
    /// "SEED_RELEASE_FREE_LAST_DAY_B" into "SEED_RELEASE_SUBSCRIBER_LAST_DAY_B", which is also
    /// declared here.
    /// </summary>
    public const string SEED_RELEASE_FREE_LAST_DAY_A = "SEED_RELEASE_FREE_LAST_DAY_A";
    public const string SEED_RELEASE_FREE_LAST_DAY_A_ALT = "SEED_RELEASE_FREE_LAST_DAY_A_ALT";
    public const string SEED_RELEASE_FREE_LAST_DAY_B = "SEED_RELEASE_FREE_LAST_DAY_B";
    public const string SEED_RELEASE_FREE_LAST_DAY_RANDOM = "SEED_RELEASE_FREE_LAST_DAY_RANDOM";
    public const string SEED_RELEASE_GRAPE = "SEED_RELEASE_GRAPE";
    /// <summary>
    /// HARVESTING has an _ALT key and an _ALT_1 key that extends the _ALT text. Among SEED_RELEASE_
    /// keys, Contains("HARVESTING") misses SUBSEQUENT_DAYS_HARVEST, while Contains("HARVEST") finds
    /// all four.
    /// </summary>
    public const string SEED_RELEASE_HARVESTING = "SEED_RELEASE_HARVESTING";
    public const string SEED_RELEASE_HARVESTING_ALT = "SEED_RELEASE_HARVESTING_ALT";
    public const string SEED_RELEASE_HARVESTING_ALT_1 = "SEED_RELEASE_HARVESTING_ALT_1";
    public const string SEED_RELEASE_HINT = "SEED_RELEASE_HINT";
    public const string SEED_RELEASE_LETTUCE = "SEED_RELEASE_LETTUCE";
    public const string SEED_RELEASE_MANGO = "SEED_RELEASE_MANGO";
    public const string SEED_RELEASE_MONTH_OF = "SEED_RELEASE_MONTH_OF";
    public const string SEED_RELEASE_ORANGE = "SEED_RELEASE_ORANGE";
    public const string SEED_RELEASE_PINEAPPLE = "SEED_RELEASE_PINEAPPLE";
    public const string SEED_RELEASE_POTATO = "SEED_RELEASE_POTATO";
    public const string SEED_RELEASE_STRAWBERRY = "SEED_RELEASE_STRAWBERRY";
    public const string SEED_RELEASE_SUBSCRIBER_LAST_DAY_A = "SEED_RELEASE_SUBSCRIBER_LAST_DAY_A";
    public const string SEED_RELEASE_SUBSCRIBER_LAST_DAY_A_ALT = "SEED_RELEASE_SUBSCRIBER_LAST_DAY_A_ALT";
    public const string SEED_RELEASE_SUBSCRIBER_LAST_DAY_B = "SEED_RELEASE_SUBSCRIBER_LAST_DAY_B";
    public const string SEED_RELEASE_SUBSCRIBER_LAST_DAY_RANDOM = "SEED_RELEASE_SUBSCRIBER_LAST_DAY_RANDOM";
    /// <summary>
    /// There are seven SUBSEQUENT_DAYS_ keys: FOOD, GARDEN, HARVEST, SEEDS, RECIPES_A, RECIPES_B
    /// and RANDOM. Here RANDOM sits beside topic words rather than beside a numbered or lettered
    /// run.
    /// </summary>
    public const string SEED_RELEASE_SUBSEQUENT_DAYS_FOOD = "SEED_RELEASE_SUBSEQUENT_DAYS_FOOD";
    public const string SEED_RELEASE_SUBSEQUENT_DAYS_GARDEN = "SEED_RELEASE_SUBSEQUENT_DAYS_GARDEN";
    public const string SEED_RELEASE_SUBSEQUENT_DAYS_HARVEST = "SEED_RELEASE_SUBSEQUENT_DAYS_HARVEST";
    public const string SEED_RELEASE_SUBSEQUENT_DAYS_RANDOM = "SEED_RELEASE_SUBSEQUENT_DAYS_RANDOM";
    public const string SEED_RELEASE_SUBSEQUENT_DAYS_RECIPES_A = "SEED_RELEASE_SUBSEQUENT_DAYS_RECIPES_A";
    public const string SEED_RELEASE_SUBSEQUENT_DAYS_RECIPES_B = "SEED_RELEASE_SUBSEQUENT_DAYS_RECIPES_B";
    public const string SEED_RELEASE_SUBSEQUENT_DAYS_SEEDS = "SEED_RELEASE_SUBSEQUENT_DAYS_SEEDS";
    public const string SEED_RELEASE_WATERMELON = "SEED_RELEASE_WATERMELON";
    /// <summary>
    /// Seven STORE_ families have steps 1 to 3 plus a _SEQUENCE key: DANCE_PACK, HAIR_SALON,
    /// NEW_SUBSCRIPTION, PHOTOSHOOT_PACK, POOL, PUPPY_PACK and ROCKBAND_PACK. The other STORE_ keys
    /// are single values or belong to the STORE_SINGLE_ set.
    /// </summary>
    public const string STORE_DANCE_PACK_1 = "STORE_DANCE_PACK_1";
    public const string STORE_DANCE_PACK_2 = "STORE_DANCE_PACK_2";
    public const string STORE_DANCE_PACK_3 = "STORE_DANCE_PACK_3";
    public const string STORE_DANCE_PACK_SEQUENCE = "STORE_DANCE_PACK_SEQUENCE";
    /// <summary>
    /// STORE_DECORATOR_BOX and STORE_MASTER_DECORATOR both contain DECORATOR, once second and once
    /// last. EndsWith("_BOX") matches this key and STORE_PAINTER_BOX.
    /// </summary>
    public const string STORE_DECORATOR_BOX = "STORE_DECORATOR_BOX";
    /// <summary>
    /// This key does not start with STORE_DANCE_, so it stays outside the DANCE_PACK family even
    /// though both contain DANCE.
    /// </summary>
    public const string STORE_FASHION_DANCE_PARTY = "STORE_FASHION_DANCE_PARTY";
    public const string STORE_HAIR_SALON_1 = "STORE_HAIR_SALON_1";
    public const string STORE_HAIR_SALON_2 = "STORE_HAIR_SALON_2";
    public const string STORE_HAIR_SALON_3 = "STORE_HAIR_SALON_3";
    public const string STORE_HAIR_SALON_SEQUENCE = "STORE_HAIR_SALON_SEQUENCE";
    public const string STORE_KEN_PUPS = "STORE_KEN_PUPS";
    public const string STORE_MASTER_DECORATOR = "STORE_MASTER_DECORATOR";
    public const string STORE_NEW_SUBSCRIPTION_1 = "STORE_NEW_SUBSCRIPTION_1";
    public const string STORE_NEW_SUBSCRIPTION_2 = "STORE_NEW_SUBSCRIPTION_2";
    public const string STORE_NEW_SUBSCRIPTION_3 = "STORE_NEW_SUBSCRIPTION_3";
    public const string STORE_NEW_SUBSCRIPTION_SEQUENCE = "STORE_NEW_SUBSCRIPTION_SEQUENCE";
    public const string STORE_PAINTER_BOX = "STORE_PAINTER_BOX";
    /// <summary>
    /// This is the only store family with a bare key as well as numbered steps and a _SEQUENCE key,
    /// so the prefix STORE_PHOTOSHOOT_PACK returns five values.
    /// </summary>
    public const string STORE_PHOTOSHOOT_PACK = "STORE_PHOTOSHOOT_PACK";
    public const string STORE_PHOTOSHOOT_PACK_1 = "STORE_PHOTOSHOOT_PACK_1";
    public const string STORE_PHOTOSHOOT_PACK_2 = "STORE_PHOTOSHOOT_PACK_2";
    public const string STORE_PHOTOSHOOT_PACK_3 = "STORE_PHOTOSHOOT_PACK_3";
    public const string STORE_PHOTOSHOOT_PACK_SEQUENCE = "STORE_PHOTOSHOOT_PACK_SEQUENCE";
    public const string STORE_POOL_1 = "STORE_POOL_1";
    public const string STORE_POOL_2 = "STORE_POOL_2";
    public const string STORE_POOL_3 = "STORE_POOL_3";
    public const string STORE_POOL_SEQUENCE = "STORE_POOL_SEQUENCE";
    public const string STORE_PUPPY_PACK_1 = "STORE_PUPPY_PACK_1";
    public const string STORE_PUPPY_PACK_2 = "STORE_PUPPY_PACK_2";
    public const string STORE_PUPPY_PACK_3 = "STORE_PUPPY_PACK_3";
    public const string STORE_PUPPY_PACK_SEQUENCE = "STORE_PUPPY_PACK_SEQUENCE";
    public const string STORE_ROCKBAND_PACK_1 = "STORE_ROCKBAND_PACK_1";
    public const string STORE_ROCKBAND_PACK_2 = "STORE_ROCKBAND_PACK_2";
    public const string STORE_ROCKBAND_PACK_3 = "STORE_ROCKBAND_PACK_3";
    public const string STORE_ROCKBAND_PACK_SEQUENCE = "STORE_ROCKBAND_PACK_SEQUENCE";
    /// <summary>
    /// Seven STORE_SINGLE_&lt;name&gt;_PACK_1 keys reuse names from the CH_NAME_ group, each with
    /// only a _1 step. "STORE_SINGLE_" + "NIKKI" + "_PACK_1" equals STORE_SINGLE_NIKKI_PACK_1, but
    /// the same pattern with a name outside these seven yields text that no constant here holds.
    /// </summary>
    public const string STORE_SINGLE_BLISSA_PACK_1 = "STORE_SINGLE_BLISSA_PACK_1";
    public const string STORE_SINGLE_CHELSEA_PACK_1 = "STORE_SINGLE_CHELSEA_PACK_1";
    public const string STORE_SINGLE_DAISY_PACK_1 = "STORE_SINGLE_DAISY_PACK_1";
    public const string STORE_SINGLE_NIKKI_PACK_1 = "STORE_SINGLE_NIKKI_PACK_1";
    /// <summary>
    /// The second step is shared rather than per name: _2_A, _2_B and _2_RANDOM. These start with
    /// STORE_SINGLE_PACK_, which none of the per-name keys do, because in those the name sits
    /// between SINGLE_ and PACK_.
    /// </summary>
    public const string STORE_SINGLE_PACK_2_A = "STORE_SINGLE_PACK_2_A";
    public const string STORE_SINGLE_PACK_2_B = "STORE_SINGLE_PACK_2_B";
    public const string STORE_SINGLE_PACK_2_RANDOM = "STORE_SINGLE_PACK_2_RANDOM";

    /// <summary>
    /// The per-name _PACK_1 keys resume after a blank line; the blank line carries no meaning for
    /// the constants.
    /// </summary>
    public const string STORE_SINGLE_RENEE_PACK_1 = "STORE_SINGLE_RENEE_PACK_1";
    public const string STORE_SINGLE_STACIE_PACK_1 = "STORE_SINGLE_STACIE_PACK_1";
    public const string STORE_SINGLE_TERESA_PACK_1 = "STORE_SINGLE_TERESA_PACK_1";
    /// <summary>
    /// No lettered or numbered siblings exist under THANK_YOU_ in this class, so this _RANDOM key
    /// cannot be read as pointing to a set declared here.
    /// </summary>
    public const string THANK_YOU_RANDOM = "THANK_YOU_RANDOM";
    public const string TOO_MANY_CHARACTERS_1 = "TOO_MANY_CHARACTERS_1";
    public const string TOO_MANY_CHARACTERS_2 = "TOO_MANY_CHARACTERS_2";
    public const string TOO_MANY_CHARACTERS_SEQUENCE = "TOO_MANY_CHARACTERS_SEQUENCE";
    public const string TRANSFORMATION_FOOD_A = "TRANSFORMATION_FOOD_A";
    public const string TRANSFORMATION_FOOD_B = "TRANSFORMATION_FOOD_B";
    public const string TRANSFORMATION_FOOD_C = "TRANSFORMATION_FOOD_C";
    public const string TRANSFORMATION_FOOD_D = "TRANSFORMATION_FOOD_D";
    public const string TRANSFORMATION_FOOD_E = "TRANSFORMATION_FOOD_E";
    public const string TRANSFORMATION_FOOD_RANDOM = "TRANSFORMATION_FOOD_RANDOM";
    /// <summary>
    /// StartsWith("TRAY_") skips the FTUX_TRAY_ keys. Contains("TRAY_") returns both groups and
    /// also GARDEN_SUBSCRIBER_SEED_TRAY_FIRST_OPEN. Most TRAY_ topics have steps _1 and _2;
    /// GARDEN_FLOWERS has three, GARDEN_TREES adds a _SEQUENCE key and GIFT_TAP stands alone.
    /// </summary>
    public const string TRAY_BATHROOM_CABINET_1 = "TRAY_BATHROOM_CABINET_1";
    public const string TRAY_BATHROOM_CABINET_2 = "TRAY_BATHROOM_CABINET_2";
    public const string TRAY_GARDEN_FLOWERS_1 = "TRAY_GARDEN_FLOWERS_1";
    public const string TRAY_GARDEN_FLOWERS_2 = "TRAY_GARDEN_FLOWERS_2";
    public const string TRAY_GARDEN_FLOWERS_3 = "TRAY_GARDEN_FLOWERS_3";
    public const string TRAY_GARDEN_SHED_1 = "TRAY_GARDEN_SHED_1";
    public const string TRAY_GARDEN_SHED_2 = "TRAY_GARDEN_SHED_2";
    public const string TRAY_GARDEN_TREES_1 = "TRAY_GARDEN_TREES_1";
    public const string TRAY_GARDEN_TREES_2 = "TRAY_GARDEN_TREES_2";
    public const string TRAY_GARDEN_TREES_SEQUENCE = "TRAY_GARDEN_TREES_SEQUENCE";
    /// <summary>
    /// There are four _CABINET_ topics, BATHROOM, GENERIC, KITCHEN and MUSIC, each with _1 and _2,
    /// so EndsWith("_CABINET_1") returns four values.
    /// </summary>
    public const string TRAY_GENERIC_CABINET_1 = "TRAY_GENERIC_CABINET_1";
    public const string TRAY_GENERIC_CABINET_2 = "TRAY_GENERIC_CABINET_2";
    public const string TRAY_GIFT_TAP = "TRAY_GIFT_TAP";
    public const string TRAY_KITCHEN_CABINET_1 = "TRAY_KITCHEN_CABINET_1";
    public const string TRAY_KITCHEN_CABINET_2 = "TRAY_KITCHEN_CABINET_2";
    public const string TRAY_MUSIC_CABINET_1 = "TRAY_MUSIC_CABINET_1";
    public const string TRAY_MUSIC_CABINET_2 = "TRAY_MUSIC_CABINET_2";
    public const string TRAY_POOL_STORAGE_1 = "TRAY_POOL_STORAGE_1";
    public const string TRAY_POOL_STORAGE_2 = "TRAY_POOL_STORAGE_2";
    public const string TRAY_TOY_BOX_1 = "TRAY_TOY_BOX_1";
    public const string TRAY_TOY_BOX_2 = "TRAY_TOY_BOX_2";
    /// <summary>
    /// Contains("UPSELL") returns nine values: these three, the four EXTRA_UPSELL_BUNDLE_ keys,
    /// DAILY_CALENDAR_FREE_UPSELL_1 and GARDEN_FREE_TAP_PLOT_UPSELL. Only these three start with
    /// UPSELL_.
    /// </summary>
    public const string UPSELL_NO_MORE_GIFT_1 = "UPSELL_NO_MORE_GIFT_1";
    public const string UPSELL_NO_MORE_GIFT_2 = "UPSELL_NO_MORE_GIFT_2";
    public const string UPSELL_NO_MORE_GIFT_SEQUENCE = "UPSELL_NO_MORE_GIFT_SEQUENCE";
    /// <summary>
    /// Eighteen WISH_HINT_ topics, from BATH to YOGA, have three _1_ variants ending in BARBIE, BOY
    /// or GIRL, and most also have one shared _2 value. For example, "WISH_HINT_TV_1_" + "GIRL"
    /// gives WISH_HINT_TV_1_GIRL. BATH, FOOD and HAIR add or swap keys, as noted beside them.
    /// </summary>
    public const string WISH_HINT_BATH_1_BARBIE = "WISH_HINT_BATH_1_BARBIE";
    public const string WISH_HINT_BATH_1_BOY = "WISH_HINT_BATH_1_BOY";
    public const string WISH_HINT_BATH_1_GIRL = "WISH_HINT_BATH_1_GIRL";
    public const string WISH_HINT_BATH_2 = "WISH_HINT_BATH_2";
    /// <summary>
    /// BATH is the only WISH_HINT_ topic with _SEQUENCE keys, one per variant. In these the variant
    /// word follows BATH_ directly, not _1_, so the "WISH_HINT_BATH_1_" prefix excludes them.
    /// </summary>
    public const string WISH_HINT_BATH_BARBIE_SEQUENCE = "WISH_HINT_BATH_BARBIE_SEQUENCE";
    public const string WISH_HINT_BATH_BOY_SEQUENCE = "WISH_HINT_BATH_BOY_SEQUENCE";
    public const string WISH_HINT_BATH_GIRL_SEQUENCE = "WISH_HINT_BATH_GIRL_SEQUENCE";
    public const string WISH_HINT_COMPUTER_1_BARBIE = "WISH_HINT_COMPUTER_1_BARBIE";
    public const string WISH_HINT_COMPUTER_1_BOY = "WISH_HINT_COMPUTER_1_BOY";
    public const string WISH_HINT_COMPUTER_1_GIRL = "WISH_HINT_COMPUTER_1_GIRL";
    public const string WISH_HINT_COMPUTER_2 = "WISH_HINT_COMPUTER_2";
    public const string WISH_HINT_DANCING_1_BARBIE = "WISH_HINT_DANCING_1_BARBIE";
    public const string WISH_HINT_DANCING_1_BOY = "WISH_HINT_DANCING_1_BOY";
    public const string WISH_HINT_DANCING_1_GIRL = "WISH_HINT_DANCING_1_GIRL";
    public const string WISH_HINT_DANCING_2 = "WISH_HINT_DANCING_2";
    /// <summary>
    /// WISH_HINT_DJ_ and CH_NAME_DJ share the DJ token but no prefix. Contains("DJ") also reaches
    /// the INFO_TERRACE_DJTABLE keys.
    /// </summary>
    public const string WISH_HINT_DJ_1_BARBIE = "WISH_HINT_DJ_1_BARBIE";
    public const string WISH_HINT_DJ_1_BOY = "WISH_HINT_DJ_1_BOY";
    public const string WISH_HINT_DJ_1_GIRL = "WISH_HINT_DJ_1_GIRL";
    public const string WISH_HINT_DJ_2 = "WISH_HINT_DJ_2";
    public const string WISH_HINT_DRESSUP_1_BARBIE = "WISH_HINT_DRESSUP_1_BARBIE";
    public const string WISH_HINT_DRESSUP_1_BOY = "WISH_HINT_DRESSUP_1_BOY";
    public const string WISH_HINT_DRESSUP_1_GIRL = "WISH_HINT_DRESSUP_1_GIRL";
    public const string WISH_HINT_DRESSUP_2 = "WISH_HINT_DRESSUP_2";
    public const string WISH_HINT_DRINK_1_BARBIE = "WISH_HINT_DRINK_1_BARBIE";
    public const string WISH_HINT_DRINK_1_BOY = "WISH_HINT_DRINK_1_BOY";
    public const string WISH_HINT_DRINK_1_GIRL = "WISH_HINT_DRINK_1_GIRL";
    public const string WISH_HINT_DRINK_2 = "WISH_HINT_DRINK_2";
    /// <summary>
    /// FOOD keeps the three _1_ variants, followed by WISH_HINT_FOOD_BASE_2, _COOK_1 and _COOK_2.
    /// Replacing _1_GIRL with _2 in "WISH_HINT_FOOD_1_GIRL" gives "WISH_HINT_FOOD_2", which no
    /// constant here holds.
    /// </summary>
    public const string WISH_HINT_FOOD_1_BARBIE = "WISH_HINT_FOOD_1_BARBIE";
    public const string WISH_HINT_FOOD_1_BOY = "WISH_HINT_FOOD_1_BOY";
    public const string WISH_HINT_FOOD_1_GIRL = "WISH_HINT_FOOD_1_GIRL";
    public const string WISH_HINT_FOOD_BASE_2 = "WISH_HINT_FOOD_BASE_2";
    public const string WISH_HINT_FOOD_COOK_1 = "WISH_HINT_FOOD_COOK_1";
    public const string WISH_HINT_FOOD_COOK_2 = "WISH_HINT_FOOD_COOK_2";
    /// <summary>
    /// HAIR adds _2_ALT beside _2, and the prefix "WISH_HINT_HAIR_2" matches both.
    /// </summary>
    public const string WISH_HINT_HAIR_1_BARBIE = "WISH_HINT_HAIR_1_BARBIE";
    public const string WISH_HINT_HAIR_1_BOY = "WISH_HINT_HAIR_1_BOY";
    public const string WISH_HINT_HAIR_1_GIRL = "WISH_HINT_HAIR_1_GIRL";
    public const string WISH_HINT_HAIR_2 = "WISH_HINT_HAIR_2";
    public const string WISH_HINT_HAIR_2_ALT = "WISH_HINT_HAIR_2_ALT";
    public const string WISH_HINT_INSTRUMENT_1_BARBIE = "WISH_HINT_INSTRUMENT_1_BARBIE";
    public const string WISH_HINT_INSTRUMENT_1_BOY = "WISH_HINT_INSTRUMENT_1_BOY";
    public const string WISH_HINT_INSTRUMENT_1_GIRL = "WISH_HINT_INSTRUMENT_1_GIRL";
    public const string WISH_HINT_INSTRUMENT_2 = "WISH_HINT_INSTRUMENT_2";
    /// <summary>
    /// LOST_ITEM holds its own underscore. Split('_') on "WISH_HINT_LOST_ITEM_1_BOY" gives six
    /// parts (WISH, HINT, LOST, ITEM, 1, BOY) against five for "WISH_HINT_TV_1_BOY", so taking the
    /// third part as the topic yields LOST.
    /// </summary>
    public const string WISH_HINT_LOST_ITEM_1_BARBIE = "WISH_HINT_LOST_ITEM_1_BARBIE";
    public const string WISH_HINT_LOST_ITEM_1_BOY = "WISH_HINT_LOST_ITEM_1_BOY";
    public const string WISH_HINT_LOST_ITEM_1_GIRL = "WISH_HINT_LOST_ITEM_1_GIRL";
    public const string WISH_HINT_LOST_ITEM_2 = "WISH_HINT_LOST_ITEM_2";
    public const string WISH_HINT_PHOTOSHOOT_1_BARBIE = "WISH_HINT_PHOTOSHOOT_1_BARBIE";
    public const string WISH_HINT_PHOTOSHOOT_1_BOY = "WISH_HINT_PHOTOSHOOT_1_BOY";
    public const string WISH_HINT_PHOTOSHOOT_1_GIRL = "WISH_HINT_PHOTOSHOOT_1_GIRL";
    public const string WISH_HINT_PHOTOSHOOT_2 = "WISH_HINT_PHOTOSHOOT_2";
    public const string WISH_HINT_POOL_1_BARBIE = "WISH_HINT_POOL_1_BARBIE";
    public const string WISH_HINT_POOL_1_BOY = "WISH_HINT_POOL_1_BOY";
    public const string WISH_HINT_POOL_1_GIRL = "WISH_HINT_POOL_1_GIRL";
    public const string WISH_HINT_POOL_2 = "WISH_HINT_POOL_2";
    public const string WISH_HINT_SHOWER_1_BARBIE = "WISH_HINT_SHOWER_1_BARBIE";
    public const string WISH_HINT_SHOWER_1_BOY = "WISH_HINT_SHOWER_1_BOY";
    public const string WISH_HINT_SHOWER_1_GIRL = "WISH_HINT_SHOWER_1_GIRL";
    public const string WISH_HINT_SHOWER_2 = "WISH_HINT_SHOWER_2";
    public const string WISH_HINT_SLIDE_1_BARBIE = "WISH_HINT_SLIDE_1_BARBIE";
    public const string WISH_HINT_SLIDE_1_BOY = "WISH_HINT_SLIDE_1_BOY";
    public const string WISH_HINT_SLIDE_1_GIRL = "WISH_HINT_SLIDE_1_GIRL";
    public const string WISH_HINT_SLIDE_2 = "WISH_HINT_SLIDE_2";
    public const string WISH_HINT_TAN_1_BARBIE = "WISH_HINT_TAN_1_BARBIE";
    public const string WISH_HINT_TAN_1_BOY = "WISH_HINT_TAN_1_BOY";
    public const string WISH_HINT_TAN_1_GIRL = "WISH_HINT_TAN_1_GIRL";
    public const string WISH_HINT_TAN_2 = "WISH_HINT_TAN_2";
    public const string WISH_HINT_TIRED_1_BARBIE = "WISH_HINT_TIRED_1_BARBIE";
    public const string WISH_HINT_TIRED_1_BOY = "WISH_HINT_TIRED_1_BOY";
    public const string WISH_HINT_TIRED_1_GIRL = "WISH_HINT_TIRED_1_GIRL";
    public const string WISH_HINT_TIRED_2 = "WISH_HINT_TIRED_2";
    public const string WISH_HINT_TV_1_BARBIE = "WISH_HINT_TV_1_BARBIE";
    public const string WISH_HINT_TV_1_BOY = "WISH_HINT_TV_1_BOY";
    public const string WISH_HINT_TV_1_GIRL = "WISH_HINT_TV_1_GIRL";
    public const string WISH_HINT_TV_2 = "WISH_HINT_TV_2";
    public const string WISH_HINT_YOGA_1_BARBIE = "WISH_HINT_YOGA_1_BARBIE";
    public const string WISH_HINT_YOGA_1_BOY = "WISH_HINT_YOGA_1_BOY";
    public const string WISH_HINT_YOGA_1_GIRL = "WISH_HINT_YOGA_1_GIRL";
    public const string WISH_HINT_YOGA_2 = "WISH_HINT_YOGA_2";
    /// <summary>
    /// The puppy topics BALL, BONE, PETTING and SOCIAL use FEMALE_1 and MALE_1 variants plus a
    /// shared _2. The variant word comes before the number, the reverse of the WISH_HINT_ _1_GIRL
    /// order, and EndsWith("MALE_1") matches both variants of a topic.
    /// </summary>
    public const string WISH_PUPPY_BALL_2 = "WISH_PUPPY_BALL_2";
    public const string WISH_PUPPY_BALL_FEMALE_1 = "WISH_PUPPY_BALL_FEMALE_1";
    public const string WISH_PUPPY_BALL_MALE_1 = "WISH_PUPPY_BALL_MALE_1";
    public const string WISH_PUPPY_BONE_2 = "WISH_PUPPY_BONE_2";
    public const string WISH_PUPPY_BONE_FEMALE_1 = "WISH_PUPPY_BONE_FEMALE_1";
    public const string WISH_PUPPY_BONE_MALE_1 = "WISH_PUPPY_BONE_MALE_1";
    public const string WISH_PUPPY_PETTING_2 = "WISH_PUPPY_PETTING_2";
    public const string WISH_PUPPY_PETTING_FEMALE_1 = "WISH_PUPPY_PETTING_FEMALE_1";
    /// <summary>
    /// PETTING is the only puppy topic with _SEQUENCE keys, one for FEMALE and one for MALE.
    /// </summary>
    public const string WISH_PUPPY_PETTING_FEMALE_SEQUENCE = "WISH_PUPPY_PETTING_FEMALE_SEQUENCE";
    public const string WISH_PUPPY_PETTING_MALE_1 = "WISH_PUPPY_PETTING_MALE_1";
    public const string WISH_PUPPY_PETTING_MALE_SEQUENCE = "WISH_PUPPY_PETTING_MALE_SEQUENCE";
    /// <summary>
    /// WISH_PUPPY_SOCIAL_ does not start with WISH_SOCIAL_, so these keys stay outside that prefix
    /// even though both contain SOCIAL_.
    /// </summary>
    public const string WISH_PUPPY_SOCIAL_2 = "WISH_PUPPY_SOCIAL_2";
    public const string WISH_PUPPY_SOCIAL_FEMALE_1 = "WISH_PUPPY_SOCIAL_FEMALE_1";
    public const string WISH_PUPPY_SOCIAL_MALE_1 = "WISH_PUPPY_SOCIAL_MALE_1";
    /// <summary>
    /// WISH_SOCIAL_ and WISH_SOCIAL_PET_ each have seven values: a shared _2, plus BARBIE, FEMALE
    /// and MALE variants, each with _1 and _SEQUENCE. "WISH_SOCIAL_" prefixes every PET_ value too,
    /// so StartsWith("WISH_SOCIAL_") returns fourteen keys; excluding those starting
    /// "WISH_SOCIAL_PET_" leaves seven.
    /// </summary>
    public const string WISH_SOCIAL_2 = "WISH_SOCIAL_2";
    public const string WISH_SOCIAL_BARBIE_1 = "WISH_SOCIAL_BARBIE_1";
    public const string WISH_SOCIAL_BARBIE_SEQUENCE = "WISH_SOCIAL_BARBIE_SEQUENCE";
    public const string WISH_SOCIAL_FEMALE_1 = "WISH_SOCIAL_FEMALE_1";
    public const string WISH_SOCIAL_FEMALE_SEQUENCE = "WISH_SOCIAL_FEMALE_SEQUENCE";
    public const string WISH_SOCIAL_MALE_1 = "WISH_SOCIAL_MALE_1";
    public const string WISH_SOCIAL_MALE_SEQUENCE = "WISH_SOCIAL_MALE_SEQUENCE";
    public const string WISH_SOCIAL_PET_2 = "WISH_SOCIAL_PET_2";
    public const string WISH_SOCIAL_PET_BARBIE_1 = "WISH_SOCIAL_PET_BARBIE_1";
    public const string WISH_SOCIAL_PET_BARBIE_SEQUENCE = "WISH_SOCIAL_PET_BARBIE_SEQUENCE";
    public const string WISH_SOCIAL_PET_FEMALE_1 = "WISH_SOCIAL_PET_FEMALE_1";
    public const string WISH_SOCIAL_PET_FEMALE_SEQUENCE = "WISH_SOCIAL_PET_FEMALE_SEQUENCE";
    public const string WISH_SOCIAL_PET_MALE_1 = "WISH_SOCIAL_PET_MALE_1";
    /// <summary>
    /// Every member of the class is a public const string. A new key is one more line of this form;
    /// repeating an existing identifier fails to compile, while repeating an existing value
    /// compiles without complaint.
    /// </summary>
    public const string WISH_SOCIAL_PET_MALE_SEQUENCE = "WISH_SOCIAL_PET_MALE_SEQUENCE";
}
