/*
 * Main window exported for composition; when it is about to close, it asks the current view model
 * whether to cancel and applies that answer.
 */
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Windows;
using Veldevik.ExtensibilityStudio.ProjectConverter.UI.Mvvm;

namespace Veldevik.ExtensibilityStudio.ProjectConverter.UI
{
    [Export]
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Expects DataContext to be a ViewManager that already holds a view model, as App sets up
        /// before calling Show.
        /// </summary>
        protected override void OnClosing(CancelEventArgs e)
        {
            ((ViewManager)this.DataContext).CurrentViewModel.OnWindowClosing(out var cancel);
            e.Cancel = cancel;
            base.OnClosing(e);
        }
    }
}
