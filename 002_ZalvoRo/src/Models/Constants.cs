namespace ZalvoRo.Models;

/// <summary>
/// Fixed values of the model. The preset names are only compared with themselves; the two grey
/// colours are hex values for the Color string constructor (grey at 30.5% and 12.5%).
/// </summary>
internal static class Constants
{
    /// <summary>
    /// Every use should go through these constants, since the preset names only need to match each
    /// other.
    /// </summary>
    internal const string DEFAULT = "Default";

    internal const string DEFAULT_GRAY = "DefaultGray";

    internal const string GRADIENT_STOP_ONE = "GradientStopOne";

    internal const string GRADIENT_STOP_TWO = "GradientStopTwo";

    /// <summary>
    /// Both greys have equal channels: B1 is 177 and DF is 223 in each of red, green and blue.
    /// </summary>
    internal const string COLOR_SCHEME_GREY_30_5 = "B1B1B1";

    internal const string COLOR_SCHEME_GREY_12_5 = "DFDFDF";

    /// <summary>
    /// Joins a style name without spaces to the GUID of its style id.
    /// </summary>
    internal const string STYLE_NAME_ID_SEPARATOR = "_";

    /// <summary>
    /// Prefix of the style id of a style without a name.
    /// </summary>
    internal const string UNNAMED_STYLE = "UnnamedStyle_";
}
