//**********************************************************************************
// RecentPlatformConfigurationStyleSelectorWOL.cs
//**********************************************************************************


using System.Windows;
using System.Windows.Controls;
using torneTec.PlatformManagement.BasicControls.ViewModels;

namespace torneTec.PlatformManagement.BasicControls.StyleSelectors
{
    /// <summary>
    /// Not sealed. It applies DefaultStyle to RecentPlatformConfigurationItemWOL items only.
    /// </summary>
    public class RecentPlatformConfigurationStyleSelectorWOL : StyleSelector
    {
        #region Private fields

        private Style _defaultStyle;
        private Style _multiprocessorStyle;

        #endregion

        #region Public properties

        /// <summary>
        /// The default style
        /// </summary>
        public Style DefaultStyle
        {
            get { return _defaultStyle; }
            set { _defaultStyle = value; }
        }

        /// <summary>
        /// The multiprocessor style
        /// </summary>
        public Style MultiprocessorStyle
        {
            get { return _multiprocessorStyle; }
            set { _multiprocessorStyle = value; }
        }

        #endregion

        #region StyleSelector overrides

        /// <summary>
        /// Virtual function which has to be overridden. It returns the selected style
        /// of the given recent platform configuration item.
        /// </summary>
        /// <param name="item">The configuration item</param>
        /// <param name="container">Dependency object</param>
        /// <returns>The selected style</returns>
        public override Style SelectStyle(object item, DependencyObject container)
        {
            Style selectedStyle = null;

            // The type test also matches derived types. Any other item, including null, gets null.
            if (item is RecentPlatformConfigurationItemWOL)
            {
                selectedStyle = DefaultStyle;
            }

            return selectedStyle;
        }

        #endregion
    }
}
