namespace ZalvoRo.Models.Enums;

/// <summary>
/// Vertical alignment of a table cell. Mirrors
/// DocumentFormat.OpenXml.Wordprocessing.TableVerticalAlignmentValues by member name, which the
/// writer converts it to.
/// </summary>
public enum VerticalAlign
{
    /// <summary>
    /// Names must stay Top, Center and Bottom for the writer's conversion by name.
    /// </summary>
    Top,
    Center,
    Bottom
}
