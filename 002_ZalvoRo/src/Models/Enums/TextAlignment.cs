namespace ZalvoRo.Models.Enums;

/// <summary>
/// Alignment of a paragraph.
/// </summary>
public enum TextAlignment
{
}
