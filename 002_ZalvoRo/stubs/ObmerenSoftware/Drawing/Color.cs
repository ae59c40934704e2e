// Stand-in for the Color of the maker's shared library ObmerenSoftware.Drawing, which no registry
// serves. Written from its one caller (ColorExtensions.cs), not from any published code; only the
// members read there.
namespace ObmerenSoftware.Drawing
{
    /// <summary>
    /// A color as alpha, red, green and blue bytes.
    /// </summary>
    public struct Color
    {
        public byte A { get; set; }
        public byte R { get; set; }
        public byte G { get; set; }
        public byte B { get; set; }
    }
}
