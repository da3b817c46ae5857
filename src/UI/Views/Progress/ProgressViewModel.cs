/*
 * Drives the upgrade screen. Each time the view is shown, it clears the log, creates a footprint
 * for the configuration chosen on the previous screen, and runs the upgrade service with a logger,
 * a cancellation token and itself as the progress sink. Log records go both to the bound list and
 * to the footprint's log file. Button visibility is derived from the task status and is announced
 * again whenever the task, the progress or the outcome changes.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using Veldevik.Common;
using Veldevik.Common.Wpf;
using Veldevik.ExtensibilityStudio.ProjectConverter.UI.Mvvm;
using Veldevik.ExtensibilityStudio.ProjectConverter.Upgrade;
using Veldevik.ExtensibilityStudio.ProjectConverter.Upgrade.Configuration;
using Veldevik.ExtensibilityStudio.ProjectConverter.Upgrade.Footprint;
using Veldevik.ExtensibilityStudio.ProjectConverter.Upgrade.Log;

namespace Veldevik.ExtensibilityStudio.ProjectConverter.UI.Views.Progress
{
    [Export]
    internal class ProgressViewModel : ViewModelBase, IProgress<int>
    {
        [Import]
        private MainWindow mainWindow;

        [Import]
        private UpgradeService upgradeService;

        [Import]
        private UpgradeConfigurationProvider configurationProvider;

        [Import]
        private UpgradeFootprintService upgradeFootprintService;

        private CancellationTokenSource cancellationTokenSource;

        private ICommand backCommand;
        private ICommand closeCommand;
        private ICommand cancelCommand;
        private ICommand openFootprintFolderCommand;
        private double progressPercentage;
        private Task upgradeTask;
        private UpgradeFootprint footprint;

        /// <summary>
        /// Only this class writes to it; the view binds to the read-only wrapper LogRecords.
        /// </summary>
        private ObservableCollection<LogRecord> logRecords = new ObservableCollection<LogRecord>();

        public ProgressViewModel()
        {
            this.LogRecords = new ReadOnlyObservableCollection<LogRecord>(this.logRecords);
        }

        public ICommand BackCommand => this.backCommand ?? (this.backCommand = new RelayCommand(() =>
        {
            // Back is visible only after a cancellation and returns to the view shown before this
            // one.
            this.ViewManager.CurrentViewId = this.ViewManager.PreviousViewId;
        }));

        public ICommand CloseCommand => this.closeCommand ?? (this.closeCommand = new RelayCommand(() =>
        {
            this.mainWindow.Close();
        }));

        public ICommand CancelCommand => this.cancelCommand ?? (this.cancelCommand = new RelayCommand(() =>
        {
            this.cancellationTokenSource.Cancel();
        }));

        /// <summary>
        /// Yields null until a footprint exists; the cached command reads the footprint field when
        /// it runs, so it opens the latest footprint folder.
        /// </summary>
        public ICommand OpenFootprintFolderCommand =>this.openFootprintFolderCommand ?? (this.footprint != null ? (this.openFootprintFolderCommand = new RelayCommand(() =>
        {
            Process.Start(this.footprint.FootprintRootDirectory.FullName);
        })) : null);

        public Visibility BackCommandVisibility
            => this.UpgradeTask?.Status == TaskStatus.Canceled ? Visibility.Visible : Visibility.Collapsed;

        public Visibility CancelCommandVisibility
            => this.UpgradeTask?.Status == TaskStatus.Running ? Visibility.Visible : Visibility.Collapsed;

        /// <summary>
        /// Close stays hidden before any upgrade and while the status is Running; every other
        /// status, including Faulted or Canceled, shows it.
        /// </summary>
        public Visibility CloseCommandVisibility
            => (this.UpgradeTask == null || this.UpgradeTask.Status == TaskStatus.Running) ? Visibility.Collapsed : Visibility.Visible;

        public double ProgressPercentage
        {
            get => this.progressPercentage;
            // Progress reports are the only regular signal during a run, so each one also
            // refreshes the button visibilities.
            private set { this.progressPercentage = value; this.OnPropertyChanged(nameof(this.ProgressPercentage)); this.UpdateButtonsVisibility(); }
        }

        public ReadOnlyObservableCollection<LogRecord> LogRecords { get; }

        public Task UpgradeTask
        {
            get { return this.upgradeTask; }
            set { this.upgradeTask = value; this.UpdateButtonsVisibility(); }
        }

        public override async void OnViewShown()
        {
            base.OnViewShown();

            this.logRecords.Clear();

            // With a null task, Cancel, Back and Close are all collapsed until the new run is
            // assigned.
            this.UpgradeTask = null;

            this.footprint = this.upgradeFootprintService.CreateFootprint(this.configurationProvider.Configuration);

            if (this.footprint == null)
            {
                // Without a footprint, no upgrade starts and the task stays null.
                return;
            }

            // Each Add is queued onto the window's dispatcher, so the bound collection changes on
            // the UI thread whatever thread calls the logger.
            var logger = new CompositeLogger(new CallbackLogger(x => this.mainWindow.BeginInvoke(() => this.logRecords.Add(x))), new FileLogger(this.footprint.LogFile));

            try
            {
                this.ResetProgress();

                this.cancellationTokenSource = new CancellationTokenSource();
                // Assigning UpgradeTask inside the await announces the new task to the buttons
                // before waiting on it.
                await (this.UpgradeTask = this.upgradeService.UpgradeAsync(this.configurationProvider.Configuration, this.footprint, logger, this, this.cancellationTokenSource.Token));
            }
            catch (OperationCanceledException)
            {
                logger.Log("Upgrade was canceled.");
                this.ResetProgress();
            }
            catch (Exception e) {
                logger.Log($"Error occured: {e}");
                this.ResetProgress();
                MessageBox.Show("Error occured, the transaction is rolled back - none of your files are affected.\n" + e.ToString(), "Error", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            finally
            {
                // Disposal runs on every outcome, after the catch blocks have finished using the
                // logger.
                Utilities.Dispose(ref this.cancellationTokenSource);
                Utilities.Dispose(ref logger);
            }

            // Task completion raises no change event, so the buttons are refreshed once more for
            // the final status.
            this.UpdateButtonsVisibility();
        }

        void IProgress<int>.Report(int value) => this.ProgressPercentage = value;

        private void ResetProgress() => ((IProgress<int>)this).Report(0);

        private void UpdateButtonsVisibility()
        {
            this.OnPropertyChanged(nameof(this.CloseCommandVisibility));
            this.OnPropertyChanged(nameof(this.CancelCommandVisibility));
            this.OnPropertyChanged(nameof(this.BackCommandVisibility));
        }

        public override void OnWindowClosing(out bool cancel)
        {
            // Closing is refused while the status is Running, so cancellation has to go through
            // the Cancel button.
            if (this.UpgradeTask?.Status == TaskStatus.Running)
            {
                MessageBox.Show("Please click Cancel button to cancel the upgrade before closing this window.", "Cancel", MessageBoxButton.OK, MessageBoxImage.Information);
                cancel = true;
            }
            else
            {
                base.OnWindowClosing(out cancel);
            }
        }
    }
}
