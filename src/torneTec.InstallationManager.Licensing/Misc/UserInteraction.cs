using System;
using System.Collections.Generic;
using System.Windows;
using torneTec.InstallationManager.Interfaces;
using torneTec.SessionManager;
using torneTec.SessionManager.Licensing;
using torneTec.SessionManager.Licensing.Gateway;
using torneTec.SessionManager.Licensing.Report;
using CommonServiceLocator;
using Microsoft.Win32;
using LicensingResources = torneTec.InstallationManager.Licensing.Properties.Resources;

namespace torneTec.InstallationManager.Licensing.Misc
{
    internal static class UserInteraction
    {
        /// <summary>
        /// Shows a message to the user.
        /// </summary>
        /// <param name="isError">Set to true if the message contains an error message, set to false if it contains an information.</param>
        /// <param name="callResult">The call result the message is generated from.</param>
        /// <param name="buttonsToBeDisplayed">Indication of which buttons will be displayed.</param>
        /// <param name="firstPartOfMessage">The first part of the message.</param>
        /// <param name="onlyDisplayFirstPartOfMessage">Indicates whether only the first part of the messsage shall be used.</param>
        internal static MessageBoxResult ShowMessageToUser(bool isError, CallResult callResult, MessageBoxButton buttonsToBeDisplayed, string firstPartOfMessage = "", bool onlyDisplayFirstPartOfMessage = false)
        {
            try
            {
                string caption = isError ? @"Error" : @"Info";
                MessageBoxImage icon = isError ? MessageBoxImage.Error : MessageBoxImage.Information;
                string message = CallResult.GenerateMessageString(callResult, firstPartOfMessage, onlyDisplayFirstPartOfMessage);
                // The service is resolved on each call rather than cached, so it picks up whatever
                // IUserInteraction is registered with the locator at call time.
                IUserInteraction service = ServiceLocator.Current.GetInstance<IUserInteraction>();
                return service.ShowMessageBox(message, caption, buttonsToBeDisplayed, icon);
            }
            catch (Exception exception)
            {
                // Failures while building the message or resolving the service are logged, never
                // rethrown, so a broken message path cannot crash the licensing screens.
                SessionManagerLogging.WriteExceptionLogEntry(typeof(UserInteraction), true, exception, nameof(ShowMessageToUser));
            }
            // OK is returned on failure, so a caller that asked Yes/No cannot tell a failure from
            // a confirmation; keep this in mind before branching on the result.
            return MessageBoxResult.OK;
        }

        /// <overloads>Shows a message box.</overloads>
        /// <summary>
        /// Shows a message box.
        /// </summary>
        /// <param name="message">A <see cref="String"/> that specifies the text to display.</param>
        /// <returns>One of the <see cref="MessageBoxResult"/> values that indicates the message box result.</returns>
        internal static MessageBoxResult ShowMessageBox(string message)
        {
            try
            {
                IUserInteraction service = ServiceLocator.Current.GetInstance<IUserInteraction>();
                return service.ShowMessageBox(message);

            }
            catch (Exception exception)
            {
                // Every ShowMessageBox overload follows the same rule: log the exception and fall
                // through to return OK instead of throwing.
                SessionManagerLogging.WriteExceptionLogEntry(typeof(UserInteraction), true, exception, nameof(ShowMessageBox));
            }
            return MessageBoxResult.OK;
        }

        /// <summary>
        /// Shows a message box.
        /// </summary>
        /// <param name="message">A <see cref="String"/> that specifies the text to display.</param>
        /// <param name="caption">A <see cref="String"/> that specifies the title bar caption to display.</param>
        /// <returns>One of the <see cref="MessageBoxResult"/> values that indicates the message box result.</returns>
        internal static MessageBoxResult ShowMessageBox(string message, string caption)
        {
            try
            {
                IUserInteraction service = ServiceLocator.Current.GetInstance<IUserInteraction>();
                return service.ShowMessageBox(message, caption);
            }
            catch (Exception exception)
            {
                SessionManagerLogging.WriteExceptionLogEntry(typeof(UserInteraction), true, exception, nameof(ShowMessageBox));
            }
            return MessageBoxResult.OK;
        }

        /// <summary>
        /// Shows a message box.
        /// </summary>
        /// <param name="message">A <see cref="String"/> that specifies the text to display.</param>
        /// <param name="caption">A <see cref="String"/> that specifies the title bar caption to display.</param>
        /// <param name="buttons">One of the <see cref="MessageBoxButton"/> values that specifies which buttons to display in the message box.</param>
        /// <returns>One of the <see cref="MessageBoxResult"/> values that indicates the message box result.</returns>
        internal static MessageBoxResult ShowMessageBox(string message, string caption, MessageBoxButton buttons)
        {
            try
            {
                IUserInteraction service = ServiceLocator.Current.GetInstance<IUserInteraction>();
                return service.ShowMessageBox(message, caption, buttons);
            }
            catch (Exception exception)
            {
                SessionManagerLogging.WriteExceptionLogEntry(typeof(UserInteraction), true, exception, nameof(ShowMessageBox));
            }
            return MessageBoxResult.OK;
        }

        /// <summary>
        /// Shows a message box.
        /// </summary>
        /// <param name="message">A <see cref="String"/> that specifies the text to display.</param>
        /// <param name="caption">A <see cref="String"/> that specifies the title bar caption to display.</param>
        /// <param name="buttons">One of the <see cref="MessageBoxButton"/> values that specifies which buttons to display in the message box.</param>
        /// <param name="icon">One of the <see cref="MessageBoxImage"/> values that specifies the icon to display.</param>
        /// <returns>One of the <see cref="MessageBoxResult"/> values that indicates the message box result.</returns>
        internal static MessageBoxResult ShowMessageBox(string message, string caption, MessageBoxButton buttons, MessageBoxImage icon)
        {
            try
            {
                IUserInteraction service = ServiceLocator.Current.GetInstance<IUserInteraction>();
                return service.ShowMessageBox(message, caption, buttons, icon);
            }
            catch (Exception exception)
            {
                SessionManagerLogging.WriteExceptionLogEntry(typeof(UserInteraction), true, exception, nameof(ShowMessageBox));
            }
            return MessageBoxResult.OK;
        }

        /// <summary>
        /// Shows a message box.
        /// </summary>
        /// <param name="message">A <see cref="String"/> that specifies the text to display.</param>
        /// <param name="caption">A <see cref="String"/> that specifies the title bar caption to display.</param>
        /// <param name="buttons">One of the <see cref="MessageBoxButton"/> values that specifies which buttons to display in the message box.</param>
        /// <param name="icon">One of the <see cref="MessageBoxImage"/> values that specifies the icon to display.</param>
        /// <param name="defaultButton">One of the <see cref="MessageBoxResult"/> values that specifies the default result of the message box.</param>
        /// <returns>One of the <see cref="MessageBoxResult"/> values that indicates the message box result.</returns>
        internal static MessageBoxResult ShowMessageBox(string message, string caption, MessageBoxButton buttons, MessageBoxImage icon, MessageBoxResult defaultButton)
        {
            try
            {
                IUserInteraction service = ServiceLocator.Current.GetInstance<IUserInteraction>();
                return service.ShowMessageBox(message, caption, buttons, icon, defaultButton);
            }
            catch (Exception exception)
            {
                SessionManagerLogging.WriteExceptionLogEntry(typeof(UserInteraction), true, exception, nameof(ShowMessageBox));
            }
            return MessageBoxResult.OK;
        }

        /// <summary>
        /// Opens a file selection dialog to obtain the path for a torneTec license context file.
        /// </summary>
        /// <param name="contextFilePath">Contains the path of the torneTec license context file, if the operation has been successfull.</param>
        /// <returns>True, if the operation has been successfull, false otherwise.</returns>
        internal static bool BrowseContextFile(out string contextFilePath)
        {
            bool result = false;
            // The out value is set before the try, so callers get an empty string, not null, when
            // the dialog is cancelled or throws.
            contextFilePath = string.Empty;

            try
            {
                OpenFileDialog dlg = new OpenFileDialog()
                {
                    Filter = @"WibuCmRaC files (*.WibuCmRaC)|*.WibuCmRaC",
                    RestoreDirectory = true,
                    Title = LicensingResources.BrowseContextFile,
                };

                // ShowDialog returns a nullable bool, so comparing with true treats both cancel
                // (false) and null as no selection.
                if (dlg.ShowDialog() == true)
                {
                    contextFilePath = dlg.FileName;
                    result = true;
                }
            }
            catch (Exception exception)
            {
                SessionManagerLogging.WriteExceptionLogEntry(typeof(UserInteraction), true, exception, nameof(BrowseContextFile));
            }

            return result;
        }

        /// <overloads>Opens a file selection dialog to obtain the path for the location where the torneTec license update file is to be generated.</overloads>
        /// <summary>
        /// Opens a file selection dialog to obtain the path for the location where the torneTec license update file is to be generated.
        /// </summary>
        /// <param name="updateFilePath">Receives the full path of the file that the user has selected.</param>
        /// <param name="contextFilePath">The path of the context file. Its location is used as a base for the obtained path for the location where the update file is to be generated.</param>
        /// <returns>True, if the operation has been successfull, false otherwise.</returns>
        internal static bool BrowseUpdateFile(out string updateFilePath, string contextFilePath = null)
        {
            bool result = false;
            updateFilePath = string.Empty;

            try
            {
                SaveFileDialog dlg = new SaveFileDialog()
                {
                    Filter = @"WibuCmRaU files (*.WibuCmRaU)|*.WibuCmRaU",
                    RestoreDirectory = true,
                    Title = LicensingResources.BrowseUpdateFile,
                };

                // The context file only seeds the dialog; a null, empty or missing path leaves the
                // default folder and name in place.
                if (!string.IsNullOrEmpty(contextFilePath))
                {
                    System.IO.FileInfo contextFileInfo = new System.IO.FileInfo(contextFilePath);
                    if (contextFileInfo.Exists)
                    {
                        // DirectoryName is null for a root path, in which case the dialog keeps
                        // its default folder.
                        if (contextFileInfo.DirectoryName != null)
                        {
                            dlg.InitialDirectory = contextFileInfo.DirectoryName;
                        }

                        // The proposed name swaps the extension, so "site.WibuCmRaC" becomes
                        // "site.WibuCmRaU" in the same folder. Replace is case-sensitive and acts
                        // on every occurrence, so a name with a different casing is proposed
                        // unchanged.
                        dlg.FileName = contextFileInfo.Name.Replace(".WibuCmRaC", ".WibuCmRaU");
                    }
                }

                if (dlg.ShowDialog() == true)
                {
                    updateFilePath = dlg.FileName;
                    result = true;
                }
            }
            catch (Exception exception)
            {
                SessionManagerLogging.WriteExceptionLogEntry(typeof(UserInteraction), true, exception, nameof(BrowseUpdateFile));
            }

            return result;
        }

        /// <summary>
        /// Opens a file selection dialog to obtain the path for the location where the torneTec license update file is to be generated.
        /// </summary>
        /// <param name="proposedUpdateFileName">The proposed name of the update file.</param>
        /// <param name="updateFilePath">Receives the full path of the file that the user has selected.</param>
        /// <returns>True, if the operation has been successfull, false otherwise.</returns>
        internal static bool BrowseUpdateFile(string proposedUpdateFileName, out string updateFilePath)
        {
            bool result = false;
            updateFilePath = string.Empty;

            try
            {
                SaveFileDialog dlg = new SaveFileDialog()
                {
                    Filter = @"WibuCmRaU files (*.WibuCmRaU)|*.WibuCmRaU",
                    RestoreDirectory = true,
                    Title = LicensingResources.BrowseUpdateFile,
                    FileName = proposedUpdateFileName,
                };

                if (dlg.ShowDialog() == true)
                {
                    updateFilePath = dlg.FileName;
                    result = true;
                }
            }
            catch (Exception exception)
            {
                SessionManagerLogging.WriteExceptionLogEntry(typeof(UserInteraction), true, exception, nameof(BrowseUpdateFile));
            }

            return result;
        }

        /// <summary>
        /// Opens a file selection dialog to obtain the path for the location where the report is to be generated.
        /// </summary>
        /// <param name="licenseEntries">License entries to report.</param>
        internal static void GenerateReport(List<CmLicenseEntry> licenseEntries)
        {
            try
            {
                SessionManagerLogging.WriteInfoLogEntry(typeof(UserInteraction), @"Start.", nameof(GenerateReport));

                SaveFileDialog dlg = new SaveFileDialog()
                {
                    Filter = @"xml files (*.xml)|*.xml|csv files (*.csv)|*.csv",
                    RestoreDirectory = true,
                };

                // The default name carries the local time to the minute, e.g.
                // "LicenseReport_2024-03-05_14_07", so two reports made in the same minute propose
                // the same name.
                DateTime now = DateTime.Now;
                string formattedDate = now.ToString(@"yyyy-MM-dd_HH_mm");
                dlg.FileName = $"LicenseReport_{formattedDate}";

                if (dlg.ShowDialog() == true)
                {
                    // The file type is left to ReportAccess, which receives only the chosen path;
                    // the extension chosen in the dialog decides between xml and csv.
                    ReportAccess.GenerateLicenseReport(licenseEntries, dlg.FileName);
                }

                SessionManagerLogging.WriteInfoLogEntry(typeof(UserInteraction), @"End.", nameof(GenerateReport));
            }
            catch (Exception exception)
            {
                SessionManagerLogging.WriteExceptionLogEntry(typeof(UserInteraction), true, exception, nameof(GenerateReport));
                // Report failures are both logged and shown, since the user started this action
                // and expects a file.
                ShowMessageBox(
                    $"An error occurred while trying to generate a report file. The following message was received: '{exception.Message}'",
                    "Could not generate report file",
                    MessageBoxButton.OK,
                    MessageBoxImage.Error
                );
            }
        }

        /// <summary>
        /// Opens a file selection dialog to obtain the path for the location where the report is to be generated.
        /// </summary>
        /// <param name="tickets">Tickets to report.</param>
        /// <param name="preferredFileNamePrefix">The preferred prefix for the name of the file that is to be created.</param>
        /// <param name="serializeTickets">Indicates whether the ticket data shall be serialized. If set then an xml file is generated for each ticket.</param>
        internal static void GenerateReport(List<CmTicket> tickets, string preferredFileNamePrefix, bool serializeTickets = false)
        {
            try
            {
                SessionManagerLogging.WriteInfoLogEntry(typeof(UserInteraction), @"Start.", nameof(GenerateReport));

                SaveFileDialog dlg = new SaveFileDialog()
                {
                    Filter = @"xml files (*.xml)|*.xml|csv files (*.csv)|*.csv",
                    RestoreDirectory = true,
                    FilterIndex = 0,
                };

                DateTime now = DateTime.Now;
                string formattedDate = now.ToString(@"yyyy-MM-dd_HH_mm");
                dlg.FileName = $"{preferredFileNamePrefix}_{formattedDate}";

                if (dlg.ShowDialog() == true)
                {
                    ReportAccess.GenerateTicketReport(tickets, dlg.FileName);

                    // Ticket files are written after the report, into the report's folder; a
                    // failure part way through leaves the report and any ticket files already
                    // saved.
                    if (serializeTickets)
                    {
                        System.IO.FileInfo fileInfo = new System.IO.FileInfo(dlg.FileName);
                        if (fileInfo.DirectoryName != null)
                        {
                            foreach (CmTicket cmTicket in tickets)
                            {
                                // Each ticket file is named from its Identification, so tickets
                                // sharing an identification overwrite each other, and an existing
                                // file of that name is replaced.
                                string path = System.IO.Path.Combine(fileInfo.DirectoryName, $"{cmTicket.Identification}.xml");
                                JsonGetTicketInformation.Save(cmTicket.WrappedItem, path);
                            }
                        }
                    }
                }


                SessionManagerLogging.WriteInfoLogEntry(typeof(UserInteraction), @"End.", nameof(GenerateReport));
            }
            catch (Exception exception)
            {
                SessionManagerLogging.WriteExceptionLogEntry(typeof(UserInteraction), true, exception, nameof(GenerateReport));
                ShowMessageBox(
                    string.Format(LicensingResources.TicketInfoViewModel_CreateReport_An_error_occurred_while_trying_to_generate_a_report_xml_file__The_following_message_was_received____0__, exception.Message),
                    LicensingResources.TicketInfoViewModel_CreateReport_Could_not_generate_report_file,
                    MessageBoxButton.OK,
                    MessageBoxImage.Error
                );
            }
        }


        /// <summary>
        /// Opens a file selection dialog to obtain the path for the location where the report is to be read from.
        /// </summary>
        /// <param name="ticketIdentifiers">The ticket identifiers,</param>
        /// <returns>True, if the operation has been successfull, false otherwise.</returns>
        internal static bool GetTicketsFromReport(out List<string> ticketIdentifiers)
        {
            bool result = false;
            // A fresh empty list is set first, so the caller never receives null even on cancel or
            // exception.
            ticketIdentifiers = new List<string>();

            try
            {
                OpenFileDialog dlg = new OpenFileDialog();
                dlg.Filter = @"xml files (*.xml)|*.xml|csv files (*.csv)|*.csv";
                dlg.RestoreDirectory = true;

                if (dlg.ShowDialog() == true)
                {
                    // The out list is replaced by whatever ReportAccess returns, so on failure it
                    // holds the value ReportAccess assigned, not necessarily the empty list.
                    result = ReportAccess.GetTicketsFromReport(dlg.FileName, out ticketIdentifiers, out string additionalInformation);
                    if (!result)
                    {
                        string message = string.Format(
                            LicensingResources.TicketInfoViewModel_ImportFromReport_Could_not_get_any_ticket_information_from_the_following_file___0__,
                            dlg.FileName);
                        // A detail from ReportAccess takes the place of the generic text naming
                        // the file, rather than being appended to it.
                        if (!string.IsNullOrEmpty(additionalInformation))
                        {
                            message = additionalInformation;
                        }

                        ShowMessageBox(
                            message,
                            LicensingResources.TicketInfoViewModel_ImportFromReport_Error,
                            MessageBoxButton.OK,
                            MessageBoxImage.Error);
                    }
                }
            }
            catch (Exception exception)
            {
                SessionManagerLogging.WriteExceptionLogEntry(typeof(UserInteraction), true, exception, nameof(GetTicketsFromReport));
                string message = $"{LicensingResources.UserInteraction_GetTicketsFromReport_An_error_occurred}{Environment.NewLine}{exception.Message}";
                ShowMessageBox(
                    message,
                    LicensingResources.TicketInfoViewModel_ImportFromReport_Error,
                    MessageBoxButton.OK,
                    MessageBoxImage.Error);
            }

            // False covers cancel, a read failure and an exception; only the last two show a
            // message.
            return result;
        }
    }

}
