/*
 * Checks that the settings shipped with the test program parse into the expected configuration.
 */
using System;
using System.IO;
using Veldevik.ExtensibilityStudio.ProjectConverter.Upgrade.Configuration;
using Xunit;

namespace Veldevik.ExtensibilityStudio.ProjectConverter.Tests
{
    public class UpgradeConfigurationServiceTests
    {
        [Fact]
        public void GetConfigurationReturnsTheShippedSettings()
        {
            var result = new UpgradeConfigurationService().GetConfiguration();
            // Trailing separators are trimmed on both sides, since BaseDirectory normally ends
            // with one and DirectoryInfo.FullName may not.
            var programDirectory = AppDomain.CurrentDomain.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar);

            Assert.Null(result.ErrorMessage);
            Assert.Equal(new Version(1, 0, 0, 0), result.Value.TargetComponentsVersion);
            Assert.Equal(programDirectory, result.Value.TargetComponentsAssembliesDirectory.FullName.TrimEnd(Path.DirectorySeparatorChar));
            // Passes only when the shipped UserProjectsRootDirectory is empty, which the service
            // maps to the Documents folder.
            Assert.Equal(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), result.Value.UserProjectsRootDirectory.FullName);
            Assert.False(result.Value.RemoveHintPathsFromMsBuildProjects);
            Assert.True(result.Value.ProcessSubfolders);
        }
    }
}
