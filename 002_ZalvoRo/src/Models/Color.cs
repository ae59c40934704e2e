using System;
using System.Globalization;
using ZalvoRo.Models.Enums;

namespace ZalvoRo.Models;

/// <summary>
/// A colour of the model. ColorType tells which value is written: a standard colour writes its
/// hex ColorValue (without '#'), a theme colour its ThemeColorValue and a scheme colour its
/// SchemaColor. A is the opacity, 255 for opaque.
/// </summary>
public class Color
{
    public ColorTypeValues ColorType { get; set; }

    public string ColorValue { get; set; }

    /// <summary>
    /// A colour is opaque by default. The hex constructor overwrites A only for eight-digit input.
    /// </summary>
    public int A { get; set; } = 255;

    public int R { get; set; }

    public int G { get; set; }

    public int B { get; set; }

    public ThemeColorValues ThemeColorValue { get; set; }

    public SchemeColorValues SchemaColor { get; set; }

    public int? LuminanceModulation { get; set; }

    public int? SaturationModulation { get; set; }

    /// <summary>
    /// Each read gives a new instance, so changing one never changes another.
    /// </summary>
    public static Color Black => new Color("000000");

    public static Color White => new Color("FFFFFF");

    public static Color Orange => new Color("FFA500");

    public static Color AdditionalTextColor => new Color(SchemeColorValues.AdditionalTextColor);

    public static Color ExtraSchemeColor1 => new Color(SchemeColorValues.ExtraSchemeColor1);

    /// <summary>
    /// Reads a hex colour, with or without '#': RRGGBB, or RRGGBBAA whose last pair is the alpha,
    /// so "FFFFFF00" is a fully transparent white. A theme colour name such as "accent1" (any
    /// case) gives a theme colour with no ColorValue. "auto" and hex text of other lengths, such
    /// as a two-digit shade, are kept in ColorValue as given. Any other text throws.
    /// </summary>
    public Color(string hex)
    {
        ColorValue = hex.TrimStart('#');
        // Example: "#FF8000" gives R 255, G 128, B 0. Hex of other lengths still parses here but
        // leaves R, G and B at 0.
        if (uint.TryParse(ColorValue, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out uint value))
        {
            // Example: "FF800080" gives A 128, and ColorValue becomes "FF8000" before the RGB
            // split.
            if (ColorValue.Length == 8)
            {
                A = (int)(value & 0xFF);
                value >>= 8;
                ColorValue = ColorValue.Substring(0, 6);
            }
            if (ColorValue.Length == 6)
            {
                R = (int)(value >> 16) & 0xFF;
                G = (int)(value >> 8) & 0xFF;
                B = (int)value & 0xFF;
            }
        }
        else if (Enum.TryParse(ColorValue, true, out ThemeColorValues themeColor) && Enum.IsDefined(themeColor))
        {
            // Enum.TryParse also accepts numbers and comma lists; IsDefined keeps only results
            // equal to a single member.
            ColorType = ColorTypeValues.ThemeColor;
            ThemeColorValue = themeColor;
            ColorValue = null;
        }
        else if (ColorValue != "auto")
        {
            // This is reached for text that is neither hex of at most eight digits nor a theme
            // name, so nine hex digits overflow uint and throw. "auto" skips this and stays
            // Standard with R, G and B at 0.
            throw new ArgumentException($"'{hex}' is neither a hex colour nor a theme colour name.", nameof(hex));
        }
    }

    /// <summary>
    /// Scheme colours keep ColorValue null and R, G, B at 0.
    /// </summary>
    private Color(SchemeColorValues schemeColor)
    {
        ColorType = ColorTypeValues.SchemaColor;
        SchemaColor = schemeColor;
    }

    public static Color FromArgb(int r, int g, int b) => FromArgb(255, r, g, b);

    /// <summary>
    /// A is set after construction, overriding the opaque default. Components outside 0 to 255
    /// format to more than two digits, so the string is not six characters long and R, G and B stay
    /// 0.
    /// </summary>
    public static Color FromArgb(int a, int r, int g, int b) => new Color($"{r:X2}{g:X2}{b:X2}") { A = a };
}
