/*
 * Defines a tree of nested static classes whose public const string fields name gameplay prefabs,
 * grouped by room or category under Prefabs.Gameplay. No type here holds state or declares a
 * method, and each field's value is its own identifier spelled exactly, so nameof on a field gives
 * the same text as reading it. Callers reach a value through the full nesting path:
 * InteractiveObjectConstants.Prefabs.Gameplay.Kitchen.Food.Apple yields "Apple". Because the
 * fields are const, the C# compiler copies their text into every call site, so an edited value
 * reaches another assembly only after that assembly is rebuilt. Several groups reuse the same
 * text, so a string on its own does not show which group supplied it.
 */
using UnityEngine;

/// <summary>
/// Being static, this class cannot be instantiated or inherited. It and every class nested in it
/// serve only as a naming scope, and const fields need no static constructor, so reading a value
/// runs no code.
/// </summary>
public static class InteractiveObjectConstants
{
    /// <summary>
    /// Gameplay is the only member here, so every value's path begins
    /// InteractiveObjectConstants.Prefabs.Gameplay.
    /// </summary>
    public static class Prefabs
    {
        #region Gameplay prefabs are in this class
        /// <summary>
        /// The direct children are BarbieBedroom, Bathroom, Canvas, Characters, Common, Kitchen,
        /// LivingRoom, TrayItems and Wishes. The #region and #endregion lines throughout only fold
        /// text in an editor. Scope comes from the class braces alone, and several regions open and
        /// close at points that do not match those braces.
        /// </summary>
        public static class Gameplay
        {
            #region Barbie Bedroom Prefabs

            #region Furnitures
            /// <summary>
            /// Holds Furnitures, Hotspots and Origami. The two regions opened just above close
            /// after Furnitures while this class is still open, so region folds and class scope do
            /// not line up here.
            /// </summary>
            public static class BarbieBedroom
            {
                /// <summary>
                /// Every value starts with BarbieBedroom. That keeps these strings apart from the
                /// Kitchen and TrayItems classes also named Furnitures, which are distinct types
                /// that differ only by their enclosing path.
                /// </summary>
                public static class Furnitures
                {
                    /// <summary>
                    /// Entries are in character-code order. For example, "BarbieBedroomCoatRack"
                    /// comes before "BarbieBedroomDresser" because 'C' sorts before 'D'.
                    /// </summary>
                    public const string BarbieBedroomCoatRack = "BarbieBedroomCoatRack";
                    public const string BarbieBedroomDresser = "BarbieBedroomDresser";
                    public const string BarbieBedroomNightStand = "BarbieBedroomNightStand";
                    public const string BarbieBedroomOrigamiTable = "BarbieBedroomOrigamiTable";
                    public const string BarbieBedroomShelve = "BarbieBedroomShelve";
                    public const string BarbieBedroomTreasureChest = "BarbieBedroomTreasureChest";
                    public const string BarbieBedroomWardrobe = "BarbieBedroomWardrobe";
                    public const string BarbieBedroomWindow = "BarbieBedroomWindow";
                }
            #endregion

                #region Hotspots
                /// <summary>
                /// Each hotspot has its own nested class, so a value is read as
                /// Hotspots.BedHotspot.Bed rather than Hotspots.Bed. Four of the five classes hold
                /// one constant, and YogaMatHotspot holds four.
                /// </summary>
                public static class Hotspots
                {
                    public static class BedHotspot
                    {
                        /// <summary>
                        /// Holds the same text as no other constant in this file. A search for the
                        /// string "Bed" also finds it inside longer values such as PetBed01 and
                        /// RedSledPetBed, because ordinal substring tests ignore word boundaries.
                        /// </summary>
                        public const string Bed = "Bed";
                    }

                    public static class ComputerHotspot
                    {
                        /// <summary>
                        /// Same text as Wishes.WishItemVisuals.Computer, so the two constants are
                        /// interchangeable wherever only the string is compared.
                        /// </summary>
                        public const string Computer = "Computer";
                    }

                    /// <summary>
                    /// "VirtualMirror" is a suffix of "PetVirtualMirror". An EndsWith or Contains
                    /// test for "VirtualMirror" therefore matches both this value and the one in
                    /// VirtualMirrorHotspot.
                    /// </summary>
                    public static class PetVirtualMirrorHotspot
                    {
                        public const string PetVirtualMirror = "PetVirtualMirror";
                    }

                    public static class VirtualMirrorHotspot
                    {
                        public const string VirtualMirror = "VirtualMirror";
                    }

                    /// <summary>
                    /// The three cushion values share the prefix "MeditationCushion" and differ
                    /// only in the colour word at the end. A StartsWith("MeditationCushion") test
                    /// matches all three but not YogaMat.
                    /// </summary>
                    public static class YogaMatHotspot
                    {
                        public const string MeditationCushionGreen = "MeditationCushionGreen";
                        public const string MeditationCushionPink = "MeditationCushionPink";
                        public const string MeditationCushionWhite = "MeditationCushionWhite";
                        public const string YogaMat = "YogaMat";
                    }
                }
            #endregion region

                #region Origami
            /// <summary>
            /// Despite its shallower indentation, this class sits inside BarbieBedroom, because
            /// BarbieBedroom's closing brace comes after it. Its full path is
            /// InteractiveObjectConstants.Prefabs.Gameplay.BarbieBedroom.Origami.
            /// </summary>
            public static class Origami
                {
                    /// <summary>
                    /// Lives directly on Origami, one level above the four shapes in the nested
                    /// class below.
                    /// </summary>
                    public const string OrigamiStack = "OrigamiStack";

                    /// <summary>
                    /// Qualify these as Origami.Orgamis.&lt;name&gt;, using the class name as
                    /// written. The four values match Wishes.WishItemVisuals.OrigamiButterfly,
                    /// OrigamiCrane, OrigamiFlower and OrigamiFox character for character.
                    /// </summary>
                    public static class Orgamis
                    {
                        /// <summary>
                        /// Each value here starts with "Origami", as does OrigamiStack above. A
                        /// StartsWith("Origami") test matches all five strings in the Origami
                        /// class.
                        /// </summary>
                        public const string OrigamiButterfly = "OrigamiButterfly";
                        public const string OrigamiCrane = "OrigamiCrane";
                        public const string OrigamiFlower = "OrigamiFlower";
                        public const string OrigamiFox = "OrigamiFox";
                    }
                }     
            }
            #endregion

            #endregion

            #region Bathroom
            /// <summary>
            /// Holds 44 constants directly plus the nested BathBomb and Objects classes. The direct
            /// members are listed in character-code order, with numbered items spelled out one per
            /// field.
            /// </summary>
            public static class Bathroom
            {
                /// <summary>
                /// The bathroom values that start with "Bathroom" fall first in character-code
                /// order because uppercase letters sort before lowercase ones.
                /// </summary>
                public const string BathroomAccessInteractiveObject = "BathroomAccessInteractiveObject";
                public const string BathroomCabinet = "BathroomCabinet";
                public const string BathroomShower = "BathroomShower";
                public const string BathroomToilet = "BathroomToilet";
                /// <summary>
                /// The only value here with the "Bathroom_" prefix. In character-code order '_'
                /// (0x5F) sorts after 'T' (0x54), which places it after BathroomToilet and before
                /// Bathtub.
                /// </summary>
                public const string Bathroom_HairdresserMirror = "Bathroom_HairdresserMirror";
                public const string Bathtub = "Bathtub";
                public const string ConditionerBottle = "ConditionerBottle";
                /// <summary>
                /// Starts with "Cucumber", the same text as Kitchen.Food.Cucumber, so a
                /// StartsWith("Cucumber") test matches both.
                /// </summary>
                public const string CucumberInstanceMasks = "CucumberInstanceMasks";
                /// <summary>
                /// HairDryerInteractiveObject and the hair spray values all start with "Hair". A
                /// "Hair" prefix test also matches HairdresserChair and the Customizations hair
                /// values.
                /// </summary>
                public const string HairDryerInteractiveObject = "HairDryerInteractiveObject";
                /// <summary>
                /// The colour word sits between "HairSpray" and "InteractiveObject", so "HairSpray"
                /// + colour + "InteractiveObject" rebuilds each name. For example, "HairSpray" +
                /// "Blonde" + "InteractiveObject" gives this value.
                /// </summary>
                public const string HairSprayBlondeInteractiveObject = "HairSprayBlondeInteractiveObject";
                public const string HairSprayBlueInteractiveObject = "HairSprayBlueInteractiveObject";
                public const string HairSprayBrownInteractiveObject = "HairSprayBrownInteractiveObject";
                public const string HairSprayGreenInteractiveObject = "HairSprayGreenInteractiveObject";
                /// <summary>
                /// The one hair spray value with no colour word. It sorts between Green and Pink
                /// because 'I' falls between 'G' and 'P'.
                /// </summary>
                public const string HairSprayInteractiveObject = "HairSprayInteractiveObject";
                public const string HairSprayPinkInteractiveObject = "HairSprayPinkInteractiveObject";
                public const string HairSprayPurpleInteractiveObject = "HairSprayPurpleInteractiveObject";
                /// <summary>
                /// "HairSpray…" sorts before "Hairdresser…" because uppercase 'S' (0x53) precedes
                /// lowercase 'd' (0x64).
                /// </summary>
                public const string HairdresserChair = "HairdresserChair";
                public const string HalfRoundTable = "HalfRoundTable";
                public const string Lavatory = "Lavatory";
                public const string ShampooBottle = "ShampooBottle";
                /// <summary>
                /// Soap01 to Soap03, ToiletPaper01 to ToiletPaper04 and ToothBrush01 to
                /// ToothBrush05 are separate fields. Adding a number means adding its own constant,
                /// because nothing here builds names from an index.
                /// </summary>
                public const string Soap01 = "Soap01";
                public const string Soap02 = "Soap02";
                public const string Soap03 = "Soap03";
                public const string SoapDispenser = "SoapDispenser";
                public const string ToiletPaper01 = "ToiletPaper01";
                public const string ToiletPaper02 = "ToiletPaper02";
                public const string ToiletPaper03 = "ToiletPaper03";
                public const string ToiletPaper04 = "ToiletPaper04";
                /// <summary>
                /// The two-digit suffix keeps character-code order equal to numeric order up to 99.
                /// ToothBrush05 sorts before a hypothetical ToothBrush10 because '0' precedes '1'.
                /// </summary>
                public const string ToothBrush01 = "ToothBrush01";
                public const string ToothBrush02 = "ToothBrush02";
                public const string ToothBrush03 = "ToothBrush03";
                public const string ToothBrush04 = "ToothBrush04";
                public const string ToothBrush05 = "ToothBrush05";
                /// <summary>
                /// Starts with "ToothBrush" like the five plain toothbrush values. A "ToothBrush"
                /// prefix test catches these five, the plain five and both ToothBrushHolder values.
                /// </summary>
                public const string ToothBrushElectric01 = "ToothBrushElectric01";
                public const string ToothBrushElectric02 = "ToothBrushElectric02";
                public const string ToothBrushElectric03 = "ToothBrushElectric03";
                public const string ToothBrushElectric04 = "ToothBrushElectric04";
                public const string ToothBrushElectric05 = "ToothBrushElectric05";
                /// <summary>
                /// Holder numbers run 01 and 02 only. Each is its own field.
                /// </summary>
                public const string ToothBrushHolder01 = "ToothBrushHolder01";
                public const string ToothBrushHolder02 = "ToothBrushHolder02";
                /// <summary>
                /// Shares only "Tooth" with the ToothBrush values. It sorts after all of them
                /// because lowercase 'p' (0x70) follows uppercase 'B' (0x42).
                /// </summary>
                public const string Toothpaste = "Toothpaste";
                public const string TowelBars = "TowelBars";
                public const string TowelHook = "TowelHook";
                /// <summary>
                /// Last entry in the direct list because 'W' is the highest leading letter here.
                /// </summary>
                public const string WindowCleaner = "WindowCleaner";

                #region Bath Bomb
                /// <summary>
                /// The class name is BathBomb, but each value is spelled "Bathbomb" with a
                /// lowercase b. Ordinal comparison is case-sensitive, so "BathBomb01" would not
                /// equal Bathbomb01.
                /// </summary>
                public static class BathBomb
                {
                    /// <summary>
                    /// Numbers run 01 to 05 with no gaps. Each is a separate field.
                    /// </summary>
                    public const string Bathbomb01 = "Bathbomb01";
                    public const string Bathbomb02 = "Bathbomb02";
                    public const string Bathbomb03 = "Bathbomb03";
                    public const string Bathbomb04 = "Bathbomb04";
                    public const string Bathbomb05 = "Bathbomb05";
                }
                #endregion

                #region Objects
                /// <summary>
                /// Holds a hair brush and perfume values nested under Bathroom. Full path:
                /// InteractiveObjectConstants.Prefabs.Gameplay.Bathroom.Objects.
                /// </summary>
                public static class Objects
                {
                    public const string HairBrushInteractiveObject = "HairBrushInteractiveObject";
                    /// <summary>
                    /// Perfume values place the number between underscores, as in
                    /// "Perfume_01_InteractiveObject". The shown numbers are 01, 02, 03 and 05.
                    /// </summary>
                    public const string Perfume_01_InteractiveObject = "Perfume_01_InteractiveObject";
                    public const string Perfume_02_InteractiveObject = "Perfume_02_InteractiveObject";
                    public const string Perfume_03_InteractiveObject = "Perfume_03_InteractiveObject";
                    public const string Perfume_05_InteractiveObject = "Perfume_05_InteractiveObject";
                }
                #endregion
            }
            #endregion

            #region Canvas
            /// <summary>
            /// Inside Gameplay, the simple name Canvas binds to this nested class before the
            /// UnityEngine.Canvas type brought in by the using directive, because C# looks in
            /// enclosing types before imported namespaces. Code in that scope that needs the engine
            /// type must write UnityEngine.Canvas.
            /// </summary>
            public static class Canvas
            {
                /// <summary>
                /// "KitchenCanvas" is a prefix of "KitchenCanvasGroup", so a
                /// StartsWith("KitchenCanvas") test matches both values.
                /// </summary>
                public const string KitchenCanvas = "KitchenCanvas";
                public const string KitchenCanvasGroup = "KitchenCanvasGroup";
            }
            #endregion

            #region Characters
            /// <summary>
            /// Sixteen values, each ending in "InteractiveObject". Thirteen of them appear with
            /// identical text in Wishes.WishItemVisuals. The exceptions are Mannequin, PetMannequin
            /// and DJ, whose wish counterpart differs in case.
            /// </summary>
            public static class Characters
            {
                /// <summary>
                /// Entries are in character-code order. DJInteractiveObject follows
                /// ChelseaInteractiveObject and precedes DaisyInteractiveObject because 'J' (0x4A)
                /// sorts before 'a' (0x61).
                /// </summary>
                public const string BarbieInteractiveObject = "BarbieInteractiveObject";
                public const string BlissaInteractiveObject = "BlissaInteractiveObject";
                public const string ChelseaInteractiveObject = "ChelseaInteractiveObject";
                /// <summary>
                /// Spelled with uppercase "DJ". Wishes.WishItemVisuals.DjInteractiveObject uses
                /// "Dj", and under ordinal comparison "DJInteractiveObject" ==
                /// "DjInteractiveObject" is false.
                /// </summary>
                public const string DJInteractiveObject = "DJInteractiveObject";
                public const string DaisyInteractiveObject = "DaisyInteractiveObject";
                public const string HoneyInteractiveObject = "HoneyInteractiveObject";
                public const string KenInteractiveObject = "KenInteractiveObject";
                /// <summary>
                /// "MannequinInteractiveObject" is a suffix of "PetMannequinInteractiveObject", so
                /// an EndsWith test for this value also matches the pet one.
                /// </summary>
                public const string MannequinInteractiveObject = "MannequinInteractiveObject";
                public const string NikkiInteractiveObject = "NikkiInteractiveObject";
                public const string PetMannequinInteractiveObject = "PetMannequinInteractiveObject";
                public const string ReneeInteractiveObject = "ReneeInteractiveObject";
                public const string RookieInteractiveObject = "RookieInteractiveObject";
                public const string SkipperInteractiveObject = "SkipperInteractiveObject";
                public const string StacieInteractiveObject = "StacieInteractiveObject";
                public const string TaffyInteractiveObject = "TaffyInteractiveObject";
                public const string TeresaInteractiveObject = "TeresaInteractiveObject";

                #region Customizations
                /// <summary>
                /// The largest group: 447 constants in one flat class, in character-code order.
                /// Most values end in "InteractiveObject", but BathTowel1 to BathTowel4, the
                /// BubbleMask and FaceMaskBag values and the two AnimalBonnyOutfit values do not.
                /// The four Birthday hat values end in "InterativeObject", which
                /// EndsWith("InteractiveObject") does not match.
                /// </summary>
                public static class Customizations
                {
                    /// <summary>
                    /// These stems join the two numbered parts with an underscore ("Acc01_Tex01"),
                    /// while most later stems join them directly ("Bottom00Tex01"). Per stem, the
                    /// numbers run to 04, 04, 04, 04, 05 and 07 for Acc01 to Acc06.
                    /// </summary>
                    public const string Acc01_Tex01InteractiveObject = "Acc01_Tex01InteractiveObject";
                    public const string Acc01_Tex02InteractiveObject = "Acc01_Tex02InteractiveObject";
                    public const string Acc01_Tex03InteractiveObject = "Acc01_Tex03InteractiveObject";
                    public const string Acc01_Tex04InteractiveObject = "Acc01_Tex04InteractiveObject";
                    public const string Acc02_Tex01InteractiveObject = "Acc02_Tex01InteractiveObject";
                    public const string Acc02_Tex02InteractiveObject = "Acc02_Tex02InteractiveObject";
                    public const string Acc02_Tex03InteractiveObject = "Acc02_Tex03InteractiveObject";
                    public const string Acc02_Tex04InteractiveObject = "Acc02_Tex04InteractiveObject";
                    public const string Acc03_Tex01InteractiveObject = "Acc03_Tex01InteractiveObject";
                    public const string Acc03_Tex02InteractiveObject = "Acc03_Tex02InteractiveObject";
                    public const string Acc03_Tex03InteractiveObject = "Acc03_Tex03InteractiveObject";
                    public const string Acc03_Tex04InteractiveObject = "Acc03_Tex04InteractiveObject";
                    public const string Acc04_Tex01InteractiveObject = "Acc04_Tex01InteractiveObject";
                    public const string Acc04_Tex02InteractiveObject = "Acc04_Tex02InteractiveObject";
                    public const string Acc04_Tex03InteractiveObject = "Acc04_Tex03InteractiveObject";
                    public const string Acc04_Tex04InteractiveObject = "Acc04_Tex04InteractiveObject";
                    public const string Acc05_Tex01InteractiveObject = "Acc05_Tex01InteractiveObject";
                    public const string Acc05_Tex02InteractiveObject = "Acc05_Tex02InteractiveObject";
                    public const string Acc05_Tex03InteractiveObject = "Acc05_Tex03InteractiveObject";
                    public const string Acc05_Tex04InteractiveObject = "Acc05_Tex04InteractiveObject";
                    public const string Acc05_Tex05InteractiveObject = "Acc05_Tex05InteractiveObject";
                    /// <summary>
                    /// Acc06 has seven numbered variants, the most of any Acc stem. Each is a
                    /// separate field from Tex01 to Tex07.
                    /// </summary>
                    public const string Acc06_Tex01InteractiveObject = "Acc06_Tex01InteractiveObject";
                    public const string Acc06_Tex02InteractiveObject = "Acc06_Tex02InteractiveObject";
                    public const string Acc06_Tex03InteractiveObject = "Acc06_Tex03InteractiveObject";
                    public const string Acc06_Tex04InteractiveObject = "Acc06_Tex04InteractiveObject";
                    public const string Acc06_Tex05InteractiveObject = "Acc06_Tex05InteractiveObject";
                    public const string Acc06_Tex06InteractiveObject = "Acc06_Tex06InteractiveObject";
                    public const string Acc06_Tex07InteractiveObject = "Acc06_Tex07InteractiveObject";
                    /// <summary>
                    /// These two values end in "FullVisualEaster", not "InteractiveObject". They
                    /// sort between the Acc and AnimalCollar values because "AnimalB" precedes
                    /// "AnimalC".
                    /// </summary>
                    public const string AnimalBonnyOutfit01FullVisualEaster = "AnimalBonnyOutfit01FullVisualEaster";
                    public const string AnimalBonnyOutfit02FullVisualEaster = "AnimalBonnyOutfit02FullVisualEaster";
                    /// <summary>
                    /// AnimalCollar values follow stem + two-digit number + "Tex" + two-digit
                    /// number + "InteractiveObject". Example: "AnimalCollarBonny" + "01" + "Tex" +
                    /// "02" + "InteractiveObject" gives AnimalCollarBonny01Tex02InteractiveObject.
                    /// </summary>
                    public const string AnimalCollarBonny01Tex01InteractiveObject = "AnimalCollarBonny01Tex01InteractiveObject";
                    public const string AnimalCollarBonny01Tex02InteractiveObject = "AnimalCollarBonny01Tex02InteractiveObject";
                    /// <summary>
                    /// One of the few AnimalCollar values with no "Tex" part:
                    /// "AnimalCollarChef01InteractiveObject".
                    /// </summary>
                    public const string AnimalCollarChef01InteractiveObject = "AnimalCollarChef01InteractiveObject";
                    public const string AnimalCollarGameDevMic01Tex01InteractiveObject = "AnimalCollarGameDevMic01Tex01InteractiveObject";
                    public const string AnimalCollarGameDevMic01Tex02InteractiveObject = "AnimalCollarGameDevMic01Tex02InteractiveObject";
                    public const string AnimalCollarHipHopChain01Tex01InteractiveObject = "AnimalCollarHipHopChain01Tex01InteractiveObject";
                    public const string AnimalCollarHipHopChain01Tex02InteractiveObject = "AnimalCollarHipHopChain01Tex02InteractiveObject";
                    /// <summary>
                    /// Sorts after HipHopChain because "HipHopC" precedes "HipHopH".
                    /// </summary>
                    public const string AnimalCollarHipHopHeadPhones01Tex01InteractiveObject = "AnimalCollarHipHopHeadPhones01Tex01InteractiveObject";
                    public const string AnimalCollarHipHopHeadPhones01Tex02InteractiveObject = "AnimalCollarHipHopHeadPhones01Tex02InteractiveObject";
                    public const string AnimalCollarPainter01Tex01InteractiveObject = "AnimalCollarPainter01Tex01InteractiveObject";
                    public const string AnimalCollarScarf01Tex01InteractiveObject = "AnimalCollarScarf01Tex01InteractiveObject";
                    public const string AnimalCollarScarf01Tex02InteractiveObject = "AnimalCollarScarf01Tex02InteractiveObject";
                    public const string AnimalCollarScarf02Tex01InteractiveObject = "AnimalCollarScarf02Tex01InteractiveObject";
                    public const string AnimalCollarScarf02Tex02InteractiveObject = "AnimalCollarScarf02Tex02InteractiveObject";
                    public const string AnimalCollarScarf03Tex01InteractiveObject = "AnimalCollarScarf03Tex01InteractiveObject";
                    public const string AnimalCollarScarf03Tex02InteractiveObject = "AnimalCollarScarf03Tex02InteractiveObject";
                    public const string AnimalCollarScarf03Tex03InteractiveObject = "AnimalCollarScarf03Tex03InteractiveObject";
                    public const string AnimalCollarScarf03Tex04InteractiveObject = "AnimalCollarScarf03Tex04InteractiveObject";
                    public const string AnimalCollarScarf04Tex01InteractiveObject = "AnimalCollarScarf04Tex01InteractiveObject";
                    public const string AnimalCollarScarf04Tex02InteractiveObject = "AnimalCollarScarf04Tex02InteractiveObject";
                    public const string AnimalCollarScarf05Tex01InteractiveObject = "AnimalCollarScarf05Tex01InteractiveObject";
                    public const string AnimalCollarScarf05Tex02InteractiveObject = "AnimalCollarScarf05Tex02InteractiveObject";
                    /// <summary>
                    /// "AnimalCollarScarf…" sorts before "AnimalCollarScientific…" because the
                    /// fourth letters 'a' and 'i' decide.
                    /// </summary>
                    public const string AnimalCollarScientific01Tex01InteractiveObject = "AnimalCollarScientific01Tex01InteractiveObject";
                    public const string AnimalCollarTie01Tex01InteractiveObject = "AnimalCollarTie01Tex01InteractiveObject";
                    public const string AnimalCollarTie01Tex02InteractiveObject = "AnimalCollarTie01Tex02InteractiveObject";
                    public const string AnimalCollarTie01Tex03InteractiveObject = "AnimalCollarTie01Tex03InteractiveObject";
                    /// <summary>
                    /// The AnimalGlasses values use the same stem-number-Tex-number pattern. The
                    /// plain "AnimalGlasses01" stem sorts ahead of the named ones because '0'
                    /// precedes any letter.
                    /// </summary>
                    public const string AnimalGlasses01Tex01InteractiveObject = "AnimalGlasses01Tex01InteractiveObject";
                    public const string AnimalGlasses01Tex02InteractiveObject = "AnimalGlasses01Tex02InteractiveObject";
                    public const string AnimalGlassesGameDev01Tex01InteractiveObject = "AnimalGlassesGameDev01Tex01InteractiveObject";
                    public const string AnimalGlassesGameDev01Tex02InteractiveObject = "AnimalGlassesGameDev01Tex02InteractiveObject";
                    public const string AnimalGlassesGoogles01Tex01InteractiveObject = "AnimalGlassesGoogles01Tex01InteractiveObject";
                    public const string AnimalGlassesHipHop01Tex01InteractiveObject = "AnimalGlassesHipHop01Tex01InteractiveObject";
                    public const string AnimalGlassesHipHop01Tex02InteractiveObject = "AnimalGlassesHipHop01Tex02InteractiveObject";
                    public const string AnimalGlassesScientific01Tex01InteractiveObject = "AnimalGlassesScientific01Tex01InteractiveObject";
                    public const string AnimalGlassesShades01Tex01InteractiveObject = "AnimalGlassesShades01Tex01InteractiveObject";
                    public const string AnimalGlassesShades01Tex02InteractiveObject = "AnimalGlassesShades01Tex02InteractiveObject";
                    /// <summary>
                    /// AnimalHat01 to AnimalHat05 come first. The named stems Bonny, Chef and
                    /// Painter follow because digits sort before uppercase letters.
                    /// </summary>
                    public const string AnimalHat01Tex01InteractiveObject = "AnimalHat01Tex01InteractiveObject";
                    public const string AnimalHat02Tex01InteractiveObject = "AnimalHat02Tex01InteractiveObject";
                    public const string AnimalHat02Tex02InteractiveObject = "AnimalHat02Tex02InteractiveObject";
                    public const string AnimalHat03Tex01InteractiveObject = "AnimalHat03Tex01InteractiveObject";
                    public const string AnimalHat03Tex02InteractiveObject = "AnimalHat03Tex02InteractiveObject";
                    public const string AnimalHat04Tex01InteractiveObject = "AnimalHat04Tex01InteractiveObject";
                    public const string AnimalHat04Tex02InteractiveObject = "AnimalHat04Tex02InteractiveObject";
                    public const string AnimalHat04Tex03InteractiveObject = "AnimalHat04Tex03InteractiveObject";
                    public const string AnimalHat05Tex01InteractiveObject = "AnimalHat05Tex01InteractiveObject";
                    public const string AnimalHat05Tex02InteractiveObject = "AnimalHat05Tex02InteractiveObject";
                    public const string AnimalHatBonny01Tex01InteractiveObject = "AnimalHatBonny01Tex01InteractiveObject";
                    public const string AnimalHatBonny01Tex02InteractiveObject = "AnimalHatBonny01Tex02InteractiveObject";
                    public const string AnimalHatChef01Tex01InteractiveObject = "AnimalHatChef01Tex01InteractiveObject";
                    public const string AnimalHatPainter01Tex01InteractiveObject = "AnimalHatPainter01Tex01InteractiveObject";
                    /// <summary>
                    /// AnimalHeadBow sorts between AnimalHat and AnimalHipHop because 'e' falls
                    /// between 'a' and 'i'.
                    /// </summary>
                    public const string AnimalHeadBow01Tex01InteractiveObject = "AnimalHeadBow01Tex01InteractiveObject";
                    public const string AnimalHeadBow01Tex02InteractiveObject = "AnimalHeadBow01Tex02InteractiveObject";
                    public const string AnimalHipHopCap01Tex01InteractiveObject = "AnimalHipHopCap01Tex01InteractiveObject";
                    public const string AnimalHipHopCap01Tex02InteractiveObject = "AnimalHipHopCap01Tex02InteractiveObject";
                    public const string AnimalHipHopHat01Tex01InteractiveObject = "AnimalHipHopHat01Tex01InteractiveObject";
                    public const string AnimalHipHopHat01Tex02InteractiveObject = "AnimalHipHopHat01Tex02InteractiveObject";
                    /// <summary>
                    /// A two-variant stem, Tex01 and Tex02, like most AnimalTop stems below.
                    /// </summary>
                    public const string AnimalMohawk01Tex01InteractiveObject = "AnimalMohawk01Tex01InteractiveObject";
                    public const string AnimalMohawk01Tex02InteractiveObject = "AnimalMohawk01Tex02InteractiveObject";
                    /// <summary>
                    /// AnimalTop01 to AnimalTop03 precede the named AnimalTop stems, since digits
                    /// sort before letters. Top03 has three variants, and the other two numbered
                    /// stems have two.
                    /// </summary>
                    public const string AnimalTop01Tex01InteractiveObject = "AnimalTop01Tex01InteractiveObject";
                    public const string AnimalTop01Tex02InteractiveObject = "AnimalTop01Tex02InteractiveObject";
                    public const string AnimalTop02Tex01InteractiveObject = "AnimalTop02Tex01InteractiveObject";
                    public const string AnimalTop02Tex02InteractiveObject = "AnimalTop02Tex02InteractiveObject";
                    public const string AnimalTop03Tex01InteractiveObject = "AnimalTop03Tex01InteractiveObject";
                    public const string AnimalTop03Tex02InteractiveObject = "AnimalTop03Tex02InteractiveObject";
                    public const string AnimalTop03Tex03InteractiveObject = "AnimalTop03Tex03InteractiveObject";
                    public const string AnimalTopBallerina01Tex01InteractiveObject = "AnimalTopBallerina01Tex01InteractiveObject";
                    public const string AnimalTopBallerina01Tex02InteractiveObject = "AnimalTopBallerina01Tex02InteractiveObject";
                    /// <summary>
                    /// "AnimalTopBallerina" precedes "AnimalTopBathrobe" because the sixth letter
                    /// pair 'l' vs 't' decides.
                    /// </summary>
                    public const string AnimalTopBathrobe01Tex01InteractiveObject = "AnimalTopBathrobe01Tex01InteractiveObject";
                    public const string AnimalTopBathrobe01Tex02InteractiveObject = "AnimalTopBathrobe01Tex02InteractiveObject";
                    public const string AnimalTopBonny01Tex01InteractiveObject = "AnimalTopBonny01Tex01InteractiveObject";
                    public const string AnimalTopBonny01Tex02InteractiveObject = "AnimalTopBonny01Tex02InteractiveObject";
                    public const string AnimalTopChef01Tex01InteractiveObject = "AnimalTopChef01Tex01InteractiveObject";
                    public const string AnimalTopDanceDress01Tex01InteractiveObject = "AnimalTopDanceDress01Tex01InteractiveObject";
                    public const string AnimalTopDanceDress01Tex02InteractiveObject = "AnimalTopDanceDress01Tex02InteractiveObject";
                    /// <summary>
                    /// AnimalTopDress02 has four variants, Tex01 to Tex04. AnimalTopDress01 has
                    /// two.
                    /// </summary>
                    public const string AnimalTopDress01Tex01InteractiveObject = "AnimalTopDress01Tex01InteractiveObject";
                    public const string AnimalTopDress01Tex02InteractiveObject = "AnimalTopDress01Tex02InteractiveObject";
                    public const string AnimalTopDress02Tex01InteractiveObject = "AnimalTopDress02Tex01InteractiveObject";
                    public const string AnimalTopDress02Tex02InteractiveObject = "AnimalTopDress02Tex02InteractiveObject";
                    public const string AnimalTopDress02Tex03InteractiveObject = "AnimalTopDress02Tex03InteractiveObject";
                    public const string AnimalTopDress02Tex04InteractiveObject = "AnimalTopDress02Tex04InteractiveObject";
                    public const string AnimalTopGameDev01Tex01InteractiveObject = "AnimalTopGameDev01Tex01InteractiveObject";
                    public const string AnimalTopGameDev01Tex02InteractiveObject = "AnimalTopGameDev01Tex02InteractiveObject";
                    /// <summary>
                    /// AnimalTopGarden01 has four variants. It sorts after GameDev because "Gar"
                    /// follows "Gam".
                    /// </summary>
                    public const string AnimalTopGarden01Tex01InteractiveObject = "AnimalTopGarden01Tex01InteractiveObject";
                    public const string AnimalTopGarden01Tex02InteractiveObject = "AnimalTopGarden01Tex02InteractiveObject";
                    public const string AnimalTopGarden01Tex03InteractiveObject = "AnimalTopGarden01Tex03InteractiveObject";
                    public const string AnimalTopGarden01Tex04InteractiveObject = "AnimalTopGarden01Tex04InteractiveObject";
                    public const string AnimalTopHipHop01Tex01InteractiveObject = "AnimalTopHipHop01Tex01InteractiveObject";
                    public const string AnimalTopHipHop01Tex02InteractiveObject = "AnimalTopHipHop01Tex02InteractiveObject";
                    public const string AnimalTopHipHop02Tex01InteractiveObject = "AnimalTopHipHop02Tex01InteractiveObject";
                    public const string AnimalTopHipHop02Tex02InteractiveObject = "AnimalTopHipHop02Tex02InteractiveObject";
                    public const string AnimalTopJeanJacket01Tex01InteractiveObject = "AnimalTopJeanJacket01Tex01InteractiveObject";
                    public const string AnimalTopJeanJacket01Tex02InteractiveObject = "AnimalTopJeanJacket01Tex02InteractiveObject";
                    /// <summary>
                    /// AnimalTopOutfit01 has a single variant, Tex01.
                    /// </summary>
                    public const string AnimalTopOutfit01Tex01InteractiveObject = "AnimalTopOutfit01Tex01InteractiveObject";
                    public const string AnimalTopPainter01Tex01InteractiveObject = "AnimalTopPainter01Tex01InteractiveObject";
                    /// <summary>
                    /// AnimalTopPyjama01 has four variants, Tex01 to Tex04.
                    /// </summary>
                    public const string AnimalTopPyjama01Tex01InteractiveObject = "AnimalTopPyjama01Tex01InteractiveObject";
                    public const string AnimalTopPyjama01Tex02InteractiveObject = "AnimalTopPyjama01Tex02InteractiveObject";
                    public const string AnimalTopPyjama01Tex03InteractiveObject = "AnimalTopPyjama01Tex03InteractiveObject";
                    public const string AnimalTopPyjama01Tex04InteractiveObject = "AnimalTopPyjama01Tex04InteractiveObject";
                    public const string AnimalTopSurfer01Tex01InteractiveObject = "AnimalTopSurfer01Tex01InteractiveObject";
                    public const string AnimalTopSurfer01Tex02InteractiveObject = "AnimalTopSurfer01Tex02InteractiveObject";
                    /// <summary>
                    /// Three stems share the prefix "AnimalTopWaterSuit": the bare one and the
                    /// Shark and Shorts ones. A StartsWith("AnimalTopWaterSuit") test matches all
                    /// six values.
                    /// </summary>
                    public const string AnimalTopWaterSuit01Tex01InteractiveObject = "AnimalTopWaterSuit01Tex01InteractiveObject";
                    public const string AnimalTopWaterSuit01Tex02InteractiveObject = "AnimalTopWaterSuit01Tex02InteractiveObject";
                    public const string AnimalTopWaterSuitShark01Tex01InteractiveObject = "AnimalTopWaterSuitShark01Tex01InteractiveObject";
                    public const string AnimalTopWaterSuitShark01Tex02InteractiveObject = "AnimalTopWaterSuitShark01Tex02InteractiveObject";
                    public const string AnimalTopWaterSuitShorts01Tex01InteractiveObject = "AnimalTopWaterSuitShorts01Tex01InteractiveObject";
                    public const string AnimalTopWaterSuitShorts01Tex02InteractiveObject = "AnimalTopWaterSuitShorts01Tex02InteractiveObject";
                    public const string AnimalTopYoga01Tex01InteractiveObject = "AnimalTopYoga01Tex01InteractiveObject";
                    public const string AnimalTopYoga01Tex02InteractiveObject = "AnimalTopYoga01Tex02InteractiveObject";
                    /// <summary>
                    /// Sorts after every "Animal…" value because "Ant" follows "Ani".
                    /// </summary>
                    public const string AntlersInteractiveObject = "AntlersInteractiveObject";
                    /// <summary>
                    /// BarbieSwimSuit02 to 08 are numbered. The unnumbered
                    /// BarbieSwimSuitInteractiveObject sorts last of the group because 'I' follows
                    /// every digit.
                    /// </summary>
                    public const string BarbieSwimSuit02InteractiveObject = "BarbieSwimSuit02InteractiveObject";
                    public const string BarbieSwimSuit03InteractiveObject = "BarbieSwimSuit03InteractiveObject";
                    public const string BarbieSwimSuit04InteractiveObject = "BarbieSwimSuit04InteractiveObject";
                    public const string BarbieSwimSuit05InteractiveObject = "BarbieSwimSuit05InteractiveObject";
                    public const string BarbieSwimSuit06InteractiveObject = "BarbieSwimSuit06InteractiveObject";
                    public const string BarbieSwimSuit07InteractiveObject = "BarbieSwimSuit07InteractiveObject";
                    public const string BarbieSwimSuit08InteractiveObject = "BarbieSwimSuit08InteractiveObject";
                    public const string BarbieSwimSuitInteractiveObject = "BarbieSwimSuitInteractiveObject";
                    /// <summary>
                    /// No "InteractiveObject" suffix. BathTowel1 to BathTowel4 use a single-digit
                    /// number. "BathTowel" sorts before "Bathrobes" because uppercase 'T' precedes
                    /// lowercase 'r'.
                    /// </summary>
                    public const string BathTowel1 = "BathTowel1";
                    public const string BathTowel2 = "BathTowel2";
                    public const string BathTowel3 = "BathTowel3";
                    public const string BathTowel4 = "BathTowel4";
                    /// <summary>
                    /// Bathrobes01 has four texture variants, Tex01 to Tex04.
                    /// </summary>
                    public const string Bathrobes01Tex01InteractiveObject = "Bathrobes01Tex01InteractiveObject";
                    public const string Bathrobes01Tex02InteractiveObject = "Bathrobes01Tex02InteractiveObject";
                    public const string Bathrobes01Tex03InteractiveObject = "Bathrobes01Tex03InteractiveObject";
                    public const string Bathrobes01Tex04InteractiveObject = "Bathrobes01Tex04InteractiveObject";
                    /// <summary>
                    /// The four Birthday hat values end in "InterativeObject". A test for the
                    /// "InteractiveObject" suffix returns false for them.
                    /// </summary>
                    public const string BirthdayBlueHatInterativeObject = "BirthdayBlueHatInterativeObject";
                    public const string BirthdayPinkHatInterativeObject = "BirthdayPinkHatInterativeObject";
                    public const string BirthdayStarHatInterativeObject = "BirthdayStarHatInterativeObject";
                    public const string BirthdayYellowHatInterativeObject = "BirthdayYellowHatInterativeObject";
                    /// <summary>
                    /// Two Blissa values share the prefix "Blissa" with
                    /// Characters.BlissaInteractiveObject, so a StartsWith("Blissa") test matches
                    /// all three.
                    /// </summary>
                    public const string BlissaCollarInteractiveObject = "BlissaCollarInteractiveObject";
                    public const string BlissaNudeBodyInteractiveObject = "BlissaNudeBodyInteractiveObject";
                    /// <summary>
                    /// Bottom00 has eight variants, Tex01 to Tex08. Later Bottom stems have between
                    /// one and six, and numbers 09 and 10 do not appear.
                    /// </summary>
                    public const string Bottom00Tex01InteractiveObject = "Bottom00Tex01InteractiveObject";
                    public const string Bottom00Tex02InteractiveObject = "Bottom00Tex02InteractiveObject";
                    public const string Bottom00Tex03InteractiveObject = "Bottom00Tex03InteractiveObject";
                    public const string Bottom00Tex04InteractiveObject = "Bottom00Tex04InteractiveObject";
                    public const string Bottom00Tex05InteractiveObject = "Bottom00Tex05InteractiveObject";
                    public const string Bottom00Tex06InteractiveObject = "Bottom00Tex06InteractiveObject";
                    public const string Bottom00Tex07InteractiveObject = "Bottom00Tex07InteractiveObject";
                    public const string Bottom00Tex08InteractiveObject = "Bottom00Tex08InteractiveObject";
                    public const string Bottom01Tex01InteractiveObject = "Bottom01Tex01InteractiveObject";
                    public const string Bottom01Tex02InteractiveObject = "Bottom01Tex02InteractiveObject";
                    public const string Bottom02Tex01InteractiveObject = "Bottom02Tex01InteractiveObject";
                    public const string Bottom02Tex02InteractiveObject = "Bottom02Tex02InteractiveObject";
                    public const string Bottom02Tex03InteractiveObject = "Bottom02Tex03InteractiveObject";
                    public const string Bottom02Tex04InteractiveObject = "Bottom02Tex04InteractiveObject";
                    public const string Bottom02Tex05InteractiveObject = "Bottom02Tex05InteractiveObject";
                    public const string Bottom02Tex06InteractiveObject = "Bottom02Tex06InteractiveObject";
                    public const string Bottom03Tex01InteractiveObject = "Bottom03Tex01InteractiveObject";
                    public const string Bottom03Tex02InteractiveObject = "Bottom03Tex02InteractiveObject";
                    public const string Bottom04Tex01InteractiveObject = "Bottom04Tex01InteractiveObject";
                    public const string Bottom05Tex01InteractiveObject = "Bottom05Tex01InteractiveObject";
                    public const string Bottom06Tex01InteractiveObject = "Bottom06Tex01InteractiveObject";
                    public const string Bottom07Tex01InteractiveObject = "Bottom07Tex01InteractiveObject";
                    public const string Bottom07Tex02InteractiveObject = "Bottom07Tex02InteractiveObject";
                    public const string Bottom07Tex03InteractiveObject = "Bottom07Tex03InteractiveObject";
                    public const string Bottom08Tex01InteractiveObject = "Bottom08Tex01InteractiveObject";
                    public const string Bottom11Tex01InteractiveObject = "Bottom11Tex01InteractiveObject";
                    /// <summary>
                    /// BottomYoga02 sorts after Bottom11 because 'Y' follows '1'. It has eight
                    /// variants, Tex01 to Tex08.
                    /// </summary>
                    public const string BottomYoga02Tex01InteractiveObject = "BottomYoga02Tex01InteractiveObject";
                    public const string BottomYoga02Tex02InteractiveObject = "BottomYoga02Tex02InteractiveObject";
                    public const string BottomYoga02Tex03InteractiveObject = "BottomYoga02Tex03InteractiveObject";
                    public const string BottomYoga02Tex04InteractiveObject = "BottomYoga02Tex04InteractiveObject";
                    public const string BottomYoga02Tex05InteractiveObject = "BottomYoga02Tex05InteractiveObject";
                    public const string BottomYoga02Tex06InteractiveObject = "BottomYoga02Tex06InteractiveObject";
                    public const string BottomYoga02Tex07InteractiveObject = "BottomYoga02Tex07InteractiveObject";
                    public const string BottomYoga02Tex08InteractiveObject = "BottomYoga02Tex08InteractiveObject";
                    /// <summary>
                    /// Nine BubbleMask values with no number or "InteractiveObject" suffix. Each is
                    /// named by a plain word and sorted by character code, for example "CatEars"
                    /// before "Crown" because 'a' precedes 'r'.
                    /// </summary>
                    public const string BubbleMaskBeard = "BubbleMaskBeard";
                    public const string BubbleMaskCatEars = "BubbleMaskCatEars";
                    public const string BubbleMaskCrown = "BubbleMaskCrown";
                    public const string BubbleMaskGlasses = "BubbleMaskGlasses";
                    public const string BubbleMaskHorns = "BubbleMaskHorns";
                    public const string BubbleMaskMustacheEyeBrows = "BubbleMaskMustacheEyeBrows";
                    public const string BubbleMaskRabbitEars = "BubbleMaskRabbitEars";
                    public const string BubbleMaskTopHat = "BubbleMaskTopHat";
                    public const string BubbleMaskUnicornEars = "BubbleMaskUnicornEars";
                    /// <summary>
                    /// Chelsea-prefixed clothing values sit together by sort order. A
                    /// StartsWith("Chelsea") test here also matches Hair12ChelseaInteractiveObject
                    /// only if the test is Contains, since that value starts with "Hair".
                    /// </summary>
                    public const string ChelseaBottom08Tex01InteractiveObject = "ChelseaBottom08Tex01InteractiveObject";
                    public const string ChelseaDress14Tex01InteractiveObject = "ChelseaDress14Tex01InteractiveObject";
                    public const string ChelseaShoe00Tex01InteractiveObject = "ChelseaShoe00Tex01InteractiveObject";
                    public const string ChelseaShoe01Tex01InteractiveObject = "ChelseaShoe01Tex01InteractiveObject";
                    /// <summary>
                    /// Dress01 to Dress13 each have a single variant, Tex01, except Dress02, which
                    /// has two. ChelseaDress14Tex01InteractiveObject above continues the number
                    /// under a different prefix.
                    /// </summary>
                    public const string Dress01Tex01InteractiveObject = "Dress01Tex01InteractiveObject";
                    public const string Dress02Tex01InteractiveObject = "Dress02Tex01InteractiveObject";
                    public const string Dress02Tex02InteractiveObject = "Dress02Tex02InteractiveObject";
                    public const string Dress03Tex01InteractiveObject = "Dress03Tex01InteractiveObject";
                    public const string Dress04Tex01InteractiveObject = "Dress04Tex01InteractiveObject";
                    public const string Dress05Tex01InteractiveObject = "Dress05Tex01InteractiveObject";
                    public const string Dress06Tex01InteractiveObject = "Dress06Tex01InteractiveObject";
                    public const string Dress07Tex01InteractiveObject = "Dress07Tex01InteractiveObject";
                    public const string Dress08Tex01InteractiveObject = "Dress08Tex01InteractiveObject";
                    public const string Dress09Tex01InteractiveObject = "Dress09Tex01InteractiveObject";
                    public const string Dress10Tex01InteractiveObject = "Dress10Tex01InteractiveObject";
                    public const string Dress11Tex01InteractiveObject = "Dress11Tex01InteractiveObject";
                    public const string Dress12Tex01InteractiveObject = "Dress12Tex01InteractiveObject";
                    public const string Dress13Tex01InteractiveObject = "Dress13Tex01InteractiveObject";
                    /// <summary>
                    /// FaceMaskBag values use three-digit numbers and no suffix. The shown numbers
                    /// are 001, 002, 003 and 005.
                    /// </summary>
                    public const string FaceMaskBag001 = "FaceMaskBag001";
                    public const string FaceMaskBag002 = "FaceMaskBag002";
                    public const string FaceMaskBag003 = "FaceMaskBag003";
                    public const string FaceMaskBag005 = "FaceMaskBag005";
                    /// <summary>
                    /// Two glasses values with the character name before the number:
                    /// "GlassesBarbie01", "GlassesBarbie02".
                    /// </summary>
                    public const string GlassesBarbie01InteractiveObject = "GlassesBarbie01InteractiveObject";
                    public const string GlassesBarbie02InteractiveObject = "GlassesBarbie02InteractiveObject";
                    /// <summary>
                    /// Hair values put the number first and, on some, a character name after it.
                    /// Example: "Hair" + "06" + "Nikki" + "InteractiveObject".
                    /// Hair01BarbieInteractiveObject and Hair02InteractiveObject show both forms
                    /// side by side. A Contains("Nikki") test finds the Nikki-tagged hair values in
                    /// any position.
                    /// </summary>
                    public const string Hair01BarbieInteractiveObject = "Hair01BarbieInteractiveObject";
                    public const string Hair02InteractiveObject = "Hair02InteractiveObject";
                    public const string Hair03InteractiveObject = "Hair03InteractiveObject";
                    public const string Hair04InteractiveObject = "Hair04InteractiveObject";
                    public const string Hair05InteractiveObject = "Hair05InteractiveObject";
                    public const string Hair06NikkiInteractiveObject = "Hair06NikkiInteractiveObject";
                    public const string Hair07TeresaInteractiveObject = "Hair07TeresaInteractiveObject";
                    public const string Hair08SkipperInteractiveObject = "Hair08SkipperInteractiveObject";
                    public const string Hair09DaisyInteractiveObject = "Hair09DaisyInteractiveObject";
                    public const string Hair10ReneeInteractiveObject = "Hair10ReneeInteractiveObject";
                    public const string Hair11InteractiveObject = "Hair11InteractiveObject";
                    public const string Hair12ChelseaInteractiveObject = "Hair12ChelseaInteractiveObject";
                    /// <summary>
                    /// Number 13 is absent between Hair12Chelsea and Hair14. The shown numbering
                    /// also skips 27 further down.
                    /// </summary>
                    public const string Hair14InteractiveObject = "Hair14InteractiveObject";
                    public const string Hair15InteractiveObject = "Hair15InteractiveObject";
                    public const string Hair16InteractiveObject = "Hair16InteractiveObject";
                    public const string Hair17InteractiveObject = "Hair17InteractiveObject";
                    public const string Hair18InteractiveObject = "Hair18InteractiveObject";
                    public const string Hair19InteractiveObject = "Hair19InteractiveObject";
                    public const string Hair20InteractiveObject = "Hair20InteractiveObject";
                    public const string Hair21TeresaInteractiveObject = "Hair21TeresaInteractiveObject";
                    public const string Hair22ReneeInteractiveObject = "Hair22ReneeInteractiveObject";
                    public const string Hair23TeresaInteractiveObject = "Hair23TeresaInteractiveObject";
                    public const string Hair24DaisyInteractiveObject = "Hair24DaisyInteractiveObject";
                    public const string Hair25ChelseaInteractiveObject = "Hair25ChelseaInteractiveObject";
                    public const string Hair26ChelseaInteractiveObject = "Hair26ChelseaInteractiveObject";
                    public const string Hair28TeresaInteractiveObject = "Hair28TeresaInteractiveObject";
                    public const string Hair29BarbieInteractiveObject = "Hair29BarbieInteractiveObject";
                    public const string Hair30SkipperInteractiveObject = "Hair30SkipperInteractiveObject";
                    public const string Hair31NikkiInteractiveObject = "Hair31NikkiInteractiveObject";
                    public const string Hair32NikkiInteractiveObject = "Hair32NikkiInteractiveObject";
                    public const string Hair33BarbieInteractiveObject = "Hair33BarbieInteractiveObject";
                    public const string Hair34NikkiInteractiveObject = "Hair34NikkiInteractiveObject";
                    public const string Hair35StacieInteractiveObject = "Hair35StacieInteractiveObject";
                    public const string Hair36StacieInteractiveObject = "Hair36StacieInteractiveObject";
                    public const string Hair37StacieInteractiveObject = "Hair37StacieInteractiveObject";
                    public const string Hair38StacieInteractiveObject = "Hair38StacieInteractiveObject";
                    /// <summary>
                    /// "HairKen01" sorts after every "Hair" + digit value because 'K' follows all
                    /// digits, and before "Hat05" because "Hai" precedes "Hat".
                    /// </summary>
                    public const string HairKen01InteractiveObject = "HairKen01InteractiveObject";
                    /// <summary>
                    /// These Hat stems use the underscore form "Hat05_Tex01". Hat05 has five
                    /// variants, Hat06 and Hat07 have four, and Hat08 to Hat12 have three each.
                    /// </summary>
                    public const string Hat05_Tex01InteractiveObject = "Hat05_Tex01InteractiveObject";
                    public const string Hat05_Tex02InteractiveObject = "Hat05_Tex02InteractiveObject";
                    public const string Hat05_Tex03InteractiveObject = "Hat05_Tex03InteractiveObject";
                    public const string Hat05_Tex04InteractiveObject = "Hat05_Tex04InteractiveObject";
                    public const string Hat05_Tex05InteractiveObject = "Hat05_Tex05InteractiveObject";
                    public const string Hat06_Tex01InteractiveObject = "Hat06_Tex01InteractiveObject";
                    public const string Hat06_Tex02InteractiveObject = "Hat06_Tex02InteractiveObject";
                    public const string Hat06_Tex03InteractiveObject = "Hat06_Tex03InteractiveObject";
                    public const string Hat06_Tex04InteractiveObject = "Hat06_Tex04InteractiveObject";
                    public const string Hat07_Tex01InteractiveObject = "Hat07_Tex01InteractiveObject";
                    public const string Hat07_Tex02InteractiveObject = "Hat07_Tex02InteractiveObject";
                    public const string Hat07_Tex03InteractiveObject = "Hat07_Tex03InteractiveObject";
                    public const string Hat07_Tex04InteractiveObject = "Hat07_Tex04InteractiveObject";
                    public const string Hat08_Tex01InteractiveObject = "Hat08_Tex01InteractiveObject";
                    public const string Hat08_Tex02InteractiveObject = "Hat08_Tex02InteractiveObject";
                    public const string Hat08_Tex03InteractiveObject = "Hat08_Tex03InteractiveObject";
                    public const string Hat09_Tex01InteractiveObject = "Hat09_Tex01InteractiveObject";
                    public const string Hat09_Tex02InteractiveObject = "Hat09_Tex02InteractiveObject";
                    public const string Hat09_Tex03InteractiveObject = "Hat09_Tex03InteractiveObject";
                    public const string Hat10_Tex01InteractiveObject = "Hat10_Tex01InteractiveObject";
                    public const string Hat10_Tex02InteractiveObject = "Hat10_Tex02InteractiveObject";
                    public const string Hat10_Tex03InteractiveObject = "Hat10_Tex03InteractiveObject";
                    public const string Hat11_Tex01InteractiveObject = "Hat11_Tex01InteractiveObject";
                    public const string Hat11_Tex02InteractiveObject = "Hat11_Tex02InteractiveObject";
                    public const string Hat11_Tex03InteractiveObject = "Hat11_Tex03InteractiveObject";
                    public const string Hat12_Tex01InteractiveObject = "Hat12_Tex01InteractiveObject";
                    public const string Hat12_Tex02InteractiveObject = "Hat12_Tex02InteractiveObject";
                    public const string Hat12_Tex03InteractiveObject = "Hat12_Tex03InteractiveObject";
                    /// <summary>
                    /// "HatBarbie04" precedes "HatBarbieChef" because '0' sorts before 'C'.
                    /// </summary>
                    public const string HatBarbie01InteractiveObject = "HatBarbie01InteractiveObject";
                    public const string HatBarbie02InteractiveObject = "HatBarbie02InteractiveObject";
                    public const string HatBarbie03InteractiveObject = "HatBarbie03InteractiveObject";
                    public const string HatBarbie04InteractiveObject = "HatBarbie04InteractiveObject";
                    public const string HatBarbieChefInteractiveObject = "HatBarbieChefInteractiveObject";
                    /// <summary>
                    /// Headphone02 and Headphone03 each have three underscore-joined variants,
                    /// Tex01 to Tex03.
                    /// </summary>
                    public const string Headphone02_Tex01InteractiveObject = "Headphone02_Tex01InteractiveObject";
                    public const string Headphone02_Tex02InteractiveObject = "Headphone02_Tex02InteractiveObject";
                    public const string Headphone02_Tex03InteractiveObject = "Headphone02_Tex03InteractiveObject";
                    public const string Headphone03_Tex01InteractiveObject = "Headphone03_Tex01InteractiveObject";
                    public const string Headphone03_Tex02InteractiveObject = "Headphone03_Tex02InteractiveObject";
                    public const string Headphone03_Tex03InteractiveObject = "Headphone03_Tex03InteractiveObject";
                    /// <summary>
                    /// All Ken-prefixed values sort together from here, ordered by the word after
                    /// "Ken": Bathrobes, Bottom, Chest, Glasses, Hat, Shoe, Top.
                    /// </summary>
                    public const string KenBathrobes01Tex01InteractiveObject = "KenBathrobes01Tex01InteractiveObject";
                    public const string KenBottom00Tex01InteractiveObject = "KenBottom00Tex01InteractiveObject";
                    public const string KenBottom01Tex01InteractiveObject = "KenBottom01Tex01InteractiveObject";
                    public const string KenBottom01Tex02InteractiveObject = "KenBottom01Tex02InteractiveObject";
                    public const string KenBottom01Tex03InteractiveObject = "KenBottom01Tex03InteractiveObject";
                    public const string KenBottom01Tex04InteractiveObject = "KenBottom01Tex04InteractiveObject";
                    /// <summary>
                    /// KenBottom01 has five variants, the most of the Ken bottom stems.
                    /// </summary>
                    public const string KenBottom01Tex05InteractiveObject = "KenBottom01Tex05InteractiveObject";
                    public const string KenBottom02Tex01InteractiveObject = "KenBottom02Tex01InteractiveObject";
                    public const string KenBottom02Tex02InteractiveObject = "KenBottom02Tex02InteractiveObject";
                    public const string KenBottom02Tex03InteractiveObject = "KenBottom02Tex03InteractiveObject";
                    public const string KenBottom02Tex04InteractiveObject = "KenBottom02Tex04InteractiveObject";
                    public const string KenBottom03Tex01InteractiveObject = "KenBottom03Tex01InteractiveObject";
                    public const string KenBottom03Tex02InteractiveObject = "KenBottom03Tex02InteractiveObject";
                    public const string KenBottom04Tex01InteractiveObject = "KenBottom04Tex01InteractiveObject";
                    public const string KenBottom05Tex01InteractiveObject = "KenBottom05Tex01InteractiveObject";
                    public const string KenChestTex01InteractiveObject = "KenChestTex01InteractiveObject";
                    public const string KenGlasses01Tex01InteractiveObject = "KenGlasses01Tex01InteractiveObject";
                    public const string KenGlasses01Tex02InteractiveObject = "KenGlasses01Tex02InteractiveObject";
                    public const string KenGlasses02Tex01InteractiveObject = "KenGlasses02Tex01InteractiveObject";
                    /// <summary>
                    /// KenHat values use the underscore form "KenHat01_Tex01", unlike the other Ken
                    /// stems.
                    /// </summary>
                    public const string KenHat01_Tex01InteractiveObject = "KenHat01_Tex01InteractiveObject";
                    public const string KenHat01_Tex02InteractiveObject = "KenHat01_Tex02InteractiveObject";
                    public const string KenHat02_Tex01InteractiveObject = "KenHat02_Tex01InteractiveObject";
                    public const string KenHat02_Tex02InteractiveObject = "KenHat02_Tex02InteractiveObject";
                    public const string KenHat03_Tex01InteractiveObject = "KenHat03_Tex01InteractiveObject";
                    public const string KenHat04_Tex01InteractiveObject = "KenHat04_Tex01InteractiveObject";
                    public const string KenHat05_Tex01InteractiveObject = "KenHat05_Tex01InteractiveObject";
                    public const string KenHat06_Tex01InteractiveObject = "KenHat06_Tex01InteractiveObject";
                    public const string KenHat07_Tex01InteractiveObject = "KenHat07_Tex01InteractiveObject";
                    public const string KenHat08_Tex01InteractiveObject = "KenHat08_Tex01InteractiveObject";
                    public const string KenHat09_Tex01InteractiveObject = "KenHat09_Tex01InteractiveObject";
                    /// <summary>
                    /// KenShoe00 to KenShoe04 are listed. KenShoe01 alone has two variants.
                    /// </summary>
                    public const string KenShoe00Tex01InteractiveObject = "KenShoe00Tex01InteractiveObject";
                    public const string KenShoe01Tex01InteractiveObject = "KenShoe01Tex01InteractiveObject";
                    public const string KenShoe01Tex02InteractiveObject = "KenShoe01Tex02InteractiveObject";
                    public const string KenShoe02Tex01InteractiveObject = "KenShoe02Tex01InteractiveObject";
                    public const string KenShoe03Tex01InteractiveObject = "KenShoe03Tex01InteractiveObject";
                    public const string KenShoe04Tex01InteractiveObject = "KenShoe04Tex01InteractiveObject";
                    /// <summary>
                    /// KenTop00 and KenTop01 have three variants each. KenTop02 does not appear,
                    /// and KenTop04 has two.
                    /// </summary>
                    public const string KenTop00Tex01InteractiveObject = "KenTop00Tex01InteractiveObject";
                    public const string KenTop00Tex02InteractiveObject = "KenTop00Tex02InteractiveObject";
                    public const string KenTop00Tex03InteractiveObject = "KenTop00Tex03InteractiveObject";
                    public const string KenTop01Tex01InteractiveObject = "KenTop01Tex01InteractiveObject";
                    public const string KenTop01Tex02InteractiveObject = "KenTop01Tex02InteractiveObject";
                    public const string KenTop01Tex03InteractiveObject = "KenTop01Tex03InteractiveObject";
                    public const string KenTop03Tex01InteractiveObject = "KenTop03Tex01InteractiveObject";
                    public const string KenTop04Tex01InteractiveObject = "KenTop04Tex01InteractiveObject";
                    public const string KenTop04Tex02InteractiveObject = "KenTop04Tex02InteractiveObject";
                    public const string KenTop05Tex01InteractiveObject = "KenTop05Tex01InteractiveObject";
                    /// <summary>
                    /// MaleHair02 to MaleHair09 run without gaps. No MaleHair01 value is defined
                    /// here.
                    /// </summary>
                    public const string MaleHair02InteractiveObject = "MaleHair02InteractiveObject";
                    public const string MaleHair03InteractiveObject = "MaleHair03InteractiveObject";
                    public const string MaleHair04InteractiveObject = "MaleHair04InteractiveObject";
                    public const string MaleHair05InteractiveObject = "MaleHair05InteractiveObject";
                    public const string MaleHair06InteractiveObject = "MaleHair06InteractiveObject";
                    public const string MaleHair07InteractiveObject = "MaleHair07InteractiveObject";
                    public const string MaleHair08InteractiveObject = "MaleHair08InteractiveObject";
                    public const string MaleHair09InteractiveObject = "MaleHair09InteractiveObject";
                    public const string PomPomHatInteractiveObject = "PomPomHatInteractiveObject";
                    /// <summary>
                    /// Each PuppyCollar value ends in a character name followed by
                    /// "InteractiveObject". PuppyNudeBody sorts after them because 'N' follows 'C'.
                    /// </summary>
                    public const string PuppyCollarDJInteractiveObject = "PuppyCollarDJInteractiveObject";
                    public const string PuppyCollarHoneyInteractiveObject = "PuppyCollarHoneyInteractiveObject";
                    public const string PuppyCollarRookieInteractiveObject = "PuppyCollarRookieInteractiveObject";
                    public const string PuppyCollarTaffyInteractiveObject = "PuppyCollarTaffyInteractiveObject";
                    public const string PuppyNudeBodyInteractiveObject = "PuppyNudeBodyInteractiveObject";
                    /// <summary>
                    /// Shoe values follow "Shoe" + two-digit number + "Tex" + two-digit number +
                    /// "InteractiveObject". Shoe13 has the most variants, five. The shown numbers
                    /// skip 17, 19 and 20.
                    /// </summary>
                    public const string Shoe00Tex01InteractiveObject = "Shoe00Tex01InteractiveObject";
                    public const string Shoe01Tex01InteractiveObject = "Shoe01Tex01InteractiveObject";
                    public const string Shoe01Tex02InteractiveObject = "Shoe01Tex02InteractiveObject";
                    public const string Shoe01Tex03InteractiveObject = "Shoe01Tex03InteractiveObject";
                    public const string Shoe01Tex04InteractiveObject = "Shoe01Tex04InteractiveObject";
                    public const string Shoe01Tex05InteractiveObject = "Shoe01Tex05InteractiveObject";
                    public const string Shoe02Tex01InteractiveObject = "Shoe02Tex01InteractiveObject";
                    public const string Shoe02Tex02InteractiveObject = "Shoe02Tex02InteractiveObject";
                    public const string Shoe03Tex01InteractiveObject = "Shoe03Tex01InteractiveObject";
                    public const string Shoe03Tex02InteractiveObject = "Shoe03Tex02InteractiveObject";
                    public const string Shoe04Tex01InteractiveObject = "Shoe04Tex01InteractiveObject";
                    public const string Shoe04Tex02InteractiveObject = "Shoe04Tex02InteractiveObject";
                    public const string Shoe04Tex03InteractiveObject = "Shoe04Tex03InteractiveObject";
                    public const string Shoe05Tex01InteractiveObject = "Shoe05Tex01InteractiveObject";
                    public const string Shoe06Tex01InteractiveObject = "Shoe06Tex01InteractiveObject";
                    public const string Shoe07Tex01InteractiveObject = "Shoe07Tex01InteractiveObject";
                    public const string Shoe08Tex01InteractiveObject = "Shoe08Tex01InteractiveObject";
                    public const string Shoe08Tex02InteractiveObject = "Shoe08Tex02InteractiveObject";
                    public const string Shoe09Tex01InteractiveObject = "Shoe09Tex01InteractiveObject";
                    public const string Shoe09Tex02InteractiveObject = "Shoe09Tex02InteractiveObject";
                    public const string Shoe10Tex01InteractiveObject = "Shoe10Tex01InteractiveObject";
                    public const string Shoe10Tex02InteractiveObject = "Shoe10Tex02InteractiveObject";
                    public const string Shoe11Tex01InteractiveObject = "Shoe11Tex01InteractiveObject";
                    public const string Shoe12Tex01InteractiveObject = "Shoe12Tex01InteractiveObject";
                    public const string Shoe13Tex01InteractiveObject = "Shoe13Tex01InteractiveObject";
                    public const string Shoe13Tex02InteractiveObject = "Shoe13Tex02InteractiveObject";
                    public const string Shoe13Tex03InteractiveObject = "Shoe13Tex03InteractiveObject";
                    public const string Shoe13Tex04InteractiveObject = "Shoe13Tex04InteractiveObject";
                    public const string Shoe13Tex05InteractiveObject = "Shoe13Tex05InteractiveObject";
                    public const string Shoe14Tex01InteractiveObject = "Shoe14Tex01InteractiveObject";
                    public const string Shoe15Tex01InteractiveObject = "Shoe15Tex01InteractiveObject";
                    public const string Shoe16Tex01InteractiveObject = "Shoe16Tex01InteractiveObject";
                    public const string Shoe18Tex01InteractiveObject = "Shoe18Tex01InteractiveObject";
                    public const string Shoe21Tex01InteractiveObject = "Shoe21Tex01InteractiveObject";
                    /// <summary>
                    /// Top00 has eight variants, Tex01 to Tex08. The shown Top numbers skip 08, 15
                    /// and 17.
                    /// </summary>
                    public const string Top00Tex01InteractiveObject = "Top00Tex01InteractiveObject";
                    public const string Top00Tex02InteractiveObject = "Top00Tex02InteractiveObject";
                    public const string Top00Tex03InteractiveObject = "Top00Tex03InteractiveObject";
                    public const string Top00Tex04InteractiveObject = "Top00Tex04InteractiveObject";
                    public const string Top00Tex05InteractiveObject = "Top00Tex05InteractiveObject";
                    public const string Top00Tex06InteractiveObject = "Top00Tex06InteractiveObject";
                    public const string Top00Tex07InteractiveObject = "Top00Tex07InteractiveObject";
                    public const string Top00Tex08InteractiveObject = "Top00Tex08InteractiveObject";
                    public const string Top01Tex01InteractiveObject = "Top01Tex01InteractiveObject";
                    public const string Top02Tex01InteractiveObject = "Top02Tex01InteractiveObject";
                    public const string Top02Tex02InteractiveObject = "Top02Tex02InteractiveObject";
                    public const string Top02Tex03InteractiveObject = "Top02Tex03InteractiveObject";
                    public const string Top02Tex04InteractiveObject = "Top02Tex04InteractiveObject";
                    public const string Top03Tex01InteractiveObject = "Top03Tex01InteractiveObject";
                    public const string Top04Tex01InteractiveObject = "Top04Tex01InteractiveObject";
                    public const string Top04Tex02InteractiveObject = "Top04Tex02InteractiveObject";
                    public const string Top04Tex03InteractiveObject = "Top04Tex03InteractiveObject";
                    public const string Top04Tex04InteractiveObject = "Top04Tex04InteractiveObject";
                    public const string Top05Tex01InteractiveObject = "Top05Tex01InteractiveObject";
                    public const string Top06Tex01InteractiveObject = "Top06Tex01InteractiveObject";
                    public const string Top07Tex01InteractiveObject = "Top07Tex01InteractiveObject";
                    public const string Top09Tex01InteractiveObject = "Top09Tex01InteractiveObject";
                    public const string Top10Tex01InteractiveObject = "Top10Tex01InteractiveObject";
                    public const string Top11Tex01InteractiveObject = "Top11Tex01InteractiveObject";
                    public const string Top12Tex01InteractiveObject = "Top12Tex01InteractiveObject";
                    public const string Top13Tex01InteractiveObject = "Top13Tex01InteractiveObject";
                    public const string Top13Tex02InteractiveObject = "Top13Tex02InteractiveObject";
                    public const string Top13Tex03InteractiveObject = "Top13Tex03InteractiveObject";
                    public const string Top14Tex01InteractiveObject = "Top14Tex01InteractiveObject";
                    public const string Top16Tex01InteractiveObject = "Top16Tex01InteractiveObject";
                    public const string Top18Tex01InteractiveObject = "Top18Tex01InteractiveObject";
                    /// <summary>
                    /// TopChef01 and TopChelsea15 sort after the numbered Top values because
                    /// letters follow digits, and "Chef" precedes "Chelsea" because 'f' sorts
                    /// before 'l'.
                    /// </summary>
                    public const string TopChef01Tex01InteractiveObject = "TopChef01Tex01InteractiveObject";
                    public const string TopChelsea15Tex01InteractiveObject = "TopChelsea15Tex01InteractiveObject";
                    /// <summary>
                    /// TopYoga02 has seven variants, Tex01 to Tex07, one fewer than BottomYoga02.
                    /// </summary>
                    public const string TopYoga02Tex01InteractiveObject = "TopYoga02Tex01InteractiveObject";
                    public const string TopYoga02Tex02InteractiveObject = "TopYoga02Tex02InteractiveObject";
                    public const string TopYoga02Tex03InteractiveObject = "TopYoga02Tex03InteractiveObject";
                    public const string TopYoga02Tex04InteractiveObject = "TopYoga02Tex04InteractiveObject";
                    public const string TopYoga02Tex05InteractiveObject = "TopYoga02Tex05InteractiveObject";
                    public const string TopYoga02Tex06InteractiveObject = "TopYoga02Tex06InteractiveObject";
                    public const string TopYoga02Tex07InteractiveObject = "TopYoga02Tex07InteractiveObject";
                    /// <summary>
                    /// WetHair01 values differ only in the character name after the number. Nine
                    /// names are listed, ending with Teresa. The text "WetHair01" + name +
                    /// "InteractiveObject" rebuilds each one.
                    /// </summary>
                    public const string WetHair01BarbieInteractiveObject = "WetHair01BarbieInteractiveObject";
                    public const string WetHair01ChelseaInteractiveObject = "WetHair01ChelseaInteractiveObject";
                    public const string WetHair01DaisyInteractiveObject = "WetHair01DaisyInteractiveObject";
                    public const string WetHair01KenInteractiveObject = "WetHair01KenInteractiveObject";
                    public const string WetHair01NikkiInteractiveObject = "WetHair01NikkiInteractiveObject";
                    public const string WetHair01ReneeInteractiveObject = "WetHair01ReneeInteractiveObject";
                    public const string WetHair01SkipperInteractiveObject = "WetHair01SkipperInteractiveObject";
                    public const string WetHair01StacieInteractiveObject = "WetHair01StacieInteractiveObject";
                    public const string WetHair01TeresaInteractiveObject = "WetHair01TeresaInteractiveObject";
                }
                #endregion
            }
            #endregion

            #region Common
            /// <summary>
            /// A small group of values that sit under no room class. Full path:
            /// InteractiveObjectConstants.Prefabs.Gameplay.Common.
            /// </summary>
            public static class Common
            {
                public const string ChelseaStand = "ChelseaStand";
                /// <summary>
                /// Same text as no other constant. "FoodElevator" is contained in
                /// Kitchen.Furnitures.kitchenFoodElevator, so a Contains test for this value also
                /// matches that one.
                /// </summary>
                public const string FoodElevator = "FoodElevator";
                /// <summary>
                /// "GiftBox" and "GiftWrappingPaper" share the prefix "Gift".
                /// Kitchen.Furnitures.WallGiftWrappingPaperRoller contains "GiftWrappingPaper" but
                /// does not start with it.
                /// </summary>
                public const string GiftBox = "GiftBox";
                public const string GiftWrappingPaper = "GiftWrappingPaper";
                public const string LightSwitch = "LightSwitch";
                public const string StacieStand = "StacieStand";
            }
            #endregion

            #region Kitchen
            /// <summary>
            /// Contains the Appliances, BakingSpecifics, Food, Furnitures, Objects, RoomLayout,
            /// Stains, Tools and Windows classes. Food in turn holds CakeRelated, PieRelated and
            /// Turkey.
            /// </summary>
            public static class Kitchen
            {
                #region Appliances
                /// <summary>
                /// Seven values in character-code order. The four that start with "Kitchen" sort
                /// after FoodPrinter because 'F' precedes 'K'.
                /// </summary>
                public static class Appliances
                {
                    public const string FoodPrinter = "FoodPrinter";
                    public const string KitchenDishWasher = "KitchenDishWasher";
                    public const string KitchenFaucet = "KitchenFaucet";
                    public const string KitchenOven = "KitchenOven";
                    public const string KitchenSink = "KitchenSink";
                    public const string Mixer = "Mixer";
                    public const string StoveTop = "StoveTop";
                }
                #endregion

                #region BakingSpecifics
                /// <summary>
                /// The two FruitPie raw values here pair by name with Food.FruitClosedPieCooked and
                /// Food.FruitOpenPieCooked, which live in a different class. A maintainer searching
                /// one class will not see the other half.
                /// </summary>
                public static class BakingSpecifics
                {
                    public const string DoughInPieTray = "DoughInPieTray";
                    public const string DoughInTray = "DoughInTray";
                    /// <summary>
                    /// "DoughInTray" is a prefix of "DoughInTrayWhippedCream", so a
                    /// StartsWith("DoughInTray") test matches both.
                    /// </summary>
                    public const string DoughInTrayWhippedCream = "DoughInTrayWhippedCream";
                    public const string FruitClosedPieRaw = "FruitClosedPieRaw";
                    public const string FruitOpenPieRaw = "FruitOpenPieRaw";
                }
                #endregion

                #region Food
                /// <summary>
                /// 277 constants in character-code order, followed by the nested CakeRelated,
                /// PieRelated and Turkey classes, which sit inside Food. Full path:
                /// InteractiveObjectConstants.Prefabs.Gameplay.Kitchen.Food. Many values also
                /// appear with identical text in Wishes.WishItemVisuals.
                /// </summary>
                public static class Food
                {
                    /// <summary>
                    /// Same text as Wishes.WishItemVisuals.Apple. With using static directives for
                    /// both Food and WishItemVisuals, an unqualified Apple is ambiguous and fails
                    /// to compile, so qualify one of them.
                    /// </summary>
                    public const string Apple = "Apple";
                    public const string AppleFrenchToast = "AppleFrenchToast";
                    public const string AppleFritter_Single = "AppleFritter_Single";
                    public const string AppleHalf = "AppleHalf";
                    /// <summary>
                    /// Removing "_AutoLoader" from "AppleHalf_AutoLoader" gives "AppleHalf", the
                    /// constant just above. Several loader values pair this way, but not all.
                    /// SlicedBaklava_AutoLoader has no bare "SlicedBaklava" constant, and the
                    /// nearest is BaklavaSlice.
                    /// </summary>
                    public const string AppleHalf_AutoLoader = "AppleHalf_AutoLoader";
                    public const string Baklava = "Baklava";
                    public const string BaklavaSlice = "BaklavaSlice";
                    public const string Banana = "Banana";
                    public const string BananaBread = "BananaBread";
                    public const string BananaBreadSlice = "BananaBreadSlice";
                    public const string BananaFritters = "BananaFritters";
                    public const string BananaFrittersSlice = "BananaFrittersSlice";
                    /// <summary>
                    /// "BaseFood" sorts after the Banana values because "Bas" follows "Ban".
                    /// </summary>
                    public const string BaseFood = "BaseFood";
                    public const string BeefAndBroccoli = "BeefAndBroccoli";
                    public const string BerrySoda = "BerrySoda";
                    public const string BlackSoda = "BlackSoda";
                    public const string BlankCookedPasta = "BlankCookedPasta";
                    public const string Bowl = "Bowl";
                    public const string Bread = "Bread";
                    public const string Broccoli = "Broccoli";
                    /// <summary>
                    /// "Broccoli" is a prefix of BroccoliMacNCheese and BroccoliSoup. The two
                    /// values that follow begin "Brocoli" with one 'c', so a StartsWith("Broccoli")
                    /// test does not match them.
                    /// </summary>
                    public const string BroccoliMacNCheese = "BroccoliMacNCheese";
                    public const string BroccoliSoup = "BroccoliSoup";
                    public const string BrocoliAppleSalad = "BrocoliAppleSalad";
                    public const string BrocoliCroutonPasta = "BrocoliCroutonPasta";
                    public const string Bruschetta = "Bruschetta";
                    public const string BurgerBunBottom = "BurgerBunBottom";
                    public const string BurgerBunBottomGrilled = "BurgerBunBottomGrilled";
                    public const string BurgerBunTop = "BurgerBunTop";
                    public const string BurgerBunTopGrilled = "BurgerBunTopGrilled";
                    public const string Butter = "Butter";
                    public const string CandiedApple = "CandiedApple";
                    public const string CandiedGrapes = "CandiedGrapes";
                    public const string CandlePack = "CandlePack";
                    public const string CandyCaneFood = "CandyCaneFood";
                    public const string CandySprinkles = "CandySprinkles";
                    public const string Carrot = "Carrot";
                    public const string CatChowBox = "CatChowBox";
                    public const string CatTreat = "CatTreat";
                    public const string Cheese = "Cheese";
                    public const string Cherries = "Cherries";
                    public const string Cherry = "Cherry";
                    public const string CherryFudge = "CherryFudge";
                    public const string CherryJello = "CherryJello";
                    public const string CherryLemonCookie = "CherryLemonCookie";
                    /// <summary>
                    /// '_' (0x5F) sorts before 'l' (0x6C), which places Choco_Dough ahead of
                    /// ChocolateBar in character-code order.
                    /// </summary>
                    public const string Choco_Dough = "Choco_Dough";
                    public const string ChocolateBar = "ChocolateBar";
                    public const string ChocolateCherries = "ChocolateCherries";
                    public const string ChocolateCherry = "ChocolateCherry";
                    /// <summary>
                    /// Two apple-stick values differ only in the trailing _01 or _02. The kiwi and
                    /// strawberry sticks have a single value each.
                    /// </summary>
                    public const string ChocolateCoatedAppleSticks_01 = "ChocolateCoatedAppleSticks_01";
                    public const string ChocolateCoatedAppleSticks_02 = "ChocolateCoatedAppleSticks_02";
                    public const string ChocolateCoatedKiwiSticks = "ChocolateCoatedKiwiSticks";
                    public const string ChocolateCoatedStrawberrySticks = "ChocolateCoatedStrawberrySticks";
                    public const string ChocolateStrawberryCheesecake = "ChocolateStrawberryCheesecake";
                    public const string Chocolatine = "Chocolatine";
                    public const string CocoaBean = "CocoaBean";
                    public const string CocoaPowder = "CocoaPowder";
                    public const string CocoaSeeds = "CocoaSeeds";
                    public const string Corn = "Corn";
                    public const string CornBread = "CornBread";
                    public const string CornBreadMix = "CornBreadMix";
                    public const string CornBreadSlice = "CornBreadSlice";
                    /// <summary>
                    /// 'S' (0x53) sorts before '_' (0x5F), which places CornBreadSlice ahead of
                    /// CornBread_AutoLoader.
                    /// </summary>
                    public const string CornBread_AutoLoader = "CornBread_AutoLoader";
                    public const string CornChili = "CornChili";
                    public const string CornChowder = "CornChowder";
                    public const string CornCob = "CornCob";
                    public const string CornSalad = "CornSalad";
                    public const string CottonCandy = "CottonCandy";
                    public const string Croissant = "Croissant";
                    public const string CroqueMonsieur = "CroqueMonsieur";
                    public const string Cucumber = "Cucumber";
                    /// <summary>
                    /// "DeviledEgg" pairs with "DeviledEgg_AutoLoader" on the next line by removing
                    /// the loader suffix.
                    /// </summary>
                    public const string DeviledEgg = "DeviledEgg";
                    public const string DeviledEgg_AutoLoader = "DeviledEgg_AutoLoader";
                    public const string DogChowBox = "DogChowBox";
                    public const string DogTreat = "DogTreat";
                    public const string Dough = "Dough";
                    public const string Egg = "Egg";
                    public const string FettucciniAlfredo = "FettucciniAlfredo";
                    public const string FishChip = "FishChip";
                    public const string FishCooked = "FishCooked";
                    public const string FishRaw = "FishRaw";
                    public const string FlatDough = "FlatDough";
                    public const string Flour = "Flour";
                    public const string FrenchToast = "FrenchToast";
                    public const string FrenchToastRaw = "FrenchToastRaw";
                    /// <summary>
                    /// The FruitClosedPie and FruitOpenPie values each come as Cooked and Slice
                    /// here. The Raw forms live in BakingSpecifics, and the filling-specific pies
                    /// live in PieRelated.
                    /// </summary>
                    public const string FruitClosedPieCooked = "FruitClosedPieCooked";
                    public const string FruitClosedPieSlice = "FruitClosedPieSlice";
                    public const string FruitOpenPieCooked = "FruitOpenPieCooked";
                    public const string FruitOpenPieSlice = "FruitOpenPieSlice";
                    public const string FruitSalad = "FruitSalad";
                    /// <summary>
                    /// The giant cookie stems each come in five forms: Cooked, CookedWhippedCream,
                    /// Raw, Slice and SliceWhippedCream. There is no RawWhippedCream form. The same
                    /// five apply to GiantCookie below.
                    /// </summary>
                    public const string GiantChocolateCookieCooked = "GiantChocolateCookieCooked";
                    public const string GiantChocolateCookieCookedWhippedCream = "GiantChocolateCookieCookedWhippedCream";
                    public const string GiantChocolateCookieRaw = "GiantChocolateCookieRaw";
                    public const string GiantChocolateCookieSlice = "GiantChocolateCookieSlice";
                    public const string GiantChocolateCookieSliceWhippedCream = "GiantChocolateCookieSliceWhippedCream";
                    public const string GiantCookieCooked = "GiantCookieCooked";
                    public const string GiantCookieCookedWhippedCream = "GiantCookieCookedWhippedCream";
                    public const string GiantCookieRaw = "GiantCookieRaw";
                    public const string GiantCookieSlice = "GiantCookieSlice";
                    public const string GiantCookieSliceWhippedCream = "GiantCookieSliceWhippedCream";
                    public const string GlazedHamSlice = "GlazedHamSlice";
                    public const string GrapeJello = "GrapeJello";
                    public const string Grapes = "Grapes";
                    public const string GreenPepper = "GreenPepper";
                    public const string GrilledCheese = "GrilledCheese";
                    public const string GrilledFruitKebab = "GrilledFruitKebab";
                    /// <summary>
                    /// GroundBeefBallCooked and GroundBeefBall_Cooked two lines down are distinct
                    /// strings, and so are the two Raw forms. A lookup with one spelling will not
                    /// find the other.
                    /// </summary>
                    public const string GroundBeefBallCooked = "GroundBeefBallCooked";
                    public const string GroundBeefBallRaw = "GroundBeefBallRaw";
                    public const string GroundBeefBall_Cooked = "GroundBeefBall_Cooked";
                    public const string GroundBeefBall_Raw = "GroundBeefBall_Raw";
                    /// <summary>
                    /// The GroundBeef values put the state after an underscore, as in
                    /// "GroundBeef_Cooked". They sort after the GroundBeefBall values because 'B'
                    /// precedes '_'.
                    /// </summary>
                    public const string GroundBeef_Cooked = "GroundBeef_Cooked";
                    public const string GroundBeef_Raw = "GroundBeef_Raw";
                    public const string Ham = "Ham";
                    public const string HamSlice = "HamSlice";
                    public const string HardBoiledEgg = "HardBoiledEgg";
                    public const string HardBoiledEggSlice = "HardBoiledEggSlice";
                    public const string HoneyGlazedHam = "HoneyGlazedHam";
                    public const string HoneyJar = "HoneyJar";
                    public const string HoneyRoastedCarrots = "HoneyRoastedCarrots";
                    /// <summary>
                    /// Removing "_AutoLoader" gives "HoneySlicedHam", which is not a constant here.
                    /// The closest names are HoneyGlazedHam and GlazedHamSlice.
                    /// </summary>
                    public const string HoneySlicedHam_AutoLoader = "HoneySlicedHam_AutoLoader";
                    public const string HoneyedStrawberryBowl = "HoneyedStrawberryBowl";
                    public const string HotDog = "HotDog";
                    public const string HotDogBreadCooked = "HotDogBreadCooked";
                    public const string HotDogBreadRaw = "HotDogBreadRaw";
                    /// <summary>
                    /// IcingBag is a prefix of the four coloured values that follow, so a
                    /// StartsWith("IcingBag") test matches all five.
                    /// </summary>
                    public const string IcingBag = "IcingBag";
                    public const string IcingBagBlue = "IcingBagBlue";
                    public const string IcingBagPink = "IcingBagPink";
                    public const string IcingBagPurple = "IcingBagPurple";
                    public const string IcingBagYellow = "IcingBagYellow";
                    public const string IrishStew = "IrishStew";
                    public const string IrishStewBowl = "IrishStewBowl";
                    public const string KetchupBottle = "KetchupBottle";
                    public const string Kiwi = "Kiwi";
                    public const string KiwiCheeseCake = "KiwiCheeseCake";
                    public const string KiwiCupCake = "KiwiCupCake";
                    public const string KiwiJello = "KiwiJello";
                    public const string KiwiSlice = "KiwiSlice";
                    /// <summary>
                    /// "Lasagna" pairs with LasagnaSlice, and SlicedLasagna_AutoLoader further down
                    /// holds the loader form.
                    /// </summary>
                    public const string Lasagna = "Lasagna";
                    public const string LasagnaSlice = "LasagnaSlice";
                    public const string Lemon = "Lemon";
                    public const string LemonCrinkleCookie = "LemonCrinkleCookie";
                    /// <summary>
                    /// "LemonHalf" pairs with "LemonHalf_AutoLoader" on the next line.
                    /// </summary>
                    public const string LemonHalf = "LemonHalf";
                    public const string LemonHalf_AutoLoader = "LemonHalf_AutoLoader";
                    public const string LemonJello = "LemonJello";
                    public const string LemonyBroccoli = "LemonyBroccoli";
                    public const string Lettuce = "Lettuce";
                    public const string Lollipop = "Lollipop";
                    public const string MacAndCheese = "MacAndCheese";
                    public const string MacCheeseBowl = "MacCheeseBowl";
                    /// <summary>
                    /// Macaron values put the flavour after an underscore. A StartsWith("Macaron_")
                    /// test matches all seven, from Base to WaterMelon.
                    /// </summary>
                    public const string Macaron_Base = "Macaron_Base";
                    public const string Macaron_Cherry = "Macaron_Cherry";
                    public const string Macaron_Kiwi = "Macaron_Kiwi";
                    public const string Macaron_Lemon = "Macaron_Lemon";
                    public const string Macaron_Strawberry = "Macaron_Strawberry";
                    public const string Macaron_Vanilla = "Macaron_Vanilla";
                    public const string Macaron_WaterMelon = "Macaron_WaterMelon";
                    public const string Maki = "Maki";
                    /// <summary>
                    /// Pairs with Maki above by removing "_AutoLoader".
                    /// </summary>
                    public const string Maki_AutoLoader = "Maki_AutoLoader";
                    public const string Mango_Whole = "Mango_Whole";
                    public const string MilkCarton = "MilkCarton";
                    public const string MiniCherryCheesecake = "MiniCherryCheesecake";
                    public const string MiniWatermelonCake = "MiniWatermelonCake";
                    /// <summary>
                    /// "MiniWatermelonCake" is a prefix of "MiniWatermelonCakeNoCream", so a
                    /// StartsWith test on the first matches both.
                    /// </summary>
                    public const string MiniWatermelonCakeNoCream = "MiniWatermelonCakeNoCream";
                    public const string Muffin = "Muffin";
                    public const string MuffinWhippedCream = "MuffinWhippedCream";
                    public const string MustardBottle = "MustardBottle";
                    public const string Noodles = "Noodles";
                    public const string Orange = "Orange";
                    /// <summary>
                    /// Removing "_AutoLoader" from OrangeBlossomCheesecakeSlice_AutoLoader gives
                    /// "OrangeBlossomCheesecakeSlice". That text differs from this value by one
                    /// letter, so the two do not pair as strings.
                    /// </summary>
                    public const string OrangeBloosomCheesecakeSlice = "OrangeBloosomCheesecakeSlice";
                    public const string OrangeBlossomCheesecake = "OrangeBlossomCheesecake";
                    public const string OrangeBlossomCheesecakeSlice_AutoLoader = "OrangeBlossomCheesecakeSlice_AutoLoader";
                    public const string OrangeHalf = "OrangeHalf";
                    public const string OrangeHalf_AutoLoader = "OrangeHalf_AutoLoader";
                    public const string OrangeJuiceCarton = "OrangeJuiceCarton";
                    public const string OreganoSpices = "OreganoSpices";
                    /// <summary>
                    /// Pancake has four forms: Pancake, PancakeMix, PancakeRaw and
                    /// PancakeWhippedCream. Each is a separate field.
                    /// </summary>
                    public const string Pancake = "Pancake";
                    public const string PancakeMix = "PancakeMix";
                    public const string PancakeRaw = "PancakeRaw";
                    public const string PancakeWhippedCream = "PancakeWhippedCream";
                    public const string PaprikaSpices = "PaprikaSpices";
                    public const string Pepper = "Pepper";
                    public const string Pepperoni = "Pepperoni";
                    public const string Pie = "Pie";
                    public const string PieSlice = "PieSlice";
                    /// <summary>
                    /// Pineapple values use underscores, and the loader suffix follows them:
                    /// "Pineapple_Half" + "_AutoLoader" gives "Pineapple_Half_AutoLoader".
                    /// </summary>
                    public const string Pineapple_Half = "Pineapple_Half";
                    public const string Pineapple_Half_AutoLoader = "Pineapple_Half_AutoLoader";
                    public const string Pineapple_Slice = "Pineapple_Slice";
                    public const string Pineapple_Slice_AutoLoader = "Pineapple_Slice_AutoLoader";
                    public const string Pineapple_Whole = "Pineapple_Whole";
                    public const string PizzaCrust = "PizzaCrust";
                    public const string PizzaCrustWithTomato = "PizzaCrustWithTomato";
                    public const string PopcornBucket = "PopcornBucket";
                    public const string PopcornPack = "PopcornPack";
                    public const string PotatoBaked = "PotatoBaked";
                    public const string PotatoBakedFilled = "PotatoBakedFilled";
                    public const string PotatoCutCooked = "PotatoCutCooked";
                    public const string PotatoCutRaw = "PotatoCutRaw";
                    public const string PotatoRaw = "PotatoRaw";
                    public const string Poutine = "Poutine";
                    public const string PoutineBowl = "PoutineBowl";
                    public const string Ramen = "Ramen";
                    public const string RamenBowl = "RamenBowl";
                    public const string Rice = "Rice";
                    public const string RiceBag = "RiceBag";
                    public const string RiceBall = "RiceBall";
                    public const string RicePatty = "RicePatty";
                    public const string RocketPopsicle = "RocketPopsicle";
                    /// <summary>
                    /// "Salad" and "Salade" are distinct strings. An exact comparison with one does
                    /// not match the other.
                    /// </summary>
                    public const string Salad = "Salad";
                    public const string Salade = "Salade";
                    public const string Salt = "Salt";
                    public const string SausageCooked = "SausageCooked";
                    public const string SausageRaw = "SausageRaw";
                    public const string SlicedApple = "SlicedApple";
                    public const string SlicedApple_AutoLoader = "SlicedApple_AutoLoader";
                    public const string SlicedBaklava_AutoLoader = "SlicedBaklava_AutoLoader";
                    public const string SlicedBananaBread_AutoLoader = "SlicedBananaBread_AutoLoader";
                    public const string SlicedBananaFritters_AutoLoader = "SlicedBananaFritters_AutoLoader";
                    /// <summary>
                    /// From here the "Sliced…" values alternate between a bare name and its loader,
                    /// for example SlicedBread and SlicedBread_AutoLoader. Others, such as
                    /// SlicedChocolateCookie_AutoLoader, have no bare partner in this class.
                    /// </summary>
                    public const string SlicedBread = "SlicedBread";
                    public const string SlicedBread_AutoLoader = "SlicedBread_AutoLoader";
                    public const string SlicedCheese = "SlicedCheese";
                    public const string SlicedCheese_AutoLoader = "SlicedCheese_AutoLoader";
                    public const string SlicedChocolateCookieWhippedCream_AutoLoader = "SlicedChocolateCookieWhippedCream_AutoLoader";
                    public const string SlicedChocolateCookie_AutoLoader = "SlicedChocolateCookie_AutoLoader";
                    public const string SlicedClosedFruitPie_AutoLoader = "SlicedClosedFruitPie_AutoLoader";
                    public const string SlicedCookieWhippedCream_AutoLoader = "SlicedCookieWhippedCream_AutoLoader";
                    public const string SlicedCookie_AutoLoader = "SlicedCookie_AutoLoader";
                    public const string SlicedCornBread_AutoLoader = "SlicedCornBread_AutoLoader";
                    /// <summary>
                    /// SlicedFishCooked and SlicedFishRaw both have loader forms. Cooked sorts
                    /// first because 'C' precedes 'R'.
                    /// </summary>
                    public const string SlicedFishCooked = "SlicedFishCooked";
                    public const string SlicedFishCooked_AutoLoader = "SlicedFishCooked_AutoLoader";
                    public const string SlicedFishRaw = "SlicedFishRaw";
                    public const string SlicedFishRaw_AutoLoader = "SlicedFishRaw_AutoLoader";
                    public const string SlicedHam_AutoLoader = "SlicedHam_AutoLoader";
                    public const string SlicedHardBoiledEgg_AutoLoader = "SlicedHardBoiledEgg_AutoLoader";
                    public const string SlicedKiwi_AutoLoader = "SlicedKiwi_AutoLoader";
                    public const string SlicedLasagna_AutoLoader = "SlicedLasagna_AutoLoader";
                    public const string SlicedLemon = "SlicedLemon";
                    public const string SlicedLemon_AutoLoader = "SlicedLemon_AutoLoader";
                    public const string SlicedLettuce = "SlicedLettuce";
                    public const string SlicedLettuce_AutoLoader = "SlicedLettuce_AutoLoader";
                    public const string SlicedOpenFruitPie_AutoLoader = "SlicedOpenFruitPie_AutoLoader";
                    public const string SlicedOrange = "SlicedOrange";
                    public const string SlicedOrange_AutoLoader = "SlicedOrange_AutoLoader";
                    public const string SlicedPepperoni = "SlicedPepperoni";
                    public const string SlicedPepperoni_AutoLoader = "SlicedPepperoni_AutoLoader";
                    public const string SlicedPie_AutoLoader = "SlicedPie_AutoLoader";
                    public const string SlicedStrawberry = "SlicedStrawberry";
                    public const string SlicedStrawberry_AutoLoader = "SlicedStrawberry_AutoLoader";
                    public const string SlicedTofu_AutoLoader = "SlicedTofu_AutoLoader";
                    public const string SlicedTomato = "SlicedTomato";
                    public const string SlicedTomato_AutoLoader = "SlicedTomato_AutoLoader";
                    public const string SlicedWatermelon_AutoLoader = "SlicedWatermelon_AutoLoader";
                    public const string Spaghetti = "Spaghetti";
                    public const string SteakCooked = "SteakCooked";
                    public const string SteakRaw = "SteakRaw";
                    public const string Strawberry = "Strawberry";
                    public const string StrawberryBananaCrepe = "StrawberryBananaCrepe";
                    public const string StrawberryJello = "StrawberryJello";
                    public const string StuffedGreenPepper = "StuffedGreenPepper";
                    public const string Sugar = "Sugar";
                    /// <summary>
                    /// SunnySideEgg puts its state after an underscore, Cooked and Raw.
                    /// Wishes.WishItemVisuals.SunnySideEgg_Cooked has identical text.
                    /// </summary>
                    public const string SunnySideEgg_Cooked = "SunnySideEgg_Cooked";
                    public const string SunnySideEgg_Raw = "SunnySideEgg_Raw";
                    public const string Sushi = "Sushi";
                    /// <summary>
                    /// Pairs with Sushi above by removing "_AutoLoader".
                    /// </summary>
                    public const string Sushi_AutoLoader = "Sushi_AutoLoader";
                    public const string SzechuanTofu = "SzechuanTofu";
                    public const string SzechuanTofuBowl = "SzechuanTofuBowl";
                    public const string Toast = "Toast";
                    public const string TofuSlice = "TofuSlice";
                    public const string TofuWhole = "TofuWhole";
                    public const string Tomato = "Tomato";
                    public const string TomatoSoup = "TomatoSoup";
                    public const string TurmericSpices = "TurmericSpices";
                    /// <summary>
                    /// "WaterBottle" sorts before "Watermelon" because uppercase 'B' precedes
                    /// lowercase 'm'.
                    /// </summary>
                    public const string WaterBottle = "WaterBottle";
                    public const string Watermelon = "Watermelon";
                    public const string WatermelonJello = "WatermelonJello";
                    public const string WatermelonPizzaSlice = "WatermelonPizzaSlice";
                    public const string WatermelonSlice = "WatermelonSlice";
                    /// <summary>
                    /// Sorts after WatermelonSlice because '_' (0x5F) follows 'S' (0x53).
                    /// </summary>
                    public const string Watermelon_Fruitleather = "Watermelon_Fruitleather";
                    public const string WhippedCream = "WhippedCream";

                    #region Cake Related
                    /// <summary>
                    /// Five flavour stems with three layers each, from "Choco_CakeLayer01" to
                    /// "Vanille_CakeLayer03". Slices and slice loaders exist for only four
                    /// flavours, with no Vanille slice. The slice names spell the first flavour
                    /// "Chocolate", not "Choco".
                    /// </summary>
                    public static class CakeRelated
                    {
                        /// <summary>
                        /// The layer pattern is flavour + "_CakeLayer" + two-digit number. For
                        /// example, "Rainbow" + "_CakeLayer" + "02" gives Rainbow_CakeLayer02.
                        /// </summary>
                        public const string Choco_CakeLayer01 = "Choco_CakeLayer01";
                        public const string Choco_CakeLayer02 = "Choco_CakeLayer02";
                        public const string Choco_CakeLayer03 = "Choco_CakeLayer03";
                        public const string Rainbow_CakeLayer01 = "Rainbow_CakeLayer01";
                        public const string Rainbow_CakeLayer02 = "Rainbow_CakeLayer02";
                        public const string Rainbow_CakeLayer03 = "Rainbow_CakeLayer03";
                        public const string RedVelvet_CakeLayer01 = "RedVelvet_CakeLayer01";
                        public const string RedVelvet_CakeLayer02 = "RedVelvet_CakeLayer02";
                        public const string RedVelvet_CakeLayer03 = "RedVelvet_CakeLayer03";
                        public const string Strawberry_CakeLayer01 = "Strawberry_CakeLayer01";
                        public const string Strawberry_CakeLayer02 = "Strawberry_CakeLayer02";
                        public const string Strawberry_CakeLayer03 = "Strawberry_CakeLayer03";
                        public const string Vanille_CakeLayer01 = "Vanille_CakeLayer01";
                        public const string Vanille_CakeLayer02 = "Vanille_CakeLayer02";
                        public const string Vanille_CakeLayer03 = "Vanille_CakeLayer03";

                        /// <summary>
                        /// Four loader values, one per sliced flavour. Removing "Slices_AutoLoader"
                        /// from "RedVelvetCakeSlices_AutoLoader" leaves "RedVelvetCake", while the
                        /// matching slice constant reads "RedVelvetCakeSlice".
                        /// </summary>
                        public static class CakeSliceGroupLoaders
                        {
                            public const string ChocolateCakeSlices_AutoLoader = "ChocolateCakeSlices_AutoLoader";
                            public const string RainbowCakeSlices_AutoLoader = "RainbowCakeSlices_AutoLoader";
                            public const string RedVelvetCakeSlices_AutoLoader = "RedVelvetCakeSlices_AutoLoader";
                            public const string StrawberryCakeSlices_AutoLoader = "StrawberryCakeSlices_AutoLoader";
                        }

                        /// <summary>
                        /// Full path:
                        /// InteractiveObjectConstants.Prefabs.Gameplay.Kitchen.Food.CakeRelated.CakeSlices.
                        /// The four values use "Chocolate", "Rainbow", "RedVelvet" and
                        /// "Strawberry".
                        /// </summary>
                        public static class CakeSlices
                        {
                            public const string ChocolateCakeSlice = "ChocolateCakeSlice";
                            public const string RainbowCakeSlice = "RainbowCakeSlice";
                            public const string RedVelvetCakeSlice = "RedVelvetCakeSlice";
                            public const string StrawberryCakeSlice = "StrawberryCakeSlice";
                        }
                    }
                    #endregion

                    #region Pie Related
                    /// <summary>
                    /// 144 constants. Ten fillings × Closed/Open × five states give 100 pie values,
                    /// Cream adds three Open-only values, and 41 slice loaders follow. The states
                    /// are Raw, Cooked, CookedWhippedCream, Slice and SliceWhippedCream.
                    /// </summary>
                    public static class PieRelated
                    {
                        /// <summary>
                        /// Pie names follow filling + ("Closed" | "Open") + "Pie" + state. Example:
                        /// "Kiwi" + "Open" + "Pie" + "SliceWhippedCream" gives
                        /// KiwiOpenPieSliceWhippedCream.
                        /// </summary>
                        public const string AppleClosedPieCooked = "AppleClosedPieCooked";
                        public const string AppleClosedPieCookedWhippedCream = "AppleClosedPieCookedWhippedCream";
                        public const string AppleClosedPieRaw = "AppleClosedPieRaw";
                        public const string AppleClosedPieSlice = "AppleClosedPieSlice";
                        public const string AppleClosedPieSliceWhippedCream = "AppleClosedPieSliceWhippedCream";
                        public const string AppleOpenPieCooked = "AppleOpenPieCooked";
                        public const string AppleOpenPieCookedWhippedCream = "AppleOpenPieCookedWhippedCream";
                        public const string AppleOpenPieRaw = "AppleOpenPieRaw";
                        public const string AppleOpenPieSlice = "AppleOpenPieSlice";
                        public const string AppleOpenPieSliceWhippedCream = "AppleOpenPieSliceWhippedCream";
                        public const string BananaClosedPieCooked = "BananaClosedPieCooked";
                        public const string BananaClosedPieCookedWhippedCream = "BananaClosedPieCookedWhippedCream";
                        public const string BananaClosedPieRaw = "BananaClosedPieRaw";
                        public const string BananaClosedPieSlice = "BananaClosedPieSlice";
                        public const string BananaClosedPieSliceWhippedCream = "BananaClosedPieSliceWhippedCream";
                        public const string BananaOpenPieCooked = "BananaOpenPieCooked";
                        public const string BananaOpenPieCookedWhippedCream = "BananaOpenPieCookedWhippedCream";
                        public const string BananaOpenPieRaw = "BananaOpenPieRaw";
                        public const string BananaOpenPieSlice = "BananaOpenPieSlice";
                        public const string BananaOpenPieSliceWhippedCream = "BananaOpenPieSliceWhippedCream";
                        public const string CherryClosedPieCooked = "CherryClosedPieCooked";
                        public const string CherryClosedPieCookedWhippedCream = "CherryClosedPieCookedWhippedCream";
                        public const string CherryClosedPieRaw = "CherryClosedPieRaw";
                        public const string CherryClosedPieSlice = "CherryClosedPieSlice";
                        public const string CherryClosedPieSliceWhippedCream = "CherryClosedPieSliceWhippedCream";
                        public const string CherryOpenPieCooked = "CherryOpenPieCooked";
                        public const string CherryOpenPieCookedWhippedCream = "CherryOpenPieCookedWhippedCream";
                        public const string CherryOpenPieRaw = "CherryOpenPieRaw";
                        public const string CherryOpenPieSlice = "CherryOpenPieSlice";
                        public const string CherryOpenPieSliceWhippedCream = "CherryOpenPieSliceWhippedCream";
                        public const string ChocolateClosedPieCooked = "ChocolateClosedPieCooked";
                        public const string ChocolateClosedPieCookedWhippedCream = "ChocolateClosedPieCookedWhippedCream";
                        public const string ChocolateClosedPieRaw = "ChocolateClosedPieRaw";
                        public const string ChocolateClosedPieSlice = "ChocolateClosedPieSlice";
                        public const string ChocolateClosedPieSliceWhippedCream = "ChocolateClosedPieSliceWhippedCream";
                        public const string ChocolateOpenPieCooked = "ChocolateOpenPieCooked";
                        public const string ChocolateOpenPieCookedWhippedCream = "ChocolateOpenPieCookedWhippedCream";
                        public const string ChocolateOpenPieRaw = "ChocolateOpenPieRaw";
                        public const string ChocolateOpenPieSlice = "ChocolateOpenPieSlice";
                        public const string ChocolateOpenPieSliceWhippedCream = "ChocolateOpenPieSliceWhippedCream";
                        /// <summary>
                        /// Cream has Open forms only and no WhippedCream variants:
                        /// CreamOpenPieCooked, CreamOpenPieRaw and CreamOpenPieSlice.
                        /// </summary>
                        public const string CreamOpenPieCooked = "CreamOpenPieCooked";
                        public const string CreamOpenPieRaw = "CreamOpenPieRaw";
                        public const string CreamOpenPieSlice = "CreamOpenPieSlice";
                        public const string EggClosedPieCooked = "EggClosedPieCooked";
                        public const string EggClosedPieCookedWhippedCream = "EggClosedPieCookedWhippedCream";
                        public const string EggClosedPieRaw = "EggClosedPieRaw";
                        public const string EggClosedPieSlice = "EggClosedPieSlice";
                        public const string EggClosedPieSliceWhippedCream = "EggClosedPieSliceWhippedCream";
                        public const string EggOpenPieCooked = "EggOpenPieCooked";
                        public const string EggOpenPieCookedWhippedCream = "EggOpenPieCookedWhippedCream";
                        public const string EggOpenPieRaw = "EggOpenPieRaw";
                        public const string EggOpenPieSlice = "EggOpenPieSlice";
                        public const string EggOpenPieSliceWhippedCream = "EggOpenPieSliceWhippedCream";
                        public const string KiwiClosedPieCooked = "KiwiClosedPieCooked";
                        public const string KiwiClosedPieCookedWhippedCream = "KiwiClosedPieCookedWhippedCream";
                        public const string KiwiClosedPieRaw = "KiwiClosedPieRaw";
                        public const string KiwiClosedPieSlice = "KiwiClosedPieSlice";
                        public const string KiwiClosedPieSliceWhippedCream = "KiwiClosedPieSliceWhippedCream";
                        public const string KiwiOpenPieCooked = "KiwiOpenPieCooked";
                        public const string KiwiOpenPieCookedWhippedCream = "KiwiOpenPieCookedWhippedCream";
                        public const string KiwiOpenPieRaw = "KiwiOpenPieRaw";
                        public const string KiwiOpenPieSlice = "KiwiOpenPieSlice";
                        public const string KiwiOpenPieSliceWhippedCream = "KiwiOpenPieSliceWhippedCream";
                        public const string LemonClosedPieCooked = "LemonClosedPieCooked";
                        public const string LemonClosedPieCookedWhippedCream = "LemonClosedPieCookedWhippedCream";
                        public const string LemonClosedPieRaw = "LemonClosedPieRaw";
                        public const string LemonClosedPieSlice = "LemonClosedPieSlice";
                        public const string LemonClosedPieSliceWhippedCream = "LemonClosedPieSliceWhippedCream";
                        public const string LemonOpenPieCooked = "LemonOpenPieCooked";
                        public const string LemonOpenPieCookedWhippedCream = "LemonOpenPieCookedWhippedCream";
                        public const string LemonOpenPieRaw = "LemonOpenPieRaw";
                        public const string LemonOpenPieSlice = "LemonOpenPieSlice";
                        public const string LemonOpenPieSliceWhippedCream = "LemonOpenPieSliceWhippedCream";
                        /// <summary>
                        /// The Meat pies carry the same five states as the fruit pies, including
                        /// both WhippedCream forms.
                        /// </summary>
                        public const string MeatClosedPieCooked = "MeatClosedPieCooked";
                        public const string MeatClosedPieCookedWhippedCream = "MeatClosedPieCookedWhippedCream";
                        public const string MeatClosedPieRaw = "MeatClosedPieRaw";
                        public const string MeatClosedPieSlice = "MeatClosedPieSlice";
                        public const string MeatClosedPieSliceWhippedCream = "MeatClosedPieSliceWhippedCream";
                        public const string MeatOpenPieCooked = "MeatOpenPieCooked";
                        public const string MeatOpenPieCookedWhippedCream = "MeatOpenPieCookedWhippedCream";
                        public const string MeatOpenPieRaw = "MeatOpenPieRaw";
                        public const string MeatOpenPieSlice = "MeatOpenPieSlice";
                        public const string MeatOpenPieSliceWhippedCream = "MeatOpenPieSliceWhippedCream";
                        public const string OrangeClosedPieCooked = "OrangeClosedPieCooked";
                        public const string OrangeClosedPieCookedWhippedCream = "OrangeClosedPieCookedWhippedCream";
                        public const string OrangeClosedPieRaw = "OrangeClosedPieRaw";
                        public const string OrangeClosedPieSlice = "OrangeClosedPieSlice";
                        public const string OrangeClosedPieSliceWhippedCream = "OrangeClosedPieSliceWhippedCream";
                        public const string OrangeOpenPieCooked = "OrangeOpenPieCooked";
                        public const string OrangeOpenPieCookedWhippedCream = "OrangeOpenPieCookedWhippedCream";
                        public const string OrangeOpenPieRaw = "OrangeOpenPieRaw";
                        public const string OrangeOpenPieSlice = "OrangeOpenPieSlice";
                        public const string OrangeOpenPieSliceWhippedCream = "OrangeOpenPieSliceWhippedCream";
                        /// <summary>
                        /// Loader names order the words differently from pie names: "Sliced" +
                        /// ("Closed" | "Open") + filling + "Pie" + optional "WhippedCream" +
                        /// "_AutoLoader". For example, SlicedOpenKiwiPieWhippedCream_AutoLoader
                        /// relates to KiwiOpenPieSliceWhippedCream, not to a string made by
                        /// appending a suffix.
                        /// </summary>
                        public const string SlicedClosedApplePieWhippedCream_AutoLoader = "SlicedClosedApplePieWhippedCream_AutoLoader";
                        public const string SlicedClosedApplePie_AutoLoader = "SlicedClosedApplePie_AutoLoader";
                        public const string SlicedClosedBananaPieWhippedCream_AutoLoader = "SlicedClosedBananaPieWhippedCream_AutoLoader";
                        public const string SlicedClosedBananaPie_AutoLoader = "SlicedClosedBananaPie_AutoLoader";
                        public const string SlicedClosedCherryPieWhippedCream_AutoLoader = "SlicedClosedCherryPieWhippedCream_AutoLoader";
                        public const string SlicedClosedCherryPie_AutoLoader = "SlicedClosedCherryPie_AutoLoader";
                        public const string SlicedClosedChocolatePieWhippedCream_AutoLoader = "SlicedClosedChocolatePieWhippedCream_AutoLoader";
                        public const string SlicedClosedChocolatePie_AutoLoader = "SlicedClosedChocolatePie_AutoLoader";
                        public const string SlicedClosedEggPieWhippedCream_AutoLoader = "SlicedClosedEggPieWhippedCream_AutoLoader";
                        public const string SlicedClosedEggPie_AutoLoader = "SlicedClosedEggPie_AutoLoader";
                        public const string SlicedClosedKiwiPieWhippedCream_AutoLoader = "SlicedClosedKiwiPieWhippedCream_AutoLoader";
                        public const string SlicedClosedKiwiPie_AutoLoader = "SlicedClosedKiwiPie_AutoLoader";
                        public const string SlicedClosedLemonPieWhippedCream_AutoLoader = "SlicedClosedLemonPieWhippedCream_AutoLoader";
                        public const string SlicedClosedLemonPie_AutoLoader = "SlicedClosedLemonPie_AutoLoader";
                        public const string SlicedClosedMeatPieWhippedCream_AutoLoader = "SlicedClosedMeatPieWhippedCream_AutoLoader";
                        public const string SlicedClosedMeatPie_AutoLoader = "SlicedClosedMeatPie_AutoLoader";
                        public const string SlicedClosedOrangePieWhippedCream_AutoLoader = "SlicedClosedOrangePieWhippedCream_AutoLoader";
                        public const string SlicedClosedOrangePie_AutoLoader = "SlicedClosedOrangePie_AutoLoader";
                        public const string SlicedClosedStrawberryPieWhippedCream_AutoLoader = "SlicedClosedStrawberryPieWhippedCream_AutoLoader";
                        public const string SlicedClosedStrawberryPie_AutoLoader = "SlicedClosedStrawberryPie_AutoLoader";
                        public const string SlicedOpenApplePieWhippedCream_AutoLoader = "SlicedOpenApplePieWhippedCream_AutoLoader";
                        public const string SlicedOpenApplePie_AutoLoader = "SlicedOpenApplePie_AutoLoader";
                        public const string SlicedOpenBananaPieWhippedCream_AutoLoader = "SlicedOpenBananaPieWhippedCream_AutoLoader";
                        public const string SlicedOpenBananaPie_AutoLoader = "SlicedOpenBananaPie_AutoLoader";
                        public const string SlicedOpenCherryPieWhippedCream_AutoLoader = "SlicedOpenCherryPieWhippedCream_AutoLoader";
                        public const string SlicedOpenCherryPie_AutoLoader = "SlicedOpenCherryPie_AutoLoader";
                        public const string SlicedOpenChocolatePieWhippedCream_AutoLoader = "SlicedOpenChocolatePieWhippedCream_AutoLoader";
                        public const string SlicedOpenChocolatePie_AutoLoader = "SlicedOpenChocolatePie_AutoLoader";
                        /// <summary>
                        /// The only Cream loader, with no WhippedCream form, matching the three
                        /// Cream pie values above.
                        /// </summary>
                        public const string SlicedOpenCreamPie_AutoLoader = "SlicedOpenCreamPie_AutoLoader";
                        public const string SlicedOpenEggPieWhippedCream_AutoLoader = "SlicedOpenEggPieWhippedCream_AutoLoader";
                        public const string SlicedOpenEggPie_AutoLoader = "SlicedOpenEggPie_AutoLoader";
                        public const string SlicedOpenKiwiPieWhippedCream_AutoLoader = "SlicedOpenKiwiPieWhippedCream_AutoLoader";
                        public const string SlicedOpenKiwiPie_AutoLoader = "SlicedOpenKiwiPie_AutoLoader";
                        public const string SlicedOpenLemonPieWhippedCream_AutoLoader = "SlicedOpenLemonPieWhippedCream_AutoLoader";
                        public const string SlicedOpenLemonPie_AutoLoader = "SlicedOpenLemonPie_AutoLoader";
                        public const string SlicedOpenMeatPieWhippedCream_AutoLoader = "SlicedOpenMeatPieWhippedCream_AutoLoader";
                        public const string SlicedOpenMeatPie_AutoLoader = "SlicedOpenMeatPie_AutoLoader";
                        public const string SlicedOpenOrangePieWhippedCream_AutoLoader = "SlicedOpenOrangePieWhippedCream_AutoLoader";
                        public const string SlicedOpenOrangePie_AutoLoader = "SlicedOpenOrangePie_AutoLoader";
                        public const string SlicedOpenStrawberryPieWhippedCream_AutoLoader = "SlicedOpenStrawberryPieWhippedCream_AutoLoader";
                        public const string SlicedOpenStrawberryPie_AutoLoader = "SlicedOpenStrawberryPie_AutoLoader";
                        /// <summary>
                        /// The Strawberry values sort after every "Sliced…" loader because "St"
                        /// follows "Sl".
                        /// </summary>
                        public const string StrawberryClosedPieCooked = "StrawberryClosedPieCooked";
                        public const string StrawberryClosedPieCookedWhippedCream = "StrawberryClosedPieCookedWhippedCream";
                        public const string StrawberryClosedPieRaw = "StrawberryClosedPieRaw";
                        public const string StrawberryClosedPieSlice = "StrawberryClosedPieSlice";
                        public const string StrawberryClosedPieSliceWhippedCream = "StrawberryClosedPieSliceWhippedCream";
                        public const string StrawberryOpenPieCooked = "StrawberryOpenPieCooked";
                        public const string StrawberryOpenPieCookedWhippedCream = "StrawberryOpenPieCookedWhippedCream";
                        public const string StrawberryOpenPieRaw = "StrawberryOpenPieRaw";
                        public const string StrawberryOpenPieSlice = "StrawberryOpenPieSlice";
                        public const string StrawberryOpenPieSliceWhippedCream = "StrawberryOpenPieSliceWhippedCream";
                    }
                    #endregion

                    #region Turkey
                    /// <summary>
                    /// Eight stems, each in a _Cooked and a _Raw form, for 16 values. Full path:
                    /// InteractiveObjectConstants.Prefabs.Gameplay.Kitchen.Food.Turkey.
                    /// </summary>
                    public static class Turkey
                    {
                        public const string Drumstick_Cooked = "Drumstick_Cooked";
                        public const string Drumstick_Raw = "Drumstick_Raw";
                        public const string PartialTurkey_Cooked = "PartialTurkey_Cooked";
                        /// <summary>
                        /// The state comes before the loader suffix: "PartialTurkey" + "_Cooked" +
                        /// "_AutoLoader". Removing "_AutoLoader" gives PartialTurkey_Cooked on the
                        /// line above.
                        /// </summary>
                        public const string PartialTurkey_Cooked_AutoLoader = "PartialTurkey_Cooked_AutoLoader";
                        public const string PartialTurkey_Raw = "PartialTurkey_Raw";
                        public const string PartialTurkey_Raw_AutoLoader = "PartialTurkey_Raw_AutoLoader";
                        /// <summary>
                        /// Removing "_AutoLoader" leaves "SlicedTurkeyBreast_Cooked", which is not
                        /// a constant. The related constants are TurkeyBreast_Cooked and
                        /// TurkeySlice_Cooked.
                        /// </summary>
                        public const string SlicedTurkeyBreast_Cooked_AutoLoader = "SlicedTurkeyBreast_Cooked_AutoLoader";
                        public const string SlicedTurkeyBreast_Raw_AutoLoader = "SlicedTurkeyBreast_Raw_AutoLoader";
                        public const string TurkeyBreast_Cooked = "TurkeyBreast_Cooked";
                        public const string TurkeyBreast_Raw = "TurkeyBreast_Raw";
                        public const string TurkeySlice_Cooked = "TurkeySlice_Cooked";
                        public const string TurkeySlice_Raw = "TurkeySlice_Raw";
                        /// <summary>
                        /// The loader stem is plural, "TurkeySlices", while the single-slice values
                        /// use "TurkeySlice". A StartsWith("TurkeySlice") test matches both.
                        /// </summary>
                        public const string TurkeySlices_Cooked_AutoLoader = "TurkeySlices_Cooked_AutoLoader";
                        public const string TurkeySlices_Raw_AutoLoader = "TurkeySlices_Raw_AutoLoader";
                        public const string WholeTurkey_Cooked = "WholeTurkey_Cooked";
                        public const string WholeTurkey_Raw = "WholeTurkey_Raw";
                    }
                    #endregion
                }
                #endregion

                #region Furnitures
                /// <summary>
                /// A second class named Furnitures, distinct from BarbieBedroom.Furnitures and
                /// TrayItems.Furnitures. Full path:
                /// InteractiveObjectConstants.Prefabs.Gameplay.Kitchen.Furnitures. It holds eleven
                /// values plus two nested classes.
                /// </summary>
                public static class Furnitures
                {
                    /// <summary>
                    /// "DiningBarJuicer" is a prefix of this value.
                    /// TrayItems.Furnitures.DiningBarJuicer therefore matches it under StartsWith
                    /// but not under an exact comparison.
                    /// </summary>
                    public const string DiningBarJuicerThemeItemLoader = "DiningBarJuicerThemeItemLoader";
                    public const string DiningBuffetCabinet = "DiningBuffetCabinet";
                    public const string DiningSittingCabinets = "DiningSittingCabinets";
                    public const string DiningTableSet = "DiningTableSet";
                    /// <summary>
                    /// As with the juicer, TrayItems.Furnitures holds Fridge0, Fridge1 and
                    /// FridgeRetro, and each shares the prefix "Fridge" with this value.
                    /// </summary>
                    public const string FridgeThemeItemLoader = "FridgeThemeItemLoader";
                    public const string KitchenIsland = "KitchenIsland";
                    public const string KitchenIslandSmall = "KitchenIslandSmall";
                    public const string KitchenToolCabinet = "KitchenToolCabinet";
                    public const string RoomKitchenBackWindow = "RoomKitchenBackWindow";
                    public const string WallGiftWrappingPaperRoller = "WallGiftWrappingPaperRoller";
                    /// <summary>
                    /// Begins with a lowercase 'k', so in character-code order it sorts after every
                    /// uppercase-initial value, which puts it last. Ordinal comparison with
                    /// "KitchenFoodElevator" is false.
                    /// </summary>
                    public const string kitchenFoodElevator = "kitchenFoodElevator";

                    /// <summary>
                    /// Four counter values. "KitchenCounter" is a prefix of "KitchenCounterBottom",
                    /// so a StartsWith("KitchenCounter") test matches both.
                    /// </summary>
                    public static class KitchenCounterPrefabs
                    {
                        public const string KitchenCabinetDoubleDoorNoDrawer = "KitchenCabinetDoubleDoorNoDrawer";
                        public const string KitchenCabinetTwoDrawer = "KitchenCabinetTwoDrawer";
                        public const string KitchenCounter = "KitchenCounter";
                        public const string KitchenCounterBottom = "KitchenCounterBottom";
                    }

                    /// <summary>
                    /// Five cabinet values. The Tall and Top stems each have Left and Right forms,
                    /// and Top adds DoubleDoor.
                    /// </summary>
                    public static class KitchenTopCabinets
                    {
                        public const string KitchenTallCabinetLeft = "KitchenTallCabinetLeft";
                        public const string KitchenTallCabinetRight = "KitchenTallCabinetRight";
                        public const string KitchenTopCabinetDoubleDoor = "KitchenTopCabinetDoubleDoor";
                        public const string KitchenTopCabinetLeft = "KitchenTopCabinetLeft";
                        public const string KitchenTopCabinetRight = "KitchenTopCabinetRight";
                    }
                }
                #endregion

                #region Objects
                /// <summary>
                /// Three values. Full path:
                /// InteractiveObjectConstants.Prefabs.Gameplay.Kitchen.Objects, a separate type
                /// from Bathroom.Objects and LivingRoom.Objects.
                /// </summary>
                public static class Objects
                {
                    public const string AshesInteractiveObject = "AshesInteractiveObject";
                    public const string KitchenTrashCan = "KitchenTrashCan";
                    /// <summary>
                    /// Same text as Wishes.WishItemVisuals.PuppyFeeder. It is also a prefix of
                    /// WishItemVisuals.PuppyFeeder_Cat, so StartsWith("PuppyFeeder") matches both
                    /// wish values.
                    /// </summary>
                    public const string PuppyFeeder = "PuppyFeeder";
                }
                #endregion

                #region RoomLayout
                /// <summary>
                /// Two values. "KintchenShelf" is referred to exactly as written, and a search for
                /// "Kitchen" does not find it.
                /// </summary>
                public static class RoomLayout
                {
                    public const string KintchenShelf = "KintchenShelf";
                    public const string PantryDoor = "PantryDoor";
                }
                #endregion

                #region Stains
                /// <summary>
                /// "SurfaceStain1" is a suffix of "LiquidSurfaceStain1", and likewise for 2 to 4. A
                /// Contains("SurfaceStain") test therefore matches all eight values.
                /// </summary>
                public static class Stains
                {
                    public const string LiquidSurfaceStain1 = "LiquidSurfaceStain1";
                    public const string LiquidSurfaceStain2 = "LiquidSurfaceStain2";
                    public const string LiquidSurfaceStain3 = "LiquidSurfaceStain3";
                    public const string LiquidSurfaceStain4 = "LiquidSurfaceStain4";
                    public const string SurfaceStain1 = "SurfaceStain1";
                    public const string SurfaceStain2 = "SurfaceStain2";
                    public const string SurfaceStain3 = "SurfaceStain3";
                    public const string SurfaceStain4 = "SurfaceStain4";
                }
                #endregion

                #region Tools
                /// <summary>
                /// 41 values in character-code order. "BBQPincers" comes before "BakingTray"
                /// because uppercase 'B' (0x42) precedes lowercase 'a' (0x61).
                /// </summary>
                public static class Tools
                {
                    public const string BBQPincers = "BBQPincers";
                    public const string BBQSpatula = "BBQSpatula";
                    public const string BakingTray = "BakingTray";
                    public const string ButterKnife = "ButterKnife";
                    public const string CakePlate = "CakePlate";
                    public const string CookingPan = "CookingPan";
                    public const string Fork = "Fork";
                    public const string Glass = "Glass";
                    public const string MixingBowl = "MixingBowl";
                    public const string MuffinTray = "MuffinTray";
                    public const string PieTray = "PieTray";
                    public const string Plate = "Plate";
                    public const string RollingPin = "RollingPin";
                    /// <summary>
                    /// "Saucepan" is a prefix of "SaucepanLid", so a StartsWith("Saucepan") test
                    /// matches both.
                    /// </summary>
                    public const string Saucepan = "Saucepan";
                    public const string SaucepanLid = "SaucepanLid";
                    public const string SmallKnife = "SmallKnife";
                    public const string Spoon = "Spoon";
                    public const string SquareCookingPan = "SquareCookingPan";
                    /// <summary>
                    /// TeaPotPink is distinct from TrayItems.Decorations.TeaPot and TeaPotChelsea.
                    /// All three start with "TeaPot".
                    /// </summary>
                    public const string TeaPotPink = "TeaPotPink";
                    /// <summary>
                    /// "TeaSetCup1Pink" sorts before "TeaSetCupBlue" because '1' precedes 'B'.
                    /// TeaSetCupPink and TeaSetCupPink2Dent are further separate strings.
                    /// </summary>
                    public const string TeaSetCup1Pink = "TeaSetCup1Pink";
                    public const string TeaSetCupBlue = "TeaSetCupBlue";
                    public const string TeaSetCupChelsea = "TeaSetCupChelsea";
                    public const string TeaSetCupGreen = "TeaSetCupGreen";
                    public const string TeaSetCupMilkVerser = "TeaSetCupMilkVerser";
                    public const string TeaSetCupOrange = "TeaSetCupOrange";
                    public const string TeaSetCupPink = "TeaSetCupPink";
                    public const string TeaSetCupPink2Dent = "TeaSetCupPink2Dent";
                    public const string TeaSetCupPurple = "TeaSetCupPurple";
                    public const string TeaSetCupSugarPot = "TeaSetCupSugarPot";
                    public const string TeaSetCupSugarPotChelsea = "TeaSetCupSugarPotChelsea";
                    /// <summary>
                    /// The TeaSetDish and TeaSetTray values follow the same colour-suffix pattern
                    /// as the cups. A StartsWith("TeaSet") test matches every cup, dish and tray
                    /// value here.
                    /// </summary>
                    public const string TeaSetDishBlue = "TeaSetDishBlue";
                    public const string TeaSetDishChelsea = "TeaSetDishChelsea";
                    public const string TeaSetDishDent2 = "TeaSetDishDent2";
                    public const string TeaSetDishGreen = "TeaSetDishGreen";
                    public const string TeaSetDishOrange = "TeaSetDishOrange";
                    public const string TeaSetDishPink = "TeaSetDishPink";
                    public const string TeaSetDishPurple = "TeaSetDishPurple";
                    public const string TeaSetTrayChelsea = "TeaSetTrayChelsea";
                    public const string TeaSetTrayGreen = "TeaSetTrayGreen";
                    public const string TeaSetTrayPink = "TeaSetTrayPink";
                    public const string Whisk = "Whisk";
                }
                #endregion

                #region Windows
                /// <summary>
                /// Both window values sit under Kitchen, including BathroomWindowLight. Its full
                /// path is
                /// InteractiveObjectConstants.Prefabs.Gameplay.Kitchen.Windows.BathroomWindowLight.
                /// </summary>
                public static class Windows
                {
                    public const string BathroomWindowLight = "BathroomWindowLight";
                    public const string KitchenWindowLight = "KitchenWindowLight";
                }
                #endregion
            }
            #endregion

            #region LivingRoom
            /// <summary>
            /// A single chain of classes, each with one nested member: LivingRoom → Objects →
            /// LifeEvents → CandleNight. Every value here is reached as
            /// InteractiveObjectConstants.Prefabs.Gameplay.LivingRoom.Objects.LifeEvents.CandleNight.&lt;name&gt;.
            /// </summary>
            public static class LivingRoom
            {
                #region Objects
                /// <summary>
                /// Holds only LifeEvents. It is a distinct type from Bathroom.Objects and
                /// Kitchen.Objects despite the shared name.
                /// </summary>
                public static class Objects
                {
                    #region LifeEvents
                    public static class LifeEvents
                    {
                        #region CandleNight
                        /// <summary>
                        /// 25 values in character-code order. Every ChristmasDeco value shares the
                        /// prefix "ChristmasDeco_", and the Garland and HolidaySock values follow
                        /// with colour suffixes.
                        /// </summary>
                        public static class CandleNight
                        {
                            public const string ChristmasDeco_Angel = "ChristmasDeco_Angel";
                            /// <summary>
                            /// Ball values combine a two-digit number with an optional trailing
                            /// letter. Each combination is its own field, and the shown set is not
                            /// a complete grid: 01 has a, c and d, while 04 has only the bare form
                            /// and b.
                            /// </summary>
                            public const string ChristmasDeco_Ball_01_a = "ChristmasDeco_Ball_01_a";
                            public const string ChristmasDeco_Ball_01_c = "ChristmasDeco_Ball_01_c";
                            public const string ChristmasDeco_Ball_01_d = "ChristmasDeco_Ball_01_d";
                            /// <summary>
                            /// "ChristmasDeco_Ball_02" is a prefix of the _b, _c and _d values that
                            /// follow, so a StartsWith test on it matches all four.
                            /// </summary>
                            public const string ChristmasDeco_Ball_02 = "ChristmasDeco_Ball_02";
                            public const string ChristmasDeco_Ball_02_b = "ChristmasDeco_Ball_02_b";
                            public const string ChristmasDeco_Ball_02_c = "ChristmasDeco_Ball_02_c";
                            public const string ChristmasDeco_Ball_02_d = "ChristmasDeco_Ball_02_d";
                            public const string ChristmasDeco_Ball_03 = "ChristmasDeco_Ball_03";
                            public const string ChristmasDeco_Ball_03_c = "ChristmasDeco_Ball_03_c";
                            public const string ChristmasDeco_Ball_04 = "ChristmasDeco_Ball_04";
                            public const string ChristmasDeco_Ball_04_b = "ChristmasDeco_Ball_04_b";
                            public const string ChristmasDeco_Bell = "ChristmasDeco_Bell";
                            public const string ChristmasDeco_Bow = "ChristmasDeco_Bow";
                            public const string ChristmasDeco_DogBone = "ChristmasDeco_DogBone";
                            /// <summary>
                            /// "ChristmasDeco_Star" is a prefix of "ChristmasDeco_StarTop", so a
                            /// StartsWith test on the first matches both.
                            /// </summary>
                            public const string ChristmasDeco_Star = "ChristmasDeco_Star";
                            public const string ChristmasDeco_StarTop = "ChristmasDeco_StarTop";
                            /// <summary>
                            /// "GarlandBlue", "GarlandPink" and "GarlandRed" start with "Garland".
                            /// LightGarland ends with it instead, so a StartsWith("Garland") test
                            /// misses that value.
                            /// </summary>
                            public const string GarlandBlue = "GarlandBlue";
                            public const string GarlandPink = "GarlandPink";
                            public const string GarlandRed = "GarlandRed";
                            /// <summary>
                            /// Four sock values, each "HolidaySock" + colour.
                            /// </summary>
                            public const string HolidaySockBlue = "HolidaySockBlue";
                            public const string HolidaySockGreen = "HolidaySockGreen";
                            public const string HolidaySockPurple = "HolidaySockPurple";
                            public const string HolidaySockRed = "HolidaySockRed";
                            public const string LightGarland = "LightGarland";
                        }
                        #endregion
                    }
                    #endregion
                }
                #endregion
            }
            #endregion

            #region TrayItems
            /// <summary>
            /// Contains CleaningTools, Decorations, Furnitures, GardenItems and Wallpapers. Full
            /// path: InteractiveObjectConstants.Prefabs.Gameplay.TrayItems.
            /// </summary>
            public static class TrayItems
            {
                #region Cleaning Tools
                /// <summary>
                /// "Mop" is a prefix of "MopBucket", so a StartsWith("Mop") test matches both.
                /// </summary>
                public static class CleaningTools
                {
                    public const string Mop = "Mop";
                    public const string MopBucket = "MopBucket";
                    public const string Sponge = "Sponge";
                    public const string WashCloth = "WashCloth";
                }
                #endregion

                #region Decorations
                /// <summary>
                /// 213 values in character-code order. Several also appear with identical text in
                /// Wishes.WishItemVisuals, for example AcousticGuitar, Bass, ElectricGuitar,
                /// MakeupBrush01, PetBone and the four PlushToy values.
                /// </summary>
                public static class Decorations
                {
                    public const string AcousticGuitar = "AcousticGuitar";
                    public const string Anemone = "Anemone";
                    public const string ArtTrophy = "ArtTrophy";
                    public const string BarbieDiary = "BarbieDiary";
                    public const string Basketball = "Basketball";
                    public const string Bass = "Bass";
                    public const string Beachball = "Beachball";
                    public const string BirdOfParadise = "BirdOfParadise";
                    public const string BlueBunnyEars = "BlueBunnyEars";
                    /// <summary>
                    /// Book01 to Book12 are separate fields. Two-digit numbering keeps
                    /// character-code order equal to numeric order, so Book10 sorts after Book09.
                    /// </summary>
                    public const string Book01 = "Book01";
                    public const string Book02 = "Book02";
                    public const string Book03 = "Book03";
                    public const string Book04 = "Book04";
                    public const string Book05 = "Book05";
                    public const string Book06 = "Book06";
                    public const string Book07 = "Book07";
                    public const string Book08 = "Book08";
                    public const string Book09 = "Book09";
                    public const string Book10 = "Book10";
                    public const string Book11 = "Book11";
                    public const string Book12 = "Book12";
                    /// <summary>
                    /// The Candle values sort by the word after "Candle": Bowl, DIY, Sconce,
                    /// SmallRound, Stick, Trio. "CandleD" precedes "CandleS" because 'D' precedes
                    /// 'S'.
                    /// </summary>
                    public const string CandleBowl = "CandleBowl";
                    public const string CandleDIY = "CandleDIY";
                    public const string CandleSconce = "CandleSconce";
                    public const string CandleSmallRound = "CandleSmallRound";
                    public const string CandleStick = "CandleStick";
                    public const string CandleTrio = "CandleTrio";
                    /// <summary>
                    /// Distinct from Kitchen.Food.CandyCaneFood. "CandyCane" is a prefix of that
                    /// value, so StartsWith("CandyCane") matches both.
                    /// </summary>
                    public const string CandyCane = "CandyCane";
                    public const string CupcakeTrophy = "CupcakeTrophy";
                    public const string CushionBow = "CushionBow";
                    public const string CushionFoxHead = "CushionFoxHead";
                    /// <summary>
                    /// Cushion values combine a shape word with a two-digit number, and the shown
                    /// numbers have gaps: Round 01–03, Square 02–05, Rectangle 01 only.
                    /// </summary>
                    public const string CushionRectangle01 = "CushionRectangle01";
                    public const string CushionRound01 = "CushionRound01";
                    public const string CushionRound02 = "CushionRound02";
                    public const string CushionRound03 = "CushionRound03";
                    public const string CushionSquare02 = "CushionSquare02";
                    public const string CushionSquare03 = "CushionSquare03";
                    public const string CushionSquare04 = "CushionSquare04";
                    public const string CushionSquare05 = "CushionSquare05";
                    /// <summary>
                    /// "DVDBox…" sorts ahead of "Decorative…" because uppercase 'V' (0x56) precedes
                    /// lowercase 'e' (0x65).
                    /// </summary>
                    public const string DVDBoxComedy = "DVDBoxComedy";
                    public const string DVDBoxHorror = "DVDBoxHorror";
                    public const string DVDBoxLove = "DVDBoxLove";
                    public const string DecorativeLamp = "DecorativeLamp";
                    /// <summary>
                    /// One of two values ending in "FTUX". PhoneBarbieFTUX is the other, and
                    /// PhoneBarbie is the prefix of that one.
                    /// </summary>
                    public const string DeliveryBoxFTUX = "DeliveryBoxFTUX";
                    public const string DeskClock = "DeskClock";
                    /// <summary>
                    /// "DeskLamp" is a prefix of DeskLamp2 to DeskLamp4, so a
                    /// StartsWith("DeskLamp") test matches all four.
                    /// </summary>
                    public const string DeskLamp = "DeskLamp";
                    public const string DeskLamp2 = "DeskLamp2";
                    public const string DeskLamp3 = "DeskLamp3";
                    public const string DeskLamp4 = "DeskLamp4";
                    public const string DolphinWaterPail = "DolphinWaterPail";
                    /// <summary>
                    /// EarthGlobe and GlobeEarth further down are two distinct strings.
                    /// JupiterGlobe and SaturnGlobe follow the EarthGlobe word order.
                    /// </summary>
                    public const string EarthGlobe = "EarthGlobe";
                    public const string EightBall = "EightBall";
                    public const string ElectricGuitar = "ElectricGuitar";
                    public const string FairyWand = "FairyWand";
                    public const string FishBowl = "FishBowl";
                    /// <summary>
                    /// The five Floater values share the prefix "Floater".
                    /// </summary>
                    public const string FloaterDonut = "FloaterDonut";
                    public const string FloaterSimpleOrange = "FloaterSimpleOrange";
                    public const string FloaterSimplePurple = "FloaterSimplePurple";
                    public const string FloaterUnicorn = "FloaterUnicorn";
                    public const string FloaterWhale = "FloaterWhale";
                    /// <summary>
                    /// FloorLamp1 to 4 and FlowerVase1 to 3 use single-digit numbers, unlike Book01
                    /// to Book12.
                    /// </summary>
                    public const string FloorLamp1 = "FloorLamp1";
                    public const string FloorLamp2 = "FloorLamp2";
                    public const string FloorLamp3 = "FloorLamp3";
                    public const string FloorLamp4 = "FloorLamp4";
                    public const string FlowerVase1 = "FlowerVase1";
                    public const string FlowerVase2 = "FlowerVase2";
                    public const string FlowerVase3 = "FlowerVase3";
                    public const string Fuschia = "Fuschia";
                    public const string Gerbera = "Gerbera";
                    public const string GlobeEarth = "GlobeEarth";
                    public const string GoldenHotdog = "GoldenHotdog";
                    public const string GreenPlant = "GreenPlant";
                    /// <summary>
                    /// "HandMirror" precedes "Handbag1" because uppercase 'M' precedes lowercase
                    /// 'b'. "HandMirror" is also a prefix of the Blue and Green mirror values.
                    /// </summary>
                    public const string HandMirror = "HandMirror";
                    public const string HandMirrorBlue = "HandMirrorBlue";
                    public const string HandMirrorGreen = "HandMirrorGreen";
                    public const string Handbag1 = "Handbag1";
                    public const string Handbag2 = "Handbag2";
                    public const string Handbag3 = "Handbag3";
                    public const string Handbag4 = "Handbag4";
                    public const string Handbag5 = "Handbag5";
                    public const string JupiterGlobe = "JupiterGlobe";
                    public const string LargeVase1 = "LargeVase1";
                    public const string LargeVase2 = "LargeVase2";
                    public const string LargeVase3 = "LargeVase3";
                    public const string Lavender = "Lavender";
                    public const string Lilies = "Lilies";
                    /// <summary>
                    /// Magazin01 to Magazin04 are separate fields.
                    /// </summary>
                    public const string Magazin01 = "Magazin01";
                    public const string Magazin02 = "Magazin02";
                    public const string Magazin03 = "Magazin03";
                    public const string Magazin04 = "Magazin04";
                    /// <summary>
                    /// Same text as Wishes.WishItemVisuals.MakeupBrush01. MakeupBrush02 has no wish
                    /// counterpart with identical text.
                    /// </summary>
                    public const string MakeupBrush01 = "MakeupBrush01";
                    public const string MakeupBrush02 = "MakeupBrush02";
                    public const string MakeupPalette = "MakeupPalette";
                    public const string ManWallet = "ManWallet";
                    public const string MapDreamtopia = "MapDreamtopia";
                    public const string MapWorld1 = "MapWorld1";
                    public const string MapWorld2 = "MapWorld2";
                    public const string MediumPlant1 = "MediumPlant1";
                    public const string MediumPlant2 = "MediumPlant2";
                    public const string MediumPlant3 = "MediumPlant3";
                    public const string MediumVase1 = "MediumVase1";
                    public const string MediumVase2 = "MediumVase2";
                    public const string MediumVase3 = "MediumVase3";
                    public const string OceanSunset = "OceanSunset";
                    public const string Orchid = "Orchid";
                    public const string OttomanRound01 = "OttomanRound01";
                    public const string OttomanRound02 = "OttomanRound02";
                    public const string OttomanSquared01 = "OttomanSquared01";
                    public const string OttomanSquared02 = "OttomanSquared02";
                    public const string PaintingBirds1 = "PaintingBirds1";
                    public const string PaintingBirds2 = "PaintingBirds2";
                    /// <summary>
                    /// The Pet values sort by the word after "Pet": Bed, Bone, Kong, SportBall,
                    /// Tent, YarnBall. The wish list uses the bare stems "PetKong" and
                    /// "PetSportBall", which are prefixes of the coloured values here.
                    /// </summary>
                    public const string PetBed01 = "PetBed01";
                    public const string PetBed02 = "PetBed02";
                    public const string PetBed03 = "PetBed03";
                    public const string PetBone = "PetBone";
                    public const string PetKongBlue = "PetKongBlue";
                    public const string PetKongPink = "PetKongPink";
                    public const string PetSportBallBlue = "PetSportBallBlue";
                    public const string PetSportBallGreen = "PetSportBallGreen";
                    public const string PetSportBallPink = "PetSportBallPink";
                    public const string PetSportBallPurple = "PetSportBallPurple";
                    public const string PetSportBallYellow = "PetSportBallYellow";
                    public const string PetTent = "PetTent";
                    public const string PetYarnBall = "PetYarnBall";
                    /// <summary>
                    /// "PhoneBarbie" is a prefix of "PhoneBarbieFTUX", so StartsWith("PhoneBarbie")
                    /// matches both.
                    /// </summary>
                    public const string PhoneBarbie = "PhoneBarbie";
                    public const string PhoneBarbieFTUX = "PhoneBarbieFTUX";
                    public const string PhoneBlue = "PhoneBlue";
                    public const string PhoneGreen = "PhoneGreen";
                    public const string PhoneOrange = "PhoneOrange";
                    public const string PhonePurple = "PhonePurple";
                    public const string PhoneRed = "PhoneRed";
                    public const string PhotoBarbie = "PhotoBarbie";
                    public const string PhotoCamera = "PhotoCamera";
                    public const string PhotoHorse = "PhotoHorse";
                    public const string PinkBunnyEars = "PinkBunnyEars";
                    public const string PinkStarBaseballBat = "PinkStarBaseballBat";
                    public const string PinkWaterPail = "PinkWaterPail";
                    /// <summary>
                    /// The four PlushToy values have identical text in Wishes.WishItemVisuals.
                    /// </summary>
                    public const string PlushToyCloud = "PlushToyCloud";
                    public const string PlushToyDinosaur = "PlushToyDinosaur";
                    public const string PlushToyElephant = "PlushToyElephant";
                    public const string PlushToyRat = "PlushToyRat";
                    /// <summary>
                    /// The Portable values sort by their next word. "PortableBlueRadio" precedes
                    /// "PortableBubbleMachine" because 'l' precedes 'u'.
                    /// </summary>
                    public const string PortableBlueRadio = "PortableBlueRadio";
                    public const string PortableBubbleMachine = "PortableBubbleMachine";
                    public const string PortableLaserMachine = "PortableLaserMachine";
                    public const string PortableOrangeRadio = "PortableOrangeRadio";
                    public const string PortablePinkRadio = "PortablePinkRadio";
                    public const string PotPourri = "PotPourri";
                    public const string PowderPuff01 = "PowderPuff01";
                    public const string PowderPuff02 = "PowderPuff02";
                    public const string PrinceSword = "PrinceSword";
                    public const string PrintFrame1 = "PrintFrame1";
                    public const string PrintFrame2 = "PrintFrame2";
                    public const string PrintFrame3 = "PrintFrame3";
                    /// <summary>
                    /// "RecordPink" precedes the RecordPlayer values because 'i' precedes 'l'.
                    /// RecordPurple follows them because 'u' follows 'l'.
                    /// </summary>
                    public const string RecordGold = "RecordGold";
                    public const string RecordLime = "RecordLime";
                    public const string RecordPink = "RecordPink";
                    public const string RecordPlayerDaisyStyle = "RecordPlayerDaisyStyle";
                    public const string RecordPlayerDisco = "RecordPlayerDisco";
                    public const string RecordPlayerPlantPattern = "RecordPlayerPlantPattern";
                    public const string RecordPlayerRetroPattern = "RecordPlayerRetroPattern";
                    public const string RecordPurple = "RecordPurple";
                    public const string RecordTeal = "RecordTeal";
                    public const string RedSledPetBed = "RedSledPetBed";
                    /// <summary>
                    /// Three Rocking values, each "Rocking" + a word.
                    /// </summary>
                    public const string RockingPig = "RockingPig";
                    public const string RockingRudolph = "RockingRudolph";
                    public const string RockingUnicorn = "RockingUnicorn";
                    public const string Rose = "Rose";
                    public const string RoundWallClock = "RoundWallClock";
                    public const string RubberDuck = "RubberDuck";
                    public const string SaturnGlobe = "SaturnGlobe";
                    public const string SetOfKeys = "SetOfKeys";
                    public const string SmallPlant1 = "SmallPlant1";
                    public const string SmallPlant2 = "SmallPlant2";
                    public const string SmallPlant3 = "SmallPlant3";
                    public const string SmallVase1 = "SmallVase1";
                    public const string SmallVase2 = "SmallVase2";
                    public const string SmallVase3 = "SmallVase3";
                    public const string SnowCannon = "SnowCannon";
                    public const string SoapHolder = "SoapHolder";
                    public const string SoccerBall = "SoccerBall";
                    public const string SoccerTrophy = "SoccerTrophy";
                    public const string SquareWallClock = "SquareWallClock";
                    public const string StarCushion = "StarCushion";
                    public const string Sunflower = "Sunflower";
                    /// <summary>
                    /// "TIssueBox" sorts before "TallPlant1" because uppercase 'I' (0x49) precedes
                    /// lowercase 'a' (0x61). Ordinal comparison treats "TIssueBox" and "TissueBox"
                    /// as different strings.
                    /// </summary>
                    public const string TIssueBox = "TIssueBox";
                    public const string TallPlant1 = "TallPlant1";
                    public const string TallPlant2 = "TallPlant2";
                    public const string TallPlant3 = "TallPlant3";
                    /// <summary>
                    /// "TeaPot" is a prefix of TeaPotChelsea and of Kitchen.Tools.TeaPotPink.
                    /// </summary>
                    public const string TeaPot = "TeaPot";
                    public const string TeaPotChelsea = "TeaPotChelsea";
                    public const string Toaster = "Toaster";
                    public const string ToyBoat = "ToyBoat";
                    public const string Tulip = "Tulip";
                    public const string TurtleAquarium = "TurtleAquarium";
                    public const string Umbrella = "Umbrella";
                    public const string WallClockCat = "WallClockCat";
                    public const string WallJukebox = "WallJukebox";
                    /// <summary>
                    /// The WallLamp values mix forms: WallLamp1 has three colour suffixes, while
                    /// WallLamp2 to 4 have none.
                    /// </summary>
                    public const string WallLamp1Green = "WallLamp1Green";
                    public const string WallLamp1Grey = "WallLamp1Grey";
                    public const string WallLamp1Pink = "WallLamp1Pink";
                    public const string WallLamp2 = "WallLamp2";
                    public const string WallLamp3 = "WallLamp3";
                    public const string WallLamp4 = "WallLamp4";
                    public const string WallPlant1 = "WallPlant1";
                    public const string WallPlant2 = "WallPlant2";
                    public const string WallPlant3 = "WallPlant3";
                    public const string WallShelfLong = "WallShelfLong";
                    public const string WallShelfSmall = "WallShelfSmall";
                    public const string WebCam = "WebCam";
                    public const string WomanWallet = "WomanWallet";
                    /// <summary>
                    /// WoodenBlockA to C use a letter suffix rather than a number.
                    /// </summary>
                    public const string WoodenBlockA = "WoodenBlockA";
                    public const string WoodenBlockB = "WoodenBlockB";
                    public const string WoodenBlockC = "WoodenBlockC";
                }
                #endregion

                #region Furnitures
                /// <summary>
                /// A third class named Furnitures, separate from BarbieBedroom.Furnitures and
                /// Kitchen.Furnitures. Full path:
                /// InteractiveObjectConstants.Prefabs.Gameplay.TrayItems.Furnitures.
                /// </summary>
                public static class Furnitures
                {
                    /// <summary>
                    /// "DiningBarChair" is a prefix of its two Retro values, and "DiningTableChair"
                    /// is a prefix of twelve values, numbered 0–6 and Retro1–6.
                    /// </summary>
                    public const string DiningBarChair = "DiningBarChair";
                    public const string DiningBarChairRetro1 = "DiningBarChairRetro1";
                    public const string DiningBarChairRetro2 = "DiningBarChairRetro2";
                    /// <summary>
                    /// "DiningBarJuicer" is a prefix of "DiningBarJuicerRetro" here and of
                    /// Kitchen.Furnitures.DiningBarJuicerThemeItemLoader, so
                    /// StartsWith("DiningBarJuicer") matches all three.
                    /// </summary>
                    public const string DiningBarJuicer = "DiningBarJuicer";
                    public const string DiningBarJuicerRetro = "DiningBarJuicerRetro";
                    /// <summary>
                    /// DiningTable0 and DiningTable1 are numbered from 0, and DiningTableRetro
                    /// sorts after the chair values because 'R' follows 'C'.
                    /// </summary>
                    public const string DiningTable0 = "DiningTable0";
                    public const string DiningTable1 = "DiningTable1";
                    public const string DiningTableChair0 = "DiningTableChair0";
                    public const string DiningTableChair1 = "DiningTableChair1";
                    public const string DiningTableChair2 = "DiningTableChair2";
                    public const string DiningTableChair3 = "DiningTableChair3";
                    public const string DiningTableChair4 = "DiningTableChair4";
                    public const string DiningTableChair5 = "DiningTableChair5";
                    public const string DiningTableChair6 = "DiningTableChair6";
                    public const string DiningTableChairRetro1 = "DiningTableChairRetro1";
                    public const string DiningTableChairRetro2 = "DiningTableChairRetro2";
                    public const string DiningTableChairRetro3 = "DiningTableChairRetro3";
                    public const string DiningTableChairRetro4 = "DiningTableChairRetro4";
                    public const string DiningTableChairRetro5 = "DiningTableChairRetro5";
                    public const string DiningTableChairRetro6 = "DiningTableChairRetro6";
                    public const string DiningTableRetro = "DiningTableRetro";
                    /// <summary>
                    /// Fridge0, Fridge1 and FridgeRetro share the prefix "Fridge" with
                    /// Kitchen.Furnitures.FridgeThemeItemLoader.
                    /// </summary>
                    public const string Fridge0 = "Fridge0";
                    public const string Fridge1 = "Fridge1";
                    public const string FridgeRetro = "FridgeRetro";
                    /// <summary>
                    /// The only value in this class ending in "InteractiveObject".
                    /// </summary>
                    public const string FruitBasketInteractiveObject = "FruitBasketInteractiveObject";
                    public const string TerraceTableChair = "TerraceTableChair";
                }
                #endregion

                #region Garden Items
                /// <summary>
                /// 41 values in character-code order. GardenSeed values put an uppercase,
                /// underscore-separated name after "GardenSeed_", except Crops, Flowers and Trees,
                /// which are mixed case.
                /// </summary>
                public static class GardenItems
                {
                    public const string GardenAxe = "GardenAxe";
                    public const string GardenFertilizer = "GardenFertilizer";
                    /// <summary>
                    /// "GardenSeed_" + uppercase name rebuilds each seed value. For example,
                    /// "GardenSeed_" + "APPLE_TREE" gives GardenSeed_APPLE_TREE.
                    /// </summary>
                    public const string GardenSeed_ANEMONE = "GardenSeed_ANEMONE";
                    public const string GardenSeed_APPLE_TREE = "GardenSeed_APPLE_TREE";
                    public const string GardenSeed_BANANA_TREE = "GardenSeed_BANANA_TREE";
                    public const string GardenSeed_BIRD_OF_PARADISE = "GardenSeed_BIRD_OF_PARADISE";
                    public const string GardenSeed_BROCCOLI = "GardenSeed_BROCCOLI";
                    public const string GardenSeed_CANDY_CANE = "GardenSeed_CANDY_CANE";
                    public const string GardenSeed_CARROT = "GardenSeed_CARROT";
                    public const string GardenSeed_CHERRY_TREE = "GardenSeed_CHERRY_TREE";
                    public const string GardenSeed_COCOA_TREE = "GardenSeed_COCOA_TREE";
                    public const string GardenSeed_CORN = "GardenSeed_CORN";
                    public const string GardenSeed_COTTON_CANDY = "GardenSeed_COTTON_CANDY";
                    public const string GardenSeed_CUCUMBER = "GardenSeed_CUCUMBER";
                    /// <summary>
                    /// Falls between GardenSeed_CUCUMBER and GardenSeed_FUSCHIA because uppercase
                    /// 'U' (0x55) precedes lowercase 'r' (0x72), which precedes 'F' in the next
                    /// value's first differing character only by position. The mixed-case names
                    /// interleave with the uppercase ones rather than forming their own block.
                    /// </summary>
                    public const string GardenSeed_Crops = "GardenSeed_Crops";
                    public const string GardenSeed_FUSCHIA = "GardenSeed_FUSCHIA";
                    public const string GardenSeed_Flowers = "GardenSeed_Flowers";
                    public const string GardenSeed_GERBERA = "GardenSeed_GERBERA";
                    public const string GardenSeed_GRAPE_TREE = "GardenSeed_GRAPE_TREE";
                    public const string GardenSeed_GREEN_PEPPER = "GardenSeed_GREEN_PEPPER";
                    public const string GardenSeed_KIWI_TREE = "GardenSeed_KIWI_TREE";
                    public const string GardenSeed_LAVENDER = "GardenSeed_LAVENDER";
                    public const string GardenSeed_LEMON_TREE = "GardenSeed_LEMON_TREE";
                    public const string GardenSeed_LETTUCE = "GardenSeed_LETTUCE";
                    public const string GardenSeed_LILIES = "GardenSeed_LILIES";
                    public const string GardenSeed_MANGO_TREE = "GardenSeed_MANGO_TREE";
                    public const string GardenSeed_ORANGE_TREE = "GardenSeed_ORANGE_TREE";
                    public const string GardenSeed_ORCHID = "GardenSeed_ORCHID";
                    public const string GardenSeed_PINEAPPLE = "GardenSeed_PINEAPPLE";
                    public const string GardenSeed_POTATO = "GardenSeed_POTATO";
                    public const string GardenSeed_ROSE = "GardenSeed_ROSE";
                    public const string GardenSeed_STRAWBERRY = "GardenSeed_STRAWBERRY";
                    public const string GardenSeed_SUNFLOWER = "GardenSeed_SUNFLOWER";
                    public const string GardenSeed_SWIRLY_LOLLIPOP_TREE = "GardenSeed_SWIRLY_LOLLIPOP_TREE";
                    public const string GardenSeed_TOMATO = "GardenSeed_TOMATO";
                    public const string GardenSeed_TULIP = "GardenSeed_TULIP";
                    public const string GardenSeed_Trees = "GardenSeed_Trees";
                    public const string GardenSeed_WATERMELON = "GardenSeed_WATERMELON";
                    /// <summary>
                    /// GardenShovel and GardenWateringCan sort after every GardenSeed value because
                    /// 'h' and 'W' each come after 'S' only in this ordinal position: "GardenSh"
                    /// follows "GardenSe", and "GardenW" follows both.
                    /// </summary>
                    public const string GardenShovel = "GardenShovel";
                    public const string GardenWateringCan = "GardenWateringCan";
                    /// <summary>
                    /// Ends in "InteractiveObject", like
                    /// TrayItems.Furnitures.FruitBasketInteractiveObject. It sorts last here
                    /// because 'S' follows 'G'.
                    /// </summary>
                    public const string SeedBasketInteractiveObject = "SeedBasketInteractiveObject";
                }
                #endregion

                #region Wallpapers
                /// <summary>
                /// 286 values, most starting with "Wallpaper_". Unlike the other large classes,
                /// this list is not in character-code order; for example, Wallpaper_ffffff precedes
                /// Wallpaper_000000.
                /// </summary>
                public static class Wallpapers
                {
                    /// <summary>
                    /// The only "Wallpaper_" value followed by a word rather than a
                    /// hexadecimal-looking suffix at the top of the list.
                    /// </summary>
                    public const string Wallpaper_Eraser = "Wallpaper_Eraser";
                    /// <summary>
                    /// From here to Wallpaper_b97ae4, 112 values end in six characters drawn from
                    /// 0–9 and a–f. Each is a separate field matched by exact text.
                    /// </summary>
                    public const string Wallpaper_ffffff = "Wallpaper_ffffff";
                    public const string Wallpaper_000000 = "Wallpaper_000000";
                    public const string Wallpaper_edc4fa = "Wallpaper_edc4fa";
                    public const string Wallpaper_d8a4f8 = "Wallpaper_d8a4f8";
                    public const string Wallpaper_bc46e1 = "Wallpaper_bc46e1";
                    public const string Wallpaper_821c82 = "Wallpaper_821c82";
                    public const string Wallpaper_6b1a6b = "Wallpaper_6b1a6b";
                    public const string Wallpaper_ff9ec2 = "Wallpaper_ff9ec2";
                    public const string Wallpaper_ff77b0 = "Wallpaper_ff77b0";
                    public const string Wallpaper_f6589f = "Wallpaper_f6589f";
                    public const string Wallpaper_f03994 = "Wallpaper_f03994";
                    public const string Wallpaper_db1385 = "Wallpaper_db1385";
                    public const string Wallpaper_f8c5ee = "Wallpaper_f8c5ee";
                    public const string Wallpaper_f4a5ee = "Wallpaper_f4a5ee";
                    public const string Wallpaper_da49bd = "Wallpaper_da49bd";
                    public const string Wallpaper_7a1b50 = "Wallpaper_7a1b50";
                    public const string Wallpaper_651944 = "Wallpaper_651944";
                    public const string Wallpaper_f7c7d3 = "Wallpaper_f7c7d3";
                    public const string Wallpaper_f08fa7 = "Wallpaper_f08fa7";
                    public const string Wallpaper_e8577b = "Wallpaper_e8577b";
                    public const string Wallpaper_e01e4e = "Wallpaper_e01e4e";
                    public const string Wallpaper_a9173b = "Wallpaper_a9173b";
                    public const string Wallpaper_f19393 = "Wallpaper_f19393";
                    public const string Wallpaper_ea5c5c = "Wallpaper_ea5c5c";
                    public const string Wallpaper_df2828 = "Wallpaper_df2828";
                    public const string Wallpaper_c91919 = "Wallpaper_c91919";
                    public const string Wallpaper_a51515 = "Wallpaper_a51515";
                    public const string Wallpaper_5c0002 = "Wallpaper_5c0002";
                    public const string Wallpaper_450003 = "Wallpaper_450003";
                    public const string Wallpaper_f9de8a = "Wallpaper_f9de8a";
                    public const string Wallpaper_ffc367 = "Wallpaper_ffc367";
                    public const string Wallpaper_ffa242 = "Wallpaper_ffa242";
                    public const string Wallpaper_fd8b17 = "Wallpaper_fd8b17";
                    public const string Wallpaper_ff7400 = "Wallpaper_ff7400";
                    public const string Wallpaper_c1ab49 = "Wallpaper_c1ab49";
                    public const string Wallpaper_a0892c = "Wallpaper_a0892c";
                    public const string Wallpaper_816c13 = "Wallpaper_816c13";
                    public const string Wallpaper_705b02 = "Wallpaper_705b02";
                    public const string Wallpaper_4e420c = "Wallpaper_4e420c";
                    public const string Wallpaper_ffc084 = "Wallpaper_ffc084";
                    public const string Wallpaper_f2dbb7 = "Wallpaper_f2dbb7";
                    public const string Wallpaper_dfd3a2 = "Wallpaper_dfd3a2";
                    public const string Wallpaper_eacdb7 = "Wallpaper_eacdb7";
                    public const string Wallpaper_dbba9b = "Wallpaper_dbba9b";
                    public const string Wallpaper_fae2b0 = "Wallpaper_fae2b0";
                    public const string Wallpaper_ffca9f = "Wallpaper_ffca9f";
                    public const string Wallpaper_ffb396 = "Wallpaper_ffb396";
                    public const string Wallpaper_ff9f8d = "Wallpaper_ff9f8d";
                    public const string Wallpaper_ff8e8d = "Wallpaper_ff8e8d";
                    public const string Wallpaper_f4f63c = "Wallpaper_f4f63c";
                    public const string Wallpaper_f3e60c = "Wallpaper_f3e60c";
                    public const string Wallpaper_f3d50b = "Wallpaper_f3d50b";
                    public const string Wallpaper_f3c60b = "Wallpaper_f3c60b";
                    public const string Wallpaper_f3a70b = "Wallpaper_f3a70b";
                    public const string Wallpaper_c5f870 = "Wallpaper_c5f870";
                    public const string Wallpaper_bae150 = "Wallpaper_bae150";
                    public const string Wallpaper_cfdd27 = "Wallpaper_cfdd27";
                    public const string Wallpaper_a7c229 = "Wallpaper_a7c229";
                    public const string Wallpaper_689635 = "Wallpaper_689635";
                    public const string Wallpaper_bfcc41 = "Wallpaper_bfcc41";
                    public const string Wallpaper_7cbd2b = "Wallpaper_7cbd2b";
                    public const string Wallpaper_4da327 = "Wallpaper_4da327";
                    public const string Wallpaper_538c2c = "Wallpaper_538c2c";
                    public const string Wallpaper_216d2c = "Wallpaper_216d2c";
                    public const string Wallpaper_97ed8a = "Wallpaper_97ed8a";
                    public const string Wallpaper_45bf55 = "Wallpaper_45bf55";
                    public const string Wallpaper_167f39 = "Wallpaper_167f39";
                    public const string Wallpaper_044c29 = "Wallpaper_044c29";
                    public const string Wallpaper_00261c = "Wallpaper_00261c";
                    public const string Wallpaper_b4ebeb = "Wallpaper_b4ebeb";
                    public const string Wallpaper_8bead9 = "Wallpaper_8bead9";
                    public const string Wallpaper_46e5d5 = "Wallpaper_46e5d5";
                    public const string Wallpaper_43ddcd = "Wallpaper_43ddcd";
                    public const string Wallpaper_3ed3c3 = "Wallpaper_3ed3c3";
                    public const string Wallpaper_78dad1 = "Wallpaper_78dad1";
                    public const string Wallpaper_58d0c4 = "Wallpaper_58d0c4";
                    public const string Wallpaper_47bfb3 = "Wallpaper_47bfb3";
                    public const string Wallpaper_25b6a7 = "Wallpaper_25b6a7";
                    public const string Wallpaper_009687 = "Wallpaper_009687";
                    public const string Wallpaper_afdcff = "Wallpaper_afdcff";
                    public const string Wallpaper_81c7fd = "Wallpaper_81c7fd";
                    public const string Wallpaper_29b6fa = "Wallpaper_29b6fa";
                    public const string Wallpaper_1d9afc = "Wallpaper_1d9afc";
                    public const string Wallpaper_0364b0 = "Wallpaper_0364b0";
                    public const string Wallpaper_c2f5f7 = "Wallpaper_c2f5f7";
                    public const string Wallpaper_8fe1ed = "Wallpaper_8fe1ed";
                    public const string Wallpaper_68d8e9 = "Wallpaper_68d8e9";
                    public const string Wallpaper_43ccd7 = "Wallpaper_43ccd7";
                    public const string Wallpaper_43c2cc = "Wallpaper_43c2cc";
                    public const string Wallpaper_e5d9d6 = "Wallpaper_e5d9d6";
                    public const string Wallpaper_bfb5b3 = "Wallpaper_bfb5b3";
                    public const string Wallpaper_7f7977 = "Wallpaper_7f7977";
                    public const string Wallpaper_595553 = "Wallpaper_595553";
                    public const string Wallpaper_403c3c = "Wallpaper_403c3c";
                    public const string Wallpaper_e6e6e6 = "Wallpaper_e6e6e6";
                    public const string Wallpaper_c7c7c7 = "Wallpaper_c7c7c7";
                    public const string Wallpaper_9c9c9c = "Wallpaper_9c9c9c";
                    public const string Wallpaper_6a6a6a = "Wallpaper_6a6a6a";
                    public const string Wallpaper_515151 = "Wallpaper_515151";
                    public const string Wallpaper_adbdd4 = "Wallpaper_adbdd4";
                    public const string Wallpaper_96a3b7 = "Wallpaper_96a3b7";
                    public const string Wallpaper_758090 = "Wallpaper_758090";
                    public const string Wallpaper_505762 = "Wallpaper_505762";
                    public const string Wallpaper_3d424b = "Wallpaper_3d424b";
                    public const string Wallpaper_b15cd5 = "Wallpaper_b15cd5";
                    public const string Wallpaper_9c50bc = "Wallpaper_9c50bc";
                    public const string Wallpaper_7c3d97 = "Wallpaper_7c3d97";
                    public const string Wallpaper_efe8ff = "Wallpaper_efe8ff";
                    public const string Wallpaper_edd3ff = "Wallpaper_edd3ff";
                    public const string Wallpaper_e3b5ff = "Wallpaper_e3b5ff";
                    public const string Wallpaper_d393ff = "Wallpaper_d393ff";
                    public const string Wallpaper_b97ae4 = "Wallpaper_b97ae4";
                    /// <summary>
                    /// From here the suffixes are words, sometimes followed by an underscore and a
                    /// colour or number. For example, "Wallpaper_" + "Arrows" + "_" + "Blue" gives
                    /// Wallpaper_Arrows_Blue.
                    /// </summary>
                    public const string Wallpaper_Arrows_Blue = "Wallpaper_Arrows_Blue";
                    public const string Wallpaper_Arrows_BlueGreen = "Wallpaper_Arrows_BlueGreen";
                    public const string Wallpaper_Arrows_Gold = "Wallpaper_Arrows_Gold";
                    public const string Wallpaper_Arrows_Green = "Wallpaper_Arrows_Green";
                    public const string Wallpaper_Arrows_Mauve = "Wallpaper_Arrows_Mauve";
                    public const string Wallpaper_Arrows_PinkGold = "Wallpaper_Arrows_PinkGold";
                    public const string Wallpaper_Banana_Cherries = "Wallpaper_Banana_Cherries";
                    public const string Wallpaper_Bee_Pink = "Wallpaper_Bee_Pink";
                    /// <summary>
                    /// Two spellings of the cabinet stem coexist: "Wallpaper_Cabinet_Wood04" with
                    /// underscores and "Wallpaper_CabinetWood01" without. A
                    /// StartsWith("Wallpaper_Cabinet_") test matches only the first kind.
                    /// </summary>
                    public const string Wallpaper_Cabinet_Wood04 = "Wallpaper_Cabinet_Wood04";
                    public const string Wallpaper_Cabinet_Wood05 = "Wallpaper_Cabinet_Wood05";
                    public const string Wallpaper_Cabinet_Wood06 = "Wallpaper_Cabinet_Wood06";
                    public const string Wallpaper_Cabinet_Wood07 = "Wallpaper_Cabinet_Wood07";
                    public const string Wallpaper_Cabinet_Wood08 = "Wallpaper_Cabinet_Wood08";
                    public const string Wallpaper_Cabinet_Wood09 = "Wallpaper_Cabinet_Wood09";
                    public const string Wallpaper_Cabinet_Wood10 = "Wallpaper_Cabinet_Wood10";
                    public const string Wallpaper_Cabinet_Wood11 = "Wallpaper_Cabinet_Wood11";
                    public const string Wallpaper_Cabinet_Wood12 = "Wallpaper_Cabinet_Wood12";
                    public const string Wallpaper_Cabinet_Wood13 = "Wallpaper_Cabinet_Wood13";
                    public const string Wallpaper_CabinetWood = "Wallpaper_CabinetWood";
                    public const string Wallpaper_CabinetWood01 = "Wallpaper_CabinetWood01";
                    public const string Wallpaper_CabinetWood02 = "Wallpaper_CabinetWood02";
                    public const string Wallpaper_CabinetWood03 = "Wallpaper_CabinetWood03";
                    public const string Wallpaper_Capitonne_Pink = "Wallpaper_Capitonne_Pink";
                    public const string Wallpaper_Carpet_Line = "Wallpaper_Carpet_Line";
                    public const string Wallpaper_Ceramic_01 = "Wallpaper_Ceramic_01";
                    public const string Wallpaper_Ceramic_03 = "Wallpaper_Ceramic_03";
                    public const string Wallpaper_Chevrons_01 = "Wallpaper_Chevrons_01";
                    public const string Wallpaper_Chevrons_02 = "Wallpaper_Chevrons_02";
                    public const string Wallpaper_Chevrons_03 = "Wallpaper_Chevrons_03";
                    public const string Wallpaper_Cushion_01 = "Wallpaper_Cushion_01";
                    public const string Wallpaper_Cushion_02 = "Wallpaper_Cushion_02";
                    public const string Wallpaper_Dots_01 = "Wallpaper_Dots_01";
                    public const string Wallpaper_Dots_02 = "Wallpaper_Dots_02";
                    public const string Wallpaper_Dots_03 = "Wallpaper_Dots_03";
                    public const string Wallpaper_Dots_bedsheet = "Wallpaper_Dots_bedsheet";
                    public const string Wallpaper_Dots_Red = "Wallpaper_Dots_Red";
                    /// <summary>
                    /// "Wallpaper_FloorWood0" is a prefix of FloorWood01 to 06. The FloorWoodColo
                    /// values share only "Wallpaper_FloorWood", so
                    /// StartsWith("Wallpaper_FloorWood") matches all thirteen.
                    /// </summary>
                    public const string Wallpaper_FloorWood01 = "Wallpaper_FloorWood01";
                    public const string Wallpaper_FloorWood02 = "Wallpaper_FloorWood02";
                    public const string Wallpaper_FloorWood03 = "Wallpaper_FloorWood03";
                    public const string Wallpaper_FloorWood04 = "Wallpaper_FloorWood04";
                    public const string Wallpaper_FloorWood05 = "Wallpaper_FloorWood05";
                    public const string Wallpaper_FloorWood06 = "Wallpaper_FloorWood06";
                    public const string Wallpaper_FloorWoodColo01 = "Wallpaper_FloorWoodColo01";
                    public const string Wallpaper_FloorWoodColo02 = "Wallpaper_FloorWoodColo02";
                    public const string Wallpaper_FloorWoodColo03 = "Wallpaper_FloorWoodColo03";
                    public const string Wallpaper_FloorWoodColo04 = "Wallpaper_FloorWoodColo04";
                    public const string Wallpaper_FloorWoodColo05 = "Wallpaper_FloorWoodColo05";
                    public const string Wallpaper_FloorWoodColo06 = "Wallpaper_FloorWoodColo06";
                    public const string Wallpaper_FloorWoodColo07 = "Wallpaper_FloorWoodColo07";
                    public const string Wallpaper_Hearts_Black = "Wallpaper_Hearts_Black";
                    public const string Wallpaper_Hearts_Navy = "Wallpaper_Hearts_Navy";
                    public const string Wallpaper_Hearts_Pink = "Wallpaper_Hearts_Pink";
                    public const string Wallpaper_Large_Diamonds_01 = "Wallpaper_Large_Diamonds_01";
                    public const string Wallpaper_Large_Diamonds_02 = "Wallpaper_Large_Diamonds_02";
                    public const string Wallpaper_Large_Diamonds_03 = "Wallpaper_Large_Diamonds_03";
                    public const string Wallpaper_Large_Diamonds_04 = "Wallpaper_Large_Diamonds_04";
                    public const string Wallpaper_Large_Diamonds_05 = "Wallpaper_Large_Diamonds_05";
                    public const string Wallpaper_Large_Diamonds_06 = "Wallpaper_Large_Diamonds_06";
                    public const string Wallpaper_Leaves_NonRetro_01 = "Wallpaper_Leaves_NonRetro_01";
                    public const string Wallpaper_Leaves_Retro_01 = "Wallpaper_Leaves_Retro_01";
                    public const string Wallpaper_Leaves_Retro_02 = "Wallpaper_Leaves_Retro_02";
                    public const string Wallpaper_Leaves_Retro_03 = "Wallpaper_Leaves_Retro_03";
                    public const string Wallpaper_Mermaid_BleuGreen = "Wallpaper_Mermaid_BleuGreen";
                    public const string Wallpaper_Mermaid_BlueGreenPale = "Wallpaper_Mermaid_BlueGreenPale";
                    public const string Wallpaper_Mermaid_DeepBlue = "Wallpaper_Mermaid_DeepBlue";
                    public const string Wallpaper_Mermaid_Peach = "Wallpaper_Mermaid_Peach";
                    public const string Wallpaper_Mermaid_Pink = "Wallpaper_Mermaid_Pink";
                    public const string Wallpaper_Mermaid_Yellow = "Wallpaper_Mermaid_Yellow";
                    public const string Wallpaper_Paper_Craft_Stars = "Wallpaper_Paper_Craft_Stars";
                    public const string Wallpaper_Paper_Craft_Swirlies = "Wallpaper_Paper_Craft_Swirlies";
                    public const string Wallpaper_Paper_Dots = "Wallpaper_Paper_Dots";
                    public const string Wallpaper_Paper_Hearts = "Wallpaper_Paper_Hearts";
                    public const string Wallpaper_Paper_Plaid_Retro = "Wallpaper_Paper_Plaid_Retro";
                    public const string Wallpaper_Paper_Stars = "Wallpaper_Paper_Stars";
                    public const string Wallpaper_Paper_StarsDarkBlue = "Wallpaper_Paper_StarsDarkBlue";
                    public const string Wallpaper_Paper_StarsPeach = "Wallpaper_Paper_StarsPeach";
                    public const string Wallpaper_Paper_StarsPink = "Wallpaper_Paper_StarsPink";
                    public const string Wallpaper_Paper_StarsViolet = "Wallpaper_Paper_StarsViolet";
                    public const string Wallpaper_Paper_StarsYellBlue = "Wallpaper_Paper_StarsYellBlue";
                    public const string Wallpaper_Pineapple = "Wallpaper_Pineapple";
                    public const string Wallpaper_Plaid_Blue = "Wallpaper_Plaid_Blue";
                    public const string Wallpaper_Plaid_Green = "Wallpaper_Plaid_Green";
                    public const string Wallpaper_Plaid_Red = "Wallpaper_Plaid_Red";
                    public const string Wallpaper_Quatrefoils_01 = "Wallpaper_Quatrefoils_01";
                    public const string Wallpaper_Quatrefoils_02 = "Wallpaper_Quatrefoils_02";
                    public const string Wallpaper_Quatrefoils_03 = "Wallpaper_Quatrefoils_03";
                    public const string Wallpaper_Quatrefoils_04 = "Wallpaper_Quatrefoils_04";
                    public const string Wallpaper_Rough_Diamonds_Blue = "Wallpaper_Rough_Diamonds_Blue";
                    public const string Wallpaper_Rough_Diamonds_Grey = "Wallpaper_Rough_Diamonds_Grey";
                    public const string Wallpaper_Rough_Diamonds_Purple = "Wallpaper_Rough_Diamonds_Purple";
                    public const string Wallpaper_Royal_Brown = "Wallpaper_Royal_Brown";
                    public const string Wallpaper_Royal_LightBlue = "Wallpaper_Royal_LightBlue";
                    public const string Wallpaper_Royal_Pink = "Wallpaper_Royal_Pink";
                    public const string Wallpaper_Small_Diamonds_Blue = "Wallpaper_Small_Diamonds_Blue";
                    public const string Wallpaper_Small_Diamonds_InvertNeon = "Wallpaper_Small_Diamonds_InvertNeon";
                    public const string Wallpaper_Small_Diamonds_Neon = "Wallpaper_Small_Diamonds_Neon";
                    public const string Wallpaper_Small_Diamonds_Pink = "Wallpaper_Small_Diamonds_Pink";
                    public const string Wallpaper_Small_Diamonds_Yellow = "Wallpaper_Small_Diamonds_Yellow";
                    public const string Wallpaper_Staircase = "Wallpaper_Staircase";
                    public const string Wallpaper_Stripes_Horizontal = "Wallpaper_Stripes_Horizontal";
                    public const string Wallpaper_Stripes_Large_01 = "Wallpaper_Stripes_Large_01";
                    public const string Wallpaper_Stripes_Vert_Beige = "Wallpaper_Stripes_Vert_Beige";
                    public const string Wallpaper_Stripes_Vert_Green = "Wallpaper_Stripes_Vert_Green";
                    public const string Wallpaper_Stripes_Vert_Pink = "Wallpaper_Stripes_Vert_Pink";
                    public const string Wallpaper_Stripes_Vert_Teal = "Wallpaper_Stripes_Vert_Teal";
                    public const string Wallpaper_Stripes_Vert_WarmGrey = "Wallpaper_Stripes_Vert_WarmGrey";
                    public const string Wallpaper_Stripes_Vert_WarmPink = "Wallpaper_Stripes_Vert_WarmPink";
                    public const string Wallpaper_Stripes_Vert_WarmYellow = "Wallpaper_Stripes_Vert_WarmYellow";
                    public const string Wallpaper_TriangleColor_01 = "Wallpaper_TriangleColor_01";
                    public const string Wallpaper_WardrobesDoor = "Wallpaper_WardrobesDoor";
                    public const string Wallpaper_WoodGarageDoor = "Wallpaper_WoodGarageDoor";
                    public const string Wallpaper_WoodPoolDeck = "Wallpaper_WoodPoolDeck";
                    public const string Wallpaper_Zebra = "Wallpaper_Zebra";
                    public const string Wallpaper_ZigZag_01 = "Wallpaper_ZigZag_01";
                    public const string Wallpaper_ZigZag_02 = "Wallpaper_ZigZag_02";
                    public const string Wallpaper_ZigZag_03 = "Wallpaper_ZigZag_03";
                    public const string Wallpaper_ZigZag_04 = "Wallpaper_ZigZag_04";
                    public const string Wallpaper_ZigZag_05 = "Wallpaper_ZigZag_05";
                    public const string Wallpaper_ZigZag_06 = "Wallpaper_ZigZag_06";
                    /// <summary>
                    /// Values from here on are listed after the Z entries rather than in sorted
                    /// position. Wallpaper_Cabinet_Wood14 is separated from Wood13 by about a
                    /// hundred lines.
                    /// </summary>
                    public const string Wallpaper_Cabinet_Wood14 = "Wallpaper_Cabinet_Wood14";
                    public const string Wallpaper_BrickLivingRoom = "Wallpaper_BrickLivingRoom";
                    public const string Wallpaper_FlameStitch_BlueGreen = "Wallpaper_FlameStitch_BlueGreen";
                    public const string Wallpaper_FlameStitch_BluePurple = "Wallpaper_FlameStitch_BluePurple";
                    public const string Wallpaper_FlameStitch_PinkBanana = "Wallpaper_FlameStitch_PinkBanana";
                    public const string Wallpaper_Leopard_Blue = "Wallpaper_Leopard_Blue";
                    public const string Wallpaper_Leopard_Green = "Wallpaper_Leopard_Green";
                    public const string Wallpaper_Leopard_Pink = "Wallpaper_Leopard_Pink";
                    public const string Wallpaper_Leopard_Purple = "Wallpaper_Leopard_Purple";
                    public const string Wallpaper_Leopard_Yellow = "Wallpaper_Leopard_Yellow";
                    public const string Wallpaper_Marble_Geen = "Wallpaper_Marble_Geen";
                    public const string Wallpaper_Marble_Red = "Wallpaper_Marble_Red";
                    public const string Wallpaper_Marble_White = "Wallpaper_Marble_White";
                    public const string Wallpaper_Mosaic_Blue = "Wallpaper_Mosaic_Blue";
                    public const string Wallpaper_Mosaic_BluePink = "Wallpaper_Mosaic_BluePink";
                    public const string Wallpaper_Mosaic_GoldPurple = "Wallpaper_Mosaic_GoldPurple";
                    public const string Wallpaper_Wave_Blue = "Wallpaper_Wave_Blue";
                    public const string Wallpaper_Wave_Green = "Wallpaper_Wave_Green";
                    public const string Wallpaper_Wave_Pink = "Wallpaper_Wave_Pink";
                    public const string Wallpaper_Bricks_Blue = "Wallpaper_Bricks_Blue";
                    public const string Wallpaper_Bricks_Green = "Wallpaper_Bricks_Green";
                    public const string Wallpaper_Bricks_Pink = "Wallpaper_Bricks_Pink";
                    public const string Wallpaper_Bricks_Red = "Wallpaper_Bricks_Red";
                    public const string Wallpaper_Bricks_Yellow = "Wallpaper_Bricks_Yellow";
                    /// <summary>
                    /// These seven values start with "WallPaper_" (capital P). Under ordinal
                    /// comparison, StartsWith("Wallpaper_") returns false for them.
                    /// </summary>
                    public const string WallPaper_Damask_Pink = "WallPaper_Damask_Pink";
                    public const string WallPaper_Damask_Purple = "WallPaper_Damask_Purple";
                    public const string WallPaper_Damask_Turquoise = "WallPaper_Damask_Turquoise";
                    public const string WallPaper_Harlequin_01 = "WallPaper_Harlequin_01";
                    public const string WallPaper_Harlequin_02 = "WallPaper_Harlequin_02";
                    public const string WallPaper_Harlequin_03 = "WallPaper_Harlequin_03";
                    public const string WallPaper_Harlequin_04 = "WallPaper_Harlequin_04";
                    public const string Wallpaper_Flowers_01 = "Wallpaper_Flowers_01";
                    public const string Wallpaper_Flowers_02 = "Wallpaper_Flowers_02";
                    public const string Wallpaper_Ceramic_Turquoise = "Wallpaper_Ceramic_Turquoise";
                    public const string Wallpaper_Ceramic_Yellow = "Wallpaper_Ceramic_Yellow";
                    public const string Wallpaper_Decorations_Grey = "Wallpaper_Decorations_Grey";
                    public const string Wallpaper_Decorations_White = "Wallpaper_Decorations_White";
                    public const string Wallpaper_HolidayLights = "Wallpaper_HolidayLights";
                    public const string Wallpaper_HolidayPattern_Pink = "Wallpaper_HolidayPattern_Pink";
                    public const string Wallpaper_HolidayPattern_Red = "Wallpaper_HolidayPattern_Red";
                    public const string Wallpaper_HolidayPlaid_Green = "Wallpaper_HolidayPlaid_Green";
                    public const string Wallpaper_HolidayPlaid_Red = "Wallpaper_HolidayPlaid_Red";
                    public const string Wallpaper_HolidayStripes = "Wallpaper_HolidayStripes";
                    public const string Wallpaper_Snowflakes_Blue = "Wallpaper_Snowflakes_Blue";
                    public const string Wallpaper_Snowflakes_Pink = "Wallpaper_Snowflakes_Pink";
                    public const string Wallpaper_Sparkles_Blue = "Wallpaper_Sparkles_Blue";
                    public const string Wallpaper_Sparkles_Pink = "Wallpaper_Sparkles_Pink";
                    public const string Wallpaper_Sparkles_White = "Wallpaper_Sparkles_White";
                    /// <summary>
                    /// The last six values use single descriptive words after "Wallpaper_".
                    /// "Wallpaper_SimpleMarble" is a prefix of "Wallpaper_SimpleMarbleStripe".
                    /// </summary>
                    public const string Wallpaper_Beton = "Wallpaper_Beton";
                    public const string Wallpaper_Clay = "Wallpaper_Clay";
                    public const string Wallpaper_Porcelain = "Wallpaper_Porcelain";
                    public const string Wallpaper_SimpleMarble = "Wallpaper_SimpleMarble";
                    public const string Wallpaper_SimpleMarbleStripe = "Wallpaper_SimpleMarbleStripe";
                    public const string Wallpaper_SimpleWood = "Wallpaper_SimpleWood";
                }
                #endregion
            }
            #endregion

            #region Wishes
            /// <summary>
            /// Holds only WishItemVisuals. Full path:
            /// InteractiveObjectConstants.Prefabs.Gameplay.Wishes.WishItemVisuals.
            /// </summary>
            public static class Wishes
            {
                #region Wish Item Visuals
                /// <summary>
                /// 109 values in character-code order. Many repeat text from other classes (Apple,
                /// Sushi, Computer and most character values), while others such as Bath, Cake,
                /// Sandwich, Sausage and PieCooked have no exact match elsewhere in this file.
                /// </summary>
                public static class WishItemVisuals
                {
                    public const string AcousticGuitar = "AcousticGuitar";
                    /// <summary>
                    /// "AnyBook" matches none of the Book01 to Book12 values in
                    /// TrayItems.Decorations, neither exactly nor as a prefix.
                    /// </summary>
                    public const string AnyBook = "AnyBook";
                    public const string Apple = "Apple";
                    public const string AppleHalf = "AppleHalf";
                    public const string Banana = "Banana";
                    public const string BarbieInteractiveObject = "BarbieInteractiveObject";
                    public const string Bass = "Bass";
                    /// <summary>
                    /// "Bath" is a prefix of Bathroom.Bathtub and of every "Bathroom…" value, so
                    /// StartsWith("Bath") matches those as well.
                    /// </summary>
                    public const string Bath = "Bath";
                    public const string BeefAndBroccoli = "BeefAndBroccoli";
                    public const string BlissaInteractiveObject = "BlissaInteractiveObject";
                    public const string Broccoli = "Broccoli";
                    public const string BroccoliSoup = "BroccoliSoup";
                    public const string Cake = "Cake";
                    public const string Cheese = "Cheese";
                    public const string ChelseaInteractiveObject = "ChelseaInteractiveObject";
                    public const string ChocolateBar = "ChocolateBar";
                    public const string Computer = "Computer";
                    public const string Croissant = "Croissant";
                    public const string DaisyInteractiveObject = "DaisyInteractiveObject";
                    public const string DanceFloor = "DanceFloor";
                    public const string DeviledEgg = "DeviledEgg";
                    /// <summary>
                    /// Spelled "Dj", while Characters.DJInteractiveObject uses "DJ". Ordinal
                    /// equality between the two is false.
                    /// </summary>
                    public const string DjInteractiveObject = "DjInteractiveObject";
                    public const string Egg = "Egg";
                    public const string ElectricGuitar = "ElectricGuitar";
                    public const string FettucciniAlfredo = "FettucciniAlfredo";
                    public const string FishChip = "FishChip";
                    public const string FishCooked = "FishCooked";
                    public const string FishRaw = "FishRaw";
                    public const string FrenchToast = "FrenchToast";
                    /// <summary>
                    /// Same text as Kitchen.Food.FruitClosedPieCooked. The Open form on the next
                    /// line likewise matches Food.FruitOpenPieCooked.
                    /// </summary>
                    public const string FruitClosedPieCooked = "FruitClosedPieCooked";
                    public const string FruitOpenPieCooked = "FruitOpenPieCooked";
                    public const string GlazedHamSlice = "GlazedHamSlice";
                    public const string GreenPepper = "GreenPepper";
                    public const string GroundBeef_Raw = "GroundBeef_Raw";
                    public const string HairStyling = "HairStyling";
                    public const string HamSlice = "HamSlice";
                    public const string HoneyGlazedHam = "HoneyGlazedHam";
                    public const string HoneyInteractiveObject = "HoneyInteractiveObject";
                    public const string HotDog = "HotDog";
                    public const string IrishStew = "IrishStew";
                    public const string KenInteractiveObject = "KenInteractiveObject";
                    public const string MacAndCheese = "MacAndCheese";
                    public const string MakeupBrush01 = "MakeupBrush01";
                    public const string MeatClosedPieCooked = "MeatClosedPieCooked";
                    public const string MeatOpenPieCooked = "MeatOpenPieCooked";
                    public const string MovieNight = "MovieNight";
                    public const string Muffin = "Muffin";
                    public const string MusicDrums = "MusicDrums";
                    public const string MusicPiano = "MusicPiano";
                    public const string MusicSing = "MusicSing";
                    public const string NikkiInteractiveObject = "NikkiInteractiveObject";
                    public const string Orange = "Orange";
                    public const string OrigamiButterfly = "OrigamiButterfly";
                    public const string OrigamiCrane = "OrigamiCrane";
                    public const string OrigamiFlower = "OrigamiFlower";
                    public const string OrigamiFox = "OrigamiFox";
                    public const string Pancake = "Pancake";
                    public const string PetBone = "PetBone";
                    /// <summary>
                    /// PetCatchObject, PetKong and PetSportBall are stems. TrayItems.Decorations
                    /// holds coloured values such as PetKongBlue that start with them but are not
                    /// equal to them.
                    /// </summary>
                    public const string PetCatchObject = "PetCatchObject";
                    public const string PetKong = "PetKong";
                    public const string PetSportBall = "PetSportBall";
                    public const string PhotoShoot = "PhotoShoot";
                    /// <summary>
                    /// "PieCooked" equals no other value here. Each cooked pie value in PieRelated
                    /// contains it, as in AppleClosedPieCooked, so an EndsWith("PieCooked") test
                    /// matches them.
                    /// </summary>
                    public const string PieCooked = "PieCooked";
                    public const string PlushToyCloud = "PlushToyCloud";
                    public const string PlushToyDinosaur = "PlushToyDinosaur";
                    public const string PlushToyElephant = "PlushToyElephant";
                    public const string PlushToyRat = "PlushToyRat";
                    /// <summary>
                    /// The four Pool values share the prefix "Pool". "PoolDjTable" uses "Dj" with a
                    /// lowercase j, like DjInteractiveObject.
                    /// </summary>
                    public const string PoolDive = "PoolDive";
                    public const string PoolDjTable = "PoolDjTable";
                    public const string PoolSlide = "PoolSlide";
                    public const string PoolSwim = "PoolSwim";
                    public const string PuppyFeeder = "PuppyFeeder";
                    /// <summary>
                    /// "PuppyFeeder" is a prefix of this value, so StartsWith("PuppyFeeder")
                    /// matches both wish values and Kitchen.Objects.PuppyFeeder.
                    /// </summary>
                    public const string PuppyFeeder_Cat = "PuppyFeeder_Cat";
                    public const string Ramen = "Ramen";
                    public const string ReneeInteractiveObject = "ReneeInteractiveObject";
                    public const string RocketPopsicle = "RocketPopsicle";
                    public const string RookieInteractiveObject = "RookieInteractiveObject";
                    public const string Sandwich = "Sandwich";
                    public const string Sausage = "Sausage";
                    public const string Shower = "Shower";
                    public const string SkipperInteractiveObject = "SkipperInteractiveObject";
                    public const string Sleeping = "Sleeping";
                    public const string SlicedBread = "SlicedBread";
                    public const string SlicedCheese = "SlicedCheese";
                    /// <summary>
                    /// The sliced pie wish values follow "SlicedCooked" + filling + "Pie". That
                    /// word order matches none of the PieRelated slice names, such as
                    /// AppleClosedPieSlice, so exact comparison between the two sets is false.
                    /// </summary>
                    public const string SlicedCookedApplePie = "SlicedCookedApplePie";
                    public const string SlicedCookedBananaPie = "SlicedCookedBananaPie";
                    public const string SlicedCookedCreamPie = "SlicedCookedCreamPie";
                    public const string SlicedCookedEggPie = "SlicedCookedEggPie";
                    public const string SlicedCookedMeatPie = "SlicedCookedMeatPie";
                    public const string SlicedCookedOrangePie = "SlicedCookedOrangePie";
                    public const string SlicedCookedStawberryPie = "SlicedCookedStawberryPie";
                    public const string SlicedFishCooked = "SlicedFishCooked";
                    public const string SlicedLettuce = "SlicedLettuce";
                    public const string SlicedPepperoni = "SlicedPepperoni";
                    public const string SlicedTomato = "SlicedTomato";
                    public const string Spaghetti = "Spaghetti";
                    public const string StacieInteractiveObject = "StacieInteractiveObject";
                    public const string SteakRaw = "SteakRaw";
                    public const string Strawberry = "Strawberry";
                    public const string StuffedGreenPepper = "StuffedGreenPepper";
                    public const string SunnySideEgg_Cooked = "SunnySideEgg_Cooked";
                    public const string Sushi = "Sushi";
                    public const string TaffyInteractiveObject = "TaffyInteractiveObject";
                    public const string TeresaInteractiveObject = "TeresaInteractiveObject";
                    public const string Toilet = "Toilet";
                    public const string TomatoSoup = "TomatoSoup";
                    /// <summary>
                    /// "VirtualMirrorDressup" is a prefix of "VirtualMirrorDressup_Male" on the
                    /// next line. Both contain Hotspots.VirtualMirrorHotspot.VirtualMirror's text
                    /// "VirtualMirror".
                    /// </summary>
                    public const string VirtualMirrorDressup = "VirtualMirrorDressup";
                    public const string VirtualMirrorDressup_Male = "VirtualMirrorDressup_Male";
                    /// <summary>
                    /// Last entry because 'Y' is the highest leading letter in this class.
                    /// </summary>
                    public const string Yoga = "Yoga";
                }
                #endregion
            }
            #endregion
        }
        #endregion
    }
}
