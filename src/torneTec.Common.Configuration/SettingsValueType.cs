namespace torneTec.Common.Configuration
{
    /// <summary>
    /// Value types a setting can be read or written as.
    /// </summary>
    public enum SettingsValueType
    {
        SettingsValueType_Int32,
        SettingsValueType_Int64,
        SettingsValueType_UInt32,
        SettingsValueType_UInt64,
        SettingsValueType_Float32,
        SettingsValueType_Float64,
        SettingsValueType_String
    }
}
