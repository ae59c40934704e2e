namespace ZalvoRo.Models.Properties;

/// <summary>
/// Fixed strings of the model. x_none is the language value Word uses for "no language";
/// the other two name the preset effects they build and are only compared with themselves.
/// </summary>
internal static class Strings
{
    /// <summary>
    /// The text must stay exactly "x-none" for Word to read it as no language.
    /// </summary>
    internal const string x_none = "x-none";

    internal const string Shadow_Case_Effect_ = "OuterShadow1";

    internal const string TitleEffect = "TitleEffect";
}
