/*
 * Base for view models: it holds the ViewManager that ViewManager assigns on each switch, offers
 * hooks for the view being shown and the window closing, and raises PropertyChanged.
 */
using System.ComponentModel;

namespace Veldevik.ExtensibilityStudio.ProjectConverter.UI.Mvvm
{
    internal abstract class ViewModelBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public ViewManager ViewManager { get; set; }

        public virtual void OnViewShown()
        {
        }

        /// <summary>
        /// By default closing is never cancelled.
        /// </summary>
        public virtual void OnWindowClosing(out bool cancel) => cancel = false;

        protected void OnPropertyChanged(string propertyName)
            => this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }
}
