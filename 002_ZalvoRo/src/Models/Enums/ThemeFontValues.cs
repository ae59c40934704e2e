namespace ZalvoRo.Models.Enums;

/// <summary>
/// Theme font slots. The reader parses them case-sensitively from the XML attribute text, so the
/// members carry the XML names.
/// </summary>
public enum ThemeFontValues
{
    /// <summary>
    /// The lower-case XML spelling must stay, since the reader parses these names case-sensitively.
    /// </summary>
    majorEastAsia,
    majorBidi,
    majorAscii,
    majorHAnsi,
    minorEastAsia,
    minorBidi,
    minorAscii,
    minorHAnsi
}
