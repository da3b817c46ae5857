/*
 * Passes each message, and the disposal, to every wrapped logger in the order given.
 */
namespace Veldevik.ExtensibilityStudio.ProjectConverter.Upgrade.Log
{
    internal class CompositeLogger : ILogger
    {
        private readonly ILogger[] loggers;

        public CompositeLogger(params ILogger[] loggers)
        {
            this.loggers = loggers;
        }

        public void Log(string message)
        {
            // With no loggers passed, params supplies an empty array and logging does nothing.
            foreach (var logger in this.loggers)
            {
                logger.Log(message);
            }
        }

        public void Dispose()
        {
            foreach (var logger in this.loggers)
            {
                logger.Dispose();
            }
        }
    }
}
