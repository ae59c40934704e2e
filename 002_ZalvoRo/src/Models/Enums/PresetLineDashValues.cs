namespace ZalvoRo.Models.Enums;

/// <summary>
/// Mirrors DocumentFormat.OpenXml.Office2010.Word.PresetLineDashValues: it holds the member names
/// of that enum, in its order, and the reader and writer convert between the two by name.
/// </summary>
public enum PresetLineDashValues
{
    /// <summary>
    /// Solid is 0, the default. Both the Sys and System prefixes stay, since the names must match
    /// exactly.
    /// </summary>
    Solid,
    Dot,
    SysDot,
    Dash,
    SysDash,
    LongDash,
    DashDot,
    SystemDashDot,
    LongDashDot,
    LongDashDotDot,
    SystemDashDotDot
}
