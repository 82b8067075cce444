/*
 * Presents a hardware node for an Ethernet switch port as a bindable view model where the user
 * picks power state, master/slave mode and link speed from option tables read off the node. The
 * constructor reads each option table and current value, records the current display strings as a
 * baseline, and finds the plug-in module name on the node three levels up. Each setter compares
 * the choices with that baseline to add or remove the change indicator on the port name.
 * ApplyChanges writes changed settings back by reverse lookup of their keys and advances the
 * baseline only after each write succeeds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using torneTec.InterfaceDefinitions.PlatformManagement.PlatformInterfaces;

namespace torneTec.PlatformManagement.BasicControls.ViewModels {
    public class EthernetSwitchPort : ViewModelBase {
        #region Fields
        private IHardwareNode port;
        /// <summary>
        /// Each option table maps a raw hardware value to the display string shown in the selection
        /// lists; the selected properties hold display strings, not keys.
        /// </summary>
        private Dictionary<byte, string> powerOptions;
        private Dictionary<int, string> LinkspeedOptions;
        private Dictionary<byte, string> masterSlaveOptions;
        #endregion

        #region Constructor

        public EthernetSwitchPort(IHardwareNode port) {
            this.port = port;

            var property = port.GetProperty("RawDisplayName");
            // Kept separately so the change indicator can be appended to Name and later removed
            // again.
            this._initial_port_name = property?.Value?.ToString();
            this.Name = this._initial_port_name;

            property = port.GetProperty("IoModuleSlot");
            // The slot is unboxed directly, so the node must expose IoModuleSlot as a UInt32; it
            // is compared as a decimal string, e.g. slot 2 matches a SlotNumber entry of "2".
            var ioModuleSlot = (UInt32)property.Value;

            IDictionary<string, string> module;
            var moduleName = string.Empty;

            // The node three levels up describes up to two plug-in modules; the one whose
            // SlotNumber matches this port's slot supplies DSNumber as the module name.
            property = port.Parent.Parent.Parent.GetProperty("PlugInModule1");
            if (null != property) {
                module = property.Value as IDictionary<string, string>;
                if (null != module &&
                    module.ContainsKey("SlotNumber") &&
                    (module["SlotNumber"] == ioModuleSlot.ToString()) &&
                    module.ContainsKey("DSNumber")) {
                    moduleName = module["DSNumber"];
                }
            }

            // The second module is consulted only when the first gave no match.
            if (moduleName == string.Empty) {
                property = port.Parent.Parent.Parent.GetProperty("PlugInModule2");
                if (null != property) {
                    module = property.Value as IDictionary<string, string>;
                    if (null != module &&
                        module.ContainsKey("SlotNumber") &&
                        (module["SlotNumber"] == ioModuleSlot.ToString()) &&
                        module.ContainsKey("DSNumber")) {
                        moduleName = module["DSNumber"];
                    }
                }
            }

            this.ModuleName = moduleName;
            // Hidden rather than Collapsed keeps the label's layout space when no module matched.
            this.ModuleNameVisibility = (!string.IsNullOrEmpty(this.ModuleName)) ? Visibility.Visible : Visibility.Hidden;

            property = port.GetProperty("LinkSpeedOptions");
            this.LinkspeedOptions = property?.Value as Dictionary<int, string>;
            if (null != this.LinkspeedOptions && this.LinkspeedOptions.Count > 0) {
                this.IsEnabledLinkspeed = true;

                // The list shows display strings in the table's enumeration order.
                this.Linkspeeds = this.LinkspeedOptions.Values.ToArray();

                property = port.GetProperty("LinkSpeed");
                int linkspeedValue = 0;
                if (null != property && null != property.Value && (property.Value is int))
                {
                    linkspeedValue = (int)property.Value;
                    // Writes the backing field directly, bypassing the setter so the name is not
                    // marked as changed; if the raw value has no entry, the selection stays null.
                    LinkspeedOptions.TryGetValue(linkspeedValue, out this.linkSpeed);
                }
            }
            else {
                this.IsEnabledLinkspeed = false;
            }

            property = port.GetProperty("MasterSlaveModeOptions");
            this.masterSlaveOptions = property?.Value as Dictionary<byte, string>;
            if (null != this.masterSlaveOptions && this.masterSlaveOptions.Count > 0) {
                this.Modes = this.masterSlaveOptions.Values.ToArray();

                property = port.GetProperty("MasterSlaveMode");
                byte modeValue = 0;
                if (null != property && null != property.Value && (property.Value is byte)) {
                    modeValue = (byte)property.Value;
                    masterSlaveOptions.TryGetValue(modeValue, out this.mode);
                }
            } else {
                // When options exist this is left at the enum default, Visible.
                this.ModeVisibility = Visibility.Hidden;
            }

            property = port.GetProperty("PowerStateOptions");
            this.powerOptions = property?.Value as Dictionary<byte, string>;
            if (null != this.powerOptions && this.powerOptions.Count > 0) {
                this.PowerStates = this.powerOptions.Values.ToArray();
                this.IsEnabledPower = true;
            }
            else {
                this.IsEnabledPower = false;
            }

            property = port.GetProperty("PowerState");
            byte powerValue = 0;
            // The current power state is read only when a power table exists to translate it.
            if (null != this.powerOptions && null != property && null != property.Value && (property.Value is byte)) {
                powerValue = (byte)property.Value;
                this.powerOptions.TryGetValue(powerValue, out this.power);
            }
            // Baselines are taken after the backing fields are filled, so a freshly built port has
            // no changes; an unmatched value gives a null baseline.
            this._initial_power = this.Power;
            this._initial_mode = this.Mode;
            this._initial_linkspeed = this.Linkspeed;
        }
        #endregion

        #region Properties
        public bool IsEnabledPower { get; private set; }
        public bool IsEnabledLinkspeed { get; private set; }
        public bool IsEnabledMode { get; private set; }

        string _initial_power;
        string _initial_linkspeed;
        string _initial_mode;
        string _initial_port_name;

        public String Name { get; private set; }

        public string ModuleName { get; private set; }
        public string[] PowerStates { get; }

        string power;
        public string Power {
            get => power;

            set {
                power = value;
                // HasChanges covers all three settings, so reverting one keeps the indicator while
                // another still differs.
                if(this.HasChanges) {
                    Name = _initial_port_name + ChangeIndicator;
                }
                else {
                    Name = _initial_port_name;
                }
                OnPropertyChanged("Name");
                OnPropertyChanged("PowerChangeVisibility");
            }
        }

        public string ChangeIndicator => " *";

        string linkSpeed;
        public string Linkspeed {
            get => linkSpeed;

            set {
                linkSpeed = value;
                if (this.HasChanges) {
                    Name = _initial_port_name + ChangeIndicator;
                }
                else {
                    Name = _initial_port_name;
                }
                OnPropertyChanged("Name");
                OnPropertyChanged("LinkspeedChangeVisibility");
            }
        }

        public string[] Linkspeeds {
            get;
        }

        public string[] Modes {
            get;
        }

        string mode;
        public string Mode {
            get => mode;

            set {
                mode = value;
                if (this.HasChanges) {
                    Name = _initial_port_name + ChangeIndicator;
                }
                else {
                    Name = _initial_port_name;
                }
                OnPropertyChanged("Name");
                OnPropertyChanged("ModeChangeVisibility");
            }
        }

        public Visibility ModeVisibility { get; set; }
        public Visibility ModuleNameVisibility { get; set; }

        /// <summary>
        /// Visible only for a non-empty selection that differs from the baseline: baseline "A",
        /// selection "B" gives Visible; a null selection gives Hidden.
        /// </summary>
        public Visibility LinkspeedChangeVisibility {
            get => (!string.IsNullOrEmpty(this.Linkspeed)) ? (this.Linkspeed == _initial_linkspeed ? Visibility.Hidden : Visibility.Visible) : Visibility.Hidden;
        }

        public Visibility ModeChangeVisibility {
            get => (!string.IsNullOrEmpty(this.Mode)) ? (this.Mode == _initial_mode ? Visibility.Hidden : Visibility.Visible) : Visibility.Hidden;
        }

        public Visibility PowerChangeVisibility {
            get => (!string.IsNullOrEmpty(this.Power)) ? (this.Power == _initial_power ? Visibility.Hidden : Visibility.Visible) : Visibility.Hidden;
        }

        /// <summary>
        /// String inequality here compares values, so reselecting the original entry clears the
        /// change.
        /// </summary>
        internal bool HasChanges => this._initial_power != this.Power || this._initial_mode != this.Mode || this._initial_linkspeed != this.Linkspeed;




        #endregion

        #region Methods
        /// <summary>
        /// errorOccured is polled after every write; on true the method returns false at once,
        /// leaving that setting and any later ones pending with their old baseline, while earlier
        /// writes stay committed and are reported through anyChangesApplied. Returns true without
        /// writing when there is no port.
        /// </summary>
        internal bool ApplyChanges(Func<bool> errorOccured, out bool anyChangesApplied) {
            anyChangesApplied = false;
            if (null != this.port) {
                if (this._initial_power != this.Power) {
                    // Reverse lookup by display string; with duplicate strings the first entry
                    // wins, and with no match the default pair gives key 0.
                    var value = this.powerOptions.FirstOrDefault(x => x.Value == this.Power);
                    port.SetProperty("PowerState", value.Key);
                    if (errorOccured()) {
                        return false;
                    }
                    this._initial_power = this.Power;
                    OnPropertyChanged("PowerChangeVisibility");
                    anyChangesApplied = true;
                }

                if (this._initial_mode != this.Mode) {
                    var value = this.masterSlaveOptions.FirstOrDefault(x => x.Value == this.Mode);
                    port.SetProperty("MasterSlaveMode", value.Key);
                    if (errorOccured()) {
                        return false;
                    }
                    this._initial_mode = this.Mode;
                    OnPropertyChanged("ModeChangeVisibility");
                    anyChangesApplied = true;
                }

                if (this._initial_linkspeed != this.Linkspeed) {
                    var value = this.LinkspeedOptions.FirstOrDefault(x => x.Value == this.Linkspeed);
                    port.SetProperty("LinkSpeed", value.Key);
                    if (errorOccured()) {
                        return false;
                    }
                    this._initial_linkspeed = this.Linkspeed;
                    OnPropertyChanged("LinkspeedChangeVisibility");
                    anyChangesApplied = true;
                }
            }


            // Name is only reset here once every setting matches its new baseline; a partial apply
            // leaves the indicator on.
            if(!HasChanges) {
                this.Name = this._initial_port_name;
                OnPropertyChanged("Name");
            }

            return true;
        }
        
        #endregion
    }
}
