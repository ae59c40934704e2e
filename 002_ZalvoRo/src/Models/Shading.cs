namespace ZalvoRo.Models
{
    /// <summary>
    /// Represents the shading properties
    /// </summary>
    public class Shading
    {
        /// <summary>
        /// Specifies the color used as the foreground color of the shading pattern. Specifies the one of the ZalvoRo own color
        /// </summary>
        public Color Color { get; set; }
        /// <summary>
        /// Specifies the formatting’s background color as a solid color rectangle. Specifies the one of the ZalvoRo own color
        /// </summary>
        public Color Fill { get; set; }
        /// <summary>
        /// Specifies the ThemeFillShade defines a shading (tone) that needs to be applied to the Fill theme color
        /// </summary>
        public Color ThemeFillShade { get; set; }
        /// <summary>
        /// Specifies the ThemeFill color
        /// </summary>
        public Color ThemeFill { get; set; }
        /// <summary>
        /// Defines the theme color that shall be used as a foreground shading color. Specifies the one of the ZalvoRo own color
        /// </summary>
        public Color ThemeColor { get; set; }
        /// <summary>
        /// Defines the tint of the ThemeColor that shall be used as a foreground shading color.
        /// </summary>
        public string ThemeTint { get; set; }
        /// <summary>
        /// Defines the tint of the ThemeFill color.
        /// </summary>
        public string ThemeFillTint { get; set; }
        /// <summary>
        /// Specifies the shading pattern.
        /// </summary>
        public Enums.ShadingPatternValues? ShadingPattern { get; set; }

 
    }
}
