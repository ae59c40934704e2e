using  ZalvoRo.Extensions;

namespace ZalvoRo.Models
{
    /// <summary>
    /// Represents a gradient stop
    /// </summary>
    public class GradientStop
    {
        /// <summary>
        /// Represents the gradient stop color.
        /// </summary>
        public Color Color { get; set; }

        private long StopPointEMU { get; set; }
        
		/// <summary>
        /// Specifies the position of the color in the shape. Specified as measurement unit.
        /// </summary>
        public double StopPoint
        {
            // Works in points, while GetStopPoint and SetStopPoint default to EMU.
            get => StopPointEMU.ConvertToDouble<long>(Models.Enums.Units.pt);
            set => StopPointEMU = value.ConvertToLongFromDouble<double>(Models.Enums.Units.pt);
        }

        /// <summary>
        /// Returns the position of the color in the shape with a selected measurement unit.
        /// </summary>
        /// <param name="measurementUnit">Represents the measurement unit of returned color position value.</param>
        /// <returns></returns>
        public double GetStopPoint(Models.Enums.Units measurementUnit = Models.Enums.Units.EMU)
        {
            return StopPointEMU.ConvertToDouble<long>(measurementUnit);
        }
        
        /// <summary>
        /// Sets the position of the color in the shape in a selected measurement unit.
        /// </summary>
        /// <param name="stopPoint">Represents the color position value in the shape that needs to be set.</param>
        /// <param name="measurementUnit">Represents the measurement unit of the specified size option.</param>
        public void SetStopPoint(double stopPoint, Models.Enums.Units measurementUnit= Models.Enums.Units.EMU)
        {
            StopPointEMU = stopPoint.ConvertToLongFromDouble<double>(measurementUnit);
        }

        /// <summary>
        /// Initializes a GradientStop instance
        /// </summary>
        public GradientStop()
        {

        }

        private GradientStop(string stance)
        {
            // Any other stance leaves Color null and the stop point at zero.
            if (stance == Constants.GRADIENT_STOP_ONE)
            {
                // Written straight to the EMU field, with no unit conversion. StopPoint reads this
                // value back converted to points.
                StopPointEMU = 88000;
                this.Color = new Color(Constants.COLOR_SCHEME_GREY_30_5);

            }
            else if (stance == Constants.GRADIENT_STOP_TWO)
            {
                // Also a raw EMU value, like the first default stop.
                StopPointEMU = 21000;
                this.Color = new Color(Constants.COLOR_SCHEME_GREY_12_5);
            }
        }

        /// <summary>
        /// Represents the first gradient stop default value
        /// </summary>
        public static GradientStop FirstDefault = new GradientStop(Constants.GRADIENT_STOP_ONE);
        /// <summary>
        /// Represents the second gradient stop default value
        /// </summary>
        public static GradientStop SecondDefault = new GradientStop(Constants.GRADIENT_STOP_TWO);
    }
}
