namespace ZalvoRo.Models.Shared;

/// <summary>
/// Marks an object that carries a logger. No member is used through this interface.
/// </summary>
public interface ILoggable
{
}
