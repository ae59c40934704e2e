/*
 * Encodes stream contents as Base64 text and sorts image bytes into an ImageType by comparing
 * their leading bytes with fixed signature arrays. Every method first gathers the bytes into one
 * array in memory and then works on that array. The three GetImageType overloads share one check
 * sequence and differ only in how they get the bytes: a general Stream is read from its current
 * position, a MemoryStream through ToArray, and a FileStream after rewinding. Input that matches
 * no checked signature is reported as Jpeg.
 */
using ZalvoRo.Models.Enums;
using System;
using System.IO;
using System.Linq;

namespace ZalvoRo.Models.Extensions;

public static class StreamHelper
{
    /// <summary>
    /// Copies from the stream's current position to its end, so bytes already read are left out and
    /// the stream is left at its end; the stream is not disposed here.
    /// </summary>
    public static string ToBase64(this Stream stream)
    {
        using (var memoryStream = new MemoryStream())
        {
            stream.CopyTo(memoryStream);
            byte[] byteArray = memoryStream.ToArray();
            return Convert.ToBase64String(byteArray);
        }
    }

    /// <summary>
    /// Has the same body as the Stream overload, and C# picks it when the argument's static type is
    /// FileStream; it also starts at the current position, not at zero.
    /// </summary>
    public static string ToBase64(this FileStream stream)
    {
        using (var memoryStream = new MemoryStream())
        {
            stream.CopyTo(memoryStream);
            byte[] byteArray = memoryStream.ToArray();
            return Convert.ToBase64String(byteArray);
        }
    }

    #region Document Types

    /// <summary>
    /// Each array is compared as a prefix of the data, using Take with that array's own length.
    /// </summary>
    private static readonly byte[] Bmp = { 0x42, 0x4D }; // BMP "BM"
    private static readonly byte[] Doc_Xls_Xlsx_Docx = { 208, 207, 17, 224, 161, 177, 26, 225 }; // Doc, Xls "......"
    private static readonly byte[] Exe = { 0x4D, 0x5A }; // Exe "MZ"
    private static readonly byte[] Gif = { 0x47, 0x49, 0x46, 0x38 }; // GIF "GIF8"
    private static readonly byte[] Ico = { 0x00, 0x00, 0x01, 0x00 }; // ICO
    private static readonly byte[] Jpeg = { 0xFF, 0xD8, 0xFF }; // JPEG Raw
    private static readonly byte[] MPEG = { 0xFF, 0xFB, 0x30 }; // MPEG
    private static readonly byte[] Ogg = { 0x4F, 0x67, 0x67, 0x53, 0x00, 0x02, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 }; // Ogg
    private static readonly byte[] Pdf = { 0x25, 0x50, 0x44, 0x46, 0x2D, 0x31, 0x2E }; // Pdf "%PDF-1."
    private static readonly byte[] Png = { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A, 0x00, 0x00, 0x00, 0x0D, 0x49, 0x48, 0x44, 0x52 }; // PNG "PNG........IHDR"
    private static readonly byte[] Rar = { 0x52, 0x61, 0x72, 0x21, 0x1A, 0x07, 0x00 }; // RAR
    private static readonly byte[] Swf = { 0x46, 0x57, 0x53 }; // Swf (SWF)
    private static readonly byte[] Tiff = { 0x49, 0x49, 0x2A, 0x00 }; // TIFF: II*\x00
    private static readonly byte[] Torrent = { 0x64, 0x38, 0x3A, 0x61, 0x6E, 0x6E, 0x6F, 0x75, 0x6E, 0x63, 0x65 }; // Torrent

    private static readonly byte[] Wav =
        { 0x00, 0x01, 0x00, 0x00, 0x00 }; // Wav

    private static readonly byte[] Avi = { 0x52, 0x49, 0x46, 0x46 }; // Wave and AVI

    private static readonly byte[] Wmv = { 48, 38, 178, 117, 142, 102, 207, 17, 166, 217, 0, 170, 0, 98, 206, 108 }; // Wmv

    private static readonly byte[] Zip = { 0x50, 0x4B, 0x3, 0x4 }; // Zip Encoded - this is the same for Office 07 or Open Office files etc.

    private static readonly byte[] Wmf = { 215, 205 };

    #endregion

    /// <summary>
    /// Consumes the stream from its current position to the end, so a caller that reads the stream
    /// again must reset Position first.
    /// </summary>
    public static ImageType GetImageType(this Stream stream)
    {
        using (var memoryStream = new MemoryStream())
        {
            stream.CopyTo(memoryStream);
            byte[] byteArray = memoryStream.ToArray();

            // Checks run in this order and the first match wins; Take returns fewer bytes when the
            // data is shorter, so a 1-byte input never equals the 2-byte Bmp array and falls
            // through.
            if (byteArray.Take(2).SequenceEqual(Bmp))
                return ImageType.Bmp;

            if (byteArray.Take(4).SequenceEqual(Gif))
                return ImageType.Gif;

            if (byteArray.Take(4).SequenceEqual(Ico))
                return ImageType.Icon;

            if (byteArray.Take(3).SequenceEqual(Jpeg))
                return ImageType.Jpeg;

            if (byteArray.Take(16).SequenceEqual(Png))
                return ImageType.Png;

            if (byteArray.Take(4).SequenceEqual(Tiff))
                return ImageType.Tiff;

            if (byteArray.Take(2).SequenceEqual(Wmf))
                return ImageType.Wmf;

            // Empty data and any unrecognised signature both end here, so a Jpeg result does not
            // show that the data is JPEG.
            return ImageType.Jpeg;
        }
    }

    /// <summary>
    /// ToArray copies the whole buffer regardless of Position and does not move it, so the stream
    /// can be read again afterwards.
    /// </summary>
    public static ImageType GetImageType(this MemoryStream stream)
    {
        byte[] byteArray = stream.ToArray();

        if (byteArray.Take(2).SequenceEqual(Bmp))
            return ImageType.Bmp;

        if (byteArray.Take(4).SequenceEqual(Gif))
            return ImageType.Gif;

        if (byteArray.Take(4).SequenceEqual(Ico))
            return ImageType.Icon;

        if (byteArray.Take(3).SequenceEqual(Jpeg))
            return ImageType.Jpeg;

        if (byteArray.Take(16).SequenceEqual(Png))
            return ImageType.Png;

        if (byteArray.Take(4).SequenceEqual(Tiff))
            return ImageType.Tiff;

        if (byteArray.Take(2).SequenceEqual(Wmf))
            return ImageType.Wmf;

        return ImageType.Jpeg;
    }

    public static ImageType GetImageType(this FileStream stream)
    {
        using (var memoryStream = new MemoryStream())
        {
            // Rewinding makes the check cover the whole file even after earlier reads; setting
            // Position throws NotSupportedException on a non-seekable stream, and the stream is
            // left at its end afterwards.
            stream.Position = 0;
            stream.CopyTo(memoryStream);
            byte[] byteArray = memoryStream.ToArray();

            if (byteArray.Take(2).SequenceEqual(Bmp))
                return ImageType.Bmp;

            if (byteArray.Take(4).SequenceEqual(Gif))
                return ImageType.Gif;

            if (byteArray.Take(4).SequenceEqual(Ico))
                return ImageType.Icon;

            if (byteArray.Take(3).SequenceEqual(Jpeg))
                return ImageType.Jpeg;

            if (byteArray.Take(16).SequenceEqual(Png))
                return ImageType.Png;

            if (byteArray.Take(4).SequenceEqual(Tiff))
                return ImageType.Tiff;

            if (byteArray.Take(2).SequenceEqual(Wmf))
                return ImageType.Wmf;

            return ImageType.Jpeg;
        }
    }
}
