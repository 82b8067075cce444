using System;

namespace torneTec.Common.Configuration
{
    /// <summary>
    /// Writes the user settings.
    /// </summary>
    [System.Runtime.InteropServices.Guid("a3c5e7b9-1d2f-4e6a-8b0c-4f9e2d1c6b53")]
    public interface IWriteSettings
    {
        void WriteInt32(string section, string name, Int32 value);

        void WriteInt64(string section, string name, Int64 value);

        void WriteUInt32(string section, string name, UInt32 value);

        void WriteUInt64(string section, string name, UInt64 value);

        void WriteFloat32(string section, string name, float value);

        void WriteFloat64(string section, string name, double value);

        void WriteString(string section, string name, string value);
    }
}
