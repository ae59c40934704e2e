using ZalvoRo.Models.Enums;

namespace ZalvoRo.Models
{
    /// <summary>
    /// Represents the spacing between lines
    /// </summary>
    public class SpacingBetweenLines
    {
        /// <summary>
        /// Represents the spacing before the paragraph or table cell.
        /// </summary>
        public int? Before { get; set; }
        /// <summary>
        /// Represents the spacing after the paragraph or table cell.
        /// </summary>
        public int? After { get; set; }

        /// <summary>
        /// Represents the spacing after the paragraph or table cell, specifed as a value in hundredths of a line.
        /// </summary>
        public int? AfterLines { get; set; }
        /// <summary>
        ///  Represents the spacing between lines inside of the current paragraph or table cell which are of the same style as this specific element.
        /// </summary>
        public int? Line { get; set; }
        /// <summary>
        /// Represents the spacing before the paragraph or table cell, specifed as a value in hundredths of a line.
        /// </summary>
        public int? BeforeLines { get; set; }
        /// <summary>
        /// Represents the spacing before the paragraph or table cell, will be automatically determined by the application.
        /// </summary>
        public bool? BeforeAutoSpacing { get; set; }
        /// <summary>
        /// Represents the spacing after the paragraph or table cell, will be automatically determined by the application.
        /// </summary>
        public bool? AfterAutoSpacing { get; set; }
        /// <summary>
        /// Specifies how the contents of a paragraph or table cell line up relative to lines with fixed amounts of 
        /// spacing between in the same contextual object.
        /// </summary>
        public LineSpacingRuleValues? LineRule { get; set; }

    }
}
