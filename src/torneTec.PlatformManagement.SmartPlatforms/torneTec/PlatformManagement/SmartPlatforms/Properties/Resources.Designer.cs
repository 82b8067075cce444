namespace torneTec.PlatformManagement.SmartPlatforms.Properties
{
    [System.CodeDom.Compiler.GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "15.0.0.0")]
    [System.Diagnostics.DebuggerNonUserCode]
    internal class Resources
    {
        private static System.Resources.ResourceManager resourceMan;
        private static System.Globalization.CultureInfo resourceCulture;

        internal Resources()
        {
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    resourceMan = new System.Resources.ResourceManager("torneTec.PlatformManagement.SmartPlatforms.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static System.Globalization.CultureInfo Culture
        {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        internal static string CaptionProperties => ResourceManager.GetString("CaptionProperties", resourceCulture);
        internal static string COMExceptionInitializationFailed => ResourceManager.GetString("COMExceptionInitializationFailed", resourceCulture);
        internal static string COMExceptionInvalidArgument => ResourceManager.GetString("COMExceptionInvalidArgument", resourceCulture);
        internal static string COMExceptionInvalidInputFormat => ResourceManager.GetString("COMExceptionInvalidInputFormat", resourceCulture);
        internal static string COMExceptionInvalidPath => ResourceManager.GetString("COMExceptionInvalidPath", resourceCulture);
        internal static string COMExceptionMultipleAddNotSupported => ResourceManager.GetString("COMExceptionMultipleAddNotSupported", resourceCulture);
        internal static string COMExceptionNoLongerSupportedUseOther => ResourceManager.GetString("COMExceptionNoLongerSupportedUseOther", resourceCulture);
        internal static string COMExceptionNoRtlib => ResourceManager.GetString("COMExceptionNoRtlib", resourceCulture);
        internal static string COMExceptionNotSupported => ResourceManager.GetString("COMExceptionNotSupported", resourceCulture);
        internal static string COMExceptionNotSupportedCurrentlyOtherOneIsSet => ResourceManager.GetString("COMExceptionNotSupportedCurrentlyOtherOneIsSet", resourceCulture);
        internal static string COMExceptionNotSupportedOnMP => ResourceManager.GetString("COMExceptionNotSupportedOnMP", resourceCulture);
        internal static string COMExceptionPropertyCouldNotBeSet => ResourceManager.GetString("COMExceptionPropertyCouldNotBeSet", resourceCulture);
        internal static string DS_SUBMODUL => ResourceManager.GetString("DS_SUBMODUL", resourceCulture);
        internal static string Ds1007PlatformTypeString => ResourceManager.GetString("Ds1007PlatformTypeString", resourceCulture);
        internal static string Ds1007PuTypeDescription => ResourceManager.GetString("Ds1007PuTypeDescription", resourceCulture);
        internal static string Ds1202PlatformTypeString => ResourceManager.GetString("Ds1202PlatformTypeString", resourceCulture);
        internal static string Ds1202PuTypeDescription => ResourceManager.GetString("Ds1202PuTypeDescription", resourceCulture);
        internal static string Ds1403PlatformTypeString => ResourceManager.GetString("Ds1403PlatformTypeString", resourceCulture);
        internal static string Ds1403PuTypeDescription => ResourceManager.GetString("Ds1403PuTypeDescription", resourceCulture);
        internal static string FileFilter => ResourceManager.GetString("FileFilter", resourceCulture);
        internal static string PlatformNodes_DS1007 => ResourceManager.GetString("PlatformNodes_DS1007", resourceCulture);
        internal static string PlatformNodes_DS1202 => ResourceManager.GetString("PlatformNodes_DS1202", resourceCulture);
        internal static string PlatformNodes_DS1403 => ResourceManager.GetString("PlatformNodes_DS1403", resourceCulture);
        internal static string PlatformNodes_SCALEXIO => ResourceManager.GetString("PlatformNodes_SCALEXIO", resourceCulture);
        internal static string SCALEXIOPlatformTypeString => ResourceManager.GetString("SCALEXIOPlatformTypeString", resourceCulture);
        internal static string SCALEXIOPuTypeDescription => ResourceManager.GetString("SCALEXIOPuTypeDescription", resourceCulture);
    }
}
