namespace ZalvoRo.Models.Enums;

/// <summary>
/// Paper sizes of a page setup. Custom is set through SetCustomPaperSize.
/// </summary>
public enum PaperSize
{
    /// <summary>
    /// A4 is 0 and so the default. Custom goes with SetCustomPaperSize.
    /// </summary>
    A4,
    A5,
    Letter,
    Legal,
    Custom
}
