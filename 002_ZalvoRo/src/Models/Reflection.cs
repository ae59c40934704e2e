#region

using ZalvoRo.Models.Enums;
using ZalvoRo.Extensions;

#endregion

namespace ZalvoRo.Models;

/// <summary>
/// Reflection settings for text. Sizes are held as whole EMU in private longs. The double
/// properties read and write them in points, while the Get/Set methods default to EMU.
/// </summary>
public class Reflection
{
    /// <summary>
    ///     Specifies the alignment of the reflection.
    /// </summary>
    public RectangleAlignmentValues Alignment { get; set; }

    /// <summary>
    /// This is a point view of the blur radius. It is stored as a long EMU value, so fractions of
    /// an EMU are not kept on write.
    /// </summary>
    public double BlurRadius
    {
        get => BlurRadiusLong.ConvertToDouble(Units.pt);
        set => BlurRadiusLong = value.ConvertToLongFromDouble(Units.pt);
    }

    /// <summary>
    ///     Specifies the blur radius of the reflection.
    /// </summary>
    private long BlurRadiusLong { get; set; }

    /// <summary>
    ///     Starting opacity of the reflection. 0-100.
    /// </summary>
    public double StartingOpacity { get; set; }

    /// <summary>
    ///     Ending opacity of the reflection. 0-100.
    /// </summary>
    public double EndingOpacity { get; set; }

    /// <summary>
    ///     Specifies the starting offset of the reflection.
    /// </summary>
    public double StartPosition
    {
        get => StartPositionLong.ConvertToDouble(Units.pt);
        set => StartPositionLong = value.ConvertToLongFromDouble(Units.pt);
    }

    /// <summary>
    ///     Specifies the starting offset of the reflection.
    /// </summary>
    private long StartPositionLong { get; set; }

    /// <summary>
    ///     Specifies the ending offset of the reflection.
    /// </summary>
    public double EndPosition
    {
        get => EndPositionLong.ConvertToDouble(Units.pt);
        set => EndPositionLong = value.ConvertToLongFromDouble(Units.pt);
    }

    /// <summary>
    ///     Specifies the ending offset of the reflection.
    /// </summary>
    private long EndPositionLong { get; set; }


    /// <summary>
    ///     Specifies the direction of the fade of the reflection.
    /// </summary>
    public double FadeDirectionAngle
    {
        get => _fadeDirectionAngle;
        set
        {
            // C# remainder keeps the sign of the dividend, so -90 % 360 is -90 and adding 360
            // gives 270. Large values wrap too: 450 becomes 90. An infinite or NaN input leaves
            // NaN stored.
            var newAngle = value % 360;

            if (newAngle < 0)
            {
                // If the angle is negative, convert it
                newAngle += 360;
            }

            _fadeDirectionAngle = newAngle; // Set the new angle
        }
    }

    /// <summary>
    ///     Specifies the direction of the reflection.
    /// </summary>
    public double DirectionAngle
    {
        get => _directionAngle;
        set
        {
            // This uses the same folding as FadeDirectionAngle: -30 is stored as 330.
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
    /// This is the point view of the distance. The constructor's 127000 EMU reads back as 10 pt.
    /// </summary>
    public double DistanceFromText
    {
        get => DistanceFromTextLong.ConvertToDouble(Units.pt);
        set => DistanceFromTextLong = value.ConvertToLongFromDouble(Units.pt);
    }

    /// <summary>
    ///     Specifies the distance of the reflection from the text.
    /// </summary>
    private long DistanceFromTextLong { get; set; }

    /// <summary>
    ///     Specifies the horizontal scaling factor of the reflection.
    /// </summary>
    public int HorizontalScalingFactor { get; set; }

    /// <summary>
    ///     Specifies the horizontal skew angle of the reflection.
    /// </summary>
    public double HorizontalSkewAngle
    {
        get => _horizontalSkewAngle;
        set
        {
            // This uses the same folding as the other angles: 370 is stored as 10.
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
    ///     Specifies the color of the reflection.
    /// </summary>
    public Color SchemeColor { get; set; }

    /// <summary>
    ///     Specifies the vertical scaling factor of the reflection.
    /// </summary>
    public double VerticalScalingFactor { get; set; }

    /// <summary>
    ///     Specifies the vertical skew angle of the reflection.
    /// </summary>
    public double VerticalSkewAngle
    {
        get => _verticalSkewAngle;
        set
        {
            // This uses the same folding as the other angles.
            var newAngle = value % 360;

            if (newAngle < 0) 
                newAngle += 360;

            _verticalSkewAngle = newAngle; // Set the new angle
        }
    }

    /// <summary>
    /// Sizes are written straight to the EMU fields. A blur of 63500 is 5 pt and a distance of
    /// 127000 is 10 pt. The default end position 100000 (the whole text) is written as held.
    /// </summary>
    public Reflection()
    {
        BlurRadiusLong                = 63500;
        StartingOpacity               = 50;
        StartPositionLong             = 0;
        EndingOpacity                 = 50;
        EndPositionLong               = 100000;
        DistanceFromTextLong          = 127000;
        // The angles go through their setters, so they are folded like any caller value.
        DirectionAngle                = 90;
        FadeDirectionAngle            = 90;
        HorizontalScalingFactor       = 100;
        // This is -100, while OuterShadow1 in Shadow uses 100. The negative factor inverts the
        // vertical scale of the copy.
        VerticalScalingFactor         = -100;
        HorizontalSkewAngle           = 0;
        VerticalSkewAngle             = 0;
        Alignment                     = RectangleAlignmentValues.BottomLeft;
    }


    /// <summary>
    ///     Gets the distance of the reflection from the text.
    /// </summary>
    /// <param name="measurementUnit">The unit of measurement to use.</param>
    /// <returns>The distance of the reflection from the text.</returns>
    public double GetDistanceFromText(Units measurementUnit = Units.EMU) => DistanceFromTextLong.ConvertToDouble(measurementUnit);

    /// <summary>
    ///     Sets the distance of the reflection from the text.
    /// </summary>
    /// <param name="distance">The new distance of the reflection from the text.</param>
    /// <param name="measurementUnit">The unit of measurement to use.</param>
    public void SetDistanceFromText(double distance, Units measurementUnit = Units.EMU) => DistanceFromTextLong = distance.ConvertToLongFromDouble(measurementUnit);

    /// <summary>
    ///     Gets the blur radius of the reflection.
    /// </summary>
    /// <param name="measurementUnit">The unit of measurement to use.</param>
    /// <returns>The blur radius of the reflection.</returns>
    public double GetBlurRadius(Units measurementUnit = Units.EMU) => BlurRadiusLong.ConvertToDouble(measurementUnit);

    /// <summary>
    ///     Sets the blur radius of the reflection.
    /// </summary>
    /// <param name="blurRadius">The new blur radius of the reflection.</param>
    /// <param name="measurementUnit">The unit of measurement to use.</param>
    public void SetBlurRadius(double blurRadius, Units measurementUnit = Units.EMU) => BlurRadiusLong = blurRadius.ConvertToLongFromDouble(measurementUnit);

    /// <summary>
    ///     Gets the start position of the reflection.
    /// </summary>
    /// <param name="measurementUnit">The unit of measurement to use.</param>
    /// <returns>The start position of the reflection.</returns>
    public double GetStartPosition(Units measurementUnit = Units.EMU) => StartPositionLong.ConvertToDouble(measurementUnit);

    /// <summary>
    ///     Sets the start position of the reflection.
    /// </summary>
    /// <param name="startPosition">The new start position of the reflection.</param>
    /// <param name="measurementUnit">The unit of measurement to use.</param>
    public void SetStartPosition(double startPosition, Units measurementUnit = Units.EMU) => StartPositionLong = startPosition.ConvertToLongFromDouble(measurementUnit);

    /// <summary>
    ///     Gets the end position of the reflection.
    /// </summary>
    /// <param name="measurementUnit">The unit of measurement to use.</param>
    /// <returns>The end position of the reflection.</returns>
    public double GetEndPosition(Units measurementUnit = Units.EMU) => EndPositionLong.ConvertToDouble(measurementUnit);

    /// <summary>
    ///     Sets the end position of the reflection.
    /// </summary>
    /// <param name="endPosition">The new end position of the reflection.</param>
    /// <param name="measurementUnit">The unit of measurement to use.</param>
    public void SetEndPosition(double endPosition, Units measurementUnit = Units.EMU) => EndPositionLong = endPosition.ConvertToLongFromDouble(measurementUnit);

    /// <summary>
    /// These backing fields only ever receive folded angles. They hold 0 until the constructor's
    /// setters run.
    /// </summary>
    private double _fadeDirectionAngle;
    private double _directionAngle;
    private double _horizontalSkewAngle;
    private double _verticalSkewAngle;
}
