namespace ZalvoRo.Extensions
{
    internal static class ColorExtensions
    {
        /// <summary> 
        /// Blends the color over white and formats it as "R, G, B".
        /// </summary>
        public static string ToBlendedRgbString(this ObmerenSoftware.Drawing.Color color)
        {
            // Each channel is blended over white. A=0 gives "255, 255, 255", and A=255 leaves R, G
            // and B unchanged.
            double a = color.A / 255d;
            double r = ((1d - a) * 255d) + (a * color.R);
            double g = ((1d - a) * 255d) + (a * color.G);
            double b = ((1d - a) * 255d) + (a * color.B);
            // The casts truncate rather than round, so a blended 127.9 prints as 127.
            return $"{(int)r}, {(int)g}, {(int)b}";
        }
    }
}
