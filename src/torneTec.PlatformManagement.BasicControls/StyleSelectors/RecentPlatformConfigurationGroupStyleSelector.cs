//**********************************************************************************
// RecentPlatformConfigurationGroupStyleSelector.cs
//**********************************************************************************


using System.Windows;

namespace torneTec.PlatformManagement.BasicControls.StyleSelectors
{
    /// <summary>
    /// Gives every recent platform configuration group the same style.
    /// </summary>
    public sealed class RecentPlatformConfigurationGroupStyleSelector : System.Windows.Controls.StyleSelector
    {
        #region Private fields

        private Style _defaultStyle;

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
            // The item and container are ignored. If DefaultStyle is not set, null is returned.
            return DefaultStyle;
        }

        #endregion
    }
}
