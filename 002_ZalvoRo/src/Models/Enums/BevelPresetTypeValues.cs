namespace ZalvoRo.Models.Enums;

/// <summary>
/// Mirrors DocumentFormat.OpenXml.Office2010.Word.BevelPresetTypeValues: it holds the member names
/// of that enum, in its order, and the reader and writer convert between the two by name.
/// </summary>
public enum BevelPresetTypeValues
{
    /// <summary>
    /// RelaxedInset is value 0, so a field of this type that is never assigned holds RelaxedInset.
    /// </summary>
    RelaxedInset,
    Circle,
    Slope,
    Cross,
    Angle,
    SoftRound,
    Convex,
    CoolSlant,
    Divot,
    Riblet,
    HardEdge,
    ArtDeco
}
