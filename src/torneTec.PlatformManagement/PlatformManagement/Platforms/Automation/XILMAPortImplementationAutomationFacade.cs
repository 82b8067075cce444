using System;
using torneTec.Common.Automation;
using torneTec.Common.XILAPIInterfaces.Interfaces.Model;
using torneTec.PlatformManagement.Automation;
using torneTec.PlatformManagement.Foundation.Utils;

namespace torneTec.PlatformManagement.Platforms.Automation
{
    /// <summary>
    /// A facade that represents automation object of type <see cref="IAPIInfo"/>.
    /// </summary>
    /// <seealso cref="torneTec.PlatformManagement.Automation.IPmXILAPIMAPortImplementation" />
    [System.Runtime.InteropServices.ComVisible(true)]
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.AutoDispatch)]
    [System.Runtime.InteropServices.ComDefaultInterface(typeof(IPmXILAPIMAPortImplementation))]
    public class XILMAPortImplementationAutomationFacade : IPmXILAPIMAPortImplementation
    {
        #region Members

        /// <summary>
        /// Set once in the constructor and never replaced, so every property of this facade reads
        /// the same implementation; a null value fails only when a property is read.
        /// </summary>
        private readonly IAPIInfo apiInfo;

        #endregion

        #region constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="XILMAPortImplementationAutomationFacade"/> class for the specified <see cref="IAPIInfo"/> object.
        /// </summary>
        /// <param name="apiInfo">The <see cref="IAPIInfo"/> object.</param>
        public XILMAPortImplementationAutomationFacade(IAPIInfo apiInfo)
        {
            this.apiInfo = apiInfo;
        }
        #endregion

        #region properties
        /// <summary>
        /// Gets the <see cref="IAPIInfo"/> object the automation facade encapsulates.
        /// </summary>
        public IAPIInfo ApiInfo
        {
            get { return this.apiInfo; }
        }
        /// <summary>
        /// Each facade owns its own invoker; the explicit interface members use it to decide
        /// whether a call must be routed onto the single-threaded apartment.
        /// </summary>
        private torneTec.Common.Automation.STAInvoker m_STAInvoker = new torneTec.Common.Automation.STAInvoker();

        /// <summary>
        /// Gets the name of the XIL API product the XIL API MAP port implementation belongs to.
        /// </summary>
        /// <returns>
        /// The name of the product.
        ///   </returns>
        public string ProductName
        {
            // Reads through to the identifier on every call, so the value is never cached and
            // follows whatever the wrapped object reports.
            get { return this.ApiInfo.MAPortIdentifier.ProductName; }
        }

        /// <summary>
        /// Gets the version of the XIL API product the XIL API MAP port implementation belongs to.
        /// </summary>
        /// <returns>
        /// The product version.
        ///   </returns>
        public string ProductVersion
        {
            get { return this.ApiInfo.MAPortIdentifier.ProductVersion; }
        }

        /// <summary>
        /// Gets the name of the XIL API vendor the XIL API MAP port implementation belongs to.
        /// </summary>
        /// <returns>
        /// The name of the vendor.
        ///   </returns>
        public string VendorName
        {
            get { return this.ApiInfo.MAPortIdentifier.VendorName; }
        }

        /// <summary>
        /// Gets the version of the XIL API MAP port implementation.
        /// </summary>
        /// <returns>
        /// The version of the XIL API MAP port.
        ///   </returns>
        public string Version
        {
            // Unlike the sibling properties this reads the field directly; both paths reach the
            // same object because the property only returns the field.
            get { return this.apiInfo.MAPortIdentifier.Version; }
        }
        #endregion

        #region IPmXILAPIMAPortImplementation members
        /// <summary>
        /// COM clients reach this explicit member, not the public property, because the class
        /// interface defaults to the automation interface.
        /// </summary>
        string IPmXILAPIMAPortImplementation.ProductName
        {
            get
            {
                // When called off the apartment thread, the same member is re-entered through the
                // invoker, so the second pass takes the direct branch below.
                if (m_STAInvoker.InvokeRequired)
                {
                    // The lambda casts to the interface so the marshalled call goes through this
                    // member again rather than straight to the public property.
                    torneTec.Common.Automation.STAInvoker.STACallWrapper<string> d = new torneTec.Common.Automation.STAInvoker.STACallWrapper<string>(() => ((IPmXILAPIMAPortImplementation)this).ProductName);
                    return (string)m_STAInvoker.Call<string>(d);
                }
                else
                    using (var x = new AutomationFlag(true))
                        return ProductName;
            }
        }

        /// <summary>
        /// Follows the same marshal-or-run-directly pattern as the product name member.
        /// </summary>
        string IPmXILAPIMAPortImplementation.ProductVersion
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    torneTec.Common.Automation.STAInvoker.STACallWrapper<string> d = new torneTec.Common.Automation.STAInvoker.STACallWrapper<string>(() => ((IPmXILAPIMAPortImplementation)this).ProductVersion);
                    return (string)m_STAInvoker.Call<string>(d);
                }
                else
                    using (var x = new AutomationFlag(true))
                        return ProductVersion;
            }
        }

        string IPmXILAPIMAPortImplementation.VendorName
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    torneTec.Common.Automation.STAInvoker.STACallWrapper<string> d = new torneTec.Common.Automation.STAInvoker.STACallWrapper<string>(() => ((IPmXILAPIMAPortImplementation)this).VendorName);
                    return (string)m_STAInvoker.Call<string>(d);
                }
                else
                    using (var x = new AutomationFlag(true))
                        return VendorName;
            }
        }

        string IPmXILAPIMAPortImplementation.Version
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    torneTec.Common.Automation.STAInvoker.STACallWrapper<string> d = new torneTec.Common.Automation.STAInvoker.STACallWrapper<string>(() => ((IPmXILAPIMAPortImplementation)this).Version);
                    return (string)m_STAInvoker.Call<string>(d);
                }
                else
                    using (var x = new AutomationFlag(true))
                        return Version;
            }
        }
        #endregion
    }
}
