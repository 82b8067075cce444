/*
 * Converts a native struct with a single int field into A2LReadOnly by copying that field.
 */
using System.Runtime.InteropServices;

namespace torneTec.Common.A2LParserWrapper.Model
{
    public class A2LReadOnly
    {
        public int Dummy { get; set; }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 4)]
        internal class Native
        {
            internal int Dummy;

            internal A2LReadOnly MarshalToManaged()
            {
                var result = new A2LReadOnly
                {
                    Dummy = Dummy
                };
                return result;
            }
        }
    }
}
