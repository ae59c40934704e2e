using ZalvoRo.Extensions;
using ZalvoRo.Models.Enums;

namespace ZalvoRo.Models
{
    public class ElementPosition
    {

        private long PositionX { get; set; }
        /// <summary>
        /// X and Y work in points and truncate to int. Use GetXPosition or GetYPosition for
        /// fractional values or other units.
        /// </summary>
        public int X { get => (int)PositionX.ConvertToDouble(Units.pt); set => PositionX = value.ConvertToLongFromDouble(Units.pt); }
        
        private long PositionY { get; set; }
        public int Y { get => (int)PositionY.ConvertToDouble(Units.pt); set => PositionY = value.ConvertToLongFromDouble(Units.pt); }

        /// <summary>
        /// These methods default to EMU when no unit is given.
        /// </summary>
        public double GetXPosition(Units measurementUnit = Units.EMU)
        {
            return PositionX.ConvertToDouble(measurementUnit);
        }
        
        public void SetXPosition(double x, Units measurementUnit = Units.EMU)
        {
            PositionX = x.ConvertToLongFromDouble(measurementUnit);
        }
        
        public double GetYPosition(Units measurementUnit = Units.EMU)
        {
            return PositionY.ConvertToDouble(measurementUnit);
        }
        
        public void SetYPosition(double y, Units measurementUnit = Units.EMU)
        {
            PositionY = y.ConvertToLongFromDouble(measurementUnit);
        }
    }
}
