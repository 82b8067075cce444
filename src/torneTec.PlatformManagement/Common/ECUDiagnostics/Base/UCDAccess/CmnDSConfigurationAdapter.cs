/*
 * Maps typed module settings onto a settings store obtained from a service provider, and exposes
 * them to COM through ICmnDSConfigurationAdapter. Initialize stores a module type. Each property
 * accessor turns that type into a section path through TypeSectionMapping, then reads or writes
 * one named value through the shared reader or writer. Reads fall back to an entry in
 * DefaultValues keyed by section and name, so every value that is read needs a matching default.
 * The class also converts between enumerables and comma-separated text.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;
using torneTec.Common.Configuration;

namespace torneTec.Common.ECUDiagnostics.Base.UCDAccess
{
    /// <summary>
    /// This class handles the mapping of settings on the settings management.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("A2B758BA-AE6D-425B-B5A8-9796000802A1")]
    [ComVisible(true)]
    [ComDefaultInterface(typeof(ICmnDSConfigurationAdapter))]
    public class CmnDSConfigurationAdapter : ICmnDSConfigurationAdapter
    {
        /// <summary>
        /// Both list conversions use this character, so text produced by one splits back in the
        /// other.
        /// </summary>
        private const char StringListSeparatorChar = ',';
        private readonly IReadSettings settingsReader;
       private readonly IWriteSettings settingsWriter;
        /// <summary>
        /// Only Initialize sets this, and every property accessor maps it to a section, so
        /// Initialize has to run first with a type present in TypeSectionMapping.
        /// </summary>
        private ModuleTypes type;

        /// <summary>
        /// This class handles the mapping of settings on the settings management.
        /// </summary>
        public CmnDSConfigurationAdapter()
        {
            torneTec.Common.ServiceProvider.ServiceProvider serviceProvider = new torneTec.Common.ServiceProvider.ServiceProvider();
            // The as casts yield null if the returned object lacks the interface; the first read
            // or write through that field then throws NullReferenceException.
            settingsReader = serviceProvider.GetService(typeof(IReadSettings).GUID) as IReadSettings;
            settingsWriter = serviceProvider.GetService(typeof(IWriteSettings).GUID) as IWriteSettings;
        }

        /// <inheritdoc/>
        public int ConfigureMAPortRefreshInterfaces
        {
            get
            {
                string section = this.GetModuleSection(type);
                string fullSectionPath = GetFullSectionPath(section, string.Empty);
                // For XILAPIMAPort this reads ConfigureMAPortRefreshInterfaces in section
                // Platforms\XILAPIMAPort, passing 1 from DefaultValues as the fallback. The cast
                // unboxes the int that an Int32 read returns.
                return (int)this.ReadValueFromConfiguration(fullSectionPath, "ConfigureMAPortRefreshInterfaces", SettingsValueType.SettingsValueType_Int32);
            }

            set
            {
                string section = this.GetModuleSection(type);
                string fullSectionPath = GetFullSectionPath(section, string.Empty);
                // Writes need no default, so the setter skips DefaultValues and passes the boxed
                // int straight to the writer.
                this.WriteValueToConfiguration(fullSectionPath, "ConfigureMAPortRefreshInterfaces", value, SettingsValueType.SettingsValueType_Int32);
            }
        }

        /// <inheritdoc/>
        public int ConfigureMAPortStartUp
        {
            get
            {
                string section = this.GetModuleSection(type);
                string fullSectionPath = GetFullSectionPath(section, string.Empty);
                return (int)this.ReadValueFromConfiguration(fullSectionPath, "ConfigureMAPortStartUp", SettingsValueType.SettingsValueType_Int32);
            }

            set
            {
                string section = this.GetModuleSection(type);
                string fullSectionPath = GetFullSectionPath(section, string.Empty);
                this.WriteValueToConfiguration(fullSectionPath, "ConfigureMAPortStartUp", value, SettingsValueType.SettingsValueType_Int32);
            }
        }

        /// <inheritdoc/>
        public string ConvertListToString(IEnumerable enumerable)
        {
            StringBuilder result = new StringBuilder();

            // Each item is appended as its text followed by a comma, so a non-empty result ends in
            // a separator: the items 1 and 2 give "1,2,", and an empty sequence gives an empty
            // string.
            foreach (object current in enumerable)
            {
                result.Append(current);
                result.Append(StringListSeparatorChar);
            }

            return result.ToString();
        }

        /// <inheritdoc/>
        public IEnumerable ConvertStringToList(string textList)
        {
            // Splitting keeps empty parts, so "1,2," comes back as "1", "2" and an empty string,
            // and an empty string gives one empty element; a null textList throws
            // NullReferenceException.
            string[] result = textList.Split(new[] { StringListSeparatorChar });
            return result;
        }

        /// <inheritdoc/>
        public void Initialize(ModuleTypes type)
        {
            this.type = type;
        }

        /// <summary>
        /// Keys are the section path, a backslash and the value name, exactly as GetDefaultValue
        /// builds them. A read of any name without an entry here throws KeyNotFoundException. The
        /// values are boxed ints, which the Int32 read unboxes.
        /// </summary>
        private static readonly Dictionary<string, object> DefaultValues = new Dictionary<string, object>
            {
                {@"Platforms\XILAPIMAPort\ConfigureMAPortStartUp", 0 },
                {@"Platforms\XILAPIMAPort\ConfigureMAPortRefreshInterfaces", 1 },
            };

        private static readonly char PathSeparator = '\\';

        /// <summary>
        /// XILAPIMAPort is the only mapped type; GetModuleSection throws KeyNotFoundException for
        /// any other module type.
        /// </summary>
        private static readonly Dictionary<ModuleTypes, string> TypeSectionMapping = new Dictionary<ModuleTypes, string>
        {
            {ModuleTypes.XILAPIMAPort, @"Platforms\XILAPIMAPort"}
        };

        private object GetDefaultValue(string section, string name)
        {
            // Section Platforms\XILAPIMAPort with name ConfigureMAPortStartUp gives the key
            // Platforms\XILAPIMAPort\ConfigureMAPortStartUp, whose default is 0.
            return DefaultValues[section + PathSeparator + name];
        }

        private string GetFullSectionPath(string section, string subsection)
        {
            // An empty subsection leaves the section unchanged, which is how both properties call
            // this; section A with subsection B gives A\B.
            return section + (subsection.Length > 0 ? PathSeparator + subsection : string.Empty);
        }

        private string GetModuleSection(ModuleTypes type)
        {
            return TypeSectionMapping[type];
        }

        private object ReadValueFromConfiguration(string section, string name, SettingsValueType valueType)
        {
            object defaultValue = this.GetDefaultValue(section, name);
            return this.ReadValueFromConfiguration(section, name, valueType, defaultValue);
        }

        private object ReadValueFromConfiguration(string section, string name, SettingsValueType valueType, object defaultValue)
        {
            object resultValue;
            // Each case unboxes the default with a cast, and unboxing succeeds only when the boxed
            // value has exactly that type. A default stored as int therefore works for the Int32
            // case but throws InvalidCastException for, say, the Int64 or Float64 case.
            switch (valueType)
            {
                case SettingsValueType.SettingsValueType_Int32:
                    resultValue = settingsReader.ReadInt32(section, name, (Int32)defaultValue);
                    break;
                case SettingsValueType.SettingsValueType_Int64:
                    resultValue = this.settingsReader.ReadInt64(section, name, (Int64)defaultValue);
                    break;
                case SettingsValueType.SettingsValueType_UInt32:
                    resultValue = this.settingsReader.ReadUInt32(section, name, (UInt32)defaultValue);
                    break;
                case SettingsValueType.SettingsValueType_UInt64:
                    resultValue = this.settingsReader.ReadUInt64(section, name, (UInt32)defaultValue);
                    break;
                case SettingsValueType.SettingsValueType_Float64:
                    resultValue = this.settingsReader.ReadFloat64(section, name, (Double)defaultValue);
                    break;
                case SettingsValueType.SettingsValueType_Float32:
                    resultValue = this.settingsReader.ReadFloat32(section, name, (float)defaultValue);
                    break;
                case SettingsValueType.SettingsValueType_String:
                    resultValue = this.settingsReader.ReadString(section, name, defaultValue.ToString());
                    break;
                default:
                    // A value type with no case here throws rather than returning an unset value.
                    throw new ArgumentOutOfRangeException();
            }

            return resultValue;
        }

        private void WriteValueToConfiguration(string section, string name, object value, SettingsValueType valueType)
        {
            // The casts unbox the value, so it must be boxed as exactly the type that valueType
            // names; the properties pass ints with Int32.
            switch (valueType)
            {
                case SettingsValueType.SettingsValueType_Int32:
                    this.settingsWriter.WriteInt32(section, name, (Int32)value);
                    break;
                case SettingsValueType.SettingsValueType_Int64:
                    this.settingsWriter.WriteInt64(section, name, (Int64)value);
                    break;
                case SettingsValueType.SettingsValueType_UInt32:
                    this.settingsWriter.WriteUInt32(section, name, (UInt32)value);
                    break;
                case SettingsValueType.SettingsValueType_UInt64:
                    this.settingsWriter.WriteUInt64(section, name, (UInt32)value);
                    break;
                case SettingsValueType.SettingsValueType_Float64:
                    this.settingsWriter.WriteFloat64(section, name, (double)value);
                    break;
                case SettingsValueType.SettingsValueType_Float32:
                    this.settingsWriter.WriteFloat32(section, name, (float)value);
                    break;
                case SettingsValueType.SettingsValueType_String:
                    this.settingsWriter.WriteString(section, name, value.ToString());
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }
    }
}
