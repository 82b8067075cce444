/*
 * Counterpart of IReadSettings, with one write method per value type, each keyed by section and
 * name. WriteSettings stores numbers as invariant-culture text, which is exactly what the readers
 * parse back.
 */
using System;

namespace torneTec.Common.Configuration
{
    /// <summary>
    /// Writes the user settings.
    /// </summary>
    [System.Runtime.InteropServices.Guid("39EA2469-7405-4BA3-B35E-AC203E74E5FB")]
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
