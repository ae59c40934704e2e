/*
 * Plain data holder for font settings: a name string and a nullable ThemeFontValues for each of
 * four script slots, plus two sizes.
 */
using ZalvoRo.Models.Enums;

namespace ZalvoRo.Models
{
    public class Font
    {
        public string FontFamily { get; set; }
        public ThemeFontValues? AsciiTheme { get; set; }
        public string ComplexScript { get; set; }
        public ThemeFontValues? ComplexScriptTheme { get; set; }
        public string EastAsia { get; set; }
        public ThemeFontValues? EastAsiaTheme { get; set; }
        public string HighAnsi { get; set; }
        public ThemeFontValues? HighAnsiTheme { get; set; }
        /// <summary>
        /// Nullable, so a size of zero stays distinct from no size given.
        /// </summary>
        public double? FontSize { get; set; }
        public double? FontSizeComplexScript { get; set; }
    }

}
