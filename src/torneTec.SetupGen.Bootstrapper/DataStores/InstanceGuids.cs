namespace torneTec.SetupGen.Bootstrapper.DataStores
{
    /// <summary>
    /// The instance of a product is the last hex digit of its product code: "{...0}" is the
    /// first instance, "{...3}" the fourth.
    /// </summary>
    public static class InstanceGuids
    {
        /// <summary>
        /// The last digit of the code, braces left aside; '\0' for an empty code.
        /// </summary>
        public static char GetLastDigit(string productCode)
        {
            string code = (productCode ?? string.Empty).TrimEnd('}');
            return 0 == code.Length ? '\0' : char.ToUpperInvariant(code[code.Length - 1]);
        }

        /// <summary>
        /// The code with its last digit replaced: ("{...0}", '3') gives "{...3}".
        /// </summary>
        public static string ReplaceLastDigit(string productCode, char digit)
        {
            string code = productCode.TrimEnd('}');
            return code.Substring(0, code.Length - 1) + digit + productCode.Substring(code.Length);
        }
    }
}
