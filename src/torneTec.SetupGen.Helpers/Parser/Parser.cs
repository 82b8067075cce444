using System.Text;

namespace torneTec.SetupGen.Helpers.Parser
{
    /// <summary>
    /// Escapes strings for the saved lists of the setups: '%' and the separators ",;<>=" and
    /// line breaks become "%XX" (hex code), so split lists can be read back.
    /// </summary>
    public static class Parser
    {
        private const string Special = "%,;<>=\r\n";

        public static string EscapeSaveString(string text)
        {
            var result = new StringBuilder();
            foreach (char c in text)
            {
                if (Special.IndexOf(c) >= 0)
                {
                    result.Append('%').Append(((int)c).ToString("X2"));
                }
                else
                {
                    result.Append(c);
                }
            }

            return result.ToString();
        }

        public static string UnescapeSaveString(string text)
        {
            var result = new StringBuilder();
            for (int i = 0; i < text.Length; i++)
            {
                if ('%' == text[i] && i + 2 < text.Length)
                {
                    result.Append((char)System.Convert.ToInt32(text.Substring(i + 1, 2), 16));
                    i += 2;
                }
                else
                {
                    result.Append(text[i]);
                }
            }

            return result.ToString();
        }
    }
}
