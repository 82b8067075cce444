using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using Prism.Regions;
using torneTec.InstallationManager.Licensing.ViewModels;
using System.ComponentModel.Composition;

namespace torneTec.InstallationManager.Licensing.Views
{
    /// <summary>
    /// Defines a base class for all view communicating with the license administration
    /// </summary>
    public class LicenseAdministrationBaseView :
        UserControl, INavigationAware, INotifyPropertyChanged
    {
        #region Constructors
        /// <summary>
        /// ctor
        /// </summary>
        public LicenseAdministrationBaseView()
        {
            // Without this handler the percentage sizes below would never notify, so bindings to
            // them would keep their first values after a resize.
            SizeChanged += OnSizeChanged;
        }
        #endregion //Constructor
        #region Properties
        /// <summary>
        /// Gets the size of the contents width
        /// </summary>
        public double AvailableWidth
        {
            get
            {
                // ActualWidth is 0 until the first layout pass, so every derived width is 0 before
                // the view is shown.
                return ActualWidth;
            }
        }

        /// <summary>
        /// Gets the size of the contents height.
        /// </summary>
        public double AvailableHeight
        {
            get
            {
                // ActualHeight is 0 until the first layout pass, so every HeightNN value is 0
                // before the view is shown.
                return ActualHeight;
            }
        }

        /// <summary>
        /// Gets the size of 5 % of the view port height.
        /// </summary>
        public double Height05
        {
            get
            {
                // Example: an ActualHeight of 600 gives 30.
                return AvailableHeight * 0.05; ;
            }
        }

        /// <summary>
        /// Gets the size of 10 % of the view port height.
        /// </summary>
        public double Height10
        {
            get
            {
                // Example: an ActualHeight of 600 gives 60.
                return AvailableHeight * 0.1;
            }
        }

        /// <summary>
        /// Gets the size of 20 % of the view port height.
        /// </summary>
        public double Height20
        {
            get
            {
                return AvailableHeight * 0.2;
            }
        }

        /// <summary>
        /// Gets the size of 25 % of the view port height.
        /// </summary>
        public double Height25
        {
            get
            {
                return AvailableHeight * 0.25;
            }
        }

        /// <summary>
        /// Gets the size of 50 % of the view port height.
        /// </summary>
        public double Height50
        {
            get
            {
                // Example: an ActualHeight of 600 gives 300.
                return AvailableHeight * 0.5;
            }
        }

        /// <summary>
        /// Gets the size of 60 % of the view port height.
        /// </summary>
        public double Height60
        {
            get
            {
                return AvailableHeight * 0.6;
            }
        }

        /// <summary>
        /// Gets the size of 65 % of the view port height.
        /// </summary>
        public double Height65
        {
            get
            {
                return AvailableHeight * 0.65;
            }
        }

        /// <summary>
        /// Gets the size of 70 % of the view port height.
        /// </summary>
        public double Height70
        {
            get
            {
                return AvailableHeight * 0.7;
            }
        }

        /// <summary>
        /// Gets the size of 80 % of the view port height.
        /// </summary>
        public double Height80
        {
            get
            {
                return AvailableHeight * 0.8;
            }
        }

        /// <summary>
        /// Gets the size of 90 % of the view port width.
        /// </summary>
        public double Width90
        {
            get
            {
                // Example: an ActualWidth of 800 gives 720.
                return AvailableWidth * 0.9;
            }
        }
        #endregion
        #region Events

        /// <summary>
        /// Occurs when a property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion
        #region Callbacks
        /// <summary>
        /// Notifies bindings about size changes.
        /// </summary>
        /// <param name="sender">not used.</param>
        /// <param name="sizeChangedEventArgs">not used.</param>
        private void OnSizeChanged(object sender,SizeChangedEventArgs sizeChangedEventArgs)
        {
            // An empty property name tells WPF bindings that every property changed. This is
            // needed because the size properties have no setters and never raise their own
            // notifications.
            OnPropertyChanged(string.Empty);
        }
        #endregion
        #region Helper
        /// <summary>
        /// OnPropertyChanged implementation.
        /// </summary>
        /// <param name="propertyName">Property to notify the change for.</param>
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion
        #region INavigationAware

        /// <summary>
        /// Verifies if the navigation request can be handled by this view.
        /// </summary>
        /// <param name="navigationContext"></param>
        /// <returns></returns>
        public bool IsNavigationTarget(NavigationContext navigationContext)
        {
            // Can handle every view.
            return true;
        }

        /// <summary>
        /// Extension point for the child classes.
        /// </summary>
        /// <param name="navigationContext"></param>
        public virtual void OnNavigatedFrom(NavigationContext navigationContext)
        {
        }

        /// <summary>
        /// Sets the gloabl viewmodel based on the navigation context.
        /// </summary>
        /// <param name="navigationContext"></param>
        public virtual void OnNavigatedTo(NavigationContext navigationContext)
        {
            var viewModel = 
                navigationContext.Parameters["ViewModel"];
            // Whatever object is passed under "ViewModel" becomes the DataContext as is, with no
            // type check. The navigating caller must supply it under exactly this key.
            DataContext = viewModel;
        }

        #endregion
    }
}
