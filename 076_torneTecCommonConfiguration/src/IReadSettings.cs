using System;

namespace torneTec.Common.Configuration
{
    /// <summary>
    /// Reads the user settings; every method returns its default when the value is absent or unreadable.
    /// </summary>
    [System.Runtime.InteropServices.Guid("6f1d2a4e-3b7c-4c1e-9a55-2d8e1f0b7a31")]
    public interface IReadSettings
    {
        Int32 ReadInt32(string section, string name, Int32 defaultValue = 0);

        Int64 ReadInt64(string section, string name, Int64 defaultValue = 0);

        UInt32 ReadUInt32(string section, string name, UInt32 defaultValue = 0);

        UInt64 ReadUInt64(string section, string name, UInt64 defaultValue = 0);

        float ReadFloat32(string section, string name, float defaultValue = 0);

        double ReadFloat64(string section, string name, double defaultValue = 0);

        string ReadString(string section, string name, string defaultValue = null);
    }

    /// <summary>
    /// Reads the settings that hold for all users of the installation (the global configuration).
    /// </summary>
    public interface IReadSettingsGlobal : IReadSettings
    {
    }
}
