/*
 * Creating an instance points the static logger's file output at the given path.
 */
namespace ZalvoRo.Models.Initiate;

public class InitLogger
{
    public InitLogger(string logPath)
    {
       ObmerenSoftware.Logger.LoggingMode = ObmerenSoftware.Logger.LoggingModes.File; 
       ObmerenSoftware.Logger.LogFilePath = logPath; 
    }
}
