namespace ZalvoRo.Models.Enums;

/// <summary>
/// Line join style of a text outline.
/// </summary>
public enum StrokeJoinStyleValues
{
}
