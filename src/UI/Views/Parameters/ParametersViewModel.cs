/*
 * Backs the first screen, where the user reviews the loaded upgrade configuration and overrides
 * the projects root folder, hint-path removal and subfolder processing. Defaults are loaded once,
 * on first show. Starting builds an effective configuration from those defaults plus the user's
 * choices and publishes it through the shared configuration provider. It then checks the folder
 * and, on success, switches to the Progress view, which reads the same provider.
 */
using System;
using System.ComponentModel.Composition;
using System.IO;
using System.Windows;
using System.Windows.Input;
using Veldevik.Common.Wpf;
using Veldevik.ExtensibilityStudio.ProjectConverter.Errors;
using Veldevik.ExtensibilityStudio.ProjectConverter.UI.Mvvm;
using Veldevik.ExtensibilityStudio.ProjectConverter.Upgrade.Configuration;

namespace Veldevik.ExtensibilityStudio.ProjectConverter.UI.Views.Parameters
{
    [Export]
    internal class ParametersViewModel : ViewModelBase
    {
        [Import]
        private MainWindow mainWindow;

        [Import]
        private UpgradeConfigurationProvider configurationProvider;

        [Import]
        private UpgradeConfigurationService configurationService;

        private ICommand startUpgradeCommand;
        private ICommand closeCommand;
        /// <summary>
        /// Null until the first OnViewShown; TargetVersion and TargetAssembliesPath read it, so
        /// they only hold values after that.
        /// </summary>
        private UpgradeConfiguration defaultConfiguration;

        private string rootDirectoryPath;

        public ICommand StartUpgradeCommand => this.startUpgradeCommand ?? (this.startUpgradeCommand = new RelayCommand(() =>
        {
            try {
                // The configuration is published before validation, and CanStartUpgrade reads it
                // back from the provider rather than from this view model.
                this.configurationProvider.Configuration = this.GetEffectiveConfiguration();
            }
            catch (ArgumentException e) {
                MessageBox.Show(e.Message);
                return;
            }

            if (this.CanStartUpgrade(out var message))
            {
                this.ViewManager.CurrentViewId = ViewIds.Progress;
            }
            else
            {
                MessageBox.Show(message);
            }
        }));

        public ICommand CloseCommand => this.closeCommand ?? (this.closeCommand = new RelayCommand(() =>
        {
            this.mainWindow.Close();
        }));

        public string RootDirectoryPath
        {
            get => this.rootDirectoryPath;
            // Each assignment recomputes whether the start button is enabled and raises its change
            // notification.
            set
            {
                this.rootDirectoryPath = value;
                this.UpdateUpgradeButtonEnabled();
            }
        }

        public string TargetVersion => this.defaultConfiguration.TargetComponentsVersion.ToString(2);

        public string TargetAssembliesPath => this.defaultConfiguration.TargetComponentsAssembliesDirectory.FullName;

        public bool RemoveHintPaths
        {
            get;
            set;
        }

        public bool ProcessSubfolders
        {
            get;
            set;
        }

        public bool StartUpgradeButtonEnabled
        {
            get;
            private set;
        }

        public override void OnViewShown()
        {
            base.OnViewShown();

            // The null check loads defaults only once, so showing this view again keeps the user's
            // edits.
            if (this.defaultConfiguration == null)
            {
                this.defaultConfiguration = this.configurationService.GetConfiguration()
                    .OnFailure(x => FatalError.Report("Unable to load configuration. " + x.ErrorMessage))
                    .Value;
                this.RootDirectoryPath = this.defaultConfiguration.UserProjectsRootDirectory.FullName;
                this.RemoveHintPaths = this.defaultConfiguration.RemoveHintPathsFromMsBuildProjects;
                this.ProcessSubfolders = this.defaultConfiguration.ProcessSubfolders;
                // An empty property name tells WPF bindings that every property changed, which
                // covers the auto-properties that raise no notification of their own.
                this.OnPropertyChanged(string.Empty);
            }
        }

        /// <summary>
        /// Starts from the loaded defaults and overrides only the three user-editable values;
        /// everything else, such as the target version, carries over.
        /// </summary>
        private UpgradeConfiguration GetEffectiveConfiguration()
            => new UpgradeConfigurationBuilder(this.defaultConfiguration)
                .WithUserProjectsRootDirectory(new DirectoryInfo(this.RootDirectoryPath))
                .WithRemoveHintPathsForMsBuildProjects(this.RemoveHintPaths)
                .WithProcessSubfolders(this.ProcessSubfolders)
                .Build();

        private void UpdateUpgradeButtonEnabled()
        {
            // Only requires some non-blank text; whether the folder exists is checked later in
            // CanStartUpgrade.
            this.StartUpgradeButtonEnabled = !string.IsNullOrWhiteSpace(this.RootDirectoryPath);
            this.OnPropertyChanged(nameof(this.StartUpgradeButtonEnabled));
        }

        private bool CanStartUpgrade(out string message)
        {
            var rootDirectoryPath = this.configurationProvider.Configuration.UserProjectsRootDirectory.FullName;

            message = string.Empty;

            if (!Directory.Exists(rootDirectoryPath))
            {
                message = "Directory does not exist";
                return false;
            }

            // Creating the Backup subfolder also serves as the write-access test, so a successful
            // check leaves that folder on disk.
            if (!this.CreateBackupFolder(rootDirectoryPath))
            {
                message = "Directory does not have sufficient access rights";
                return false;
            }

            return true;
        }

        private bool CreateBackupFolder(string folderPath)
        {
            var directoryInfo = new DirectoryInfo(Path.Combine(folderPath, "Backup"));

            try {
                // Create succeeds without change when the folder already exists; any exception,
                // not just denied access, yields false.
                directoryInfo.Create();
                return true;
            }
            catch {
                return false;
            }
        }
    }
}
