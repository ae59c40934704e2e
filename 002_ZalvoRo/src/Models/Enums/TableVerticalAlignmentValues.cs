namespace ZalvoRo.Models.Enums;

/// <summary>
/// Vertical alignment of table content, matched by member name to
/// DocumentFormat.OpenXml.Wordprocessing.TableVerticalAlignmentValues.
/// </summary>
public enum TableVerticalAlignmentValues
{
    /// <summary>
    /// Top is 0, the default of a field that is never assigned.
    /// </summary>
    Top,
    Center,
    Bottom
}
