using System;

namespace torneTec.InstallationManager
{
    /// <summary>
    /// Shows an error to the user; the shell implements it.
    /// </summary>
    public interface IErrorDialog
    {
        void ShowError(Exception exception);
    }
}
