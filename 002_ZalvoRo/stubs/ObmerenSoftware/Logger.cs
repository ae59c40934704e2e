// Stand-in for the Logger of the maker's shared library ObmerenSoftware, which no registry serves.
// Written from the product's calls (InitLogger.cs, LicenseValidator.cs, ygfxxj.cs, ygfxxk.cs,
// SmartDeploymentBase.cs and others), not from any published code; only the members called.
using System;
using System.IO;

namespace ObmerenSoftware
{
    /// <summary>
    /// Writes each message to the console in the given color and, when LoggingMode is File, also
    /// appends it to LogFilePath.
    /// </summary>
    public static class Logger
    {
        public enum LoggingModes
        {
            Console,
            File
        }

        private static readonly object syncRoot = new object();

        public static LoggingModes LoggingMode { get; set; }

        public static string LogFilePath { get; set; }

        public static void Log(string message, ConsoleColor color)
        {
            Write(message, color);
        }

        public static void Log(string message, Exception exception, ConsoleColor color)
        {
            Write(message + Environment.NewLine + exception, color);
        }

        public static void Log(Exception exception, ConsoleColor color)
        {
            Write(exception?.ToString(), color);
        }

        private static void Write(string message, ConsoleColor color)
        {
            string line = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + " " + message;
            lock (syncRoot)
            {
                ConsoleColor previous = Console.ForegroundColor;
                Console.ForegroundColor = color;
                Console.WriteLine(line);
                Console.ForegroundColor = previous;

                if (LoggingMode == LoggingModes.File && !string.IsNullOrEmpty(LogFilePath))
                {
                    try
                    {
                        File.AppendAllText(LogFilePath, line + Environment.NewLine);
                    }
                    catch (IOException)
                    {
                        // A log file that cannot be written loses the line; logging never stops
                        // the caller.
                    }
                    catch (UnauthorizedAccessException)
                    {
                    }
                }
            }
        }
    }
}
