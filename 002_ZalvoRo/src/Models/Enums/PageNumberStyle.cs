namespace ZalvoRo.Models.Enums;

/// <summary>
/// Page number style of a page setup.
/// </summary>
public enum PageNumberStyle
{
}
