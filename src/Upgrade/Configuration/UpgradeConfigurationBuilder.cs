/*
 * Produces a changed copy of an UpgradeConfiguration. The constructor seeds the three
 * user-editable values from an existing configuration, and the With methods overwrite them and
 * return the builder for chaining. Build then creates a new configuration. The target version and
 * assemblies directory always come unchanged from the original, since the builder has no setters
 * for them, and the original object is never modified.
 */
using System.IO;

namespace Veldevik.ExtensibilityStudio.ProjectConverter.Upgrade.Configuration
{
    internal class UpgradeConfigurationBuilder
    {
        private readonly UpgradeConfiguration configuration;
        private DirectoryInfo userProjectsRootDirectory;
        private bool removeHintPathsFromMsBuildProjects;
        private bool processSubfolders;

        public UpgradeConfigurationBuilder(UpgradeConfiguration configuration)
        {
            this.configuration = configuration;
            this.userProjectsRootDirectory = configuration.UserProjectsRootDirectory;
            this.removeHintPathsFromMsBuildProjects = configuration.RemoveHintPathsFromMsBuildProjects;
            this.processSubfolders = configuration.ProcessSubfolders;
        }

        public UpgradeConfigurationBuilder WithUserProjectsRootDirectory(DirectoryInfo value)
        {
            this.userProjectsRootDirectory = value;
            return this;
        }

        public UpgradeConfigurationBuilder WithRemoveHintPathsForMsBuildProjects(bool value)
        {
            this.removeHintPathsFromMsBuildProjects = value;
            return this;
        }

        public UpgradeConfigurationBuilder WithProcessSubfolders(bool value)
        {
            this.processSubfolders = value;
            return this;
        }

        /// <summary>
        /// Can be called more than once; each call yields a separate configuration holding the
        /// values set so far.
        /// </summary>
        public UpgradeConfiguration Build()
            => new UpgradeConfiguration(
                this.configuration.TargetComponentsVersion,
                this.configuration.TargetComponentsAssembliesDirectory,
                this.userProjectsRootDirectory,
                this.removeHintPathsFromMsBuildProjects,
                this.processSubfolders);
    }
}
