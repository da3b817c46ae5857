/*
 * The two known view ids; each id string is its own field name, "Parameters" or "Progress".
 */
using Veldevik.ExtensibilityStudio.ProjectConverter.UI.Mvvm;

namespace Veldevik.ExtensibilityStudio.ProjectConverter.UI
{
    internal static class ViewIds
    {
        public static readonly ViewId Parameters = new ViewId(nameof(Parameters));
        public static readonly ViewId Progress = new ViewId(nameof(Progress));
    }
}
