/*
 * Message-box contract returning a WPF MessageBoxResult; each overload adds one more option to the
 * previous one, in this order: caption, buttons, icon, then default result.
 */
using System;
using System.Windows;

namespace torneTec.InstallationManager.Interfaces
{
    public interface IUserInteraction
    {
        #region Public Methods

        MessageBoxResult ShowMessageBox(String message);

        MessageBoxResult ShowMessageBox(String message, String caption);

        MessageBoxResult ShowMessageBox(String message, String caption, MessageBoxButton buttons);

        MessageBoxResult ShowMessageBox(String message, String caption, MessageBoxButton buttons, MessageBoxImage icon);

        MessageBoxResult ShowMessageBox(String message, String caption, MessageBoxButton buttons, MessageBoxImage icon, MessageBoxResult defaultButton);

        #endregion
    }
}
