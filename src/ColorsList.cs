/*
 * Builds a list of PERMANENT WinnableObject entries once, in a static constructor, and exposes it
 * through a static property. The list holds one eraser entry followed by a run of entries, each
 * named Wallpaper_ plus a six-character suffix. List keeps insertion order, so the eraser sits at
 * index 0 and the others follow in the order written.
 */
using System.Collections.Generic;
using UnityEngine;

public class ColorsList : MonoBehaviour
{
    /// <summary>
    /// Returns the shared list itself; a reader that modifies it changes what every other reader
    /// sees.
    /// </summary>
    public static List<WinnableObject> WinnableObjectList => m_ColorsObjects;
    
    protected static List<WinnableObject> m_ColorsObjects;

    /// <summary>
    /// Runs once, before any static member is first used, so the list is fully populated before
    /// WinnableObjectList can return it.
    /// </summary>
    static ColorsList()
    {
        List<WinnableObject> colorsObjects = new List<WinnableObject>();

        // This is index 0, and it is the only entry in this list built with false as its second
        // argument.
        colorsObjects.Add(new WinnableObject("Wallpaper_Eraser", false, GameEnums.eWinnableObjectStatus.PERMANENT));

        // From here on every entry passes true and PERMANENT. Inserting a line shifts the index of
        // each entry after it, which matters to any code that reads entries by position.
        colorsObjects.Add(new WinnableObject("Wallpaper_ffffff", true, GameEnums.eWinnableObjectStatus.PERMANENT));
        colorsObjects.Add(new WinnableObject("Wallpaper_000000", true, GameEnums.eWinnableObjectStatus.PERMANENT));
        colorsObjects.Add(new WinnableObject("Wallpaper_edc4fa", true, GameEnums.eWinnableObjectStatus.PERMANENT));
        colorsObjects.Add(new WinnableObject("Wallpaper_d8a4f8", true, GameEnums.eWinnableObjectStatus.PERMANENT));
        colorsObjects.Add(new WinnableObject("Wallpaper_bc46e1", true, GameEnums.eWinnableObjectStatus.PERMANENT));
        colorsObjects.Add(new WinnableObject("Wallpaper_821c82", true, GameEnums.eWinnableObjectStatus.PERMANENT));
        colorsObjects.Add(new WinnableObject("Wallpaper_6b1a6b", true, GameEnums.eWinnableObjectStatus.PERMANENT));
        colorsObjects.Add(new WinnableObject("Wallpaper_ff9ec2", true, GameEnums.eWinnableObjectStatus.PERMANENT));
        colorsObjects.Add(new WinnableObject("Wallpaper_ff77b0", true, GameEnums.eWinnableObjectStatus.PERMANENT));
        colorsObjects.Add(new WinnableObject("Wallpaper_f6589f", true, GameEnums.eWinnableObjectStatus.PERMANENT));
        colorsObjects.Add(new WinnableObject("Wallpaper_f03994", true, GameEnums.eWinnableObjectStatus.PERMANENT));
        colorsObjects.Add(new WinnableObject("Wallpaper_db1385", true, GameEnums.eWinnableObjectStatus.PERMANENT));
        colorsObjects.Add(new WinnableObject("Wallpaper_f8c5ee", true, GameEnums.eWinnableObjectStatus.PERMANENT));
        colorsObjects.Add(new WinnableObject("Wallpaper_f4a5ee", true, GameEnums.eWinnableObjectStatus.PERMANENT));
        colorsObjects.Add(new WinnableObject("Wallpaper_da49bd", true, GameEnums.eWinnableObjectStatus.PERMANENT));
        colorsObjects.Add(new WinnableObject("Wallpaper_7a1b50", true, GameEnums.eWinnableObjectStatus.PERMANENT));
        colorsObjects.Add(new WinnableObject("Wallpaper_651944", true, GameEnums.eWinnableObjectStatus.PERMANENT));
        colorsObjects.Add(new WinnableObject("Wallpaper_f7c7d3", true, GameEnums.eWinnableObjectStatus.PERMANENT));
        colorsObjects.Add(new WinnableObject("Wallpaper_f08fa7", true, GameEnums.eWinnableObjectStatus.PERMANENT));
        colorsObjects.Add(new WinnableObject("Wallpaper_e8577b", true, GameEnums.eWinnableObjectStatus.PERMANENT));
        colorsObjects.Add(new WinnableObject("Wallpaper_e01e4e", true, GameEnums.eWinnableObjectStatus.PERMANENT));
        colorsObjects.Add(new WinnableObject("Wallpaper_a9173b", true, GameEnums.eWinnableObjectStatus.PERMANENT));
        colorsObjects.Add(new WinnableObject("Wallpaper_f19393", true, GameEnums.eWinnableObjectStatus.PERMANENT));
        colorsObjects.Add(new WinnableObject("Wallpaper_ea5c5c", true, GameEnums.eWinnableObjectStatus.PERMANENT));
        colorsObjects.Add(new WinnableObject("Wallpaper_df2828", true, GameEnums.eWinnableObjectStatus.PERMANENT));
        colorsObjects.Add(new WinnableObject("Wallpaper_c91919", true, GameEnums.eWinnableObjectStatus.PERMANENT));
        colorsObjects.Add(new WinnableObject("Wallpaper_a51515", true, GameEnums.eWinnableObjectStatus.PERMANENT));
        colorsObjects.Add(new WinnableObject("Wallpaper_5c0002", true, GameEnums.eWinnableObjectStatus.PERMANENT));
        colorsObjects.Add(new WinnableObject("Wallpaper_450003", true, GameEnums.eWinnableObjectStatus.PERMANENT));
        colorsObjects.Add(new WinnableObject("Wallpaper_f9de8a", true, GameEnums.eWinnableObjectStatus.PERMANENT));
        colorsObjects.Add(new WinnableObject("Wallpaper_ffc367", true, GameEnums.eWinnableObjectStatus.PERMANENT));
        colorsObjects.Add(new WinnableObject("Wallpaper_ffa242", true, GameEnums.eWinnableObjectStatus.PERMANENT));
        colorsObjects.Add(new WinnableObject("Wallpaper_fd8b17", true, GameEnums.eWinnableObjectStatus.PERMANENT));
        colorsObjects.Add(new WinnableObject("Wallpaper_ff7400", true, GameEnums.eWinnableObjectStatus.PERMANENT));
        colorsObjects.Add(new WinnableObject("Wallpaper_c1ab49", true, GameEnums.eWinnableObjectStatus.PERMANENT));
        colorsObjects.Add(new WinnableObject("Wallpaper_a0892c", true, GameEnums.eWinnableObjectStatus.PERMANENT));
        colorsObjects.Add(new WinnableObject("Wallpaper_816c13", true, GameEnums.eWinnableObjectStatus.PERMANENT));
        colorsObjects.Add(new WinnableObject("Wallpaper_705b02", true, GameEnums.eWinnableObjectStatus.PERMANENT));
        colorsObjects.Add(new WinnableObject("Wallpaper_4e420c", true, GameEnums.eWinnableObjectStatus.PERMANENT));
        colorsObjects.Add(new WinnableObject("Wallpaper_ffc084", true, GameEnums.eWinnableObjectStatus.PERMANENT));
        colorsObjects.Add(new WinnableObject("Wallpaper_f2dbb7", true, GameEnums.eWinnableObjectStatus.PERMANENT));
        colorsObjects.Add(new WinnableObject("Wallpaper_dfd3a2", true, GameEnums.eWinnableObjectStatus.PERMANENT));
        colorsObjects.Add(new WinnableObject("Wallpaper_eacdb7", true, GameEnums.eWinnableObjectStatus.PERMANENT));
        colorsObjects.Add(new WinnableObject("Wallpaper_dbba9b", true, GameEnums.eWinnableObjectStatus.PERMANENT));
        colorsObjects.Add(new WinnableObject("Wallpaper_fae2b0", true, GameEnums.eWinnableObjectStatus.PERMANENT));
        colorsObjects.Add(new WinnableObject("Wallpaper_ffca9f", true, GameEnums.eWinnableObjectStatus.PERMANENT));
        colorsObjects.Add(new WinnableObject("Wallpaper_ffb396", true, GameEnums.eWinnableObjectStatus.PERMANENT));
        colorsObjects.Add(new WinnableObject("Wallpaper_ff9f8d", true, GameEnums.eWinnableObjectStatus.PERMANENT));
        colorsObjects.Add(new WinnableObject("Wallpaper_ff8e8d", true, GameEnums.eWinnableObjectStatus.PERMANENT));
        colorsObjects.Add(new WinnableObject("Wallpaper_f4f63c", true, GameEnums.eWinnableObjectStatus.PERMANENT));
        colorsObjects.Add(new WinnableObject("Wallpaper_f3e60c", true, GameEnums.eWinnableObjectStatus.PERMANENT));
        colorsObjects.Add(new WinnableObject("Wallpaper_f3d50b", true, GameEnums.eWinnableObjectStatus.PERMANENT));
        colorsObjects.Add(new WinnableObject("Wallpaper_f3c60b", true, GameEnums.eWinnableObjectStatus.PERMANENT));
        colorsObjects.Add(new WinnableObject("Wallpaper_f3a70b", true, GameEnums.eWinnableObjectStatus.PERMANENT));
        colorsObjects.Add(new WinnableObject("Wallpaper_c5f870", true, GameEnums.eWinnableObjectStatus.PERMANENT));
        colorsObjects.Add(new WinnableObject("Wallpaper_bae150", true, GameEnums.eWinnableObjectStatus.PERMANENT));
        colorsObjects.Add(new WinnableObject("Wallpaper_cfdd27", true, GameEnums.eWinnableObjectStatus.PERMANENT));
        colorsObjects.Add(new WinnableObject("Wallpaper_a7c229", true, GameEnums.eWinnableObjectStatus.PERMANENT));
        colorsObjects.Add(new WinnableObject("Wallpaper_689635", true, GameEnums.eWinnableObjectStatus.PERMANENT));
        colorsObjects.Add(new WinnableObject("Wallpaper_bfcc41", true, GameEnums.eWinnableObjectStatus.PERMANENT));
        colorsObjects.Add(new WinnableObject("Wallpaper_7cbd2b", true, GameEnums.eWinnableObjectStatus.PERMANENT));
        colorsObjects.Add(new WinnableObject("Wallpaper_4da327", true, GameEnums.eWinnableObjectStatus.PERMANENT));
        colorsObjects.Add(new WinnableObject("Wallpaper_538c2c", true, GameEnums.eWinnableObjectStatus.PERMANENT));
        colorsObjects.Add(new WinnableObject("Wallpaper_216d2c", true, GameEnums.eWinnableObjectStatus.PERMANENT));
        colorsObjects.Add(new WinnableObject("Wallpaper_97ed8a", true, GameEnums.eWinnableObjectStatus.PERMANENT));
        colorsObjects.Add(new WinnableObject("Wallpaper_45bf55", true, GameEnums.eWinnableObjectStatus.PERMANENT));
        colorsObjects.Add(new WinnableObject("Wallpaper_167f39", true, GameEnums.eWinnableObjectStatus.PERMANENT));
        colorsObjects.Add(new WinnableObject("Wallpaper_044c29", true, GameEnums.eWinnableObjectStatus.PERMANENT));
        colorsObjects.Add(new WinnableObject("Wallpaper_00261c", true, GameEnums.eWinnableObjectStatus.PERMANENT));
        colorsObjects.Add(new WinnableObject("Wallpaper_b4ebeb", true, GameEnums.eWinnableObjectStatus.PERMANENT));
        colorsObjects.Add(new WinnableObject("Wallpaper_8bead9", true, GameEnums.eWinnableObjectStatus.PERMANENT));
        colorsObjects.Add(new WinnableObject("Wallpaper_46e5d5", true, GameEnums.eWinnableObjectStatus.PERMANENT));
        colorsObjects.Add(new WinnableObject("Wallpaper_43ddcd", true, GameEnums.eWinnableObjectStatus.PERMANENT));
        colorsObjects.Add(new WinnableObject("Wallpaper_3ed3c3", true, GameEnums.eWinnableObjectStatus.PERMANENT));
        colorsObjects.Add(new WinnableObject("Wallpaper_78dad1", true, GameEnums.eWinnableObjectStatus.PERMANENT));
        colorsObjects.Add(new WinnableObject("Wallpaper_58d0c4", true, GameEnums.eWinnableObjectStatus.PERMANENT));
        colorsObjects.Add(new WinnableObject("Wallpaper_47bfb3", true, GameEnums.eWinnableObjectStatus.PERMANENT));
        colorsObjects.Add(new WinnableObject("Wallpaper_25b6a7", true, GameEnums.eWinnableObjectStatus.PERMANENT));
        colorsObjects.Add(new WinnableObject("Wallpaper_009687", true, GameEnums.eWinnableObjectStatus.PERMANENT));
        colorsObjects.Add(new WinnableObject("Wallpaper_afdcff", true, GameEnums.eWinnableObjectStatus.PERMANENT));
        colorsObjects.Add(new WinnableObject("Wallpaper_81c7fd", true, GameEnums.eWinnableObjectStatus.PERMANENT));
        colorsObjects.Add(new WinnableObject("Wallpaper_29b6fa", true, GameEnums.eWinnableObjectStatus.PERMANENT));
        colorsObjects.Add(new WinnableObject("Wallpaper_1d9afc", true, GameEnums.eWinnableObjectStatus.PERMANENT));
        colorsObjects.Add(new WinnableObject("Wallpaper_0364b0", true, GameEnums.eWinnableObjectStatus.PERMANENT));
        colorsObjects.Add(new WinnableObject("Wallpaper_c2f5f7", true, GameEnums.eWinnableObjectStatus.PERMANENT));
        colorsObjects.Add(new WinnableObject("Wallpaper_8fe1ed", true, GameEnums.eWinnableObjectStatus.PERMANENT));
        colorsObjects.Add(new WinnableObject("Wallpaper_68d8e9", true, GameEnums.eWinnableObjectStatus.PERMANENT));
        colorsObjects.Add(new WinnableObject("Wallpaper_43ccd7", true, GameEnums.eWinnableObjectStatus.PERMANENT));
        colorsObjects.Add(new WinnableObject("Wallpaper_43c2cc", true, GameEnums.eWinnableObjectStatus.PERMANENT));
        colorsObjects.Add(new WinnableObject("Wallpaper_e5d9d6", true, GameEnums.eWinnableObjectStatus.PERMANENT));
        colorsObjects.Add(new WinnableObject("Wallpaper_bfb5b3", true, GameEnums.eWinnableObjectStatus.PERMANENT));
        colorsObjects.Add(new WinnableObject("Wallpaper_7f7977", true, GameEnums.eWinnableObjectStatus.PERMANENT));
        colorsObjects.Add(new WinnableObject("Wallpaper_595553", true, GameEnums.eWinnableObjectStatus.PERMANENT));
        colorsObjects.Add(new WinnableObject("Wallpaper_403c3c", true, GameEnums.eWinnableObjectStatus.PERMANENT));
        colorsObjects.Add(new WinnableObject("Wallpaper_e6e6e6", true, GameEnums.eWinnableObjectStatus.PERMANENT));
        colorsObjects.Add(new WinnableObject("Wallpaper_c7c7c7", true, GameEnums.eWinnableObjectStatus.PERMANENT));
        colorsObjects.Add(new WinnableObject("Wallpaper_9c9c9c", true, GameEnums.eWinnableObjectStatus.PERMANENT));
        colorsObjects.Add(new WinnableObject("Wallpaper_6a6a6a", true, GameEnums.eWinnableObjectStatus.PERMANENT));
        colorsObjects.Add(new WinnableObject("Wallpaper_515151", true, GameEnums.eWinnableObjectStatus.PERMANENT));
        colorsObjects.Add(new WinnableObject("Wallpaper_adbdd4", true, GameEnums.eWinnableObjectStatus.PERMANENT));
        colorsObjects.Add(new WinnableObject("Wallpaper_96a3b7", true, GameEnums.eWinnableObjectStatus.PERMANENT));
        colorsObjects.Add(new WinnableObject("Wallpaper_758090", true, GameEnums.eWinnableObjectStatus.PERMANENT));
        colorsObjects.Add(new WinnableObject("Wallpaper_505762", true, GameEnums.eWinnableObjectStatus.PERMANENT));
        colorsObjects.Add(new WinnableObject("Wallpaper_3d424b", true, GameEnums.eWinnableObjectStatus.PERMANENT));
        colorsObjects.Add(new WinnableObject("Wallpaper_b15cd5", true, GameEnums.eWinnableObjectStatus.PERMANENT));
        colorsObjects.Add(new WinnableObject("Wallpaper_9c50bc", true, GameEnums.eWinnableObjectStatus.PERMANENT));
        colorsObjects.Add(new WinnableObject("Wallpaper_7c3d97", true, GameEnums.eWinnableObjectStatus.PERMANENT));
        colorsObjects.Add(new WinnableObject("Wallpaper_efe8ff", true, GameEnums.eWinnableObjectStatus.PERMANENT));
        colorsObjects.Add(new WinnableObject("Wallpaper_edd3ff", true, GameEnums.eWinnableObjectStatus.PERMANENT));
        colorsObjects.Add(new WinnableObject("Wallpaper_e3b5ff", true, GameEnums.eWinnableObjectStatus.PERMANENT));
        colorsObjects.Add(new WinnableObject("Wallpaper_d393ff", true, GameEnums.eWinnableObjectStatus.PERMANENT));
        colorsObjects.Add(new WinnableObject("Wallpaper_b97ae4", true, GameEnums.eWinnableObjectStatus.PERMANENT));
        
        // The field is set only once the whole list has been built.
        m_ColorsObjects = colorsObjects;
    }
}
