using ZalvoRo.Models.Enums;
using ZalvoRo.Extensions;

namespace ZalvoRo.Models
{
    /// <summary>
    /// Represents 3D effect
    /// </summary>
    public class Effect3D
    {
        /// <summary>
        /// Specifies the amount by which the contour shall be extended from the original shape's outline. Specified as measurement unit
        /// </summary>
        public double ContourWidth
        { 
            // This property works in points, while GetContourWidth and SetContourWidth default to
            // EMU.
            get => ContourWidthEMU.ConvertToDouble<long>(Units.pt);
            set => ContourWidthEMU = value.ConvertToLongFromDouble<double>(Units.pt);
        }
        
        private long ContourWidthEMU { get; set; }

        /// <summary>
        /// Specifies the height of the extrusion applied to the shape. Specified as measurement unit
        /// </summary>
        public double ExtrusionHeight
        { 
            get => ExtrusionHeightEMU.ConvertToDouble<long>(Units.pt);
            set => ExtrusionHeightEMU = value.ConvertToLongFromDouble<double>(Units.pt);
        }
        
        private long ExtrusionHeightEMU { get;
            set; }
        /// <summary>
        /// Specifies the material that shall be used on the shape that is specified.
        /// </summary>
        public PresetMaterialTypeValues PresetMaterialType { get; set; }
        /// <summary>
        /// Specifies the properties of the bevel that shall be applied to the top of the shape that is specified.
        /// </summary>
        public Bevel BevelTop { get; set; }
        /// <summary>
        /// Specifies the properties of the bevel that shall be applied to the bottom of the shape that is specified.
        /// </summary>
        public Bevel BevelBottom { get; set; }
        /// <summary>
        /// Specifies the extrusion color that shall be applied to the shape
        /// </summary>
        public Color ExtrusionColor { get; set; }
        /// <summary>
        /// Specifies the contour color that shall be applied to the shape
        /// </summary>
        public Color ContourColor { get; set; }

        /// <summary>
        /// Runs once, for the static DefaultEffect field. Every caller reading DefaultEffect shares
        /// that one mutable instance. Any stance other than DEFAULT leaves null bevels and colors,
        /// zero sizes and the default material.
        /// </summary>
        private Effect3D(string stance)
        {
            if (stance == Constants.DEFAULT)
            {
                // Object initializer assignments run in order. Height = 0 after Width = 2 keeps
                // the width, because only a positive value clears the other dimension.
                BevelTop = new Bevel()
                {
                    Width = 2,
                    Height = 0,
                    PresetProfileType = BevelPresetTypeValues.Circle
                };
                // Here Height = 2 is assigned last, so it clears the width, which is already zero.
                BevelBottom = new Bevel()
                {
                    Width = 0,
                    Height = 2,
                    PresetProfileType = BevelPresetTypeValues.Circle
                };
                // These go through the point-based setters, so they mean 1 pt, not 1 EMU.
                ExtrusionHeight = 1;
                ContourWidth = 1;
                ExtrusionColor = Color.AdditionalTextColor;
                ContourColor = Color.ExtraSchemeColor1;
            }
        }

        /// <summary>
        /// Initializes a Effect3D instance
        /// </summary>
        public Effect3D()
        {

        }
        /// <summary>
        /// Represents a default Effect3D
        /// </summary>
        public static Effect3D DefaultEffect = new Effect3D(Constants.DEFAULT);

        /// <summary>
        /// Returns contour width in a selected measurement unit.
        /// </summary>
        /// <param name="measurementUnit">Represents the unit of the contour size.</param>
        /// <returns></returns>
        public double GetContourWidth(Units measurementUnit = Units.EMU)
        {
            // Pass Units.pt to get the same number as ContourWidth.
            return ContourWidthEMU.ConvertToDouble<long>(measurementUnit);
        }

        /// <summary>
        /// Sets contour width in a selected measurement unit.
        /// </summary>
        /// <param name="contourWidth">Defines the size of the contour.</param>
        /// <param name="measurementUnit">Represents the unit of the contour size. </param>
        public void SetContourWidth(double contourWidth, Units measurementUnit = Units.EMU)
        {
            ContourWidthEMU = contourWidth.ConvertToLongFromDouble<double>(measurementUnit);
        }

        /// <summary>
        /// Returns extrusion height in a selected measurement unit.
        /// </summary>
        /// <param name="measurementUnit">Represents the unit of the extrusion height.</param>
        /// <returns></returns>
        public double GetExtrusionHeight(Units measurementUnit = Units.EMU)
        {
            return ExtrusionHeightEMU.ConvertToDouble<long>(measurementUnit);
        }

        /// <summary>
        /// Sets extrusion height in a selected measurement unit.
        /// </summary>
        /// <param name="height">Defines the height of the extrusion</param>
        /// <param name="measurementUnit">Represents the unit of the extrusion height</param>
        public void SetExtrusionHeight(double height, Units measurementUnit = Units.EMU)
        {
            // With the default unit, SetExtrusionHeight(1) stores 1 EMU, not the 1 pt that
            // ExtrusionHeight = 1 stores.
            ExtrusionHeightEMU = height.ConvertToLongFromDouble<double>(measurementUnit);
        }

        
    }
}
