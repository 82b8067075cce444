using System;
using System.IO;
using System.Linq;
using System.Text;

namespace CRCCalculation
{
    /// <summary>
    /// CRC-32 (IEEE 802.3, reflected polynomial 0xEDB88320) of buffers, files and extracted archive
    /// folders. A running value starts at 0xFFFFFFFF and is fed through CountCrc chunk by chunk.
    /// </summary>
    public static class CRC32Utils
    {
        private static readonly uint[] table = Enumerable.Range(0, 256).Select(n =>
        {
            uint c = (uint)n;
            for (int k = 0; k < 8; k++)
                c = (c & 1) != 0 ? 0xEDB88320 ^ (c >> 1) : c >> 1;
            return c;
        }).ToArray();

        /// <summary>Feeds count bytes of buffer from offset into the running CRC value.</summary>
        public static uint CountCrc(byte[] buffer, int offset, int count, uint crc)
        {
            for (int i = offset; i < offset + count; i++)
                crc = table[(crc ^ buffer[i]) & 0xFF] ^ (crc >> 8);
            return crc;
        }

        /// <summary>The position of pattern in buffer at or after start, or -1.</summary>
        public static int patternMatch(byte[] buffer, int start, string pattern)
        {
            byte[] p = Encoding.ASCII.GetBytes(pattern);
            for (int i = Math.Max(start, 0); i <= buffer.Length - p.Length; i++)
            {
                int j = 0;
                while (j < p.Length && buffer[i + j] == p[j])
                    j++;
                if (j == p.Length)
                    return i;
            }
            return -1;
        }

        /// <summary>
        /// The CRC-32 of an extracted archive folder: its files in ordinal order of their relative
        /// paths, each path (with '/') and then its bytes. In the archive description
        /// (FWArchive*.xml) the bytes from "ARCHIVE_CHECKSUM" up to the following "/VALUE" are left
        /// out, since they hold the checksum itself.
        /// </summary>
        public static uint dirCRC32Calc(string directory)
        {
            uint crc = 0xFFFFFFFF;
            var files = Directory.GetFiles(directory, "*", SearchOption.AllDirectories)
                .Select(f => f.Substring(directory.Length).TrimStart('/', '\\').Replace('\\', '/'))
                .OrderBy(f => f, StringComparer.Ordinal);
            foreach (string file in files)
            {
                byte[] name = Encoding.UTF8.GetBytes(file);
                crc = CountCrc(name, 0, name.Length, crc);
                byte[] data = File.ReadAllBytes(Path.Combine(directory, file));
                int skipStart = Path.GetFileName(file).StartsWith("FWArchive", StringComparison.OrdinalIgnoreCase) ? patternMatch(data, 0, "ARCHIVE_CHECKSUM") : -1;
                int skipEnd = skipStart == -1 ? -1 : patternMatch(data, skipStart, "/VALUE");
                if (skipEnd == -1)
                    crc = CountCrc(data, 0, data.Length, crc);
                else
                {
                    crc = CountCrc(data, 0, skipStart, crc);
                    crc = CountCrc(data, skipEnd, data.Length - skipEnd, crc);
                }
            }
            return ~crc;
        }
    }
}
