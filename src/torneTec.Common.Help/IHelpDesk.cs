/*
 * Declares help operations exposed to COM through IUnknown, so callers bind by member order: open
 * (optionally narrowed by domain and context), search, open media, and close.
 */
using System.Runtime.InteropServices;

namespace torneTec.Common.Help
{
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [ComVisible(true)]
    public interface IHelpDesk
    {
        void Open();
        void Open(string domain);
        void Open(string domain, string context);
        void Open(string domain, string context, bool showNavigator);

        void Search();
        void Search(string domain);
        void Search(string domain, string searchText);

        void OpenMedia(string domain);

        void Close();
    }
}
