/*
 * Holds string constants whose values exactly match their own identifiers, so callers can refer to
 * these keys by name and a typo fails to compile.
 */
using UnityEngine;

public static class MusicConstants
{
    /// <summary>
    /// Neutral and positive jingles each come in three numbered variants.
    /// </summary>
    public const string BDH_Jingle_Neutral_1 = "BDH_Jingle_Neutral_1";
    public const string BDH_Jingle_Neutral_2 = "BDH_Jingle_Neutral_2";
    public const string BDH_Jingle_Neutral_3 = "BDH_Jingle_Neutral_3";
    public const string BDH_Jingle_Posi_1 = "BDH_Jingle_Posi_1";
    public const string BDH_Jingle_Posi_2 = "BDH_Jingle_Posi_2";
    public const string BDH_Jingle_Posi_3 = "BDH_Jingle_Posi_3";
    public const string BDH_Jingle_UnlockAll = "BDH_Jingle_UnlockAll";
    /// <summary>
    /// The in-game and main-menu keys each have a winter counterpart; the mirror and temp keys do
    /// not.
    /// </summary>
    public const string BDH_Music_InGame = "BDH_Music_InGame";
    public const string BDH_Music_InGameWinter = "BDH_Music_InGameWinter";
    public const string BDH_Music_MainMenu = "BDH_Music_MainMenu";
    public const string BDH_Music_MainMenuWinter = "BDH_Music_MainMenuWinter";
    public const string BDH_Music_Mirror = "BDH_Music_Mirror";
    public const string BDH_Temp_InGame = "BDH_Temp_InGame";
}
