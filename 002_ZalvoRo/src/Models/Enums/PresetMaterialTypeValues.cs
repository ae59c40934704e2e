namespace ZalvoRo.Models.Enums;

/// <summary>
/// Mirrors DocumentFormat.OpenXml.Office2010.Word.PresetMaterialTypeValues: it holds the member
/// names of that enum, in its order, and the reader and writer convert between the two by name.
/// </summary>
public enum PresetMaterialTypeValues
{
    /// <summary>
    /// LegacyMatte, not None, is value 0, so a field that is never assigned holds LegacyMatte.
    /// </summary>
    LegacyMatte,
    LegacyPlastic,
    LegacyMetal,
    LegacyWireframe,
    Matte,
    Plastic,
    Metal,
    WarmMatte,
    TranslucentPowder,
    Powder,
    DarkEdge,
    SoftEdge,
    Clear,
    Flat,
    SoftMetal,
    None
}
