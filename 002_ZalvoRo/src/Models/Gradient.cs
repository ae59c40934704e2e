using  ZalvoRo.Extensions;
using System.Collections.Generic;

namespace ZalvoRo.Models
{
    /// <summary>
    /// Represents a Gradient effect
    /// </summary>
    public class Gradient
    {
        /// <summary>
        /// Specifies the stops of the gradient. Specify GradientStop. Minimum 2, Maximum 10.
        /// </summary>
        public List<GradientStop> StopPoints { get; set; }

        /// <summary>
        /// Specifies that the gradient shall be scaled so that the gradient band fits the bounding box exactly.
        /// If the bounding box is rotated—for example, text with 90 degree rotation in a shape—
        /// the gradient band will align with the rotated bounding box. If this attribute is not set, then the gradient runs straight across in the direction of the angle from edge.
        /// </summary>
        public bool? LinearShadeScaled { get; set; }
        
        private double LinearShadeAngleValue;
        
		/// <summary>
        /// Specifies the angle, measured in degrees, of the gradient “path” (range 0-360).
        /// </summary>
        public double? LinearShadeAngle
        {
            // Never returns null. An angle that was never set reads as 0.
            get => LinearShadeAngleValue;
            set
            {
                // Assigning null is ignored and keeps the previous angle.
                if (value.HasValue)
                {
                    // Wraps the angle into [0, 360): 450 becomes 90, 360 becomes 0, and -90 stays
                    // -90 here, then becomes 270 below. NaN or an infinite value is stored as NaN.
                    value %= 360;
                    if (value < 0) value += 360;
                    LinearShadeAngleValue = (double) value;
                }
            }
        }
        
        /// <summary>
        /// Any stance other than DEFAULT_GRAY leaves StopPoints null.
        /// </summary>
        private Gradient(string stance)
        {
            if (stance == Constants.DEFAULT_GRAY)
            {
                StopPoints = new List<GradientStop>();
                // Adds the shared static stops, not copies. Editing a stop of DefaultGray also
                // changes GradientStop.FirstDefault and SecondDefault.
                GradientStop gradientStopOne = GradientStop.FirstDefault;
                StopPoints.Add(gradientStopOne);
                GradientStop gradientStopTwo = GradientStop.SecondDefault;
                StopPoints.Add(gradientStopTwo);
                // Set on the field directly, skipping normalization, since 90 is already in range.
                this.LinearShadeAngleValue = 90;
                LinearShadeScaled = false;
            }
        }

        /// <summary>
        /// Initializes a Gradient instance
        /// </summary>
        public Gradient()
        {

        }

        /// <summary>
        /// Represents a defauld gray Gradient
        /// </summary>
        public static Gradient DefaultGray = new Gradient(Constants.DEFAULT_GRAY);


    }
}
