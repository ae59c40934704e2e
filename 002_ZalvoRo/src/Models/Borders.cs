/*
 * Groups four independent border sides, each created with a fresh BorderStyle so none of them
 * starts null.
 */
namespace ZalvoRo.Models
{
    public class Borders
    {
        public Borders() { }

        public BorderStyle LeftBorder { get; set; } = new BorderStyle();

        public BorderStyle RightBorder { get; set; } = new BorderStyle();

        public BorderStyle TopBorder { get; set; } = new BorderStyle();

        public BorderStyle BottomBorder { get; set; } = new BorderStyle();
    }
}
