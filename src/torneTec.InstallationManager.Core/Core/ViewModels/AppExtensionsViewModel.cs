using System;
using torneTec.InstallationManager.Core.Utils;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Data;
using torneTec.InstallationManager.Core.Properties;
using torneTec.SessionManager;

namespace torneTec.InstallationManager.Core.ViewModels
{
    /// <summary>
    /// Holds the Plugins for all Installations.
    /// </summary>
    /// <remarks>This class just holds a view of the installations and directs it to the apps property.</remarks>
    [Export]
    public class AppExtensionsViewModel : InstallationsBaseViewModel
    {
        private ObservableCollection<AppExtensionViewModel> innerCollection = new ObservableCollection<AppExtensionViewModel>();

    /// <summary>
    /// Extensions from all installations are flattened into one list only here. Installations or
    /// extensions added later are never added to innerCollection.
    /// </summary>
    public AppExtensionsViewModel()
        {
            var allApps = new List<AppExtensionViewModel>();
            foreach (var installationViewModel in InnerCollection)
            {
                allApps.AddRange(installationViewModel.AppExtensions);
            }

            this.innerCollection.AddRange(allApps);

            // The view wraps innerCollection, so any changes to that collection show up in the
            // bound list.
            this.AppExtensions = new ListCollectionView(innerCollection);
        }

        public string Title => "Extensions";

        public System.Windows.Media.Imaging.BitmapSource Image
        {
            get
            {
                // Each read builds a new BitmapSource from the resource bitmap. Int32Rect.Empty
                // takes the whole bitmap.
                var bitmap = Resources.component;
                var hBitmap = bitmap.GetHbitmap();
                try
                {
                    var bitmapSource = System.Windows.Interop.Imaging.CreateBitmapSourceFromHBitmap(hBitmap, System.IntPtr.Zero, System.Windows.Int32Rect.Empty, System.Windows.Media.Imaging.BitmapSizeOptions.FromEmptyOptions());
                    return bitmapSource;
                }
                finally
                {
                    DeleteObject(hBitmap);
                }
            }
        }

        [DllImport("gdi32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        private static extern bool DeleteObject(IntPtr hObject);

        public ICollectionView AppExtensions
        {
            get;
        }
    }

    /// <summary>
    /// A wrapper for the AppExtension that adds a view for all Applications.
    /// </summary>
    public class AppExtensionViewModel
    {
        private readonly AppExtension wrappedItem;
        private readonly ObservableCollection<string> innerApplicationsCollection = new ObservableCollection<string>();

        /// <summary>
        /// Constructor
        /// </summary>
        internal AppExtensionViewModel(AppExtension appExtension)
        {
            this.wrappedItem = appExtension;

        // Application names are copied once, at construction.
        foreach (var app in wrappedItem.Applications)
            {
                this.innerApplicationsCollection.Add(app.DisplayName);
            }

            this.Applications = new ListCollectionView(innerApplicationsCollection);
        }

        /// <summary>
        /// DisplayName of the AppExtension
        /// </summary>
        public string DisplayName
        {
            get
            {
                return this.wrappedItem.DisplayName;
            }
        }
        
        /// <summary>
        /// Version of the AppExtension
        /// </summary>
        public string Version
        {
            get
            {
                return this.wrappedItem.Version.ToString();
            }
        }

        /// <summary>
        /// Description of the AppExtension
        /// </summary>
        public string Description
        {
            get
            {
                return this.wrappedItem.Description;
            }
        }

        /// <summary>
        /// Root folder of the AppExtension
        /// </summary>
        public string RootPath
        {
            get
            {
                return this.wrappedItem.RootPath;
            }
        }

        /// <summary>
        /// Collection of all Application inside the AppExtension.
        /// </summary>
        public ICollectionView Applications { get; }

        /// <summary>
        /// All Application names as String seperated by <see cref="Environment.NewLine"/>
        /// </summary>
        public string ApplicationsAsMultilineString
        {
            get
            {
                var stringCollector = new StringBuilder();

                foreach (var app in this.innerApplicationsCollection)
                {
                    stringCollector.AppendLine(app);
                }

                // AppendLine adds a newline after every name, and the trim removes the last one,
                // so "A", "B" gives "A" + NewLine + "B". Trailing empty names are trimmed too, so
                // "A", "" gives "A", and no applications give an empty string.
                return stringCollector.ToString().TrimEnd(Environment.NewLine.ToCharArray());
            }
        }
    }
}
