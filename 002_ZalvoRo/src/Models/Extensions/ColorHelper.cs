using System.Drawing;
using ZalvoRo.Models.Enums;

namespace ZalvoRo.Models.Extensions;
/// <summary>
/// Provides extension methods for converting colors to various formats.
/// </summary>
public static class ColorHelper
{
    /// <summary>
    /// Converts a color to its hexadecimal representation.
    /// </summary>
    /// <param name="c">The color to convert.</param>
    /// <returns>A string representation of the color in hexadecimal format, e.g. "#RRGGBB".</returns>
    public static string ToHex(this Color c)
    {
        // Get the alpha and convert to 0-1
        var alpha = c.A / 255.0;
        // Blend the alpha value with 255 (white)
        var r = (1 - alpha) * 255 + alpha * c.R;
        // Blends onto white: A=0 gives FF in every channel and A=255 keeps the channel as is.
        // Values in between are truncated by the int casts.
        var g = (1 - alpha) * 255 + alpha * c.G;
        var b = (1 - alpha) * 255 + alpha * c.B;

        // Format a string with the hexadecimal values
        return string.Format("#{0:X2}{1:X2}{2:X2}", (int)r, (int)g, (int)b);
    }
}
