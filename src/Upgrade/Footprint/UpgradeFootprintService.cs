/*
 * Creates a Backup subfolder under the user projects root, named after the current local time, for
 * one run's backups and log.
 */
using System;
using System.ComponentModel.Composition;
using System.IO;
using Veldevik.ExtensibilityStudio.ProjectConverter.Upgrade.Configuration;

namespace Veldevik.ExtensibilityStudio.ProjectConverter.Upgrade.Footprint
{
    [Export]
    internal class UpgradeFootprintService
    {
        public UpgradeFootprint CreateFootprint(UpgradeConfiguration configuration)
        {
            try
            {
                return new UpgradeFootprint(configuration.UserProjectsRootDirectory.CreateSubdirectory(
                    Path.Combine("Backup", DateTime.Now.ToString("yyyyMMdd-HHmmss"))));
            }
            catch
            {
                // Any failure to create the folder yields null, so callers must check the result
                // before use.
                return null;
            }
        }
    }
}
