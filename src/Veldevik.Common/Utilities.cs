/*
 * Disposes the referenced object, if there is one, and sets the variable to null, so a second call
 * does nothing.
 */
using System;

namespace Veldevik.Common
{
    internal static class Utilities
    {
        public static void Dispose<T>(ref T disposable)
            where T : class, IDisposable
        {
            disposable?.Dispose();
            disposable = null;
        }
    }
}
