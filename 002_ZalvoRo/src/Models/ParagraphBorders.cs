/*
 * Plain holder of six BorderStyle settings for a paragraph: the four edges plus bar and between
 * borders, each set independently.
 */
namespace ZalvoRo.Models
{
    public class ParagraphBorders
    {
        public BorderStyle LeftBorder { get; set; }

        public BorderStyle RightBorder { get; set; }

        public BorderStyle TopBorder { get; set; }

        public BorderStyle BottomBorder { get; set; }

        public BorderStyle BarBorder { get; set; }

        public BorderStyle BetweenBorder { get; set; }
    }
}
