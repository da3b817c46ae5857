/*
 * Queues an action on the window's dispatcher and returns without waiting for it to run.
 */
using System;
using System.Windows;

namespace Veldevik.Common.Wpf
{
    internal static class WindowExtensions
    {
        public static void BeginInvoke(this Window window, Action action) => window.Dispatcher.BeginInvoke(action);
    }
}
