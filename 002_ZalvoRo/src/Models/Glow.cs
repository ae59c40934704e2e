using  ZalvoRo.Extensions;

namespace ZalvoRo.Models
{
    /// <summary>
    /// Represents a glow effect
    /// </summary>
    public class Glow
    {
        
        private long GlowRadiusEMU { get; set; }
        
		/// <summary>
        /// Specifies the amount by which the glow shall be extended from the original shape's outline. Specified as measurement unit.
        /// </summary>
        public double GlowRadius
        {
            // Reads and writes in points. The radius is held as a whole number of EMU.
            get => GlowRadiusEMU.ConvertToDouble<long>(Models.Enums.Units.pt);
            set => GlowRadiusEMU =
                       value.ConvertToLongFromDouble<double>(Models.Enums.Units.pt);
        }

        /// <summary>
        /// Specifies the color of the glow effect.
        /// </summary>
        public Color GlowColor { get; set; }

        /// <summary>
        /// Returns the glow radius in a selected measurement unit.
        /// </summary>
        /// <param name="measurementUnit">Represents the measurement unit of returned glow radius value.</param>
        /// <returns></returns>
        public double GetGlowRadius(Models.Enums.Units measurementUnit= Models.Enums.Units.EMU)
        {
            // Defaults to EMU, so GetGlowRadius() and GlowRadius give the same radius in different
            // units unless Units.pt is passed.
            return GlowRadiusEMU.ConvertToDouble<long>(measurementUnit);
        }

        /// <summary>
        /// Sets glow effect radius in a selected measurement unit.
        /// </summary>
        /// <param name="glowRadius">Defines the glow radius.</param>
        /// <param name="measurementUnit">Represents the measurement unit of glowing radius.</param>
        public void SetGlowRadius(double glowRadius, Models.Enums.Units measurementUnit = Models.Enums.Units.EMU)
        {
            // Likewise, SetGlowRadius(5) stores 5 EMU, not 5 pt.
            GlowRadiusEMU = glowRadius.ConvertToLongFromDouble<double>(measurementUnit);
        }

    }
}
