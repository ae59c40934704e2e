using DocumentFormat.OpenXml.Wordprocessing;
using ZalvoRo.Models.Abstract;
using Level = DocumentFormat.OpenXml.Wordprocessing.Level;

namespace ZalvoRo.Models.List;

/// <summary>
/// Represents a list level containing various properties related to numbering.
/// </summary>
public class ListLevel : ContentElement
{
    /// <summary>
    /// The starting value for numbering in the list level.
    /// </summary>
    public string? StartNumberingValue { get; set; }

    /// <summary>
    /// The numbering format used for the list level.
    /// </summary>
    public string? NumberingFormat { get; set; }

    /// <summary>
    /// The level restart property for the list level.
    /// </summary>
    public string? LevelRestart { get; set; }

    /// <summary>
    /// The paragraph style ID associated with the list level.
    /// </summary>
    public string? ParagraphStyleIdInLevel { get; set; }

    /// <summary>
    /// Indicates whether the numbering style is legal for the list level.
    /// </summary>
    public string? IsLegalNumberingStyle { get; set; }

    /// <summary>
    /// The suffix for the list level.
    /// </summary>
    public string? LevelSuffix { get; set; }

    /// <summary>
    /// The text for the list level.
    /// </summary>
    public string? LevelText { get; set; }

    /// <summary>
    /// The picture bullet ID for the list level.
    /// </summary>
    public string? LevelPictureBulletId { get; set; }

    /// <summary>
    /// The legacy numbering setting for the list level.
    /// </summary>
    public string? LegacyNumbering { get; set; }

    /// <summary>
    /// The justification for the list level.
    /// </summary>
    public string? LevelJustification { get; set; }

    /// <summary>
    /// The properties of the previous paragraph for the list level.
    /// </summary>
    public string? PreviousParagraphProperties { get; set; }

    /// <summary>
    /// The properties of the numbering symbol's run for the list level.
    /// </summary>
    public string? NumberingSymbolRunProperties { get; set; }
}
