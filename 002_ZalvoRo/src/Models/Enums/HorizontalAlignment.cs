namespace ZalvoRo.Models.Enums;

/// <summary>
/// Horizontal alignment of a shape.
/// </summary>
public enum HorizontalAlignment
{
}
