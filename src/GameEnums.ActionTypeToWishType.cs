public static partial class GameEnums
{
    /// <summary>
    /// Values are explicit and not contiguous, because 3 is skipped. Casting the integer 3 to this
    /// type still compiles, but it gives a value with no named member, and Enum.IsDefined returns
    /// false for it.
    /// </summary>
    public enum eActionType
    {
        /// <summary>
        /// NONE is -1, so the default value of this type is 0, which is DRAG_OVER rather than NONE.
        /// That default is what an unassigned field or default(eActionType) holds. Enum.GetValues
        /// orders members by unsigned magnitude, so -1 appears last in the array it returns.
        /// </summary>
        NONE = -1,
        DRAG_OVER = 0,
        DROPPED_ON = 1,
        CONTAINER_TRAINSFORMATION = 2,
        COOKING = 4
    }

    /// <summary>
    /// Members run from 0 to 22 with no gaps. The leading zeros are only padding: C# has no octal
    /// literals, so 008 is eight, 010 is ten, and 018 compiles as eighteen.
    /// </summary>
    public enum eActivityType
    {
        NONE = 000,
        DISHWASHING = 001,
        SLEEPING = 002,
        VIRTUAL_MIRROR_DRESSUP = 003,
        COMPUTER = 004,
        YOGA = 005,
        PHOTOSHOOT = 006,
        DANCE_FLOOR = 007,
        PUPPY_FEEDER = 008,
        MUSIC_DRUMS = 009,
        MUSIC_SING = 010,
        MUSIC_PIANO = 011,
        MOVIE_NIGHT = 012,
        POOL_SLIDE = 013,
        POOL_DIVE = 014,
        POOL_SWIM = 015,
        POOL_DJ_TABLE = 016,
        PET_CATCH_OBJECT = 017,
        CHAIR_TAN = 018,
        HAIR_STYLING = 019,
        TOILET = 020,
        SHOWER = 021,
        BATH = 022,
    }

    public enum eAttributes
    {
        /// <summary>
        /// These explicit numbers are plain integers, not bit flags, and the type carries no Flags
        /// attribute. For example, FLOOR_ATTACHABLE (1) OR WALL_ATTACHABLE (2) gives 3, which is
        /// GENERAL_STACKABLE. So several attributes of one item cannot be packed into a single
        /// value by OR-ing them.
        /// </summary>
        NONE = 000,
        FLOOR_ATTACHABLE = 001,
        WALL_ATTACHABLE = 002,
        GENERAL_STACKABLE = 003,
        LIQUID_CONTAINER_ATTACHABLE = 004,
        FOOD_ELEVATOR_NON_ATTACHABLE = 005,

        // * Size
        VERY_SMALL = 006,
        /// <summary>
        /// The size members fill the contiguous range 6 to 10, from VERY_SMALL up to VERY_LARGE, so
        /// their numeric order matches the order of the names.
        /// </summary>
        SMALL = 007,
        MEDIUM = 008,
        LARGE = 009,
        VERY_LARGE = 010,

        // * Types
        FOOD = 011,
        /// <summary>
        /// FRUIT and MEAT take 40 and 41 even though they are declared next to FOOD (11). The food
        /// block is not in numeric order, so a member's position in the source says nothing about
        /// its value.
        /// </summary>
        FRUIT = 040,
        MEAT = 041,
        DOUGH = 012,
        FLAT_DOUGH = 013,
        BREAD = 014,
        PIZZA = 015,
        FLOUR = 016,
        MUFFIN = 017,
        /// <summary>
        /// 18 is written without padding, but it is the same value as the padded style used on the
        /// other lines.
        /// </summary>
        DOUGH_IN_TRAY = 18,
        PANCAKE = 019,
        TOMATO = 020,
        COOKED_STEAK = 021,
        RAW_PIE = 022,
        COOKED_PIE = 023,
        RAW_STEAK = 024,
        DOUGH_IN_PIE_TRAY = 025,
        PIE = 026,
        HAM_RAW = 027,
        HAM_HONEY_GLAZED = 028,
        CHEESE = 029,
        FRUIT_OPEN_PIE_RAW = 030,
        FRUIT_OPEN_PIE_COOKED = 031,
        FRUIT_CLOSED_PIE_RAW = 032,
        FRUIT_CLOSED_PIE_COOKED = 033,
        MEAT_OPEN_PIE_RAW = 034,
        MEAT_OPEN_PIE_COOKED = 035,
        MEAT_CLOSED_PIE_RAW = 036,
        MEAT_CLOSED_PIE_COOKED = 037,
        FISH = 038,
        RICE = 039,
        SASHIMI = 042,
        CAKE = 043,
        CHOCOLATE = 044,
        BUTTER = 045,
        CROISSANT = 046,
        HAM_RAW_SLICE = 047,
        HAM_GLAZED_SLICE = 048,
        MAC_AND_CHEESE = 049,
        SPAGHETTI_PASTA = 050,
        RAMEN = 051,
        NOODLES = 052,
        FRENCH_TOAST = 053,
        EGG = 054,
        DEVILED_EGG = 055,
        SUNNYSIDE_EGG = 056,

        /// <summary>
        /// The food numbering jumps from 56 (SUNNYSIDE_EGG) to 60, so 57, 58 and 59 have no name.
        /// </summary>
        GIANT_COOKIE_RAW = 060,
        GIANT_COOKIE_COOKED = 061,
        GIANT_COOKIE_CHOCOLATE_RAW = 062,
        GIANT_COOKIE_CHOCOLATE_COOKED = 063,
        LETTUCE = 064,
        PEPPERONI = 065,
        BURGER_BUNS = 066,
        GREEN_PEPPER = 067,
        GROUND_BEEF = 068,
        GROUND_BEEF_COOKED = 069,
        APPLE = 070,
        BANANA = 071,
        ORANGE = 072,
        STRAWBERRY = 073,
        WHIPPED_CREAM = 074,
        SAUSAGE = 075,
        TOFU = 076,
        BROCOLI = 077,
        RICE_BALL = 078,
        POPCORN_PACK = 079,
        POPCORN_BUCKET = 080,
        ANIMAL_FOOD = 081,
        CAT_DOG_CHOW_BAG = 082,
        PANCAKE_MIX = 083,
        TOMATO_SLICED = 084,
        LETTUCE_SLICED = 085,
        FISH_SLICED = 086,
        HOTDOG_BUN = 087,
        LEMON = 088,
        LEMON_SLICED = 089,
        ORANGE_SLICED = 090,
        APPLE_SLICED = 091,
        CHOCOLATINE = 092,
        POTATO = 093,
        POUTINE = 094,
        RICE_PATTY = 095,
        RICE_BAG = 096,
        BREAD_SLICED = 097,
        TOMATO_SOUP = 098,
        BAKED_POTATO = 099,

        // Methods
        CUTTING = 100,
        /// <summary>
        /// The tools-and-methods run fills 100 to 122 without gaps.
        /// </summary>
        FLATTEN = 101,
        CLEANING = 102,
        PIE_TRAY = 103,
        COOKING_PAN = 104,
        MUFFIN_TRAY = 105,
        WASH_CLOTH = 106,
        TEA_POT = 107,
        MILK_CARTON = 108,
        ORANGE_JUICE_CARTON = 109,
        WATER_BOTTLE = 110,
        WATER_PAIL = 111,
        FLOATER = 112,
        SAUCEPAN = 113,
        SAUCEPAN_LID = 114,
        WINDOW_CLEANER = 115,
        HUMAN_COOKIE_CUTTER = 116,
        PINE_COOKIE_CUTTER = 117,
        STAR_COOKIE_CUTTER = 118,
        HEAT_SOURCE = 119,
        BAKING_TRAY = 120,
        VASE_COMPATIBLE = 121,
        BOUQUET_COMPATIBLE = 122,

        /// <summary>
        /// Values 200 to 203 form their own small run. It sits between the tools run ending at 122
        /// and the states run that begins at 300.
        /// </summary>
        STAIN = 200,
        STAINABLE = 201,
        FLOAT = 202,
        DONT_FLOAT = 203,

        // * States
        SOLID = 300,
        /// <summary>
        /// States run one value each from 300 (SOLID) to 312 (BURNING).
        /// </summary>
        LIQUID = 301,
        SLICED = 302,
        WHOLE = 303,
        COOKED = 304,
        RAW = 305,
        OPENED = 306,
        CLOSED = 307,
        EDIBLE = 308,
        HANGABLE = 309,
        EDIBLE_DOG = 310,
        EDIBLE_CAT = 311,
        BURNING = 312,

        // * Container
        CONTAINER_LIQUID = 400,
        /// <summary>
        /// The container kinds are just 400 and 401. The character customization block that follows
        /// has a single member at 500.
        /// </summary>
        CONTAINER_SOLID = 401,

        // * Character_customization
        CHARACTER_CUSTOMIZATION = 500,

        // * Character
        CHARACTER = 800,
        /// <summary>
        /// Character kinds span 800 to 806. The species block that follows uses 900 to 913, the
        /// same integers as eCharacters, so a cast from a species member to eCharacters keeps its
        /// number.
        /// </summary>
        HUMAN = 801,
        ADULT = 802,
        CHILDREN = 803,
        ANIMAL = 804,
        CAT = 805,
        DOG = 806,

        // * Character species
        BARBIE = 900,
        KEN = 901,
        SKIPPER = 902,
        STACIE = 903,
        CHELSEA = 904,
        TERESA = 905,
        NIKKI = 906,
        RENEE = 907,
        DAISY = 908,
        BLISSA = 909,
        TAFFY = 910,
        DJ = 911,
        ROOKIE = 912,
        HONEY = 913,

        // * Spawnable
        DESTRUCTIBLE = 1000,
        /// <summary>
        /// The 1000s hold two headed runs that share one numbering without a break: 1000 to 1002,
        /// then 1003 to 1009.
        /// </summary>
        WISHABLE = 1001,
        FLOOR = 1002,

        // Environment
        STOVE_TOP_INTERACTABLE = 1003,
        PLAYFUL_FOR_ANIMAL = 1004,
        WISHABLE_HUMAN = 1005,
        WISHABLE_DOG = 1006,
        FORCE_SAVE = 1007,
        INDESTRUCTIBLE = 1008,
        REJECTED_BY_ELEVATOR = 1009,

        // * Furniture
        FURNITURE = 1101,
        /// <summary>
        /// Furniture starts at 1101, so 1100 has no name.
        /// </summary>
        CHAIR = 1102,
        FRIDGE = 1103,
        DINING_TABLE = 1104,
        DINING_BAR_JUICER = 1105,
        TRASH_CAN = 1106,
        PET_BED = 1107,
        PET_TOY = 1108,
        TOILET = 1109,
        WALL_SHELF = 1110,

        // * Cookware
        PLATES = 1200,
        /// <summary>
        /// Cookware, stacking and stoves each start on a round hundred: 1200 to 1203, 1300 to 1303
        /// and 1400 to 1404.
        /// </summary>
        GLASSES = 1201,
        BOWLS = 1202,
        UTENSILS = 1203,

        // * Stacking
        STACK_TRANSFORMABLE_ON = 1300,
        STACK_TRANSFORM_ALONE = 1301,
        STACK_ORIGAMI = 1302,
        CONTAINER_INCOMPATIBLE = 1303,

        // * Stoves
        STOVE_TOP = 1400,
        OVEN = 1401,
        TOASTER = 1402,
        TOOL_NO_HEAT = 1403,
        BBQ_STOVE_TOP = 1404,

        // * Environment
        BOOK = 1500,
        LOG = 1501,
        DVD = 1502,
        GAS_TANK = 1503,
        PLANT = 1504,
        // Bath item:
        RUBBER_DUCK = 1505,
        /// <summary>
        /// The bath items and the holiday items continue the environment numbering unbroken. The
        /// whole 1500 block is contiguous, from BOOK (1500) to AIR_BALLOON_FULL (1529).
        /// </summary>
        CUSHION = 1506,
        VINYL = 1507,
        MOP = 1508,
        FRAME = 1509,
        TEA_CUP = 1510,
        BATH_BOMB = 1511,
        BUBBLE_MASK = 1512,
        SOAP = 1513,
        TOOTHBRUSH = 1514,
        TOILET_PAPER = 1515,
        ELECTRIC_TOOTHBRUSH = 1516,

        // DISCOVERY ITEMS - HOLIDAY
        GIFT_WRAPPING_PAPER = 1517,
        WRAPPING_PAPER_ROLLER = 1518,
        GIFT_BOX = 1519,
        HOLIDAY_SOCK = 1520,
        HAIR_DRYER = 1521,
        HOLIDAY_GARLAND = 1522,
        HOLIDAY_GARLAND_LIGHTS = 1523,
        TREE_DECORATION_BALL = 1524,
        TREE_DECORATION_BELL = 1525,
        TREE_DECORATION_GENERIC = 1526,
        TREE_DECORATION_STAR_TOP = 1527,
        AIR_BALLOON_MACHINE = 1528,
        AIR_BALLOON_FULL = 1529,

        // * Music
        MUSIC_INSTRUMENT = 1602,
        /// <summary>
        /// Music starts at 1602, so 1600 and 1601 have no name.
        /// </summary>
        ACOUSTIC_GUITAR = 1603,
        ELECTRIC_GUITAR = 1604,
        BASS = 1605,
        UKULELE = 1606,
        PIANO = 1607,
        DRUM = 1608,
        MICROPHONE = 1609,
        PET_MICROPHONE = 1610,

        // * Clothing
        CLOTHING_MALE = 1700,
        /// <summary>
        /// Clothing fills 1700 to 1706 without gaps.
        /// </summary>
        CLOTHING_FEMALE = 1701,
        CLOTHING_ANIMAL = 1702,
        CLOTHING_DOG = 1703,
        CLOTHING_CAT = 1704,
        CLOTHING_SWIMSUIT = 1705,
        CLOTHING_BIKINI = 1706,

        // * Newly discoverable/craftable items
        GRAPE = 2000,
        /// <summary>
        /// Several similar names are separate values. CHERRY (2001) and CHERRIES (2032) differ, as
        /// do BANANA_FRITTER (2019) and BANANA_FRITTERS (2054). A comparison against one will not
        /// match the other.
        /// </summary>
        CHERRY = 2001,
        KIWI = 2002,
        KIWISLICE = 2003,
        WATERMELON = 2004,
        CORNCOB = 2005,
        WATERMELONSLICE = 2006,
        COCOA_POWDER = 2007,
        BAKLAVA = 2008,
        BAKLAVA_SLICE = 2009,
        BANANA_BREAD = 2010,
        BANANA_BREAD_SLICE = 2011,
        GRAPE_JELLO = 2012,
        CARROT = 2013,
        CORNBREAD = 2014,
        CORNBREAD_SLICE = 2015,
        CORNBREAD_MIX = 2016,
        COCOA_BEAN = 2017,
        COCOA_SEED = 2018,
        BANANA_FRITTER = 2019,
        CORN_CHILI = 2020,
        CROQUE_MONSIEUR = 2021,
        FRUIT_SALAD = 2022,
        CORN = 2023,
        CHOCOLATE_COATED_KIWI_STICKS = 2024,
        CHOCOLATE_COATED_STRAWBERRY_STICKS = 2025,
        MINI_WATERMELON_CAKE = 2026,
        KIWI_CHEESECAKE = 2027,
        CAT_TREAT = 2028,
        GRILLED_CHEESE = 2029,
        HONEYED_STRAWBERRY_BOWL = 2030,
        CORN_CHOWDER = 2031,
        CHERRIES = 2032,
        WATERMELON_FRUIT_LEATHER = 2033,
        SUGAR = 2034,
        MACARON_BASE = 2035,
        CHERRY_JELLO = 2036,
        KIWI_JELLO = 2037,
        LEMON_JELLO = 2038,
        STRAWBERRY_JELLO = 2039,
        HONEY_JAR = 2040,
        WATERMELON_JELLO = 2041,
        FISH_COOKED = 2042,
        CHOCO_DOUGH = 2043,
        BROCCOLI_CROUTON_PASTA = 2044,
        BLANK_COOKED_PASTA = 2045,
        BROCCOLI_MAC_N_CHEESE = 2046,
        LASAGNA = 2047,
        SPAGHETTI_BOLOGNESE = 2048,
        SALADE = 2049,
        BROCCOLI_APPLE_SALAD = 2050,
        CANDIED_GRAPES = 2051,
        CANDIED_APPLE = 2052,
        CHOCOLATE_COATED_APPLE_STICKS = 2053,
        BANANA_FRITTERS = 2054,
        BANANA_FRITTERS_SLICE = 2055,
        BROCCOLI_SOUP = 2056,
        CHERRY_FUDGE = 2057,
        CHOCOLATE_STRAWBERRY_CHEESECAKE = 2058,
        FISH_CHIP = 2059,
        HARD_BOILED_EGG_SLICE = 2060,
        HARD_BOILED_EGG = 2061,
        DOG_TREAT = 2062,
        BRUSCHETTA = 2063,
        MUSTARD = 2064,
        HONEY_ROASTED_CARROT = 2065,
        APPLE_FRENCH_TOAST = 2066,
        COOKED_CUT_POTATO = 2067,
        FISH_FILLET = 2068,
        MINI_WATERMELON_CAKE_NO_CREAM = 2069,
        WHITE_ICING_BAG = 2070,
        PINEAPPLE = 2071,
        PINEAPPLE_SLICE = 2072,
        STRAWBERRY_BANANA_CREPE = 2073,
        ORANGE_BLOSSOM_CHEESECAKE = 2074,
        WATERMELON_PIZZA_SLICE = 2075,
        CHOCOLATE_CHERRY = 2076,
        GROUND_BEEF_BALL_COOKED = 2077,
        GROUND_BEEF_BALL_RAW = 2078,
        /// <summary>
        /// The newer items run contiguously from 2000 to 2079. C# accepts duplicate values in an
        /// enum, so a new member given a number already in use compiles silently as an alias of the
        /// existing member. A new entry therefore needs a number not taken anywhere in this type.
        /// </summary>
        GRILLED_FRUIT_KEBAB = 2079,
    }

    /// <summary>
    /// Numbering is implicit, starting at 0 and counting up by one: NONE 0, PIN 1, HEADBAND 2.
    /// Inserting a member anywhere but the end changes the value of every member after it.
    /// </summary>
    public enum eAccessoryAnchorSlot
    {
        NONE,
        PIN,
        HEADBAND
    }

    /// <summary>
    /// There is no NONE member, so the default value 0 is FUCHSIA. The ten colours take 0 through
    /// 9.
    /// </summary>
    public enum eBalloonColours
    {
        FUCHSIA,
        EMERALD,
        LIME,
        ORANGE,
        LILAC,
        YELLOW,
        RED,
        BLUE,
        ROSE,
        GREEN
    }

    /// <summary>
    /// Implicit numbering makes BOTTOM 1, MIDDLE 2 and TOP 3, so numeric order follows the listed
    /// order, with SLICE after them at 4.
    /// </summary>
    public enum eCakeLevel
    {
        NONE,
        BOTTOM,
        MIDDLE,
        TOP,
        SLICE
    }

    public enum eCakeType
    {
        NONE,
        CHOCOLATE,
        PINK,
        RAINBOW,
        RED_VELVET
    }

    /// <summary>
    /// NONE is 0, and the three outfit kinds are 1 to 3 in the order shown.
    /// </summary>
    public enum eCharacterActivityOutfitType
    {
        NONE,
        YOGA,
        SWIMMING,
        TERRACE_DJ
    }

    /// <summary>
    /// IDLE through DRAG (1 to 7) share their numbers with the same-named members of
    /// eCharacterAnimationTriggers, with SIT (2) pairing with SIT_IDLE. From 8 on the two types
    /// diverge, for example READ is 8 here but WASH_DISH is 8 there. A cast between the two types
    /// preserves the name only up to 7.
    /// </summary>
    public enum eCharacterAnimation
    {
        NONE = 0,
        IDLE = 1,
        SIT = 2,
        IDLE_HAPPY = 3,
        SIT_HAPPY = 4,
        THINK_WISH = 5,
        EAT = 6,
        DRAG = 7,
        READ = 8,
        TRAY_POSE = 9,
        MANNEQUIN_POSES = 10,
        STORE_IDLE = 11,
        YOGA = 12,
        STORE_WAVE = 13,
        STORE_SPECIAL = 14,
        STORE_CUSTOMIZATION_REACTION = 15,
        STORE_BUY_REACTION = 16,
        DANCE = 17,
        SING = 18
    }

    /// <summary>
    /// NONE is 0 and the three named flags use 1 to 3.
    /// </summary>
    public enum eCharacterAnimationBools
    {
        NONE = 0,
        SIT_BOOL = 1,
        POOL_IDLE_BOOL = 2,
        IN_HAIRSTYLING_BOOL = 3
    }

    /// <summary>
    /// After NONE (0), the indices run 1 to 36 with no gaps.
    /// </summary>
    public enum eCharacterAnimationFloats
    {
        NONE = 0,
        DRAG_MOMENTUM = 1,
        RIGHT_FINGERS_GRASP = 2,
        LEFT_FINGERS_GRASP = 3,
        RIGHT_HAND_ROTATION = 4,
        LEFT_HAND_ROTATION = 5,
        TWO_HANDS_ARM_OPENING = 6,
        IDLE_ANIMATION_INDEX = 7,
        SIT_IDLE_ANIMATION_INDEX = 8,
        COMPUTER_USE_ANIMATION_INDEX = 9,
        CONSUME_FOOD_HAND_INDEX = 10,
        SIT_ANIMATION_INDEX = 11,
        SIT_TYPE_INDEX = 12,
        READ_ANIMATION_INDEX = 13,
        REACTION_INDEX = 14,
        CONVERSATION_TALK_INDEX = 15,
        CONVERSATION_LISTEN_INDEX = 16,
        PHOTO_POSES_INDEX = 17,
        SPECIAL_OBJECT_HOLD_INDEX = 18,
        SPLASH_ATTACK_INDEX = 19,
        SPLASH_DEFEND_INDEX = 20,
        MUSIC_PLAY_SPEED = 21,
        DIVING_ANIMATION_INDEX = 22,
        SIT_IN_FLOATER_INDEX = 23,
        MANNEQUIN_INDEX = 24,
        DANCE_FLOOR_SPEED_MULTIPLIER = 25,
        RAISE_ARM_ANIMATION_INDEX = 26,
        STORE_IDLE_INDEX = 27,
        MOVIE_REACTION_INDEX = 28,
        STORE_CUSTOMIZATION_REACTION_INDEX = 29,
        STORE_SPECIAL_INDEX = 30,
        DANCE_INDEX = 31,
        DANCE_POSE_INDEX = 32,
        DANCE_CHARACTER_SEX = 33,
        SLEEP_INDEX = 34,
        SHOWER_IDLE_INDEX = 35,
        CELL_PHONE_INDEX = 36
    }

    /// <summary>
    /// NONE (0) is the only member, so every other value of this type has no name.
    /// </summary>
    public enum eCharacterAnimationInts
    {
        NONE = 0
    }

    /// <summary>
    /// The numbering has gaps: nothing is named 40 to 44 or 87. NEW_CUSTOMIZATION_NECK jumps to 199
    /// after the run that ends at 140.
    /// </summary>
    public enum eCharacterAnimationTriggers
    {
        NONE = 0,
        IDLE = 1,
        SIT_IDLE = 2,
        IDLE_HAPPY = 3,
        SIT_HAPPY = 4,
        THINK_WISH = 5,
        EAT = 6,
        DRAG = 7,
        WASH_DISH = 8,
        ACTIVITY_DONE = 9,
        NEW_CUSTOMIZATION_TOP01 = 10,
        NEW_CUSTOMIZATION_TOP02 = 11,
        NEW_CUSTOMIZATION_BOTTOM01 = 12,
        NEW_CUSTOMIZATION_BOTTOM02 = 13,
        NEW_CUSTOMIZATION_HEAD = 14,
        NEW_CUSTOMIZATION_GLASSES = 15,
        NEW_CUSTOMIZATION_PAYOFF = 16,
        COMPUTER_USE = 17,
        WAVE = 18,
        HAND_WASHING = 19,
        DRINK = 20,
        LAUGH = 21,
        READ = 22,
        SLEEP = 23,
        YOGA = 24,
        REACTION = 25,
        HOLD_OBJECT_IN_MOUTH = 26,
        HOLD_OBJECT_ON_HEAD = 27,
        HOLD_OBJECT_ON_NOSE = 28,
        BEING_HELD_BY_CHARACTER_A = 29,
        BEING_HELD_BY_CHARACTER_B = 30,
        HOLD_ANIMAL_A = 31,
        HOLD_ANIMAL_B = 32,
        CONVERSATION_START_THINK = 33,
        CONVERSATION_START_TALK = 34,
        CONVERSATION_START_LISTEN = 35,
        CONVERSATION_CANCEL_ANIM = 36,
        SLIDE_START = 37,
        SLIDE_RESURFACE = 38,
        PHOTO_POSES_TRIGGER = 39,
        /// <summary>
        /// PLAY_DRUMS resumes at 45 after PHOTO_POSES_TRIGGER at 39.
        /// </summary>
        PLAY_DRUMS = 45,
        PLAY_PIANO = 46,
        SING = 47,
        PLAY_ACOUSTIC_GUITAR = 48,
        PLAY_ELECTRIC_GUITAR = 49,
        PLAY_UKULELE = 50,
        EAT_IN_BOWL = 51,
        DECEPTION = 52,
        EAT_IN_BOWL_DONE = 53,
        PUSH_FEEDER_BUTTON = 54,
        DANCE = 55,
        SWIM_IDLE = 56,
        SWIM_IDLE_RESURFACE = 57,
        SPLASH_ATTACK = 58,
        SPLASH_DEFEND = 59,
        TERRACE_DJ = 60,
        POOL_SLIDE_IDLE = 61,
        POOL_SLIDE_START = 62,
        POOL_RESURFACE = 63,
        SWIM_IN_TRANSITION = 64,
        DIVE_START = 65,
        CHEER_AT = 66,
        PLAYFUL_ANTICIPATION = 67,
        INITIATE_JUMP = 68,
        CATCH_OBJECT_IN_THE_AIR = 69,
        JUMP_LANDING = 70,
        DROP_OBJECT_BARK = 71,
        SIT_IN_FLOATER = 72,
        WISH_HUNGRY = 73,
        WISH_THIRSTY = 74,
        WISH_TIRED = 75,
        WISH_STINKING = 76,
        WISH_GIDDY = 77,
        WISH_CLOTHING = 78,
        WISH_PROUD = 79,
        WISH_HAIRSTYLE = 80,
        WAVE_ALT = 81,
        SOFT_DANCING = 82,
        KITCHEN_TADAH = 83,
        MOVIE_REACTION = 84,
        EAT_POPCORN = 85,
        PLAY_SOLO = 86,
        /// <summary>
        /// PLAY_BASS is 88 because 87 is skipped after PLAY_SOLO (86).
        /// </summary>
        PLAY_BASS = 88,
        DRINK_TEA = 89,
        RIDE_UNICORN = 90,
        RIDE_PIG = 91,
        DANCE_POSE = 92,
        STORE_SPECIAL = 93,
        STORE_WAVE = 94,
        STORE_CUSTOMIZATION_REACTION = 95,
        SOLO_TERRACE_DJ = 96,
        BRUSH_TEETH = 97,
        APPLY_HAIRSPRAY = 98,
        APPLY_POWDER = 99,
        APPLY_MAKEUP = 100,
        APPLY_PERFUME = 101,
        ADMIRE_SELF = 102,
        STORE_BUY_REACTION = 103,
        HAIRDRESSER_IDLE = 104,
        HAIRSTYLE_REACTION = 105,
        HAIRCOLOR_REACTION_1 = 106,
        HAIRACCESSORY_REACTION = 107,
        HAIRCHAIR_MOVINGOUT = 108,
        TUB_SOAP_WASHING = 109,
        SHOWER_IDLE = 110,
        SHOWER_SOAP = 111,
        HAIRCOLOR_REACTION_2 = 112,
        STORE_PAYOFF_CLAPPING = 113,
        STORE_PAYOFF_SHOW_BADGE = 114,
        STORE_PAYOFF_PEACE_SIGN = 115,
        JUICER_ANTICIPATION = 116,
        JUICER_DRINK = 117,
        BRUSH_HAIR = 118,
        CELL_PHONE = 119,
        DRY_HAIR = 120,
        EAT_POPCORN_STANDING = 121,
        MEDITATION_BREATHING = 122,
        MEDITATION_HAND_MOVING = 123,
        SWING_NORMAL = 124,
        SWING_MILD = 125,
        SWING_STRONG = 126,
        MEDITATION_WIGGLE = 127,
        GARDEN_FTUX_TAHDAH = 128,
        GARDEN_FTUX_WOOHOO = 129,
        GARDEN_FTUX_YES = 130,
        GARDEN_FTUX_BENDING_DOWN = 131,
        GARDEN_FTUX_MISCHIEVOUS = 132,
        GARDEN_FTUX_CELEBRATE = 133,
        GARDEN_FTUX_TAHDAH_BASQUET = 134,
        FTUX_SMALL_DELIVERY_BOX = 135,
        FTUX_USE_EVERYTHING = 136,
        FTUX_WALLPAPER_STYLISH = 137,
        GARDEN_FTUX_HOLDING_SEED_BAG_LOOP = 138,
        GARDEN_FTUX_PLAYFUL_WINK = 139,
        GARDEN_FTUX_GROW_PLANT = 140,
        /// <summary>
        /// NEW_CUSTOMIZATION_NECK is 199, far from the other NEW_CUSTOMIZATION members at 10 to 16.
        /// A range check over 10 to 16 therefore does not include it.
        /// </summary>
        NEW_CUSTOMIZATION_NECK = 199
    }

    /// <summary>
    /// Implicit values run from NONE (0) to NECK (8).
    /// </summary>
    public enum eCharacterCustomizationBodyParts
    {
        NONE,
        HAIR,
        HAT,
        GLASSES,
        TOP,
        BOTTOM,
        SHOES,
        GLOVES,
        NECK
    }

    public enum eCharacterCustomizationSelfDestructionCondition
    {
        NONE,
        WATER
    }

    /// <summary>
    /// LEFT is 1 and RIGHT is 2, so LEFT | RIGHT equals BOTH (3) numerically, though the type
    /// carries no Flags attribute.
    /// </summary>
    public enum eCharacterHand
    {
        NONE,
        LEFT,
        RIGHT,
        BOTH
    }

    public enum eCharacterHeadsUpDisplayType
    {
        NONE,
        WISH,
        NORMAL_REACTION,
        CONVERSATION,
        EMERGENCY_REACTION
    }

    /// <summary>
    /// Implicit values make NONE 0 and the six need kinds 1 to 6 in the order shown.
    /// </summary>
    public enum eCharacterNeedsType
    {
        NONE,
        HUNGER_THIRST,
        PLAY,
        EXERCISE,
        RELAXATION,
        HYGIENE,
        SOCIAL
    }

    public enum eCharacterNotificationRadiusType
    {
        NONE,
        ITEMS_REACTION,
        SOCIAL,
        ACTIVITY_ARROW_HINT
    }

    public enum eCharacterReactionDataType
    {
        NONE,
        TRANSFORMATION,
        PAINTING,
        POOL_SLIDING,
        POOL_DIVING,
        BURNING
    }

    public enum eCharacterReactionType
    {
        NONE,
        JOY,
        LOVE,
        LAUGHTER,
        FRUSTRATION,
        SURPRISE,
        EXCITEMENT,
        PANIC,
        CONFUSION,
        SADNESS,
        TIRED,
        REFUSAL,
        SPEAK,
        DISGUST,
        THUMBS_UP
    }

    /// <summary>
    /// There is no NONE, so SIT_IDLE is 0 and the default. Implicit values reach 9 at
    /// SIT_IDLE_HAIR_CHAIR, then SIT_IDLE_SOFA jumps to 12, leaving 10 and 11 unnamed.
    /// </summary>
    public enum eCharacterSitIdleAnimationType
    {
        SIT_IDLE,
        SIT_IDLE_BED,
        SIT_IDLE_STAIRS,
        SIT_IDLE_BALLPIT,
        SIT_IDLE_WATCH_TV,
        SIT_IDLE_FLOATER,
        SIT_IDLE_LONG_CHAIR,
        SIT_IDLE_BATH_UP,
        SIT_IDLE_BATH_RELAXED,
        SIT_IDLE_HAIR_CHAIR,
        SIT_IDLE_SOFA = 12,
        SIT_IDLE_FLOATER_ORCA = 13,
        SIT_IDLE_FLOATER_LONG_CHAIR = 14
    }

    /// <summary>
    /// Only NONE sits below 900, so 1 to 899 have no name. The named values 900 to 913 line up with
    /// the species block of eAttributes.
    /// </summary>
    public enum eCharacters
    {
        NONE = 0,

        RALVOVIK = 900,
        KEN = 901,
        SKIPPER = 902,
        STACIE = 903,
        CHELSEA = 904,
        TERESA = 905,
        NIKKI = 906,
        RENEE = 907,
        DAISY = 908,
        BLISSA = 909,
        TAFFY = 910,
        DJ = 911,
        ROOKIE = 912,
        HONEY = 913,
    }

    public enum eColour
    {
        NONE,
        PINK,
        RED,
        ORANGE,
        YELLOW,
        GREEN,
        LIGHT_BLUE,
        DARK_BLUE
    }

    /// <summary>
    /// REFRIGERATOR (1) and KITCHEN_CABINET (2) are implicit, and the rest are explicit: 6, 8, 9,
    /// 11, 12 and 13. That leaves 3 to 5, 7 and 10 without a name.
    /// </summary>
    public enum eContextualTray
    {
        NONE,
        REFRIGERATOR,
        KITCHEN_CABINET,
        POOL_STORAGE = 6,
        GARDEN_SHED = 8,
        HOUSE_DESIGN = 9,
        HOUSE_DECORATIONS = 11,
        FLOWERS = 12,
        CROPS = 13
    }

    public enum eContextualTrayStyle
    {
        NONE,
        TETRIS_STYLE,
        SINGLE_ITEM_STYLE,
        DUAL_ITEM_STYLE
    }

    public enum eConversationTopicType
    {
        NONE,
        AMBULANCE,
        BALLERINA,
        BALLOONS,
        BASSGUITAR,
        BIKE,
        BLENDER,
        BLISSACAT,
        BOUQUET,
        CAMPER,
        CUPCAKE,
        CUSHION,
        DIAMOND,
        DISKJOCKEY,
        DONUT,
        ELECTRICGUITAR,
        GIFT,
        GLASSES,
        GLOBE,
        HANDS,
        HEADPHONES,
        HOUSE,
        LOVE,
        MAP,
        MEDICAL,
        MUSICNOTE,
        MUSICSHEET,
        PAINT,
        PENCILS,
        PLANE,
        PUPPY,
        ROLLINGPIN,
        SHARPIE,
        SHOES,
        SKATEBOARD,
        SOCCER,
        SPEAKER,
        STARS,
        SUITCASE,
        TROPHY,
        VETPURSE,
        WAND,
        WHISK
    }

    public enum eCounterEndedAction
    {
        NONE,
        DESTROY_ITSELF,
        CLEAN_ITSELF
    }

    /// <summary>
    /// RESET 1, SEEDLING 2 and TREE_SPROUT 3 are implicit, followed by explicit 5, 6, 10, 15 to 18,
    /// and 20. Values rise in listed order, so ordering comparisons between members follow the
    /// order in which they are written.
    /// </summary>
    public enum eCropsState
    {
        NONE,
        RESET,
        SEEDLING,
        TREE_SPROUT,
        LEAVES = 5,
        TREE_MATURE_LEAVES = 6,
        BLOOMING = 10,
        RIPE = 15,
        TREE_OLD_LEAVES = 16,
        TREE_OLD_BLOOMING = 17,
        TREE_OLD_RIPE = 18,
        ROTTEN = 20
    }

    public enum eDeviceType
    {
        NONE,
        IPAD,
        IPHONE
    }

    public enum eDragMovementType
    {
        NONE,
        NORMAL,
        FIXED_Z
    }

    public enum eEffectConsoleFxType
    {
        NONE,
        SMOKE,
        FIRE,
        CONFETTI
    }

    public enum eFetchWishObjectType
    {
        NONE,
        FOOD,
        DECORATION,
        DRINK
    }

    public enum eFetchWishTierType
    {
        NONE,
        TIER_1,
        TIER_2,
        TIER_3
    }

    /// <summary>
    /// Implicit values run from NONE 0 to EXACT 6.
    /// </summary>
    public enum eFetchWishValidationType
    {
        NONE,
        DEFAULT,
        CUSTOM,
        KEYWORD_AND,
        KEYWORD_OR,
        LIQUID,
        EXACT
    }

    /// <summary>
    /// There is no NONE member: FIRST is 0 and therefore the default, and GARDEN is 3.
    /// </summary>
    public enum eFloor
    {
        FIRST,
        SECOND,
        TERRACE,
        GARDEN
    }

    public enum eGardenSoilType
    {
        NONE,
        DIRTY,
        CLEAN,
        HOLE,
        PLANT
    }

    public enum eGardenToolType
    {
        NONE,
        SEED,
        FERTILIZER,
        WATERING_CAN,
        AXE,
        HOE,
        SHOVEL,
        SHEARS
    }

    public enum eGender
    {
        NONE,
        MALE,
        FEMALE
    }

    public enum eGridSpaceAxisType
    {
        NONE,
        X_Y,
        X_Z,
        Y_Z,
        ALL
    }

    public enum eHairToolType
    {
        NONE,
        HAIR_BRUSH,
        HAIR_SPRAY,
        HAIR_DRYER,
        HAIR_COLORER
    }

    /// <summary>
    /// There is no NONE member, so TRANSFORMATION is 0 and is the value of an unassigned field.
    /// </summary>
    public enum eHeartRewardActionType
    {
        TRANSFORMATION,
        DISCOVERY,
        CHARACTER_EATING,
        CHARACTER_STYLING,
        CHARACTER_ACTIVITY
    }

    /// <summary>
    /// Implicit values run 0 to 8, from NONE through SPAWN_OBJECT.
    /// </summary>
    public enum eInteractionBufferType
    {
        NONE,
        TOUCH_BEGIN,
        TOUCH_END,
        TAP,
        DRAG_BEGIN,
        DRAG_MOVED,
        DRAG_END,
        CAMERA,
        SPAWN_OBJECT
    }

    public enum eInteractionManagerRaycastType
    {
        NONE,
        HORIZONTAL,
        VERTICAL
    }

    public enum eInteractionPlacementType
    {
        NONE,
        SURFACE,
        STACK
    }

    public enum eLookAtBehaviour
    {
        NONE,
        LIMITED_FORWARD,
        HEAD_ONLY,
        UNLIMITED
    }

    /// <summary>
    /// As in eCharacterHand, LEFT (1) | RIGHT (2) equals BOTH (3) numerically.
    /// </summary>
    public enum eOnAnimaEarRemovalType
    {
        NONE,
        LEFT,
        RIGHT,
        BOTH
    }

    public enum eOnAnimalHeadAttachType
    {
        NONE,
        HEAD,
        NOSE,
        MOUTH
    }

    /// <summary>
    /// NONE is -1, so SHOW takes 0 and is the default, followed by HIDE 1 and TOGGLE 2. As with
    /// eActionType, Enum.GetValues returns NONE last.
    /// </summary>
    public enum ePanelActionType
    {
        NONE = -1,
        SHOW,
        HIDE,
        TOGGLE
    }

    public enum ePlantAnimationType
    {
        NONE,
        TWEENING,
        SWAPPING
    }

    public enum ePlantCategory
    {
        NONE,
        CROPS,
        TREES,
        FLOWERS
    }

    public enum ePlantNeedsType
    {
        NONE,
        WATER,
        HARVEST
    }

    public enum ePlantStatusInGameDisplayType
    {
        NONE,
        TIMER,
        WATER,
        HARVEST,
        PLANTING,
        PROGRESS_BAR
    }

    /// <summary>
    /// The plants fall into three numeric bands. Crops take 1 to 13 implicitly (TOMATO to
    /// CANDY_CANE), trees 100 to 109, and flowers 200 to 209.
    /// </summary>
    public enum ePlantType
    {
        NONE,
        TOMATO,
        STRAWBERRY,
        BROCCOLI,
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
        LEMON_TREE = 100,
        APPLE_TREE = 101,
        ORANGE_TREE = 102,
        COCOA_TREE = 103,
        SWIRLY_LOLLIPOP_TREE = 104,
        BANANA_TREE = 105,
        CHERRY_TREE = 106,
        KIWI_TREE = 107,
        MANGO_TREE = 108,
        GRAPE_TREE = 109,
        SUNFLOWER = 200,
        TULIP = 201,
        ROSE = 202,
        LILIES = 203,
        BIRD_OF_PARADISE = 204,
        ANEMONE = 205,
        ORCHID = 206,
        FUSCHIA = 207,
        GERBERA = 208,
        LAVENDER = 209
    }

    /// <summary>
    /// There is no NONE member, so iPhone_16_9 is 0 and the default. ratio_16_9 is a separate
    /// member with value 7.
    /// </summary>
    public enum eScreenRatio
    {
        iPhone_16_9,
        ratio_16_10,
        iPhone_3_2,
        iPad_4_3,
        iPhone_X,
        ratio_18p5_9,
        ratio_18_9,
        ratio_16_9
    }

    public enum eSoilObjectShapeType
    {
        NONE,
        STANDARD,
        FAN,
        FAN_PIECE_ONE,
        FAN_PIECE_TWO,
        FAN_PIECE_THREE,
        FAN_REVERSE,
        FAN_PIECE_ONE_REVERSE,
        FAN_PIECE_TWO_REVERSE,
        FAN_PIECE_THREE_REVERSE,
        TREE_ROUND,
        STANDARD_TILTED,
        STANDARD_STEALTH,
        STANDARD_STEALTH_TILTED,
        STANDARD_STEALTH_HIGH_COLLIDER
    }

    public enum eSolverOutputMovementType
    {
        NONE,
        INTERACTION_MANAGER_MOVE,
        SOLVER_MOVE,
        INTERACTION_MANAGER_MOVE_TO_CUSTOM_ANCHOR,
        FIXED_Z
    }

    /// <summary>
    /// NONE is declared last and so is 3. The default value 0 is HUMAN, not NONE.
    /// </summary>
    public enum eSpeciesType
    {
        HUMAN,
        DOG,
        CAT,
        NONE
    }

    public enum eStackableAnchorType
    {
        NONE,
        SMALL_BOX,
        MEDIUM_BOX,
        LARGE_BOX,
        TALL_BOX
    }

    public enum eStoreSectionType
    {
        NONE,
        SINGLE_PACK,
        COLLECTION,
        SUBSCRIPTION,
        UNLOCK_ALL
    }

    public enum eTetrisStyleShape
    {
        NONE,
        SINGLE,
        HORIZONTAL_DOUBLE,
        VERTICAL_DOUBLE,
        VERTICAL_TRIPLE,
        CUBE
    }

    public enum eToppingsType
    {
        NONE,
        APPLE,
        ORANGE,
        BANANA,
        STRAWBERRIES,
        PEPPERONIS,
        CHEESE,
        GREEN_PEPPERS,
        TOMATO_SAUCE,
        WHIPPED_CREAM,
        CANDLE
    }

    /// <summary>
    /// Implicit values follow the listed order: BEGIN 1, MOVED 2, ENDED 3, CANCELLED 4.
    /// </summary>
    public enum eTouchState
    {
        NONE,
        BEGIN,
        MOVED,
        ENDED,
        CANCELLED
    }

    /// <summary>
    /// WAIT_FOR_ME is 1 and WAIT_FOR_OTHER is 2, both implicit. 3 is skipped, and the last two
    /// members are 4 and 5.
    /// </summary>
    public enum eTransformationProcessCondition
    {
        NONE,
        WAIT_FOR_ME,
        WAIT_FOR_OTHER,
        WAIT_FOR_SHORTEST = 4,
        WAIT_FOR_LONGEST = 5
    }

    public enum eTrayRenderingStyle
    {
        NORMAL,
        GRAY,
        SHADOW
    }

    public enum eTrayStyle
    {
        NONE,
        /// <summary>
        /// Only 0 and 3 are named in this type.
        /// </summary>
        SINGLE_ROW_STYLE = 3
    }

    /// <summary>
    /// The explicit values are not listed in order: PET_TOYS (44) and PROPS (37) come after
    /// DECORATIONS (51). Enum.GetValues returns members sorted by value, so PROPS falls between
    /// INGREDIENTS (35) and POOL (41) there.
    /// </summary>
    public enum eTrayType
    {
        NONE,
        /// <summary>
        /// CHARACTER_TRAY is 1, and 2 and 3 have no name, since the next member is 4.
        /// </summary>
        CHARACTER_TRAY = 1,
        COLOR_TRAY = 4,
        TEXTURE_TRAY = 5,
        VIRTUAL_MIRROR_ACCESSORIES_TRAY = 6,
        VIRTUAL_MIRROR_TOPS_TRAY = 7,
        VIRTUAL_MIRROR_BOTTOMS_TRAY = 8,
        VIRTUAL_MIRROR_SHOES_TRAY = 9,
        VIRTUAL_MIRROR_KEN_ACCESSORIES_TRAY = 10,
        VIRTUAL_MIRROR_KEN_TOPS_TRAY = 11,
        VIRTUAL_MIRROR_KEN_BOTTOMS_TRAY = 12,
        VIRTUAL_MIRROR_KEN_SHOES_TRAY = 13,
        HAIR_STYLING_HAIR_TRAY = 14,
        HAIR_STYLING_MAIN_COLOR_TRAY = 15,
        HAIR_STYLING_SECONDARY_COLOR_TRAY = 16,
        HAIR_STYLING_KEN_HAIR_TRAY = 17,
        HAIR_STYLING_KEN_MAIN_COLOR_TRAY = 18,
        HAIR_STYLING_KEN_SECONDARY_COLOR_TRAY = 19,
        HAIR_STYLING_CHELSEA_HAIR_TRAY = 20,
        HAIR_STYLING_DAISY_HAIR_TRAY = 21,
        HAIR_STYLING_NIKKI_HAIR_TRAY = 22,
        HAIR_STYLING_RENEE_HAIR_TRAY = 23,
        HAIR_STYLING_SKIPPER_HAIR_TRAY = 24,
        HAIR_STYLING_STACIE_HAIR_TRAY = 25,
        HAIR_STYLING_TERESA_HAIR_TRAY = 26,
        VIRTUAL_MIRROR_HAT_TRAY = 27,
        VIRTUAL_MIRROR_HAT_KEN_TRAY = 28,
        PRODUCE = 29,
        PROTEIN = 30,
        BAKERY = 31,
        KITCHEN_TOOLS = 34,
        INGREDIENTS = 35,
        POOL = 41,
        GARDEN_TOOLS = 45,
        CROP_SEEDS = 46,
        FLOWER_SEEDS = 47,
        TREE_SEEDS = 48,
        DECORATIONS = 51,
        PET_TOYS = 44,
        PROPS = 37,
        FLOWERS_AND_VASES = 53,
        INVALID_CONTEXTUAL_STORAGE_TRAY = 56,
        /// <summary>
        /// The pet trays take 100 to 102, and PERMANENT_FURNITURE stands alone at 200.
        /// </summary>
        PET_VIRTUAL_MIRROR_HEAD_ACCESSORIES_TRAY = 100,
        PET_VIRTUAL_MIRROR_NECK_ACCESSORIES_TRAY = 101,
        PET_VIRTUAL_MIRROR_CLOTHING_TRAY = 102,
        PERMANENT_FURNITURE = 200
    }

    public enum eUpsellType
    {
        NONE,
        VIRTUAL_MIRROR_HUMAN,
        DECORATION,
        GARDEN_INGREDIENTS,
        VIRTUAL_MIRROR_PET,
        CHARACTER_TRAY,
        SEED_TRAY,
        GARDEN_TOOLS,
        POOL_TRAY,
        CUSTOMIZATION_TRAY,
        MAIN_MENU,
        GIFT_POPUP,
        EASTER_HUNT,
        VIDEO
    }

    public enum eVideoType
    {
        NONE,
        COMEDY,
        HORROR,
        LOVE,
        WEATHER,
        HOLIDAY
    }

    public enum eVisualComponentShape
    {
        NONE,
        FOLDED,
        HOOKED,
        ON_CHARACTER,
        DRAGGED,
        OPENED,
        CLOSED,
        CONTAINER_EMPTY,
        CONTAINER_FILL_STATE,
        CONTAINER_FULL_STATE,
        SMALL_BOX,
        MEDIUM_BOX,
        LARGE_BOX,
        TALL_BOX,
        ON_SURFACE,
        STAIRS,
        CHRISTMAS_TREE,
        DINING_WINDOW,
        KITCHEN_WINDOW,
        LIVING_ROOM_WINDOW
    }

    public enum eVisualHighlightType
    {
        NONE,
        MESH_OUTLINE,
        HIGHLIGHT_HINT,
        MESH_NO_OUTLINE
    }

    /// <summary>
    /// There is no NONE member, so WHITE is 0 and the default.
    /// </summary>
    public enum eWhippedCreamColors
    {
        WHITE,
        BLUE,
        YELLOW,
        PINK,
        PURPLE
    }

    /// <summary>
    /// There is no NONE member, so PERMANENT is 0 and is the status of an unassigned field.
    /// </summary>
    public enum eWinnableObjectStatus
    {
        PERMANENT,
        CONSUMABLE,
        LIMITED
    }

    /// <summary>
    /// NONE is 0, and the four wish kinds take 1 to 4 in the order shown.
    /// </summary>
    public enum eWishType
    {
        NONE,
        FETCH_OBJECT,
        ACTIVITY,
        SOCIAL_INTERACTION,
        FIND_HIDDEN_OBJECT
    }

    public enum erTayPanelsType
    {
        /// <summary>
        /// UNDEFINED is 0 and so the default, and the four panels follow as 1 to 4.
        /// </summary>
        UNDEFINED,
        CUSTOMIZATION_BUTTON,
        CHARACTER_TRAY,
        HEART_BALLOON,
        HOME_BUTTON
    }
}
