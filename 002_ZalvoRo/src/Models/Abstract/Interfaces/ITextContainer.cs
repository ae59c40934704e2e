namespace ZalvoRo.Models.Abstract.Interfaces;

/// <summary>
/// Element that holds texts (Texts, AddText). No member is used through this interface.
/// </summary>
public interface ITextContainer
{
}
