namespace ZalvoRo.Models.Enums;

/// <summary>
/// Measurement units taken by the Get/Set methods of the model. Lengths are stored in EMU or twips
/// and converted with the methods of ZalvoRo.Extensions.TableMeasure.
/// </summary>
public enum Units
{
    /// <summary>
    /// EMU is 0, the default unit of a field that is never assigned.
    /// </summary>
    EMU,
    Twips,
    inch,
    pt,
    cm,
    mm
}
