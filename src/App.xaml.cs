/*
 * Creates the main window, gets a ViewManager for it from CompositionService, binds that manager
 * as the window's data context and opens the parameters view before showing the window.
 */
using System.Windows;
using Veldevik.ExtensibilityStudio.ProjectConverter.UI;

namespace Veldevik.ExtensibilityStudio.ProjectConverter
{
    public partial class App : Application
    {
        private void Application_Startup(object sender, StartupEventArgs e)
        {
            var mainWindow = new MainWindow();
            var viewManager = new CompositionService().Compose(mainWindow);

            mainWindow.DataContext = viewManager;
            viewManager.CurrentViewId = ViewIds.Parameters;
            mainWindow.Show();
        }
    }
}
