namespace torneTec.Common.HelpAccess
{
    /// <summary>
    /// The help commands of a help request (the WinHelp command values).
    /// </summary>
    public enum HelpCommands
    {
        HELP_CONTEXT = 0x0001,
    }

    /// <summary>
    /// An element that has a help topic of its own.
    /// </summary>
    public interface IHelpIDSupporter
    {
        int HelpID { get; }
    }

    /// <summary>
    /// The host's help, registered in its service provider: shows the topic of a help ID.
    /// </summary>
    [System.Runtime.InteropServices.Guid("EB2097AB-A06A-4A74-AC78-8C0FC2A7BE4E")]
    public interface IHelpManager
    {
        int DisplayHelp(string helpFile, int helpID, HelpCommands command, int hwndCaller);

        int KeywordLookUp(string helpFile, string keyword, int hwndCaller);
    }
}

namespace torneTec.Common.HelpAccess
{
    /// <summary>
    /// A control's request for the help topic of a help ID (the property grid's F1).
    /// </summary>
    public class HelpRequestEventArgs : System.EventArgs
    {
        public HelpRequestEventArgs(int helpID)
        {
            this.HelpID = helpID;
        }

        public int HelpID { get; private set; }
    }

    public delegate void HelpRequestEventHandler(object sender, HelpRequestEventArgs e);
}
