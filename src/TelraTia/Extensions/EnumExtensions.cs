/*
 * Converts between upper snake-case enum names and Pascal-case asset names with two string
 * extensions that mirror each other. Each one walks its input once and builds the result in a
 * StringBuilder.
 */
using System.Text;

namespace TelraTia.Extensions
{
    /// <summary>
    /// Enum names as asset names and back: "DANCE_FLOOR" is the asset name "DanceFloor".
    /// </summary>
    public static class EnumExtensions
    {
        public static string EnumToAssetName(this string enumName)
        {
            StringBuilder assetName = new StringBuilder(enumName.Length);
            // Empty pieces from leading, trailing or doubled underscores are skipped, so
            // "_DANCE__FLOOR" also gives "DanceFloor".
            foreach (string word in enumName.Split('_'))
            {
                if (word.Length > 0)
                {
                    assetName.Append(char.ToUpperInvariant(word[0])).Append(word.Substring(1).ToLowerInvariant());
                }
            }
            return assetName.ToString();
        }

        public static string AssetNameToEnum(this string assetName)
        {
            StringBuilder enumName = new StringBuilder(assetName.Length + 8);
            for (int i = 0; i < assetName.Length; i++)
            {
                // Each capital after the first character starts a new word unless an underscore
                // already comes before it: "DanceFloor" gives "DANCE_FLOOR", and a run of capitals
                // splits per letter, so "UIBox" gives "U_I_BOX".
                if (i > 0 && char.IsUpper(assetName[i]) && assetName[i - 1] != '_')
                {
                    enumName.Append('_');
                }
                enumName.Append(char.ToUpperInvariant(assetName[i]));
            }
            return enumName.ToString();
        }
    }
}
