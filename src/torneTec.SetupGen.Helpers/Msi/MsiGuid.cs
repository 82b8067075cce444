using System;
using System.Text;

namespace torneTec.SetupGen.Helpers.MsiGuid
{
    /// <summary>
    /// GUIDs in the forms that the Windows Installer uses.
    /// </summary>
    public static class MsiGuid
    {
        /// <summary>
        /// True for a GUID in braces, "{XXXXXXXX-XXXX-XXXX-XXXX-XXXXXXXXXXXX}".
        /// </summary>
        public static bool IsGuid(string text, out Guid guid)
        {
            return Guid.TryParseExact(text ?? string.Empty, "B", out guid);
        }

        /// <summary>
        /// The compressed (packed) GUID of the installer registry: the first three groups
        /// reversed, then each byte of the last two with its two digits swapped.
        /// </summary>
        public static string GetCompressedGUID(string guidText)
        {
            string hex = new Guid(guidText).ToString("N").ToUpperInvariant();
            var result = new StringBuilder();
            result.Append(Reverse(hex.Substring(0, 8))).Append(Reverse(hex.Substring(8, 4))).Append(Reverse(hex.Substring(12, 4)));
            for (int i = 16; i < 32; i += 2)
            {
                result.Append(hex[i + 1]).Append(hex[i]);
            }

            return result.ToString();
        }

        private static string Reverse(string text)
        {
            char[] chars = text.ToCharArray();
            Array.Reverse(chars);
            return new string(chars);
        }
    }
}
