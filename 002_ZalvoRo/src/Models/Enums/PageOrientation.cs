namespace ZalvoRo.Models.Enums;

/// <summary>
/// Orientation of a page setup.
/// </summary>
public enum PageOrientation
{
    /// <summary>
    /// Portrait is 0, so an orientation that is never set reads as portrait.
    /// </summary>
    Portrait,
    Landscape
}
