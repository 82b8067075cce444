namespace torneTec.SessionManagerGUI.LicenseKeyStore {
    //
    // Summary:
    //     Wrapper for common SessionManager enumeration
    public enum FileKind {
        //
        // Summary:
        //     Runtime file (*.dll).
        RuntimeFile = 0,
        //
        // Summary:
        //     License file (*.lic).
        KeyFile = 1,
        //
        // Summary:
        //     License file (*.zip).
        ZipFile = 2,
        //
        // Summary:
        //     License file (*.piz).
        PizFile = 3,
        //
        // Summary:
        //     The file is unknown.
        Unknown = 4
    }
}
