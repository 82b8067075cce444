/*
 * Converts a native struct with a single int field into A2LReadWrite, and MarshalToManaged copies
 * that field.
 */
using System.Runtime.InteropServices;

namespace torneTec.Common.A2LParserWrapper.Model
{
    public class A2LReadWrite
    {
        public int Dummy { get; set; }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 4)]
        internal class Native
        {
            internal int Dummy;

            internal A2LReadWrite MarshalToManaged()
            {
                var result = new A2LReadWrite
                {
                    Dummy = Dummy
                };
                return result;
            }
        }
    }
}
