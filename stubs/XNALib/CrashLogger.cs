// Stand-in for the maker's XNALib (written from the game's calls, not from the original).
using System;
using System.IO;

namespace XNALib
{
    /// <summary>Appends time-stamped messages to CrashLog.txt in the working directory.</summary>
    public class CrashLogger
    {
        public static readonly CrashLogger Instance = new CrashLogger();

        private const string LogPath = "CrashLog.txt";
        private readonly object m_Lock = new object();

        private CrashLogger()
        {
        }

        /// <summary>Never throws: a log that cannot be written is skipped.</summary>
        public void Log(string message)
        {
            lock (m_Lock)
            {
                try
                {
                    File.AppendAllText(LogPath, string.Format("[{0:yyyy-MM-dd HH:mm:ss}] {1}{2}", DateTime.Now, message, Environment.NewLine));
                }
                catch (IOException)
                {
                }
                catch (UnauthorizedAccessException)
                {
                }
            }
        }
    }
}
