using System;
using System.Windows.Forms;
using torneTec.InterfaceDefinitions.PlatformManagement;

namespace torneTec.PlatformManagement.Foundation.Utils
{
    /// <summary>
    /// The panel of the host window that the platform navigator is placed in.
    /// </summary>
    public class NavigatorContainer : Panel
    {
        public NavigatorContainer()
        {
            Dock = DockStyle.Fill;
        }
    }

    /// <summary>
    /// The platform management's window factory of a host: it gives the host's navigator panel.
    /// </summary>
    public class NavigatorContainerFactory : IWindowFactory
    {
        private readonly Func<NavigatorContainer> containerGetter;

        public NavigatorContainerFactory(Func<NavigatorContainer> containerGetter)
        {
            this.containerGetter = containerGetter;
        }

        public NavigatorContainer Container => containerGetter();
    }
}
