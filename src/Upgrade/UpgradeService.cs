/*
 * Upgrades component references in C# and VB project files on a worker thread. It collects the
 * .csproj and .vbproj files under the projects root, skipping its Backup folder, and indexes the
 * target DLLs by name. UpgradeReference rewrites each matching Reference. A project with at least
 * one change is copied into the footprint folder before it is saved in place. Any exception,
 * cancellation included, copies the saved originals back and is then rethrown.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;
using Veldevik.ExtensibilityStudio.ProjectConverter.Upgrade.Configuration;
using Veldevik.ExtensibilityStudio.ProjectConverter.Upgrade.Footprint;
using Veldevik.ExtensibilityStudio.ProjectConverter.Upgrade.Log;

namespace Veldevik.ExtensibilityStudio.ProjectConverter.Upgrade
{
    [Export]
    internal class UpgradeService
    {
        public Task UpgradeAsync(
            UpgradeConfiguration configuration,
            UpgradeFootprint footprint,
            ILogger logger,
            IProgress<int> progress,
            CancellationToken cancellationToken)
            => Task.Run(() => this.Upgrade(configuration, footprint, logger, progress, cancellationToken), cancellationToken);

        private void Upgrade(UpgradeConfiguration configuration, UpgradeFootprint footprint, ILogger logger, IProgress<int> progress, CancellationToken cancellationToken)
        {
            // Ends the root with exactly one separator, so Substring below gives paths like
            // Sub\B.vbproj and the Backup prefix cannot match a folder such as BackupOld.
            var rootPath = configuration.UserProjectsRootDirectory.FullName.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
            var backupPath = rootPath + "Backup" + Path.DirectorySeparatorChar;
            var searchOption = configuration.ProcessSubfolders ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly;
            var projects = new[] { "*.csproj", "*.vbproj" }
                .SelectMany(x => configuration.UserProjectsRootDirectory.GetFiles(x, searchOption))
                .Where(x => !x.FullName.StartsWith(backupPath))
                .OrderBy(x => x.FullName)
                .ToList();
            // Keys are DLL names without extension, compared ignoring case, so a reference to
            // studio.controls finds Studio.Controls.dll.
            var components = configuration.TargetComponentsAssembliesDirectory.GetFiles("*.dll")
                .ToDictionary(x => Path.GetFileNameWithoutExtension(x.Name), StringComparer.OrdinalIgnoreCase);
            var savedProjects = new List<(FileInfo, FileInfo)>();
            var doneProjects = 0;

            // With no projects the loop never runs, so progress stays at 0 and the division below
            // never divides by zero.
            progress.Report(0);

            try
            {
                foreach (var project in projects)
                {
                    cancellationToken.ThrowIfCancellationRequested();

                    var relativePath = project.FullName.Substring(rootPath.Length);
                    var document = XDocument.Load(project.FullName, LoadOptions.PreserveWhitespace);
                    // Matching on the local name covers both namespaced classic projects and
                    // namespace-less SDK projects; Count runs UpgradeReference on every match, so
                    // it both applies and counts the changes.
                    var changedReferences = document.Descendants()
                        .Where(x => x.Name.LocalName == "Reference")
                        .Count(x => UpgradeReference(x, configuration, components));

                    if (changedReferences > 0)
                    {
                        var copy = new FileInfo(Path.Combine(footprint.FootprintRootDirectory.FullName, relativePath));
                        copy.Directory.Create();
                        // The pair is recorded before the save, so a save that fails is still
                        // rolled back.
                        project.CopyTo(copy.FullName, true);
                        savedProjects.Add((project, copy));
                        document.Save(project.FullName, SaveOptions.DisableFormatting);
                    }

                    logger.Log($"{relativePath}: {changedReferences} references changed.");
                    // Integer percentage of projects done: 2 of 3 gives 66, and the last project
                    // always gives 100.
                    progress.Report(++doneProjects * 100 / projects.Count);
                }
            }
            catch
            {
                // Restores every saved original over its rewritten file; if a copy fails here,
                // that exception replaces the original one.
                foreach (var (project, copy) in savedProjects)
                {
                    copy.CopyTo(project.FullName, true);
                }

                logger.Log("The upgrade was rolled back.");
                throw;
            }

            logger.Log($"Upgrade finished: {savedProjects.Count} of {projects.Count} projects changed.");
        }

        private static bool UpgradeReference(XElement reference, UpgradeConfiguration configuration, Dictionary<string, FileInfo> components)
        {
            var include = (string)reference.Attribute("Include");

            // The simple name is the trimmed text before the first comma, for example
            // Studio.Controls from Studio.Controls, Version=1.0.0.0.
            if (include == null || !components.TryGetValue(include.Split(',')[0].Trim(), out var component))
            {
                return false;
            }

            var original = reference.ToString();
            var hintPath = reference.Elements().FirstOrDefault(x => x.Name.LocalName == "HintPath");

            reference.SetAttributeValue("Include", Regex.Replace(include, @"(?<=Version=)[^,]*", configuration.TargetComponentsVersion.ToString()));

            if (configuration.RemoveHintPathsFromMsBuildProjects)
            {
                hintPath?.Remove();
            }
            else if (hintPath == null)
            {
                reference.Add(new XElement(reference.Name.Namespace + "HintPath", component.FullName));
            }
            else
            {
                hintPath.Value = component.FullName;
            }

            // False when the reference already had the target version and hint path, so an
            // upgraded project is not saved or backed up again.
            return reference.ToString() != original;
        }
    }
}
