/*
 * Shared, exported slot for the current upgrade configuration; null until set.
 */
using System.ComponentModel.Composition;

namespace Veldevik.ExtensibilityStudio.ProjectConverter.Upgrade.Configuration
{
    [Export]
    internal class UpgradeConfigurationProvider
    {
        public UpgradeConfiguration Configuration { get; set; }
    }
}
