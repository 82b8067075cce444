using Prism.Commands;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using torneTec.InstallationManager.Core.Properties;
using torneTec.InstallationManager.ViewModels;
using System.Windows.Input;

namespace torneTec.InstallationManager.Core.ViewModels
{
    /// <summary>
    /// Provides the properties for configuring the Installation Overview. 
    /// </summary>
    public class InstallationsVisisbilityViewModel : INotifyPropertyChanged
    {
        public InstallationsVisisbilityViewModel()
        {
            // The order of adding sets the order in PropertyItems and so in the dialog. Every
            // column starts visible until LoadSettings overrides it.
            Type = new BoolPropertyViewModel("Type", true, "Type");
            propertyItems.Add(Type);
            Version = new BoolPropertyViewModel("Version", true, "Version");
            propertyItems.Add(Version);
            State = new BoolPropertyViewModel("State", true, "State");
            propertyItems.Add(State);
            Release = new BoolPropertyViewModel("Release", true, "Release");
            propertyItems.Add(Release);
            Path = new BoolPropertyViewModel("Path", true, "Path");
            propertyItems.Add(Path);

            ResetCommand = new DelegateCommand(Reset);

            // Stored values replace the defaults above. If loading fails, the columns not yet read
            // keep their defaults.
            LoadSettings();

            // Store the column visibility when the process exits normally.
            AppDomain.CurrentDomain.ProcessExit += (sender, e) => SaveSettings();
        }

        ~InstallationsVisisbilityViewModel()
        {
            // Settings are also saved when the garbage collector finalizes this object.
            SaveSettings();
        }
           
        private readonly List<BoolPropertyViewModel> propertyItems = new List<BoolPropertyViewModel>();

        /// <summary>
        /// Form ViewModel to visualize the state of the "Type" column.
        /// </summary>
        public BoolPropertyViewModel Type { get; }

        /// <summary>
        /// Form ViewModel to visualize the state of the "Version" column.
        /// </summary>
        public BoolPropertyViewModel Version { get; }

        /// <summary>
        /// Form ViewModel to visualize the state of the "State" column.
        /// </summary>
        public BoolPropertyViewModel State { get; }

        /// <summary>
        /// Form ViewModel to visualize the state of the "Release" column.
        /// </summary>
        public BoolPropertyViewModel Release { get; }

        /// <summary>
        /// Form ViewModel to visualize the state of the "Path" column.
        /// </summary>
        public BoolPropertyViewModel Path { get; }

        /// <summary>
        /// Collection of all properties that can be configured and in the order of their appearance.
        /// This list is intended to be used by the ConfigureBooleanPropertiesDialog.
        /// </summary>
        public List<BoolPropertyViewModel> PropertyItems
        {
            get
            {
                return propertyItems;
            }
        }

        /// <summary>
        /// Command to reset to default settings 
        /// </summary>
        public ICommand ResetCommand { get; }

        /// <summary>
        /// Will be evaluated by the form ConfigureBooleanPropertiesDialog. 
        /// </summary>
        public bool SupportsResetCommand { get { return true; } }

        /// <summary>
        /// Load the stored settings (Persistence) for the PropertyItemsSource.
        /// </summary>
        private void LoadSettings()
        {
            try
            {
                // Using settings
                Type.Value = Settings.Default.InstallationOverview_Type_Visible;
                Version.Value = Settings.Default.InstallationOverview_Version_Visible;
                State.Value = Settings.Default.InstallationOverview_State_Visible;
                Release.Value = Settings.Default.InstallationOverview_Release_Visible;
                Path.Value = Settings.Default.InstallationOverview_Path_Visible;
            }
            catch (Exception ex)
            {
                SessionManager.SessionManagerLogging.WriteExceptionLogEntry(GetType(), true, ex, "LoadSettings");
            }
        }

        /// <summary>
        /// Save the Information concerning the column visibility.
        /// </summary>
        private void SaveSettings()
        {
            try
            {
                Settings.Default.InstallationOverview_Type_Visible = Type.Value;
                Settings.Default.InstallationOverview_Version_Visible = Version.Value;
                Settings.Default.InstallationOverview_State_Visible = State.Value;
                Settings.Default.InstallationOverview_Release_Visible = Release.Value;
                Settings.Default.InstallationOverview_Path_Visible = Path.Value;
                Settings.Default.Save();
            }
            catch (Exception ex)
            {
                SessionManager.SessionManagerLogging.WriteExceptionLogEntry(GetType(), true, ex, "SaveSettings");
            }
        }

        /// <summary>
        /// Resets the values within the ViewModel.
        /// Changes are not directly saved within the settings.
        /// </summary>
        private void Reset()
        {
            // Resets only the column visibility to the default values of the settings.
            Type.Value = DefaultOf("InstallationOverview_Type_Visible");
            Version.Value = DefaultOf("InstallationOverview_Version_Visible");
            State.Value = DefaultOf("InstallationOverview_State_Visible");
            Release.Value = DefaultOf("InstallationOverview_Release_Visible");
            Path.Value = DefaultOf("InstallationOverview_Path_Visible");
        }

        private static bool DefaultOf(string name)
        {
            return bool.Parse((string)Settings.Default.Properties[name].DefaultValue);
        }

        #region INotifyPropertyChanged Stuff

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// CallerMemberName fills in the calling member's name when none is given.
        /// </summary>
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion
    }
}
