/*
 * Data holder for a single border side's line style, size, spacing and color.
 */
namespace ZalvoRo.Models
{
    public class BorderStyle
    {
        public BorderStyle() { }

        public ZalvoRo.Models.Enums.BorderValues BorderValue { get; set; }

        public uint BorderSize { get; set; }

        public uint BorderSpace { get; set; }

        public Color BorderColor { get; set; }
    }
}
