namespace torneTec.Common.DSERRORMODULEWRAPPERLib3
{
    /// <summary>
    /// Main module numbers of the message catalogs.
    /// </summary>
    public enum MessageModule
    {
        /// <summary>
        /// The XIL API access (module 6).
        /// </summary>
        mmsApi = 6
    }
}
