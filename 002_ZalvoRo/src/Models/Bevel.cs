using ZalvoRo.Models.Enums;
using ZalvoRo.Extensions;

namespace ZalvoRo.Models
{
    /// <summary>
    /// Represents a bevel
    /// </summary>
    public class Bevel
    {
        /// <summary>
        /// Specifies the width of the bevel. Specified as measurement unit. A positive width resets the height.
        /// </summary>
        public double Width
        {
            // Reads back in points, the same unit the setter takes. The size is held as a whole
            // number of EMU, so a point value may not round-trip exactly.
            get => WidthEMU.ConvertToDouble<long>(Units.pt);
            // Only a positive width clears the height. Zero or a negative value leaves the height
            // as it was.
            set
            {
                WidthEMU = value.ConvertToLongFromDouble<double>(Units.pt);
                if (value > 0)
                {
                    HeightEMU = 0;
                }
            }
        }

        private long WidthEMU { get; set; }

        /// <summary>
        /// Specifies the height of the bevel. Specified as measurement unit. A positive height resets the width.
        /// </summary>
        public double Height
        {
            get => HeightEMU.ConvertToDouble<long>(Units.pt);
            set
            {
                HeightEMU = value.ConvertToLongFromDouble<double>(Units.pt);
                if (value > 0)
                {
                    WidthEMU = 0;
                }
            }
        }

        private long HeightEMU { get; set; }

        /// <summary>
        /// Specifies the preset profile type of the bevel.
        /// </summary>
        public BevelPresetTypeValues PresetProfileType { get; set; }

        /// <summary>
        /// Returns the bevel width in a selected measurement unit.
        /// </summary>
        /// <param name="measurementUnit">Represents the measurement unit of the returned width.</param>
        /// <returns></returns>
        public double GetWidth(Units measurementUnit = Units.EMU)
        {
            // The default unit is EMU, unlike Width, which uses points, so GetWidth() and Width
            // report the same bevel in different units.
            return WidthEMU.ConvertToDouble<long>(measurementUnit);
        }

        /// <summary>
        /// Sets the bevel width in a selected measurement unit. A positive width resets the height.
        /// </summary>
        /// <param name="width">Defines the width of the bevel.</param>
        /// <param name="measurementUnit">Represents the measurement unit of the width.</param>
        public void SetWidth(double width, Units measurementUnit = Units.EMU)
        {
            // Same rule as the Width setter: a positive width clears the height.
            WidthEMU = width.ConvertToLongFromDouble<double>(measurementUnit);
            if (width > 0)
            {
                HeightEMU = 0;
            }
        }

        /// <summary>
        /// Returns the bevel height in a selected measurement unit.
        /// </summary>
        /// <param name="measurementUnit">Represents the measurement unit of the returned height.</param>
        /// <returns></returns>
        public double GetHeight(Units measurementUnit = Units.EMU)
        {
            return HeightEMU.ConvertToDouble<long>(measurementUnit);
        }

        /// <summary>
        /// Sets the bevel height in a selected measurement unit. A positive height resets the width.
        /// </summary>
        /// <param name="height">Defines the height of the bevel.</param>
        /// <param name="measurementUnit">Represents the measurement unit of the height.</param>
        public void SetHeight(double height, Units measurementUnit = Units.EMU)
        {
            HeightEMU = height.ConvertToLongFromDouble<double>(measurementUnit);
            // Clears the width only when the stored height comes out positive.
            if (HeightEMU > 0)
            {
                WidthEMU = 0;
            }
        }
    }
}
