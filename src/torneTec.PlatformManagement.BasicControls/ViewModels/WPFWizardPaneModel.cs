//**********************************************************************************
// WPFWizardPaneModel.cs
//----------------------------------------------------------------------------------
// View model base class for WPF wizard panes.
//**********************************************************************************

using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using torneTec.Common.HelpAccess;
using torneTec.Common.Wizard;
using torneTec.PlatformManagement.BasicControls.Controls;
using torneTec.PlatformManagement.Foundation.Utils;

namespace torneTec.PlatformManagement.BasicControls.ViewModels
{
    ///<summary>
    /// View model base class for WPF wizard panes.
    ///</summary>
    public abstract class WPFWizardPaneModel : DisposableClass, INotifyPropertyChanged, IWizardCaptionStringProvider, IWizardControlProvider, IHelpIDSupporter
    {
        #region Private fields

        /// <summary>
        /// The view passed to the constructor. It is returned as the wizard's control, so it should
        /// be the same user control whose DataContext is this model.
        /// </summary>
        private UserControl control;

        #endregion

        #region Constructors

        /// <summary>
        /// The constructor of the <see cref="WPFWizardPaneModel"/> class.
        /// </summary>
        /// <param name="control">Should be the same user control object as the 'DataContext' of the view.</param>
        public WPFWizardPaneModel(UserControl control)
        {
            // Stored as given without a null check, so Control returns whatever was passed in.
            this.control = control;
        }

        #endregion

        #region Interface IWizardCaptionStringProvider

        /// <summary>
        /// The wizard pane caption string
        /// </summary>
        public abstract string CaptionString { get; }

        #endregion

        #region Interface IWizardControlProvider

        /// <summary>
        /// The UI element
        /// </summary>
        public UIElement Control
        {
            get { return control; }
        }

        #endregion

        #region Interface IPropertyChanged

        /// <summary>
        /// Raises the <see cref="PropertyChanged"/>-Event with the specified property name.
        /// </summary>
        /// <param name="propertyName">The name of the property.</param>
        public void OnPropertyChanged(String propertyName)
        {
            // Without subscribers nothing is raised.
            if (null != PropertyChanged)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Raises if a property has changed.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region Interface IHelpIDSupporter

        /// <summary>
        /// Help ID
        /// </summary>
        public abstract int HelpID { get; }

        #endregion
    }
}
