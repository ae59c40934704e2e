namespace ZalvoRo.Models.Enums;

/// <summary>
/// How a Color is written: as a hex value, as a theme colour or as a scheme colour.
/// </summary>
public enum ColorTypeValues
{
    /// <summary>
    /// Standard is 0, so a Color whose ColorType is never set is written as hex.
    /// </summary>
    Standard,
    ThemeColor,
    SchemaColor
}
