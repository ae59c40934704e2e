using ZalvoRo.Models.Enums;

namespace ZalvoRo.Models;

public class TableBorders
{
    public BorderStyle? LeftBorder { get; set; }
    public BorderStyle? RightBorder { get; set; }
    public BorderStyle? TopBorder { get; set; }
    public BorderStyle? BottomBorder { get; set; }
    /// <summary>
    /// Each side starts as an explicit "none" border with zero size, not null, so its properties
    /// can be set directly.
    /// </summary>
    public TableBorders()
    {
        LeftBorder = new BorderStyle { BorderValue = BorderValues.None, BorderSize = 0, BorderSpace = 0, BorderColor = Color.White };
        RightBorder = new BorderStyle { BorderValue = BorderValues.None, BorderSize = 0, BorderSpace = 0, BorderColor = Color.White };
        TopBorder = new BorderStyle { BorderValue = BorderValues.None, BorderSize = 0, BorderSpace = 0, BorderColor = Color.White };
        BottomBorder = new BorderStyle { BorderValue = BorderValues.None, BorderSize = 0, BorderSpace = 0, BorderColor = Color.White };
    }
}
