/*
 * Immutable settings for one upgrade run: the version written into component references, the
 * folder holding the target component DLLs, the folder searched for projects, whether hint paths
 * are removed rather than rewritten, and whether subfolders are searched.
 */
using System;
using System.IO;

namespace Veldevik.ExtensibilityStudio.ProjectConverter.Upgrade.Configuration
{
    internal class UpgradeConfiguration
    {
        public UpgradeConfiguration(
            Version targetComponentsVersion,
            DirectoryInfo targetComponentsAssembliesDirectory,
            DirectoryInfo userProjectsRootDirectory,
            bool removeHintPathsFromMsBuildProjects,
            bool processSubfolders)
        {
            this.TargetComponentsVersion = targetComponentsVersion;
            this.TargetComponentsAssembliesDirectory = targetComponentsAssembliesDirectory;
            this.UserProjectsRootDirectory = userProjectsRootDirectory;
            this.RemoveHintPathsFromMsBuildProjects = removeHintPathsFromMsBuildProjects;
            this.ProcessSubfolders = processSubfolders;
        }

        public Version TargetComponentsVersion { get; }

        public DirectoryInfo TargetComponentsAssembliesDirectory { get; }

        public DirectoryInfo UserProjectsRootDirectory { get; }

        /// <summary>
        /// When false, UpgradeService points each matched reference's HintPath at the component
        /// file instead of removing it.
        /// </summary>
        public bool RemoveHintPathsFromMsBuildProjects { get; }

        public bool ProcessSubfolders { get; }
    }
}
