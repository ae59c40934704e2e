using ZalvoRo.Extensions;
using ZalvoRo.Models.Abstract.Interfaces;

namespace ZalvoRo.Models;

public class ZebraColor
{
    public Color Color1 { get; set; }
    public Color Color2 { get; set; }

    public ZebraColor(Color color1, Color color2)
    {
        Color1 = color1;
        Color2 = color2;
    }
    /// <summary>
    /// Each string goes through the Color string constructor, so a value it rejects fails here.
    /// </summary>
    public ZebraColor(string color1, string color2)
    {
        Color1 = new Color(color1);
        Color2 = new Color(color2);
    }
    }
