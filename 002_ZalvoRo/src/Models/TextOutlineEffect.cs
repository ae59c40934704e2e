#region

using ZalvoRo.Models.Enums;
using ZalvoRo.Extensions;
using ZalvoRo.Models.Properties;

#endregion

namespace ZalvoRo.Models;

/// <summary>
/// Outline pen for text. Width is held in whole EMU. LineWidth reads and writes points, while the
/// Get/Set methods default to EMU.
/// </summary>
public class TextOutlineEffect
{
    /// <summary>
    ///     Gets or sets the alignment of the outline pen.
    /// </summary>
    public PenAlignmentValues PenAlignment { get; set; }

    /// <summary>
    ///     Gets or sets the type of line end cap.
    /// </summary>
    public LineCapValues LineCapType { get; set; }

    /// <summary>
    ///     Gets or sets the width of the outline pen in points.
    /// </summary>
    public double LineWidth
    {
        // DefaultEffect's 6350 EMU reads back here as 0.5 pt.
        get => LineWidthLong.ConvertToDouble(Units.pt);
        set => LineWidthLong = value.ConvertToLongFromDouble(Units.pt);
    }
    
    /// <summary>
    ///     Gets or sets the width of the outline pen in units of EMU.
    /// </summary>
    private long LineWidthLong { get; set; }


    /// <summary>
    ///     Gets or sets the type of compound lines to use when rendering a line.
    /// </summary>
    public CompoundLineValues CompoundLineType { get; set; }

    /// <summary>
    ///     Gets or sets the line join style.
    /// </summary>
    public StrokeJoinStyleValues LineJoin { get; set; }

    /// <summary>
    ///     Gets or sets the color of the outline pen.
    /// </summary>
    public Color Color { get; set; }

    /// <summary>
    ///     Gets or sets the preset line dash value.
    /// </summary>
    public PresetLineDashValues presetLineDash { get; set; }

    /// <summary>
    ///     Gets or sets the default effect for the outline pen.
    /// </summary>
    public static TextOutlineEffect DefaultEffect = new TextOutlineEffect(Strings.TitleEffect);
    /// <summary>
    /// Width stays 0, and every enum and the colour stay at their type defaults.
    /// </summary>
    public TextOutlineEffect(){ }

    private TextOutlineEffect(string type) {
        // Only Strings.TitleEffect fills in values. Even then, PenAlignment and LineJoin keep
        // their enum defaults.
        if (type == Strings.TitleEffect) {
            LineWidthLong      = 6350;
            LineCapType     = LineCapValues.Round;
            CompoundLineType = CompoundLineValues.Simple;
            Color          = Color.Orange;
            presetLineDash = PresetLineDashValues.Solid;
        }
    }

    /// <summary>
    ///     Gets the width of the outline pen.
    /// </summary>
    /// <param name="measurementUnit">The unit of measurement to use.</param>
    /// <returns>The width of the outline pen.</returns>
    public double GetLineWidth(Units measurementUnit = Units.EMU) => LineWidthLong.ConvertToDouble(measurementUnit);

    /// <summary>
    ///     Sets the width of the outline pen.
    /// </summary>
    /// <param name="lineWidth">The new width of the outline pen.</param>
    /// <param name="measurementUnit">The unit of measurement to use.</param>
    public void SetLineWidth(double lineWidth, Units measurementUnit = Units.EMU) => LineWidthLong = lineWidth.ConvertToLongFromDouble(measurementUnit);
}
