namespace ZalvoRo.Models.Enums;

/// <summary>
/// Vertical alignment of a shape.
/// </summary>
public enum VerticalAlignment
{
}
