using torneTec.SessionManagerGUI.UserMessages;
using System;
using System.IO;

namespace torneTec.SessionManagerGUI.Utils
{
    /// <summary>
    /// MruPathAccessor provides accessors to last directories used for File dialogs.
    /// </summary>
    internal static class MruPathAccessor
    {
        /// <summary>
        /// Method to verify a last used directory.
        /// </summary>
        /// <param name="directory">The last used directory.</param>
        /// <returns>The directory if it exists, otherwise my documents (default).</returns>
        internal static string GetLastDirectory(string directory)
        {
            // Defaults to My Documents. This is returned for null, blank, missing or unreadable
            // paths.
            string retVal = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            if(!string.IsNullOrWhiteSpace(directory))
            {
                try
                {
                    DirectoryInfo dirInfo = new DirectoryInfo(directory);
                    if(dirInfo.Exists)
                    {
                        retVal = directory;
                    }
                }
                catch(Exception ex)
                {
                    MessageHandler.Instance.WriteExceptionToLog("Failed when verifying: " + directory, ex, true);
                }
            }
            return retVal;
        }

        /// <summary>
        /// Method to store the last used directory.
        /// </summary>
        /// <param name="clickOK">The answer from a file dialog: either true if ok was clicked, or one of cancel/abort/ignore.</param>
        /// <param name="lastValue">The last (old) value that shall be overwritten.</param>
        /// <param name="filePath">The file path which's directory part shall be stored for next access.</param>
        /// <returns>The directory. In case of not success it returns the last known (old) value parameter.</returns>
        internal static string StoreLastDirectory(bool? clickOK, string lastValue, string filePath)
        {
            // The old value is kept unless the dialog returned exactly true. An invalid path also
            // keeps the old value.
            string stringValue = lastValue;
            if(clickOK == true)
            {
                try
                {
                    // This can return null for a root path, and that null is then stored.
                    stringValue = Path.GetDirectoryName(filePath);
                }
                catch
                {
                    stringValue = lastValue;
                }
            }
            return stringValue;
        }
    }
}
