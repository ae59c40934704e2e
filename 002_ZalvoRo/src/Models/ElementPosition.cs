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
        public int X { get => (int)PositionX.ommwdc(Units.pt); set => PositionX = value.ommwdd(Units.pt); }
        
        private long PositionY { get; set; }
        public int Y { get => (int)PositionY.ommwdc(Units.pt); set => PositionY = value.ommwdd(Units.pt); }

        /// <summary>
        /// These methods default to EMU when no unit is given.
        /// </summary>
        public double GetXPosition(Units measurementUnit = Units.EMU)
        {
            return PositionX.ommwdc(measurementUnit);
        }
        
        public void SetXPosition(double x, Units measurementUnit = Units.EMU)
        {
            PositionX = x.ommwdd(measurementUnit);
        }
        
        public double GetYPosition(Units measurementUnit = Units.EMU)
        {
            return PositionY.ommwdc(measurementUnit);
        }
        
        public void SetYPosition(double y, Units measurementUnit = Units.EMU)
        {
            PositionY = y.ommwdd(measurementUnit);
        }
    }
}
