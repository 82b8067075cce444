/*
 * Turns a native user record into an A2LUser, reading the user name from a fixed inline buffer and
 * the comments from string pointers.
 */
using System;
using System.Runtime.InteropServices;

namespace torneTec.Common.A2LParserWrapper.Model
{
    public class A2LUser
    {
        #region Properties

        public string UserName { get; set; }
        public string BlockComment { get; set; }
        public string UserNameComment { get; set; }

        #endregion

        #region Type Specific

       [StructLayout(LayoutKind.Sequential, Pack = 8)]
        internal class Native
        {
            #region Properties

            /// <summary>
            /// Inline buffer of 256 characters, not a pointer; unused positions are NULs.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)]
            internal char[] UserName;
            internal string BlockComment;
            internal string UserNameComment;

            #endregion

            internal A2LUser MarshalToManaged()
            {
                A2LUser a2lUser = new A2LUser();

                // TrimEnd removes the trailing NUL padding, so "ADMIN" plus 251 NULs becomes
                // "ADMIN".
                a2lUser.UserName = new string(this.UserName).TrimEnd('\0');
                a2lUser.BlockComment = this.BlockComment;
                a2lUser.UserNameComment = this.UserNameComment;                

                return a2lUser;
            }
        }

        #endregion
    }
}
