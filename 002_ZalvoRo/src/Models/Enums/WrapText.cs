namespace ZalvoRo.Models.Enums;

/// <summary>
/// Text wrapping of an image or shape.
/// </summary>
public enum WrapText
{
}
