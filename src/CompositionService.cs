/*
 * Builds a MEF container over the parts in this assembly, composes this service and the main
 * window into it, and returns the container's ViewManager. Afterwards the service acts as the
 * view-model factory by resolving view models from the same container, so Compose must run before
 * any CreateViewModel call.
 */
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Linq;
using Veldevik.ExtensibilityStudio.ProjectConverter.UI;
using Veldevik.ExtensibilityStudio.ProjectConverter.UI.Mvvm;

namespace Veldevik.ExtensibilityStudio.ProjectConverter
{
    /// <summary>
    /// Service that composes MEF parts.
    /// </summary>
    internal class CompositionService : IViewModelFactory
    {
        private CompositionContainer container;

        /// <summary>
        /// Exports this instance under the IViewModelFactory contract, so parts that import a
        /// factory receive this service.
        /// </summary>
        [Export]
        private IViewModelFactory ViewModelFactory => this;

        ViewModelBase IViewModelFactory.CreateViewModel(System.Type viewModelType)
            => (ViewModelBase)this.container.GetExports(viewModelType, null, null).First().Value;

        public ViewManager Compose(MainWindow mainWindow)
        {
            var catalog = new AssemblyCatalog(typeof(CompositionService).Assembly);

            this.container = new CompositionContainer(catalog);

            AttributedModelServices.ComposeParts(
                container: this.container,
                attributedParts: new object[] { this, mainWindow });

            return this.container.GetExportedValue<ViewManager>();
        }
    }
}
