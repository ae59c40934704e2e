namespace ZalvoRo.Models.Enums;

/// <summary>
/// Edit state of an element. Elements read from a document start as NoChange and move to Updated
/// when edited, and Remove flags them Deleted. Elements made in code stay New.
/// </summary>
public enum ElementStatus
{
    /// <summary>
    /// New is 0, so an element whose status is never set counts as made in code.
    /// </summary>
    New,
    NoChange,
    Updated,
    Deleted
}
