namespace ZalvoRo.Models.Enums;

/// <summary>
/// Table style; its name is written as the table style id.
/// </summary>
public enum TableStyle
{
    /// <summary>
    /// The only member, and so also the default; its name is written as the style id.
    /// </summary>
    TableGrid
}
