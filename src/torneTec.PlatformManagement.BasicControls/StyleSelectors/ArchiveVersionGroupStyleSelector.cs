//**********************************************************************************
// ArchiveVersionGroupStyleSelector.cs
//**********************************************************************************


using System.Windows;

namespace torneTec.PlatformManagement.BasicControls.StyleSelectors
{
    /// <summary>
    /// Gives every group the same style, regardless of the item or container.
    /// </summary>
    public sealed class ArchiveVersionGroupStyleSelector : System.Windows.Controls.StyleSelector
    {
        #region Private fields

        private Style _defaultStyle;
        private Style _selectedStyle;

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
        /// The selected style
        /// </summary>
        public Style SelectedStyle
        {
            get { return _selectedStyle; }
            set { _selectedStyle = value; }
        }

        #endregion

        #region StyleSelector overrides

        /// <summary>
        /// Virtual function which has to be overridden. It returns the default style
        /// for every given group item.
        /// </summary>
        /// <param name="item">The group item</param>
        /// <param name="container">Dependency object</param>
        /// <returns>The selected style</returns>
        public override Style SelectStyle(object item, DependencyObject container)
        {
            // If DefaultStyle is not set, null is returned for every group.
            return DefaultStyle;
        }

        #endregion
    }
}
