namespace ZalvoRo.Models.Enums;

/// <summary>
/// Strike-through setting of a text style.
/// </summary>
public enum StrikeValue
{
    /// <summary>
    /// None is 0, so a text style with no strike setting reads as none.
    /// </summary>
    None,
    Strike,
    DoubleStrike
}
