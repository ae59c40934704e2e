namespace ZalvoRo.Models.Enums;

/// <summary>
/// Mirrors DocumentFormat.OpenXml.Wordprocessing.ThemeColorValues: it holds the member names of
/// that enum, in its order, and the reader and writer convert between the two by name.
/// </summary>
public enum ThemeColorValues
{
    /// <summary>
    /// Dark1 is 0, the default. Color's string constructor matches these names ignoring case, so
    /// "accent1" gives Accent1.
    /// </summary>
    Dark1,
    Light1,
    Dark2,
    Light2,
    Accent1,
    Accent2,
    Accent3,
    Accent4,
    Accent5,
    Accent6,
    Hyperlink,
    FollowedHyperlink,
    None,
    Background1,
    Text1,
    Background2,
    Text2
}
