namespace ZalvoRo.Models.Shared;

/// <summary>
/// Logger held by a loggable element. No member is used through this interface.
/// </summary>
public interface ILogger
{
}
