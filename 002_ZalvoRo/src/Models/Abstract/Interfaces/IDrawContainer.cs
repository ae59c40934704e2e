namespace ZalvoRo.Models.Abstract.Interfaces;

/// <summary>
/// Element that holds images and shapes (Images, Shapes, AddImage, AddShape). No member is used through this interface.
/// </summary>
public interface IDrawContainer
{
}
