using ZalvoRo.Models.Enums;
using ZalvoRo.Extensions;

namespace ZalvoRo.Models;

public class Underline
{
    public Color Color { get; set; }
    public UnderlineValues? LineValue { get; set; }
    public Color ThemeColor { get; set; }
    public int? ThemeShade { get; set; }
    public double? ThemeTint { get; set; }

    /// <summary>
    /// Defaults to a single black line. The theme colour, shade and tint stay unset.
    /// </summary>
    public Underline()
    {
        Color = Color.Black;
        LineValue = UnderlineValues.Single;
    }
    public Underline(UnderlineValues val, Color color, Color themeColor, int themeShade, double themeTint)
    {
        Color = color;
        LineValue = val;
        ThemeColor = themeColor;
        ThemeShade = themeShade;
        ThemeTint = themeTint;
    }

    public Underline Clone()
    {
        return this.DeepClone();
    }
    }
