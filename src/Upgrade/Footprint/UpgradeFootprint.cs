/*
 * Locations for one run's backups: the folder that receives copies of the original projects, and
 * the Upgrade.log file inside it, which FileLogger appends to.
 */
using System.IO;

namespace Veldevik.ExtensibilityStudio.ProjectConverter.Upgrade.Footprint
{
    internal class UpgradeFootprint
    {
        public UpgradeFootprint(DirectoryInfo footprintRootDirectory)
        {
            this.FootprintRootDirectory = footprintRootDirectory;
            this.LogFile = new FileInfo(Path.Combine(footprintRootDirectory.FullName, "Upgrade.log"));
        }

        public DirectoryInfo FootprintRootDirectory { get; }

        public FileInfo LogFile { get; }
    }
}
