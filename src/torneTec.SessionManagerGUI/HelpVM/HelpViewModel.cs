/*
 * Holds the fixed list of help entries for the help page and forwards user actions to them. The
 * constructor leaves the list empty and Initialize fills it, so a view shown before Initialize has
 * no entries, and a second call adds the seven entries again. Document paths are built from
 * directories held by the shared application state, while web entries point to fixed addresses.
 * Opening a hyperlink goes to a system service instead of a help item.
 */
using System;
using System.IO;
using System.Collections.ObjectModel;
using torneTec.SessionManagerGUI.UserMessages;
using torneTec.SessionManagerGUI.OS;
using i = torneTec.SessionManagerGUI.Properties.Resources;

namespace torneTec.SessionManagerGUI.HelpVM
{
    public class HelpViewModel
    {
        public HelpViewModel()
        {
            this.HelpItems = new ObservableCollection<HelpItem>();
        }

        /// <summary>
        /// Always returns true; no failure of building the items is reported.
        /// </summary>
        internal bool Initialize()
        {
            AssembleHelpItems();
            return true;
        }

        private void AssembleHelpItems()
        {
            // Entries appear in the order they are added: three PDF manuals, the API reference,
            // then three web pages.
            HelpItem hi = new HelpItem() { Title = "Managing torneTec Software Installations",
                Description = "Provides basic information and detailed instructions on handling torneTec software already installed on your host PC.", 
                Image = "/Resources/pdf.png", Action = "pdf", 
                ActionArgument = Path.Combine(ApplicationState.Instance.AppDirLicUtil, "InstallManager.pdf")};
            HelpItems.Add(hi);

            hi = new HelpItem() { Title = "Managing torneTec Licenses", 
                Description = "Describes how to handle the license information provided by torneTec, and gives you basic information and detailed instructions on specific use scenarios.", 
                Image = "/Resources/pdf.png", 
                Action = "pdf", 
                ActionArgument = Path.Combine(ApplicationState.Instance.AppDirLicUtil, "LicenseManager.pdf")
            };
            HelpItems.Add(hi);

            hi = new HelpItem()
            {
                Title = "Contacting Support",
                Description = "Describes how to collect information about your torneTec environment and the problems you may have, and how to use the torneTec Installation Manager to send the information to the torneTec Support team.",
                Image = "/Resources/pdf.png",
                Action = "pdf", 
                ActionArgument = Path.Combine(ApplicationState.Instance.AppDirLicUtil, "ContactingSupport.pdf")
            };
            HelpItems.Add(hi);

            // The API reference is a compiled help file but uses the web action, so it is passed
            // to Process.Start as a file path and skips the PDF handler check.
            hi = new HelpItem() { Title = "torneTec Installation Manager API", 
            Description = "Provides information on the API to access the functionality of the torneTec Installation Manager.", 
           Image = "/Resources/help.png", Action = "web", 
           ActionArgument = Path.Combine(ApplicationState.Instance.AppDirBin, @"InstallationManagerAPIReference.chm")
            };
            HelpItems.Add(hi);

            hi = new HelpItem() { Title = "torneTec Installation Manager", 
                Description = "Provides general information on the torneTec Installation Manager.", 
                Image = "/Resources/globe.png", 
                Action = "web", 
                ActionArgument = "http://www.vendor-portal.example/go/imonline"
             };
            this.HelpItems.Add(hi);

            hi = new HelpItem() {Title = "torneTec Installation Manager Updates", 
                Description = "Download the latest version of the torneTec Installation Manager. Updated Installation Manager versions provide new features, and are also patches for Installation Manager versions from older torneTec Releases.", 
                Image = "/Resources/globe.png", 
                Action = "web", 
                ActionArgument = "http://www.vendor-portal.example/go/imupdate" };
            this.HelpItems.Add(hi);

            hi = new HelpItem() {Title = "Patches", 
                Description = "Here you will find the current patches for all torneTec products. We recommend that you always install the latest patch. To install a patch, the related software must be correctly installed on your computer.", 
                Image = "/Resources/globe.png", 
                Action = "web", 
                ActionArgument = "http://www.vendor-portal.example/go/patches" };
            this.HelpItems.Add(hi);
        }
        
        /// <summary>
        /// Observable so a bound list sees each added entry; only this class can replace the
        /// collection.
        /// </summary>
        public ObservableCollection<HelpItem> HelpItems { get; private set; }

        internal void Execute(HelpItem hii)
        {
            // Delegates fully to the item; the view model keeps no record of what was opened.
            hii.Execute();
        }

        internal void Open(string path)
        {
            // The path comes from the absolute URI of a hyperlink and is started with no
            // arguments.
            SystemService.StartExternalProcess(path, string.Empty);
        }
    }
}
