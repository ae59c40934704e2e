namespace ZalvoRo.Models.Enums;

/// <summary>
/// Mirrors DocumentFormat.OpenXml.Office2010.Word.SchemeColorValues: it holds the member names of
/// that enum, in its order, and the reader and writer convert between the two by name.
/// </summary>
public enum SchemeColorValues
{
    /// <summary>
    /// BackgroundColor is 0, the default. Color.AdditionalTextColor and Color.ExtraSchemeColor1 use
    /// members below, so renaming those changes what they write.
    /// </summary>
    BackgroundColor,
    TextColor,
    AdditionalBackgroundColor,
    AdditionalTextColor,
    ExtraSchemeColor1,
    ExtraSchemeColor2,
    ExtraSchemeColor3,
    ExtraSchemeColor4,
    ExtraSchemeColor5,
    ExtraSchemeColor6,
    HyperlinkColor,
    FollowedHyperlinkColor,
    MainDarkColor1,
    MainLightColor1,
    MainDarkColor2,
    MainLightColor2,
    AutoColor
}
