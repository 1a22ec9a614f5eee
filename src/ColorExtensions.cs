using System.Globalization;
using UnityEngine;

/// <summary>
/// Colour helpers: lighter and more saturated variants, and colours from hex text.
/// </summary>
public static class ColorExtensions
{
    /// <summary>
    /// Moves the colour toward white by the amount (0 to 1), keeping its alpha.
    /// </summary>
    public static Color Lighten(this Color color, float amount)
    {
        Color lightened = Color.Lerp(color, Color.white, amount);
        lightened.a = color.a;
        return lightened;
    }

    /// <summary>
    /// Scales the colour's distance from its own grey by the factor, clamped to the colour range.
    /// </summary>
    public static Color Saturate(this Color color, float factor)
    {
        float grey = 0.299f * color.r + 0.587f * color.g + 0.114f * color.b;
        return new Color(Mathf.Clamp01(grey + (color.r - grey) * factor), Mathf.Clamp01(grey + (color.g - grey) * factor),
            Mathf.Clamp01(grey + (color.b - grey) * factor), color.a);
    }

    /// <summary>
    /// "ff7400" or "#ff7400" (an eighth pair of digits gives the alpha); black when unreadable.
    /// </summary>
    public static Color FromHex(string hex, float alpha = 1f)
    {
        hex = (hex ?? string.Empty).TrimStart('#');
        uint value;
        if ((hex.Length != 6 && hex.Length != 8) || !uint.TryParse(hex, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out value))
        {
            return new Color(0f, 0f, 0f, alpha);
        }
        if (hex.Length == 8)
        {
            return new Color((value >> 24 & 0xff) / 255f, (value >> 16 & 0xff) / 255f, (value >> 8 & 0xff) / 255f, (value & 0xff) / 255f);
        }
        return new Color((value >> 16 & 0xff) / 255f, (value >> 8 & 0xff) / 255f, (value & 0xff) / 255f, alpha);
    }
}
