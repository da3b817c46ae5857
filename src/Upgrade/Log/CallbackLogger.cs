/*
 * Wraps each message in a time-stamped LogRecord and passes it to a caller-supplied delegate;
 * disposing does nothing.
 */
using System;

namespace Veldevik.ExtensibilityStudio.ProjectConverter.Upgrade.Log
{
    internal class CallbackLogger : ILogger
    {
        private readonly Action<LogRecord> callback;

        public CallbackLogger(Action<LogRecord> callback)
        {
            this.callback = callback;
        }

        public void Log(string message) => this.callback(new LogRecord(message));

        public void Dispose()
        {
        }
    }
}
