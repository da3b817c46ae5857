/*
 * Pairs a message with the local time it was created; ToString gives, for example, 14:05:09
 * followed by a space and the message.
 */
using System;

namespace Veldevik.ExtensibilityStudio.ProjectConverter.Upgrade.Log
{
    internal class LogRecord
    {
        public LogRecord(string message)
        {
            this.Time = DateTime.Now;
            this.Message = message;
        }

        public DateTime Time { get; }

        public string Message { get; }

        public override string ToString() => this.Time.ToString("HH:mm:ss") + " " + this.Message;
    }
}
