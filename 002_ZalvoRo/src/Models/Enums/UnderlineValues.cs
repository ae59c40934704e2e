namespace ZalvoRo.Models.Enums;

/// <summary>
/// Mirrors DocumentFormat.OpenXml.Wordprocessing.UnderlineValues: it holds the member names of that
/// enum, in its order, and the reader and writer convert between the two by name.
/// </summary>
public enum UnderlineValues
{
    /// <summary>
    /// Single, not None, is value 0, so a field that is never assigned holds a single underline.
    /// </summary>
    Single,
    Words,
    Double,
    Thick,
    Dotted,
    DottedHeavy,
    Dash,
    DashedHeavy,
    DashLong,
    DashLongHeavy,
    DotDash,
    DashDotHeavy,
    DotDotDash,
    DashDotDotHeavy,
    Wave,
    WavyHeavy,
    WavyDouble,
    None
}
