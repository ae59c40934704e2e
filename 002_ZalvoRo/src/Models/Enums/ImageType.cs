namespace ZalvoRo.Models.Enums;

/// <summary>
/// Mirrors DocumentFormat.OpenXml.Packaging.ImagePartType by member name; the image part type is
/// taken from this name.
/// </summary>
public enum ImageType
{
    /// <summary>
    /// Renaming a member breaks the lookup of its image part type, which goes by name.
    /// </summary>
    Bmp,
    Gif,
    Png,
    Tiff,
    Icon,
    Pcx,
    Jpeg,
    Emf,
    Wmf,
    Svg
}
