// Stand-in for the AnyBitmap of the maker's shared library ObmerenSoftware.Drawing, which no
// registry serves. Written from the product's calls (Models/Image.cs and the public AddImage
// overloads) and from what the writer reads back (Image.ImageData as Base64 in
// DocumentFormatOpenXmlExtensions.GetOpenXmlImage), not from any published code; only the members
// called. Decoding, size and resolution are handed on to SixLabors.ImageSharp.
using System;
using System.IO;
using SixLabors.ImageSharp.Formats;
using SixLabors.ImageSharp.Metadata;

namespace ObmerenSoftware.Drawing
{
    /// <summary>
    /// A decoded image that keeps its encoded bytes. The bytes are kept as given when the document
    /// can hold their format (BMP, GIF, JPEG, PNG, TIFF); any other decodable format is re-encoded
    /// as PNG.
    /// </summary>
    public class AnyBitmap : IDisposable
    {
        private byte[] data;

        public AnyBitmap(Stream stream)
        {
            using (var buffer = new MemoryStream())
            {
                stream.CopyTo(buffer);
                Decode(buffer.ToArray());
            }
        }

        private AnyBitmap(AnyBitmap source)
        {
            data = (byte[])source.data.Clone();
            Width = source.Width;
            Height = source.Height;
            HorizontalResolution = source.HorizontalResolution;
            VerticalResolution = source.VerticalResolution;
        }

        public int Width { get; private set; }

        public int Height { get; private set; }

        /// <summary>Dots per inch across.</summary>
        public double? HorizontalResolution { get; private set; }

        /// <summary>Dots per inch down.</summary>
        public double? VerticalResolution { get; private set; }

        public static AnyBitmap FromFile(string file)
        {
            using (var stream = File.OpenRead(file))
            {
                return new AnyBitmap(stream);
            }
        }

        public static AnyBitmap FromStream(Stream stream)
        {
            return new AnyBitmap(stream);
        }

        public AnyBitmap Clone()
        {
            return new AnyBitmap(this);
        }

        /// <summary>
        /// The encoded image, positioned at its start.
        /// </summary>
        public MemoryStream ToStream()
        {
            return new MemoryStream(data, false);
        }

        /// <summary>
        /// The encoded image as Base64, the form Image.ImageData holds for the writer.
        /// </summary>
        public override string ToString()
        {
            return Convert.ToBase64String(data);
        }

        public void Dispose()
        {
        }

        private void Decode(byte[] bytes)
        {
            // Throws UnknownImageFormatException or InvalidImageContentException for data that is
            // not a decodable image.
            using (var image = SixLabors.ImageSharp.Image.Load(bytes, out IImageFormat format))
            {
                Width = image.Width;
                Height = image.Height;
                HorizontalResolution = ToDpi(image.Metadata.HorizontalResolution, image.Metadata.ResolutionUnits);
                VerticalResolution = ToDpi(image.Metadata.VerticalResolution, image.Metadata.ResolutionUnits);

                switch (format.Name.ToUpperInvariant())
                {
                    case "BMP":
                    case "GIF":
                    case "JPEG":
                    case "PNG":
                    case "TIFF":
                        data = bytes;
                        break;
                    default:
                        using (var png = new MemoryStream())
                        {
                            SixLabors.ImageSharp.ImageExtensions.SaveAsPng(image, png);
                            data = png.ToArray();
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Dots per inch, rounded to two decimals so that whole-inch resolutions stored per meter
        /// (PNG) read back whole, e.g. 11811 per meter gives 300.
        /// </summary>
        private static double ToDpi(double value, PixelResolutionUnit unit)
        {
            switch (unit)
            {
                case PixelResolutionUnit.PixelsPerInch:
                    return value;
                case PixelResolutionUnit.PixelsPerCentimeter:
                    return Math.Round(value * 2.54, 2);
                case PixelResolutionUnit.PixelsPerMeter:
                    return Math.Round(value * 0.0254, 2);
                default:
                    // An aspect ratio carries no physical size, so the default screen resolution
                    // is taken.
                    return ImageMetadata.DefaultHorizontalResolution;
            }
        }
    }
}
