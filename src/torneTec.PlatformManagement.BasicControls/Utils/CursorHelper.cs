//**********************************************************************************
// CursorHelper.cs
// ---------------
// Help class for cursor handling
//**********************************************************************************

using System.Windows;
using System.Windows.Input;
using torneTec.PlatformManagement.Foundation.Utils;

namespace torneTec.PlatformManagement.BasicControls.Utils
{
    ///<summary>
    /// Help class for cursor handling
    ///</summary>
    public sealed class CursorHelper : DisposableClass
    {
        /// <summary>
        /// Both fields are cleared on dispose, so a second dispose does not touch the window again.
        /// </summary>
        private Window window = null;
        private Cursor oldCursor = null;

        ///<summary>
        /// Constructor for creating a object which changes the cursor and restore the old one on disposing
        ///</summary>
        public CursorHelper(Cursor newCursor, Window window)
        {
            // The old cursor must be read before the new one is set. Otherwise dispose would
            // restore the new cursor.
            this.window = window;
            this.oldCursor = window.Cursor;

            this.window.Cursor = newCursor;
        }

        ///<summary>
        ///  Releases unmanaged resources and - optionally - managed resources
        ///</summary>
        ///<param name="disposing">
        /// - true - to release both managed and unmanaged resources
        /// - false - to release only unmanaged resources.
        ///</param>
        protected override void Dispose(bool disposing)
        {
            // The cursor is restored whether disposing is true or false. It only happens once.
            if (!this.Disposed)
            {
                window.Cursor = oldCursor;
                window = null;
                oldCursor = null;
            }

            base.Dispose(disposing);
        }
    }
}
