//**********************************************************************************
// ArchiveVersionItemStyleSelector.cs
//**********************************************************************************


using System.Windows;

namespace torneTec.PlatformManagement.BasicControls.StyleSelectors
{
    /// <summary>
    /// Picks an item style from the archive version item's IsLimitedItem flag.
    /// </summary>
    public sealed class ArchiveVersionItemStyleSelector : System.Windows.Controls.StyleSelector
    {
        #region Private fields

        private Style _defaultStyle;
        private Style _limitedStyle;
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
        /// The limited style
        /// </summary>
        public Style LimitedStyle
        {
            get { return _limitedStyle; }
            set { _limitedStyle = value; }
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
        /// of the given archive version item.
        /// </summary>
        /// <param name="item">The archive version item</param>
        /// <param name="container">Dependency object</param>
        /// <returns>The selected style</returns>
        public override Style SelectStyle(object item, DependencyObject container)
        {
            Style selectedStyle = null;
            // Anything that is not an ArchiveVersionItem, including null, gets null.
            Controls.UpdateFirmware.ArchiveVersionItem versionItem = item as Controls.UpdateFirmware.ArchiveVersionItem;
            if (versionItem != null)
            {
                // Limited items get LimitedStyle. All other version items get DefaultStyle, even
                // if that is null.
                if ( versionItem.IsLimitedItem )
                {
                    selectedStyle = LimitedStyle;
                }
                else
                {
                    selectedStyle = DefaultStyle;
                }
            }
            return selectedStyle;
        }

        #endregion
    }
}
