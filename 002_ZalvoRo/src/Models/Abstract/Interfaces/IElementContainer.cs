namespace ZalvoRo.Models.Abstract.Interfaces;

/// <summary>
/// Element that holds block content (Paragraphs, Tables, Charts, MultiLevelTextLists and their Add methods). No member is used through this interface.
/// </summary>
public interface IElementContainer
{
}
