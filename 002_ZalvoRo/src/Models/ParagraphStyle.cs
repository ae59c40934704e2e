using ZalvoRo.Models.Abstract;
using System;

namespace ZalvoRo.Models
{
    /// <summary>
    /// Represents a paragraph style
    /// </summary>
    public class ParagraphStyle : DocumentStyle
    {


        /// <summary>
        /// Represents the spacing between lines
        /// </summary>
        public SpacingBetweenLines SpacingBetweenLines { get; set; }
        
        /// <summary>
        /// Specifies whether the indentation of text within a styled paragraph can be adjusted based on the presence of an associated grid
        /// </summary>
        public bool? AdjustRightIndent { get; set; }

        /// <summary>
        /// Specifies whether to automatically adjust spacing between Latin text and East Asian text that has been formatted using this paragraph style.
        /// </summary>
        public bool? AutoSpaceLatinAndEast { get; set; }
        
        /// <summary>
        /// Specifies whether to automatically adjust spacing between East Asian text and numbers that has been formatted using this paragraph style.
        /// </summary>
        public bool? AutoSpaceEastAndNumbers { get; set; }
        
        /// <summary>
        /// Specifies that the current paragraph is part of a right-to-left language structure. Any characters within this paragraph will be displayed such that their visual ordering will proceed from the paragraph’s right edge to its left edge. Conversely, leaving this property off will result in a left to right ordering.
        /// </summary>
        public bool? RightToLeft { get; set; }
        
        /// <summary>
        /// Specifies that a consumer shall not add space between paragraphs of the same style. Paragraphs must still leave space at the edges if spacing is specified. Is a Boolean. If element is present but has no contents, its value shall be interpreted as true.
        /// </summary>
        public bool? ContextualSpacing { get; set; }
        
        /// <summary>
        /// Specifies the identation from the left and/or right 
        /// </summary>
        public ParagraphIndentation Indentation { get; set; }
        
        /// <summary>
        /// Specifies the justification
        /// </summary>
        public Enums.JustificationValues? Justification { get; set; }
        
        /// <summary>
        /// Specifies whether all lines in the paragraph are kept on the same page if possible during pagination. This property is overriden by a KeepWithNextParagraph.
        /// </summary>
        public bool? KeepLinesOnPage { get; set; }
        
        /// <summary>
        /// Specifies whether the current paragraph shall be kept on the same page as the next paragraph.
        /// </summary>
        public bool? KeepWithNextParagraph { get; set; }
        
        /// <summary>
        /// Specifies whether character compression, and non-standard line-breaking rules are applied for East Asian language text. 
        /// </summary>
        public bool? Kinsoku { get; set; }
        
        /// <summary>
        /// Specifies that the left and right indents for a paragraph will be mirrored on odd and even pages if present.
        /// </summary>
        public bool? MirrorIndents { get; set; }
        
        /// <summary>
        /// Specifies whether punctuation characters are allowed to hang past the boundary of the text extents for the given paragraph. 
        /// </summary>
        public bool? OverflowPunctuation { get; set; }

        /// <summary>
        /// Specifies whether the current paragraph shall start on a new page in the containing document
        /// </summary>
        public bool? PageBreakBefore { get; set; }

        /// <summary>
        /// Represents the paragraph border
        /// </summary>
        public ParagraphBorders Borders { get; set; }
        
        /// <summary>
        /// Represents the vertical alignment
        /// </summary>
        public Enums.VerticalTextAlignmentValues? TextAlignment { get; set; }
        
        /// <summary>
        /// Specifies whether Latin text will wrap in the middle of a word or not
        /// </summary>
        public bool? WordWrap { get; set; }

        /// <summary>
        /// Specifies the outline level
        /// </summary>
        public int? OutlineLevel { get; set; }



        
    }
}
