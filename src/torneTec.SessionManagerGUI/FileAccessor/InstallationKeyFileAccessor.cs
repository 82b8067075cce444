/*
 * Loads one or more key files into a single native key list held by a wrapper object, exposes the
 * loaded keys as a list of plain items, and writes the list back to disk. Every load first clears
 * the wrapper's list, so the keys shown afterwards are only those of the latest load. TryLoad
 * remembers its path for Save, while Load forgets any path, so after a multi-file load only SaveAs
 * can write. KeyFileItems reads the wrapper afresh on each access and caches nothing.
 */
using System;
using System.Collections.Generic;
using torneTec.Common._torneTecManagedWrapper;
using torneTec.SessionManagerGUI.UserMessages;

namespace torneTec.SessionManagerGUI.FileAccessor
{
    /// <summary>
    /// Wraps a key file reader and writer; Valid is set only after a load completes without an
    /// exception or a non-zero return code.
    /// </summary>
    public class InstallationKeyFileAccessor
    {
        /// <summary>
        /// Owns the native key list; every method here reads or changes this one instance, so all
        /// calls on one accessor share the same loaded keys.
        /// </summary>
        private KeyFileWrapper wrapper;
        /// <summary>
        /// Target used by Save; set by TryLoad and cleared by Load.
        /// </summary>
        private string path;

        public InstallationKeyFileAccessor()
        {
            wrapper = new KeyFileWrapper();
            this.Valid = false;
        }

        /// <summary>
        /// Tries to read the keys.dsp file at the given.
        /// </summary>
        /// <param name="file">file path.</param>
        /// <returns>True if success, False otherwise.</returns>
        public bool TryLoad(string file)
        {
            // Remembers the path even when loading fails, so a later Save writes to that path;
            // a non-zero return code is treated as a failure.
            bool result = true;
            this.path = file;

            try
            {
                int retVal = 0;
                // Clearing first keeps keys from an earlier load from mixing with the keys of the
                // new file.
                retVal = wrapper.MWClearKeyList();
                if (retVal != 0) throw new InvalidOperationException(string.Format("MWClearKeyList returned {0}", retVal));
                retVal = wrapper.MWLoadKeyFile(file);
                if (retVal != 0) throw new InvalidOperationException(string.Format("MWLoadKeyFile returned {0}", retVal));
                this.Valid = true;
            }
            catch (Exception ex)
            {
                result = false;
                MessageHandler.Instance.WriteExceptionToLog(string.Format("Failed loading file as keys.dsp file: {0}", file), ex, false);
            }

            return result;
        }
        
        /// <summary>
        ///  Loads all files at the given path as keys.dsp file.
        /// </summary>
        /// <param name="files">file paths.</param>
        /// <returns>True if success, False otherwise.</returns>
        public bool Load(IList<string> files)
        {
            bool result = true;
            // Cleared so that Save refuses to write after a multi-file load: Load of two files
            // followed by Save logs the failure and returns false, while SaveAs with a target file
            // still writes the merged list.
            path = "";
            // Tracks the file currently being loaded so the log can name it; if clearing fails, it
            // is still empty when logged.
            string f = "";
            try
            {
                int retVal = 0;
                retVal = wrapper.MWClearKeyList();
                if (retVal != 0) throw new InvalidOperationException(string.Format("MWClearKeyList returned {0}", retVal));
                // Files are appended in list order, and loading stops at the first non-zero code,
                // which leaves the keys of the earlier files in the list. An empty list only
                // clears the keys and still counts as success.
                foreach (string file in files)
                {
                    f = file;
                    retVal = wrapper.MWLoadKeyFile(file);
                    if (retVal != 0) throw new InvalidOperationException(string.Format("MWLoadKeyFile returned {0}", retVal));
                }
                this.Valid = true;
            }
            catch (Exception ex)
            {
                result = false;
                MessageHandler.Instance.WriteExceptionToLog(string.Format("Failed loading file (one of many) as keys.dsp file: {0}", f), ex, false);
            }

            return result;
        }

        /// <summary>
        /// Saves loaded files byte a copy.
        /// </summary>
        /// <returns>True if success, False otherwise.</returns>
        public bool Save()
        {
            bool result = true;
            try
            {
                // Returns false only for a missing path or an exception; the return code of the
                // wrapper does not change the result.
                if (!string.IsNullOrEmpty(path))
                {
                    int retVal = wrapper.MWSaveKeyFileEx(path);
                }
                else
                {
                    result = false;
                    MessageHandler.Instance.WriteToLog(string.Format("Failed saving file as keys.dsp file: {0}", path), true);
                }
            }
            catch (Exception ex)
            {
                result = false;
                MessageHandler.Instance.WriteExceptionToLog(string.Format("Failed saving file as keys.dsp file: {0}", path), ex, false);
            }
            return result;
        }

        /// <summary>
        /// Writes the current key list to any file without changing the path used by Save; the
        /// result is false only when the wrapper throws.
        /// </summary>
        public bool SaveAs(string file)
        {
            bool result = true;

            try
            {
                int retVal = wrapper.MWSaveKeyFileEx(file);
            }
            catch (Exception ex)
            {
                result = false;
                MessageHandler.Instance.WriteExceptionToLog(string.Format("Failed saving file as keys.dsp file: {0}", file), ex, false);
            }

            return result;
        }

        public IList<KeyFileItem> KeyFileItems
        {
            get
            {
                List<KeyFileItem> items = new List<KeyFileItem>();

                try
                {
                    int retVal = 0;
                    // Keys are addressed by index from 0 to count-1; a count of zero or less gives
                    // an empty list.
                    int count = wrapper.MWGetKeyCount();
                    for (int i = 0; i < count; i++)
                    {
                        var t = new KeyFileItem();

                        retVal = 0;
                        int CdBuild = 0;
                        // Each field is fetched on its own, so a failing getter only replaces that
                        // field, with -1 for the build number and the literal ### for the strings,
                        // and the item is still added.
                        retVal = wrapper.MWGetKeyCDBuildNo(i, ref CdBuild);
                        if (retVal == 0)
                        {
                            t.CdBuildNumber = CdBuild;
                        }
                        else
                        {
                            t.CdBuildNumber = -1;
                        }

                        string value;
                        retVal = wrapper.MWGetKeyCDVersion(i, out  value);
                        if (retVal == 0)
                        {
                            t.CdVersion = value;
                        }
                        else
                        {
                            t.CdVersion = "###";
                        }

                        retVal = wrapper.MWGetKeyProduct(i, out  value);
                        if (retVal == 0)
                        {
                            t.KeyName = value;
                        }
                        else
                        {
                            t.KeyName = "###";
                        }

                        retVal = wrapper.MWGetKeyVersion(i, out  value);
                        if (retVal == 0)
                        {
                            t.Version = value;
                        }
                        else
                        {
                            t.Version = "###";
                        }

                        items.Add(t);
                    }
                }
                catch (Exception ex)
                {
                    // An exception partway through returns the items collected up to that key, not
                    // an empty list.
                    MessageHandler.Instance.WriteExceptionToLog("Failed to create a list of key file items.", ex, true);
                }
                return items;
            }
        }

        public bool Valid { get; set; }
    }

    /// <summary>
    /// Plain data holder filled by KeyFileItems; it keeps no link to the wrapper, so changing it
    /// does not change the loaded keys.
    /// </summary>
    public class KeyFileItem
    {
        public int CdBuildNumber { get; set; }
        public string CdVersion { get; set; }
        public string Version { get; set; }
        public string KeyName { get; set; }
    }
}
