/*
 * Keeps one static, observable list of view models, one per visible app extension of the current
 * installation set, for binding in the view. ReInit rebuilds the list and Clear empties it; each
 * item only forwards the display name, version text and description of the extension it wraps.
 */
using torneTec.SessionManagerInterfaces;
using System.Collections.ObjectModel;

namespace torneTec.SessionManagerGUI.SessionManagerView
{
    public class AppExtensionViewModel
    {
        /// <summary>
        /// Shared by every caller of this class; as an ObservableCollection, bound views see each
        /// Clear and Add as a change.
        /// </summary>
        private static ObservableCollection<AppExtensionViewModel> table = new ObservableCollection<AppExtensionViewModel>();

        private IAppExtension appExtension = null;

        private AppExtensionViewModel( IAppExtension appExtension )
        {
            this.appExtension = appExtension;
        }

        public static ObservableCollection<AppExtensionViewModel> Table
        {
            get
            {
                return AppExtensionViewModel.table;
            }
        }

        /// <summary>
        /// Clears first, so a call for another set replaces the list rather than appending to it.
        /// The foreach casts each element to SessionManager.AppExtension, so an element of another
        /// type would throw InvalidCastException.
        /// </summary>
        public static void ReInit( InstallationSetInfo instSet )
        {
            AppExtensionViewModel.table.Clear();
            foreach( SessionManager.AppExtension appExtension in instSet.InstallationSet.AppExtensions)
            {
                if(!appExtension.Hidden)
                {
                    AppExtensionViewModel.table.Add( new AppExtensionViewModel( appExtension ) );
                }
            }
        }

        public static void Clear()
        {
            AppExtensionViewModel.table.Clear();
        }

        public static bool IsEmpty
        {
            get
            {
                return AppExtensionViewModel.table.Count == 0;
            }
        }

        public string DisplayName
        {
            get
            {
                return this.appExtension.DisplayName;
            }
        }
        public string Version
        {
            get
            {
                return this.appExtension.Version.ToString();
            }
        }
        public string Description
        {
            get
            {
                return this.appExtension.Description;
            }
        }
    }
}
