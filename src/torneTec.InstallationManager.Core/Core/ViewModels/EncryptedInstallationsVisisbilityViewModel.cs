using System;
using System.Collections.Generic;
using ComponentModel = System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using torneTec.InstallationManager.Core.Properties;
using torneTec.InstallationManager.ViewModels;
using torneTec.SessionManager;
using Prism.Commands;

namespace torneTec.InstallationManager.Core.ViewModels
{
    /// <summary>
    /// Visibility switches for the columns of the encrypted installations view, one item per
    /// column. Values are loaded from user settings when the object is created and written back
    /// when an item changes.
    /// </summary>
    public class EncryptedInstallationsVisisbilityViewModel : ComponentModel.INotifyPropertyChanged
    {
        /// <summary>
        /// Items are added in the constructor in this order. PropertyItems exposes the same list,
        /// so this is also the order in which it is enumerated.
        /// </summary>
        private readonly List<BoolPropertyViewModel> propertyItems = new List<BoolPropertyViewModel>();

        private bool isLoading;

        public EncryptedInstallationsVisisbilityViewModel()
        {
            Type = new BoolPropertyViewModel("Type", false, "Type");
            propertyItems.Add(Type);

            Version = new BoolPropertyViewModel("Version", true, "Version");
            propertyItems.Add(Version);

            State = new BoolPropertyViewModel("State", false, "State");
            propertyItems.Add(State);

            Release = new BoolPropertyViewModel("Release", false, "Release");
            propertyItems.Add(Release);

            Path = new BoolPropertyViewModel("Path", false, "Path");
            propertyItems.Add(Path);

            EncryptedArchivesCount = new BoolPropertyViewModel("EncryptedArchivesCount", true, "#On Disk");
            propertyItems.Add(EncryptedArchivesCount);

            DecryptedArchivesCount = new BoolPropertyViewModel("DecryptedArchivesCount", true, "#Decrypted");
            propertyItems.Add(DecryptedArchivesCount);

            DecryptedArchivesOutOfDateCount = new BoolPropertyViewModel("DecryptedArchivesOutOfDateCount", true, "#Out of Date");
            propertyItems.Add(DecryptedArchivesOutOfDateCount);

            DecryptionStateLongInfo = new BoolPropertyViewModel("DecryptionStateLongInfo", false, "Info");
            propertyItems.Add(DecryptionStateLongInfo);

            DecryptionProgress = new BoolPropertyViewModel("DecryptionProgress", true, "Decryption Progress");
            propertyItems.Add(DecryptionProgress);

            DecryptionResult = new BoolPropertyViewModel("DecryptionResult", true, "Decryption Result");
            propertyItems.Add(DecryptionResult);

            ResetCommand = new DelegateCommand(Reset);
            
            // This must run after all items exist, because it assigns a Value to each of them.
            LoadSettings();

            foreach (var item in propertyItems)
            {
                item.PropertyChanged += OnItemPropertyChanged;
            }
        }

        private void OnItemPropertyChanged(object sender, ComponentModel.PropertyChangedEventArgs e)
        {
            if (!isLoading)
            {
                SaveSettings();
            }
        }

        public BoolPropertyViewModel Type { get; }

        public BoolPropertyViewModel Version { get; }

        public BoolPropertyViewModel State { get; }

        public BoolPropertyViewModel Release { get; }

        public BoolPropertyViewModel Path { get; }

        public BoolPropertyViewModel EncryptedArchivesCount { get; }

        public BoolPropertyViewModel DecryptedArchivesCount { get; }

        public BoolPropertyViewModel DecryptedArchivesOutOfDateCount { get; }

        public BoolPropertyViewModel DecryptionStateLongInfo { get; }

        public BoolPropertyViewModel DecryptionProgress { get; }

        public BoolPropertyViewModel DecryptionResult { get; }

        public List<BoolPropertyViewModel> PropertyItems => propertyItems;

        public ICommand ResetCommand { get; }

        public bool SupportsResetCommand => true;

        public event ComponentModel.PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// If an assignment throws, the remaining items keep their previous values, and the
        /// exception is logged.
        /// </summary>
        private void LoadSettings()
        {
            isLoading = true;
            try
            {
                Type.Value = Properties.Settings.Default.EncryptedParts_Type_Visible;
                Version.Value = Properties.Settings.Default.EncryptedParts_Version_Visible;
                State.Value = Properties.Settings.Default.EncryptedParts_State_Visible;
                Release.Value = Properties.Settings.Default.EncryptedParts_Release_Visible;
                Path.Value = Properties.Settings.Default.EncryptedParts_Path_Visible;

                EncryptedArchivesCount.Value = Properties.Settings.Default.EncryptedParts_EncryptedArchivesCount_Visible;
                DecryptedArchivesCount.Value = Properties.Settings.Default.EncryptedParts_DecryptedArchivesCount_Visible;
                // The setting name has no "Count" in it. SaveSettings uses the same name, so the
                // two stay paired.
                DecryptedArchivesOutOfDateCount.Value = Properties.Settings.Default.EncryptedParts_DecryptedArchivesOutOfDate_Visible;

                DecryptionStateLongInfo.Value = Properties.Settings.Default.EncryptedParts_DecryptionStateLongInfo_Visible;
                DecryptionProgress.Value = Properties.Settings.Default.EncryptedParts_DecryptionProgress_Visible;
                DecryptionResult.Value = Properties.Settings.Default.EncryptedParts_DecryptionResult_Visible;
            }
            catch (System.Exception exc)
            {
                SessionManagerLogging.WriteExceptionLogEntry(GetType(), true, exc);
            }
            isLoading = false;
        }

        /// <summary>
        /// If an assignment throws, the values assigned before it remain in memory but Save is not
        /// reached, and the exception is logged.
        /// </summary>
        private void SaveSettings()
        {
            try
            {
                Properties.Settings.Default.EncryptedParts_Type_Visible = Type.Value;
                Properties.Settings.Default.EncryptedParts_Version_Visible = Version.Value;
                Properties.Settings.Default.EncryptedParts_State_Visible = State.Value;
                Properties.Settings.Default.EncryptedParts_Release_Visible = Release.Value;
                Properties.Settings.Default.EncryptedParts_Path_Visible = Path.Value;

                Properties.Settings.Default.EncryptedParts_EncryptedArchivesCount_Visible = EncryptedArchivesCount.Value;
                Properties.Settings.Default.EncryptedParts_DecryptedArchivesCount_Visible = DecryptedArchivesCount.Value;
                Properties.Settings.Default.EncryptedParts_DecryptedArchivesOutOfDate_Visible = DecryptedArchivesOutOfDateCount.Value;

                Properties.Settings.Default.EncryptedParts_DecryptionStateLongInfo_Visible = DecryptionStateLongInfo.Value;
                Properties.Settings.Default.EncryptedParts_DecryptionProgress_Visible = DecryptionProgress.Value;
                Properties.Settings.Default.EncryptedParts_DecryptionResult_Visible = DecryptionResult.Value;

                Properties.Settings.Default.Save();
            }
            catch (System.Exception exc)
            {
                SessionManagerLogging.WriteExceptionLogEntry(GetType(), true, exc);
            }
        }

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new ComponentModel.PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Restores the defaults of this view's column settings only and then copies them into the
        /// items. The reset values are not saved here.
        /// </summary>
        private void Reset()
        {
            foreach (System.Configuration.SettingsProperty property in Settings.Default.Properties)
            {
                if (property.Name.StartsWith("EncryptedParts_"))
                {
                    Settings.Default[property.Name] = bool.Parse((string)property.DefaultValue);
                }
            }
            LoadSettings();
        }
    }
}
