/*
 * Code-behind for the help page: it shows the help items held by the application's help view model
 * and supplies the text for an about section. Button clicks and hyperlink navigation are handed to
 * the view model, which opens the document, web page or other target. The about properties first
 * read assembly attributes or version data and fall back to an XML document kept as a resource
 * named aboutProvider, queried by XPath. That document is looked up and cached once it is first
 * found.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Xml;
using System.Windows.Data;
using torneTec.SessionManagerGUI.HelpVM;
using System.Windows.Navigation;
using torneTec.SessionManagerGUI.OS;
using torneTec.SessionManagerGUI.Properties;
using System.Reflection;
using torneTec.SessionManagerGUI.UserMessages;

namespace torneTec.SessionManagerGUI.HelpGUI
{
    /// <summary>
    /// Interaction logic for HelpView.xaml
    /// </summary>
    public partial class HelpView : UserControl, IUpdateView
    {
        private HelpVM.HelpViewModel ViewModel { get; set; }

        public HelpView()
        {
            // Taken from the shared application state before InitializeComponent, so every
            // HelpView works on the one view model kept there.
            this.ViewModel = ApplicationState.Instance.MainWindowViewModel.HelpVM;
            InitializeComponent();

            // Set after InitializeComponent because the list box field exists only once the XAML
            // has been loaded.
            this.listBoxInfoItems.DataContext = this.ViewModel;
        }

        /// <summary>
        /// Nothing to refresh here; the method only fulfils the IUpdateView contract.
        /// </summary>
        public void Update()
        {
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // Reads OriginalSource so the handler can sit on a parent element; the button is
            // expected inside a data template whose ContentPresenter carries the HelpItem as
            // Content, and any other source is ignored without a message.
            Button b = e.OriginalSource as Button;
            if (b != null)
            {
                ContentPresenter p = b.TemplatedParent as ContentPresenter;
                if (p != null)
                {
                    HelpItem h = p.Content as HelpItem;
                    if (h != null)
                    {
                        ViewModel.Execute(h);
                    }
                }
            }

        }

        private void hyperlink_RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            // Missing or empty links are left unhandled, so WPF keeps its default handling for
            // them.
            if (e.Uri != null && !string.IsNullOrEmpty(e.Uri.OriginalString))
            {
                var path = e.Uri.AbsoluteUri;
                ViewModel.Open(path);
                // Marking the event handled stops WPF from navigating by itself after the view
                // model has opened the target.
                e.Handled = true;
            }
        }

        private const string propertyNameTitle = "Title";
        private const string propertyNameDescription = "Description";
        private const string propertyNameProduct = "KeyName";
        private const string propertyNameCopyright = "Copyright";
        private const string propertyNameCompany = "Company";

        private const string xPathRoot = @"ApplicationInfo/";
        private const string xPathTitle = @"ApplicationInfo/Title";
        private const string xPathVersion = @"ApplicationInfo/Version";
        private const string xPathDescription = @"ApplicationInfo/Description";
        private const string xPathProduct = @"ApplicationInfo/KeyName";
        private const string xPathCopyright = @"ApplicationInfo/Copyright";
        private const string xPathCompany = @"ApplicationInfo/Company";
        private const string xPathLink = @"ApplicationInfo/Link";
        private const string xPathLinkUri = @"ApplicationInfo/Link/@Uri";

        /// <summary>
        /// Gets the title of the executable
        /// </summary>
        public string ProductTitle
        {
            get
            {
                // Falls back to the file name of the executable, so a CodeBase ending in App.exe
                // gives App.
                string productTitle = CalculatePropertyValue<AssemblyTitleAttribute>(propertyNameTitle, xPathTitle);
                if (string.IsNullOrEmpty(productTitle))
                {
                    productTitle = Path.GetFileNameWithoutExtension(Assembly.GetExecutingAssembly().CodeBase);
                }
                return productTitle;
            }
        }

        /// <summary>
        /// Gets the version of the executable
        /// </summary>
        public string Version
        {
            get
            {
                string version = string.Empty;
                // Assembly version of this executable; the XML value is used only when it has
                // none.
                Version v = Assembly.GetExecutingAssembly().GetName().Version;
                if (v != null)
                {
                    version = v.ToString();
                }
                else
                {
                    version = GetLogicalResourceString(xPathVersion);
                }
                return version;
            }
        }

        /// <summary>
        /// Gets the file version of the executable
        /// </summary>
        public string FileVersion
        {
            get
            {
                string version = string.Empty;
                // Reads the Win32 file version resource of the executable file at its location on
                // disk.
                FileVersionInfo vi = FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location);
                if (vi != null)
                {
                    version = vi.FileVersion.ToString();
                }
                else
                {
                    version = GetLogicalResourceString(xPathVersion);
                }
                return version;
            }
        }

        public string ProductVersion
        {
            get
            {
                // Comes straight from the string resources, not from the assembly.
                return Properties.Resources.IM_TornetecProductVersion;
            }
        }

        /// <summary>
        /// Gets the description of the application
        /// </summary>
        public string Description
        {
            get
            {
                return CalculatePropertyValue<AssemblyDescriptionAttribute>(propertyNameDescription, xPathDescription);
            }
        }

        /// <summary>
        /// Gets the product of the application
        /// </summary>
        public string Product
        {
            get
            {
                return CalculatePropertyValue<AssemblyProductAttribute>(propertyNameProduct, xPathProduct);
            }
        }

        /// <summary>
        /// Gets the copyright of the application
        /// </summary>
        public string Copyright
        {
            get
            {
                return CalculatePropertyValue<AssemblyCopyrightAttribute>(propertyNameCopyright, xPathCopyright);
            }
        }

        /// <summary>
        /// Gets the company of the application
        /// </summary>
        public string Company
        {
            get
            {
                return CalculatePropertyValue<AssemblyCompanyAttribute>(propertyNameCompany, xPathCompany);
            }
        }

        /// <summary>
        /// Gets the text of the link tell us more
        /// </summary>
        public string LinkText
        {
            get
            {
                return GetLogicalResourceString(xPathLink);
            }
        }

        /// <summary>
        /// Gets the uri of the link tell us more
        /// </summary>
        public string LinkUri
        {
            get
            {
                return GetLogicalResourceString(xPathLinkUri);
            }
        }

        /// <summary>
        /// Calculate the property value from file-, attribute- or xml data
        /// </summary>
        /// <typeparam name="T">type of the attribute</typeparam>
        /// <param name="propertyName">name of the property</param>
        /// <param name="xpathQuery">xpath query</param>
        /// <returns>the property value</returns>
        private string CalculatePropertyValue<T>(string propertyName, string xpathQuery)
        {
            string value = string.Empty;
            // Only the first attribute of type T is used, and inherited attributes are not
            // searched.
            object[] attributes = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(T), false);
            if (attributes.Length != 0)
            {
                T attribute = (T)attributes[0];
                // The property is found by name through reflection, so propertyName must match a
                // public instance property of T exactly, such as Title on AssemblyTitleAttribute.
                PropertyInfo propInfo = attribute.GetType().GetProperty(propertyName, BindingFlags.Instance | BindingFlags.Public);
                if (propInfo != null)
                {
                    value = propInfo.GetValue(attributes[0], null) as string;
                }
            }

            // Compared with string.Empty and not with null: a property that returns null leaves
            // value null and skips the XML fallback.
            if (value == string.Empty)
            {
                value = GetLogicalResourceString(xpathQuery);
            }

            return value;
        }

        /// <summary>
        /// Returns the logical resource string at the given path before it is localized
        /// </summary>
        /// <param name="xpathQuery">xpath query</param>
        /// <returns>logical resource string</returns>
        protected virtual string GetLogicalResourceString(string xpathQuery)
        {
            string value = string.Empty;
            XmlDocument doc = this.ResourceXmlDocument;
            if (doc != null)
            {
                XmlNode node = doc.SelectSingleNode(xpathQuery);
                if (node != null)
                {
                    // Attribute queries such as Link/@Uri return the attribute value; element
                    // queries such as Link return the element's text, including that of child
                    // elements.
                    if (node is XmlAttribute)
                    {
                        value = node.Value;
                    }
                    else
                    {
                        value = node.InnerText;
                    }
                }
            }
            return value;
        }

        private XmlDocument xmlDoc = null;
        /// <summary>
        /// Gets the resource XML document
        /// </summary>
        protected virtual XmlDocument ResourceXmlDocument
        {
            get
            {
                // Cached only once found; while the resource is missing, each access searches
                // again and every lookup gives an empty string.
                if (xmlDoc == null)
                {
                    // TryFindResource searches this control, its ancestors and the application
                    // resources, and returns null instead of throwing.
                    XmlDataProvider provider = this.TryFindResource("aboutProvider") as XmlDataProvider;
                    if (provider != null)
                    {
                        xmlDoc = provider.Document;
                    }
                }

                return xmlDoc;
            }
        }
    }
}
