namespace ZalvoRo.Models.Enums;

/// <summary>
/// Reading direction of a table. LeftToRight is the default; only RightToLeft changes what is
/// written.
/// </summary>
public enum Direction
{
    /// <summary>
    /// Keep this first: value 0 is the default, and it writes nothing.
    /// </summary>
    LeftToRight,
    RightToLeft
}
