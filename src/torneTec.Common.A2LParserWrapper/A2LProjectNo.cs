/*
 * Converts a native project number record, which is made of three string pointers, into
 * A2LProjectNo, and MarshalToManaged copies each field unchanged.
 */
using System.Runtime.InteropServices;

namespace torneTec.Common.A2LParserWrapper.Model
{
    public class A2LProjectNo
    {
        public string Projectnumber { get; set; }
        public string BlockComment { get; set; }
        public string ProjectnumberComment { get; set; }

        /// <summary>
        /// The three ANSI string pointers must appear in this order to match the native struct.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 8)]
        internal class Native
        {
            internal string Projectnumber;
            internal string BlockComment;
            internal string ProjectnumberComment;

            internal A2LProjectNo MarshalToManaged()
            {
                var result = new A2LProjectNo
                {
                    Projectnumber = Projectnumber,
                    BlockComment = BlockComment,
                    ProjectnumberComment = ProjectnumberComment
                };
                return result;
            }
        }
    }
}
