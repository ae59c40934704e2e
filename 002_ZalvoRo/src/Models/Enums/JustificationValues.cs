namespace ZalvoRo.Models.Enums;

/// <summary>
/// Mirrors DocumentFormat.OpenXml.Wordprocessing.JustificationValues: it holds the member names of
/// that enum, in its order, and the reader and writer convert between the two by name.
/// </summary>
public enum JustificationValues
{
    /// <summary>
    /// Left is 0, the default. Start and End are members separate from Left and Right.
    /// </summary>
    Left,
    Start,
    Center,
    Right,
    End,
    Both,
    MediumKashida,
    Distribute,
    NumTab,
    HighKashida,
    LowKashida,
    ThaiDistribute
}
