namespace ZalvoRo.Models;

/// <summary>
/// Marks a text style. No member is used through this interface.
/// </summary>
public interface ITextStyle
{
}
