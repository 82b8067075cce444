namespace torneTec.Common.BasicDotNetControls.Properties {
    /// <summary>
    ///   The resources of the controls (context menu and find dialog texts, menu images), looked
    ///   up by name.
    /// </summary>
    internal class Resources {
        private static global::System.Resources.ResourceManager resourceMan;

        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("torneTec.Common.BasicDotNetControls.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }
    }
}
