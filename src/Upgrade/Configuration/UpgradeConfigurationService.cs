/*
 * Reads the upgrade settings from appSettings and turns them into an UpgradeConfiguration. It
 * checks each key in turn and returns a failed Result naming the first key that is missing or
 * cannot be parsed.
 */
using System;
using System.ComponentModel.Composition;
using System.Configuration;
using System.IO;
using Veldevik.Common;

namespace Veldevik.ExtensibilityStudio.ProjectConverter.Upgrade.Configuration
{
    [Export]
    internal class UpgradeConfigurationService
    {
        public Result<UpgradeConfiguration> GetConfiguration()
        {
            var settings = ConfigurationManager.AppSettings;

            if (!Version.TryParse(settings["TargetComponentsVersion"], out var version))
            {
                return Invalid("TargetComponentsVersion");
            }

            var assembliesPath = settings["TargetComponentsAssembliesDirectory"];

            // The path is resolved against the program's base directory and must exist; an
            // absolute path is kept, because Path.Combine returns it as is.
            if (string.IsNullOrEmpty(assembliesPath)
                || !Directory.Exists(assembliesPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, assembliesPath)))
            {
                return Invalid("TargetComponentsAssembliesDirectory");
            }

            var rootPath = settings["UserProjectsRootDirectory"];

            // Only a missing key fails; an empty value is accepted and later replaced by the
            // user's Documents folder.
            if (rootPath == null)
            {
                return Invalid("UserProjectsRootDirectory");
            }

            // bool.TryParse accepts only true or false, ignoring case; any other text fails here.
            if (!bool.TryParse(settings["RemoveHintPathsFromMsBuildProjects"], out var removeHintPaths))
            {
                return Invalid("RemoveHintPathsFromMsBuildProjects");
            }

            if (!bool.TryParse(settings["ProcessSubfolders"], out var processSubfolders))
            {
                return Invalid("ProcessSubfolders");
            }

            return Result<UpgradeConfiguration>.Ok(new UpgradeConfiguration(
                version,
                new DirectoryInfo(assembliesPath),
                new DirectoryInfo(rootPath == string.Empty ? Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments) : rootPath),
                removeHintPaths,
                processSubfolders));
        }

        private static Result<UpgradeConfiguration> Invalid(string key)
            => Result<UpgradeConfiguration>.Fail($"The setting {key} is missing or invalid.");
    }
}
