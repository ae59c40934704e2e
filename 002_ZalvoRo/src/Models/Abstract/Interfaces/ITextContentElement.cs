namespace ZalvoRo.Models.Abstract.Interfaces;

/// <summary>
/// Element with text content; TextContentElement.Replace returns it for chaining. No member is used through this interface.
/// </summary>
public interface ITextContentElement
{
}
