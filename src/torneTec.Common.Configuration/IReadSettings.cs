using System;

namespace torneTec.Common.Configuration
{
    /// <summary>
    /// Reads the user settings; every method returns its default when the value is absent or unreadable.
    /// </summary>
    [System.Runtime.InteropServices.Guid("BBDAF0F6-241D-40A3-B15C-7A7BE1D10A2D")]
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
