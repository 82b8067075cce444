using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using torneTec.InterfaceDefinitions.PlatformManagement;

namespace torneTec.PlatformManagement.BasicControls.ViewModels
{
    /// <summary>
    /// A platform of the recent hardware as the manage dialog lists it: its name, type, serial
    /// number and the configured additional entries, its members as children. Checking or
    /// unchecking it (<see cref="IsActivated"/>) goes through the dialog's activate and deactivate
    /// handlers, which set <see cref="IsActive"/>.
    /// </summary>
    public class RecentPlatformConfigurationItem : INotifyPropertyChanged
    {
        private readonly Func<IEnumerable<RecentPlatformConfigurationItem>, bool> _activate;
        private readonly Func<IEnumerable<RecentPlatformConfigurationItem>, bool> _deactivate;
        private bool _isActive;
        private bool _isExpanded;
        private bool _isSelected;
        private bool _isWakeOnLanChecked;
        private bool _isWakeOnLanForAllChecked;

        public RecentPlatformConfigurationItem(Func<IEnumerable<RecentPlatformConfigurationItem>, bool> activate, Func<IEnumerable<RecentPlatformConfigurationItem>, bool> deactivate)
        {
            _activate = activate;
            _deactivate = deactivate;
        }

        public IPlatformRegisterInfo SourceItem { get; set; }

        public string Name { get; set; }

        public string ItemType { get; set; }

        public string SerialNumber { get; set; }

        public string HostName { get; set; }

        public string DSNumber { get; set; }

        public ObservableCollection<AdditionalConfigurationItem> AdditionalConfiguration { get; } = new ObservableCollection<AdditionalConfigurationItem>();

        public ObservableCollection<RecentPlatformConfigurationItem> Children { get; } = new ObservableCollection<RecentPlatformConfigurationItem>();

        public bool IsActive
        {
            get { return _isActive; }
            set { Set(ref _isActive, value, nameof(IsActive)); OnPropertyChanged(nameof(IsActivated)); }
        }

        /// <summary>
        /// The check box of the item: a change asks the dialog's handler, which may refuse it.
        /// </summary>
        public bool IsActivated
        {
            get { return _isActive; }
            set
            {
                if (value != _isActive)
                {
                    var handler = value ? _activate : _deactivate;
                    if (handler != null)
                    {
                        handler(new[] { this });
                    }
                    else
                    {
                        IsActive = value;
                    }
                }
            }
        }

        public bool IsExpanded
        {
            get { return _isExpanded; }
            set { Set(ref _isExpanded, value, nameof(IsExpanded)); }
        }

        public bool IsSelected
        {
            get { return _isSelected; }
            set { Set(ref _isSelected, value, nameof(IsSelected)); }
        }

        public bool IsWakeOnLanChecked
        {
            get { return _isWakeOnLanChecked; }
            set { Set(ref _isWakeOnLanChecked, value, nameof(IsWakeOnLanChecked)); }
        }

        public bool IsWakeOnLanForAllChecked
        {
            get { return _isWakeOnLanForAllChecked; }
            set
            {
                Set(ref _isWakeOnLanForAllChecked, value, nameof(IsWakeOnLanForAllChecked));
                foreach (var child in Children)
                {
                    child.IsWakeOnLanChecked = value;
                }
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        private void Set<T>(ref T field, T value, string propertyName)
        {
            if (!EqualityComparer<T>.Default.Equals(field, value))
            {
                field = value;
                OnPropertyChanged(propertyName);
            }
        }
    }

    /// <summary>
    /// An additional entry of a listed platform: the configured display text and the value.
    /// </summary>
    public class AdditionalConfigurationItem
    {
        public AdditionalConfigurationItem(string displayText, string value)
        {
            DisplayText = displayText;
            Value = value;
        }

        public string DisplayText { get; }

        public string Value { get; }
    }

    /// <summary>
    /// A platform as the Wake-on-LAN dialog lists it; selecting it marks it for the wake-up call.
    /// </summary>
    public class RecentPlatformConfigurationItemWOL : RecentPlatformConfigurationItem
    {
        private bool _checkedAll;

        public RecentPlatformConfigurationItemWOL(Func<IEnumerable<RecentPlatformConfigurationItem>, bool> activate, Func<IEnumerable<RecentPlatformConfigurationItem>, bool> deactivate)
            : base(activate, deactivate)
        {
        }

        /// <summary>The name of the platform that the listed member belongs to.</summary>
        public string NameParent { get; set; }

        /// <summary>The list that the item is shown in.</summary>
        public ObservableCollection<RecentPlatformConfigurationItemWOL> ViewModel { get; set; }

        /// <summary>
        /// Set on every item when all are selected (true) or not (false).
        /// </summary>
        public bool CheckedAll
        {
            get { return _checkedAll; }
            set
            {
                _checkedAll = value;
                OnPropertyChanged(nameof(CheckedAll));
            }
        }
    }

    /// <summary>
    /// An additional entry of a platform in the Wake-on-LAN dialog.
    /// </summary>
    public class AdditionalConfigurationItemWOL : AdditionalConfigurationItem
    {
        public AdditionalConfigurationItemWOL(string displayText, string value) : base(displayText, value)
        {
        }
    }
}
