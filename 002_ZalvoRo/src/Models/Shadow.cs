#region

using ZalvoRo.Models.Enums;
using ZalvoRo.Extensions;
using ZalvoRo.Models.Properties;

#endregion

namespace ZalvoRo.Models;

/// <summary>
/// Shadow settings for text. Storage matches Reflection: EMU in private longs, points through the
/// properties, and EMU by default through the Get/Set methods.
/// </summary>
public class Shadow
{
    /// <summary>
    ///     Specifies the alignment of the shadow.
    /// </summary>
    public RectangleAlignmentValues Alignment { get; set; }

    /// <summary>
    /// OuterShadow1's 50800 EMU reads back here as 4 pt.
    /// </summary>
    public double BlurRadius
    {
        get => BlurRadiusLong.ConvertToDouble(Units.pt);
        set => BlurRadiusLong = value.ConvertToLongFromDouble(Units.pt);
    }

    /// <summary>
    ///     Specifies the blur radius of the shadow.
    /// </summary>
    private long BlurRadiusLong { get; set; }

    /// <summary>
    ///     Specifies the direction of the shadow.
    /// </summary>
    public double DirectionAngle
    {
        get => _directionAngle;
        set
        {
            // The remainder keeps a negative sign, hence the added 360: -45 becomes 315 and 405
            // becomes 45.
            var newAngle = value % 360;

            if (newAngle < 0)
            {
                // If the angle is negative, convert it
                newAngle += 360;
            }

            _directionAngle = newAngle; // Set the new angle
        }
    }

    /// <summary>
    /// OuterShadow1's 38100 EMU reads back here as 3 pt.
    /// </summary>
    public double DistanceFromText
    {
        get => DistanceFromTextLong.ConvertToDouble(Units.pt);
        set => DistanceFromTextLong = value.ConvertToLongFromDouble(Units.pt);
    }

    /// <summary>
    ///     Specifies the distance of the shadow from the text.
    /// </summary>
    private long DistanceFromTextLong { get; set; }

    /// <summary>
    ///     Specifies the horizontal scaling factor of the shadow.
    /// </summary>
    public int HorizontalScalingFactor { get; set; }

    /// <summary>
    ///     Specifies the horizontal skew angle of the shadow.
    /// </summary>
    public double HorizontalSkewAngle
    {
        get => _horizontalSkewAngle;
        set
        {
            // This uses the same folding as DirectionAngle.
            var newAngle = value % 360;

            if (newAngle < 0)
            {
                // If the angle is negative, convert it
                newAngle += 360;
            }

            _horizontalSkewAngle = newAngle; // Set the new angle
        }
    }

    /// <summary>
    ///     Specifies the color of the shadow.
    /// </summary>
    public Color SchemeColor { get; set; }

    /// <summary>
    ///     Specifies the vertical scaling factor of the shadow.
    /// </summary>
    public double VerticalScalingFactor { get; set; }

    /// <summary>
    ///     Specifies the vertical skew angle of the shadow.
    /// </summary>
    public double VerticalSkewAngle
    {
        get => _verticalSkewAngle;
        set
        {
            // This uses the same folding as DirectionAngle.
            var newAngle = value % 360;

            if (newAngle < 0) 
                newAngle += 360;

            _verticalSkewAngle = newAngle; // Set the new angle
        }
    }

    /// <summary>
    ///     Gets the distance from the text.
    /// </summary>
    /// <param name="measurementUnit">The unit of measurement to use.</param>
    /// <returns>The distance from the text.</returns>
    public double GetDistanceFromText(Units measurementUnit = Units.EMU) => DistanceFromTextLong.ConvertToDouble(measurementUnit);

    /// <summary>
    ///     Sets the distance from the text.
    /// </summary>
    /// <param name="distance">The distance value to set.</param>
    /// <param name="measurementUnit">The unit of measurement for the distance value.</param>
    public void SetDistanceFromText(double distance, Units measurementUnit = Units.EMU) => DistanceFromTextLong = distance.ConvertToLongFromDouble(measurementUnit);

    /// <summary>
    ///     Gets the blur radius of the shadow.
    /// </summary>
    /// <param name="measurementUnit">The unit of measurement for the blur radius.</param>
    /// <returns>The blur radius of the shadow.</returns>
    public double GetBlurRadius(Units measurementUnit = Units.EMU) => BlurRadiusLong.ConvertToDouble(measurementUnit);

    /// <summary>
    ///     Sets the blur radius of the shadow.
    /// </summary>
    /// <param name="blurRadius">The blur radius value to set.</param>
    /// <param name="measurementUnit">The unit of measurement for the blur radius.</param>
    public void SetBlurRadius(double blurRadius, Units measurementUnit = Units.EMU) => BlurRadiusLong = blurRadius.ConvertToLongFromDouble(measurementUnit);

    /// <summary>
    ///     Represents the default outer shadow effect.
    /// </summary>
    public static Shadow OuterShadow1 = new Shadow(Strings.Shadow_Case_Effect_);

    /// <summary>
    /// Only Strings.Shadow_Case_Effect_ fills in values. Any other string leaves every member at
    /// its type default.
    /// </summary>
    private Shadow(string type)
    {
        if (type == Strings.Shadow_Case_Effect_)
        {
            BlurRadiusLong      = 50800;
            DistanceFromTextLong       = 38100;
            HorizontalScalingFactor = 100;
            VerticalScalingFactor   = 100;
            Alignment               = RectangleAlignmentValues.BottomLeft;
            VerticalSkewAngle       = 0;
            HorizontalSkewAngle     = 0;
            // 45 passes through the setter's folding unchanged.
            DirectionAngle          = 45;
            // An alpha of 102 out of 255 gives black at 40 percent opacity.
            SchemeColor             = Color.FromArgb(102, 0, 0, 0);
        }
    }

    /// <summary>
    /// This leaves every member at its type default. Blur, distance, angles and both scaling
    /// factors are 0, unlike the 100 scaling of OuterShadow1.
    /// </summary>
    public Shadow() { }

    private double _verticalSkewAngle;
    private double _horizontalSkewAngle;
    private double _directionAngle;
}
