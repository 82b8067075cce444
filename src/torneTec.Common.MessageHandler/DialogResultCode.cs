using System.Runtime.InteropServices;

namespace torneTec.Common.MessageHandler
{
    /// <summary>
    /// Enumerates the integer values of the message box return values.
    /// </summary>
    [ComVisible(true)]
    public enum DialogResultCode
    {
        /// <summary>
        /// No result available
        /// </summary>
        None = 0,

        /// <summary>
        /// The OK button was pressed.
        /// </summary>
        OK = 1,

        /// <summary>
        /// The OK button was pressed (same as <see cref="OK"/>).
        /// </summary>
        Ok = OK,

        /// <summary>
        /// The cancel button was pressed.
        /// </summary>
        Cancel = 2,

        /// <summary>
        /// The abort button was pressed.
        /// </summary>
        Abort = 3,

        /// <summary>
        /// The retry button was pressed.
        /// </summary>
        Retry = 4,

        /// <summary>
        /// The ignore button was pressed.
        /// </summary>
        Ignore = 5,

        /// <summary>
        /// The yes button was pressed.
        /// </summary>
        Yes = 6,

        /// <summary>
        /// The no button was pressed.
        /// </summary>
        No = 7,

        /// <summary>
        /// The dialog was closed.
        /// </summary>
        Close = 100
    }
}
