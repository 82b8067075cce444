namespace torneTec.PlatformManagement.Foundation.Properties
{
    /// <summary>
    /// The Foundation's strings: the configuration keys that its register infos carry.
    /// </summary>
    public class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        public static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    resourceMan = new global::System.Resources.ResourceManager("torneTec.PlatformManagement.Foundation.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        /// <summary>The configuration key of a member's platform name.</summary>
        public static string IDS_CONFIGURATION_TAG_NAME_PLATFORM => ResourceManager.GetString("IDS_CONFIGURATION_TAG_NAME_PLATFORM");

        /// <summary>The configuration key that marks a platform for the wake-up call.</summary>
        public static string Identifier_WakeOnLan_ConfTag => ResourceManager.GetString("Identifier_WakeOnLan_ConfTag");
    }
}
