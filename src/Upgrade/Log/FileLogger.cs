/*
 * Appends time-stamped lines to a log file, creating it if absent, and flushes after each line so
 * the file is current even before disposal.
 */
using System.IO;

namespace Veldevik.ExtensibilityStudio.ProjectConverter.Upgrade.Log
{
    internal class FileLogger : ILogger
    {
        private readonly StreamWriter writer;

        public FileLogger(FileInfo logFile)
        {
            this.writer = new StreamWriter(logFile.FullName, true) { AutoFlush = true };
        }

        public void Log(string message) => this.writer.WriteLine(new LogRecord(message));

        public void Dispose() => this.writer.Dispose();
    }
}
