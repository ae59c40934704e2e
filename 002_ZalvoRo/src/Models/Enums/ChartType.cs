namespace ZalvoRo.Models.Enums;

/// <summary>
/// Type of a chart (Bar, Line, Circle, Area). Unkown is the unset default.
/// </summary>
public enum ChartType
{
    /// <summary>
    /// Keep Unkown first, spelled as is: as value 0 it is what an unset ChartType holds.
    /// </summary>
    Unkown,
    Bar,
    Line,
    Circle,
    Area
}
