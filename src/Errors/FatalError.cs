/*
 * Shows a modal error box and, once the user closes it, ends the process with exit code 1.
 */
using System;
using System.Windows;

namespace Veldevik.ExtensibilityStudio.ProjectConverter.Errors
{
    internal static class FatalError
    {
        public static void Report(string message)
        {
            MessageBox.Show(message, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
            Environment.Exit(1);
        }
    }
}
