/*
 * Fills the final setup page with a title, a message text, an optional link to the log path and an
 * optional reboot notice. The texts come from GetMessage, which reads RunMode and FinishState from
 * DialogConnector.Obj. The constructor runs GetMessage once and again on every ContentChanged. The
 * UserWantsReboot event only makes the reboot notice visible. GetMessage is static and also
 * returns the title on its own, so it can be called without an instance.
 */
using torneTec.SetupGen.MasterSetup.Base.Enums;
using torneTec.SetupGen.MasterSetup.Commands;
using torneTec.SetupGen.MasterSetup.DialogConfiguration;
using torneTec.SetupGen.MasterSetup.Properties;
using torneTec.SetupGen.Helpers;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;

namespace torneTec.SetupGen.MasterSetup.ViewModels
{
    public class FinishViewModel : BaseViewModel, INotifyPropertyChanged
    {
        #region Properties

        /// <summary>
        /// Declared again here, so it hides the base class's __CloseCommand; bindings to this type
        /// use this one.
        /// </summary>
        public ICommand __CloseCommand { get; set; }

        public ICommand __OpenLogsCommand { get; set; }

        private string _messageTitle = string.Empty;
        public string __MessageTitle
        {
            get { return _messageTitle; }
            set
            {
                if (_messageTitle == value) return;
                _messageTitle = value;
                OnPropertyChanged();
            }
        }

        private string _messageText = string.Empty;
        public string __MessageText
        {
            get { return _messageText; }
            set
            {
                if (_messageText == value) return;
                _messageText = value;
                OnPropertyChanged();
            }
        }

        private string _messageLink = string.Empty;
        public string __MessageLink
        {
            get { return _messageLink; }
            set
            {
                if (_messageLink == value) return;
                _messageLink = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Stays collapsed until GetMessage handles any finish state other than FINISHED_OK.
        /// </summary>
        private Visibility _messageLinkVisible = Visibility.Collapsed;
        public Visibility __MessageLinkVisible
        {
            get { return _messageLinkVisible; }
            set
            {
                if (_messageLinkVisible == value) return;
                _messageLinkVisible = value;
                OnPropertyChanged();
            }
        }

        private string _messageReboot;
        public string __MessageReboot
        {
            get { return _messageReboot; }
            set
            {
                if (_messageReboot == value) return;
                _messageReboot = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Stays collapsed until UserWantsReboot fires. Neither GetMessage nor anything else in
        /// this class collapses it again.
        /// </summary>
        private Visibility _messageRebootVisible = Visibility.Collapsed;
        public Visibility __MessageRebootVisible
        {
            get { return _messageRebootVisible; }
            set
            {
                if (_messageRebootVisible == value) return;
                _messageRebootVisible = value;
                OnPropertyChanged();
            }
        }

        #endregion Properties

        #region Ctor

        public FinishViewModel()
        {
            __CloseCommand = new CloseButtonCommand(false, true);
            __OpenLogsCommand = new UrlCommand();
            // Set once; after this only its visibility changes.
            __MessageReboot = Resources.The_system_will_reboot_after_closing_the_setup;

            // Running GetMessage again on each content change keeps the texts in step with later
            // RunMode or FinishState values.
            DialogConnector.Obj.ContentChanged += (sender, args) =>
            {
                GetMessage(this);
            };
            DialogConnector.Obj.UserWantsReboot += (sender, args) =>
            {
                __MessageRebootVisible = Visibility.Visible;
            };

            // Initial fill, so the page has text before any event fires.
            GetMessage(this);
        }

        #endregion Ctor

        #region Methods

        internal static String GetMessage(FinishViewModel @this = null)
        {
            string action;
            switch (DialogConnector.Obj.RunMode)
            {
                case InstallStateEnum.INSTALL:
                    action = Resources.Installation;
                    break;

                case InstallStateEnum.CHANGE:
                    action = Resources.Modification;
                    break;

                case InstallStateEnum.REPAIR:
                    action = Resources.Repair_operation;
                    break;

                case InstallStateEnum.REMOVE:
                    action = Resources.Uninstallation;
                    break;

                // Any run mode other than the four listed falls back to the generic Action word.
                default:
                    action = Resources.Action;
                    break;
            }

            switch (DialogConnector.Obj.FinishState)
            {
                case FinishStateEnum.FINISHED_OK:
                    if (@this != null)
                    {
                        @this.__MessageText = string.Empty;

                        @this.__MessageTitle =
                            String.Format(Resources.Installation_successful, action);
                        @this.__MessageText = Resources.Hit_close_button;
                        @this.__MessageLink = string.Empty;
                        @this.__MessageLinkVisible = Visibility.Collapsed;
                    }
                    return String.Format(Resources.Installation_successful, action);

                case FinishStateEnum.FINISHED_WITH_WARNINGS:
                    if (@this != null)
                    {
                        // Cleared first because the reboot line is assigned and the log hint
                        // appended with +=. Without this, a second call after ContentChanged would
                        // stack the new message onto the old one.
                        @this.__MessageText = string.Empty;

                        @this.__MessageTitle =
                            String.Format(Resources.Installation_partial_successful, action);

                        // The result is read as a code. 1 puts the plain restart line first, 2 the
                        // as-admin restart line, and any other value adds no restart line. With 2,
                        // for example, the text is the admin restart line, a newline, then the log
                        // files hint.
                        var isRebootRequired = RebootRequired.CheckIsPreviousRebootRequiredEx();
                        if (isRebootRequired == 1)
                        {
                            @this.__MessageText = Resources.FinishViewModel_GetMessage_To_complete_the_setup__restart_your_computer_ + Environment.NewLine;
                        }
                        else if (isRebootRequired == 2)
                        {
                            @this.__MessageText = Resources.FinishViewModel_GetMessage_To_complete_the_setup__restart_your_computer_as_admin + Environment.NewLine;
                        }

                        @this.__MessageText += Resources.See_log_files_for_details;
                        // The log path is shown as a visible link for every finish state except
                        // FINISHED_OK.
                        @this.__MessageLink = DialogConnector.Obj.LogPath;
                        @this.__MessageLinkVisible = Visibility.Visible;
                    }
                    return String.Format(Resources.Installation_partial_successful, action);

                case FinishStateEnum.FINISHED_WITH_EXCEPTION:
                    if (@this != null)
                    {
                        // Same reset and reboot handling as the warnings branch; only the title
                        // format differs.
                        @this.__MessageText = string.Empty;

                        @this.__MessageTitle =
                            String.Format(Resources.Installation_failed, action);

                        var isRebootRequired = RebootRequired.CheckIsPreviousRebootRequiredEx();
                        if (isRebootRequired == 1)
                        {
                            @this.__MessageText = Resources.FinishViewModel_GetMessage_To_complete_the_setup__restart_your_computer_ + Environment.NewLine;
                        }
                        else if (isRebootRequired == 2)
                        {
                            @this.__MessageText = Resources.FinishViewModel_GetMessage_To_complete_the_setup__restart_your_computer_as_admin + Environment.NewLine;
                        }

                        @this.__MessageText += Resources.See_log_files_for_details;
                        @this.__MessageLink = DialogConnector.Obj.LogPath;
                        @this.__MessageLinkVisible = Visibility.Visible;
                    }
                    return String.Format(Resources.Installation_failed, action);

                default:
                    if (@this != null)
                    {
                        @this.__MessageText = string.Empty;

                        // Any FinishState not listed above gets the undefined-state title, with
                        // the same reboot and log handling as a failure.
                        @this.__MessageTitle = String.Format(Resources.Installation_state_undefined, action);

                        var isRebootRequired = RebootRequired.CheckIsPreviousRebootRequiredEx();
                        if (isRebootRequired == 1)
                        {
                            @this.__MessageText = Resources.FinishViewModel_GetMessage_To_complete_the_setup__restart_your_computer_ + Environment.NewLine;
                        }
                        else if (isRebootRequired == 2)
                        {
                            @this.__MessageText = Resources.FinishViewModel_GetMessage_To_complete_the_setup__restart_your_computer_as_admin + Environment.NewLine;
                        }

                        @this.__MessageText += Resources.See_log_files_for_details;
                        @this.__MessageLink = DialogConnector.Obj.LogPath;
                        @this.__MessageLinkVisible = Visibility.Visible;
                    }
                    return String.Format(Resources.Installation_state_undefined, action);
            }
        }

        #endregion Methods
    }
}
