/*
 * Switches between the application's views. Assigning CurrentViewId looks up the view model type
 * for that id, has the imported factory create it, links it back to this manager and calls
 * OnViewShown. Only after that does it publish the model through PropertyChanged, so the bound
 * window shows the new view.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Composition;
using Veldevik.ExtensibilityStudio.ProjectConverter.UI.Views.Parameters;
using Veldevik.ExtensibilityStudio.ProjectConverter.UI.Views.Progress;

namespace Veldevik.ExtensibilityStudio.ProjectConverter.UI.Mvvm
{
    [Export]
    internal class ViewManager : INotifyPropertyChanged
    {
        /// <summary>
        /// An id missing here makes the setter throw KeyNotFoundException after PreviousViewId and
        /// the current id have already been updated.
        /// </summary>
        private static readonly Dictionary<ViewId, Type> ViewModelTypes = new Dictionary<ViewId, Type>
        {
            [ViewIds.Parameters] = typeof(ParametersViewModel),
            [ViewIds.Progress] = typeof(ProgressViewModel),
        };

        [Import]
        private IViewModelFactory viewModelFactory;

        private ViewId currentViewId;

        public event PropertyChangedEventHandler PropertyChanged;

        public ViewId PreviousViewId { get; private set; }

        public ViewModelBase CurrentViewModel { get; private set; }

        public ViewId CurrentViewId
        {
            get => this.currentViewId;
            set
            {
                // On the first assignment this records the field's default value.
                this.PreviousViewId = this.currentViewId;
                this.currentViewId = value;

                var viewModel = this.viewModelFactory.CreateViewModel(ViewModelTypes[value]);
                viewModel.ViewManager = this;
                viewModel.OnViewShown();

                this.CurrentViewModel = viewModel;
                this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(this.CurrentViewModel)));
            }
        }
    }
}
