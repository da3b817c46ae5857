/*
 * Builds view model instances by type for ViewManager's view switches.
 */
using System;

namespace Veldevik.ExtensibilityStudio.ProjectConverter.UI.Mvvm
{
    internal interface IViewModelFactory
    {
        ViewModelBase CreateViewModel(Type viewModelType);
    }
}
