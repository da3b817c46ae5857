/*
 * A disposable sink for messages written during an upgrade.
 */
using System;

namespace Veldevik.ExtensibilityStudio.ProjectConverter.Upgrade.Log
{
    internal interface ILogger : IDisposable
    {
        void Log(string message);
    }
}
