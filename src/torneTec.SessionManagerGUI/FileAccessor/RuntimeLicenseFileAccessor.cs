using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using torneTec.SessionManagerGUI.UserMessages;

namespace torneTec.SessionManagerGUI.FileAccessor
{
    /// <summary>
    /// Class to access the runtime license file.
    /// </summary>
    internal class RuntimeLicenseFileAccessor
    {
        /// <summary>
        /// Set by TryLoad before parsing, so it is kept even when loading fails; Save writes back
        /// to this path.
        /// </summary>
        public string Path { get; set; }

        /// <summary>
        /// Returns false when the file is missing, when any non-empty line fails to parse, or when
        /// reading throws. Lines that parse are kept in items even when the result is false.
        /// </summary>
        public bool TryLoad(string file)
        {
            Path = file;

            try
            {
                // Parsing adds to the existing items and never clears them, so loading twice holds
                // both files' entries.
                return AssembleInformationByParsingLicenseDspFile(file);
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>       
        /// Writes content to File overwriting it (Full overwrite not only things left)
        /// </summary>
        public bool Save()
        {
            return SaveAs(Path);
        }


        /// <summary>
        /// Writes content to File overwriting it (Full overwrite not only things left)
        /// </summary>
        public bool SaveAs(string file)
        {
            // On an exception this ends up false and the file may already be truncated, because
            // CreateText empties it before anything is written.
            bool ok = true;

            if (string.IsNullOrWhiteSpace(file))
            {
                return false;
            }

            try
            {
                // CreateText truncates or creates the file, so every entry is written again in
                // full; nothing is merged with what was there.
                using (StreamWriter outputFile = File.CreateText(file))
                {
                    // Normalize: comparison yields -1, 0, 1
                    // Sorting will fix the array
                    items.Sort(NormalizeLicFileComparer);

                    // Inactive items are written back with a "# " prefix, which TokenizeLine
                    // strips again on the next load.
                    foreach (RuntimeLicenseItem item in items)
                    {
                        // Adding comments
                        if (!item.IsActive)
                        {
                            outputFile.Write("# ");
                        }
                        outputFile.WriteLine(item.LicenseFileLine);
                    }
                    outputFile.Close();
                }
            }
            catch (Exception e)
            {
                ok = false;
                MessageHandler.Instance.WriteExceptionToLog(string.Format("Failed to write runtime license file: {0}", file), e, bTrace: true);
            }

            return ok;
        }


        /// <summary>
        /// This method defines the order of the entries in the License.dsp file.
        /// 
        /// Free licenses first, then node locked licenses, then network licenses.
        /// Inside these categories the entries are ordered by their line.
        /// Commented items will go down to the commented licenses and receive there subsorting.
        /// Licensefile is destructively sorted - the originally order ist being lost.
        /// 
        /// </summary>
        ///  Return: <typeparamref name="int"/>comparison<br />
        ///           Value:     Description<br />
        ///           -1 :       if eitherLicenseFileLine is lower
        ///            0 :       if both are the same
        ///            1 :       if other is lower
        private static int NormalizeLicFileComparer(RuntimeLicenseItem x, RuntimeLicenseItem y)
        {
            // Order: active before inactive; among active, free before node locked before network
            // before undefined type; ties fall back to ordinal-free string comparison of the line.
            int result = 0;

            if (x.IsActive && y.IsActive)
            {
                if (x.IsFreeLicense && y.IsFreeLicense)
                {
                    result = CompareByLine(x, y);
                }
                else if (x.IsFreeLicense && !y.IsFreeLicense)
                {
                    result = -1;
                }
                else if (!x.IsFreeLicense && y.IsFreeLicense)
                {
                    result = 1;
                }
                else
                {

                    if (x.IsNodeLicense && y.IsNodeLicense)
                    {
                        result = CompareByLine(x, y);
                    }
                    else if (x.IsNodeLicense && !y.IsNodeLicense)
                    {
                        result = -1; // node locked first
                    }
                    else if (!x.IsNodeLicense && y.IsNodeLicense)
                    {
                        result = 1;
                    }
                    else
                    {
                        // Both: x and y are network licenses
                        if (x.IsNetworkLicense && y.IsNetworkLicense)
                        {
                            result = CompareByLine(x, y);
                        }
                        else if (x.IsNetworkLicense && !y.IsNetworkLicense)
                        {
                            result = -1;
                        }
                        else if (!x.IsNetworkLicense && y.IsNetworkLicense)
                        {
                            result = 1;
                        }
                        else
                        {
                            // Unknown: Nothing of both known!
                            result = CompareByLine(x, y);
                        }
                    }
                }

            }
            else if (x.IsActive && !y.IsActive)
            {
                result = -1;
            }
            else if (!x.IsActive && y.IsActive)
            {
                result = 1;
            }
            else
            {
                // Both comments
                result = CompareByLine(x, y);
            }

            return result;
        }




        /// <summary>
        /// string.Compare here uses the current culture, so the order between lines can differ
        /// between machines with different cultures.
        /// </summary>
        private static int CompareByLine(RuntimeLicenseItem x, RuntimeLicenseItem y)
        {
            return string.Compare(x.LicenseFileLine, y.LicenseFileLine);
        }

        public bool RemoveItem(RuntimeLicenseItem item)
        {
            bool result = false;
            // Contains and Remove go through the overridden Equals, so a different instance with
            // equal values also matches, and Remove drops the first equal item in the list.
            if (items.Contains(item))
            {
                result = true;
                items.Remove(item);
            }
            return result;
        }

        /// <summary>
        /// Returns a copy, so adding to or removing from the result leaves the stored items
        /// unchanged.
        /// </summary>
        public IList<RuntimeLicenseItem> RuntimeLicenseItems
        {
            get
            {
                var result = new List<RuntimeLicenseItem>(items);
                return result;
            }
        }

        /// <summary>
        /// Removes identical entries while leaving the first.
        /// </summary>
        public void RemoveDuplicates()
        {
            // Keys are the lines with all whitespace removed, so "A: B" and "A:B" count as
            // duplicates. Inactive and active copies of the same line also collide, since the "#"
            // is not part of LicenseFileLine. The first one in list order is kept.
            Dictionary<string, RuntimeLicenseItem> contentFilter = new Dictionary<string, RuntimeLicenseItem>();
            var items2Remove = new List<RuntimeLicenseItem>();
            foreach (RuntimeLicenseItem item in items)
            {
                if (!contentFilter.ContainsKey(item.LicenseFileLineNoWhiteSpace))
                {
                    contentFilter.Add(item.LicenseFileLineNoWhiteSpace, item);
                }
                else
                {
                    items2Remove.Add(item);
                }
            }
            foreach (RuntimeLicenseItem item in items2Remove)
            {
                items.Remove(item);
            }
        }


        /// <summary>
        /// Lists each DongleNumber once, in order of first appearance. Undefined types never reach
        /// items, so "-1" does not appear here.
        /// </summary>
        public List<string> GetDongles()
        {
            var inventory = new Dictionary<string, RuntimeLicenseItem>();
            var ids = new List<string>();
            foreach(var item in items)
            {
                if (!inventory.ContainsKey(item.DongleNumber))
                {
                    inventory.Add(item.DongleNumber, item);
                    ids.Add(item.DongleNumber);
                }
            }
            return ids;
        }






        private List<RuntimeLicenseItem> items = new List<RuntimeLicenseItem>();

        /// <summary>
        /// Reads the entries from the license file,
        /// so that items can be added, removed and validated.
        /// </summary>
        private bool AssembleInformationByParsingLicenseDspFile(string licenseFile)
        {
            bool result = true;
            var fileInfo = new FileInfo(licenseFile);
            if (fileInfo.Exists)
            {
                using (StreamReader sr = File.OpenText(licenseFile))
                {
                    while (!sr.EndOfStream)
                    {
                        // ReadLine returns the line without its terminator; Trim also removes
                        // spaces before a leading "#".
                        string line = sr.ReadLine();
                        // Comment lines may have leading empty space 
                        // in front of comment character.
                        line = line.Trim();
                        if (!SkipLine(line))
                        {
                            // Evaluation order keeps parsing every line even after a failure; one
                            // bad line makes the whole load return false.
                            result = (null != ParseLicenseLine(licenseFile, line)) && result;
                        }

                    }
                }
            }
            else
            {
                result = false;
            }
            return result;
        }


        /// <summary>
        /// Adds the parsed item to items only on success; returns null both when tokens are wrong
        /// and when parsing throws.
        /// </summary>
        private RuntimeLicenseItem ParseLicenseLine(string licenseFile, string line)
        {
            var license = new RuntimeLicenseItem();
            try
            {
                if (TokenizeLine(line, license))
                {
                    items.Add(license);
                }
                else
                {
                    license = null;
                }

            }
            catch (Exception e)
            {
                // A null licenseFile means the line came from AddContent rather than from a file
                // on disk.
                string from = licenseFile;
                if (string.IsNullOrWhiteSpace(from))
                {
                    from = "Adding content from different license file.";
                }
                MessageHandler.Instance.WriteExceptionToLog(
                    string.Format("Reading license information failed: '{0}' '{1}'", line, from), e, bTrace: true);
                license = null;
            }

            return license;
        }




        /// <summary>
        /// Tokenize a text line from the license file
        /// 
        /// fills the LincenseInformation Object
        /// 
        /// LIC_<dongle_ID>: <license_title>,<expiration date>,<abitrary alphanumeric string>,<info>,<license_key>,<version>
        /// </summary>
        private static bool TokenizeLine(string line, RuntimeLicenseItem license)
        {
            // Valid starts true and is set to false on each early return, so a partly filled item
            // records why it was rejected.
            license.Valid = true;

            // Comment lines may have leading empty space in front of comment character.
            line = line.Trim();


            // A leading "#" marks an inactive entry; the stored LicenseFileLine never includes it.
            license.IsActive = false == line.StartsWith("#");
            if (!license.IsActive)
            {
                // Cut out comment character
                line = line.Substring(1);

                // Comment lines may have leading empty space after the commented character.
                line = line.Trim();
            }
            license.LicenseFileLine = line;

            // Exactly six comma-separated fields are required, so a comma inside any field rejects
            // the line.
            string[] tokens = line.Split(',');
            if (6 != tokens.GetLength(0))
            {
                license.Valid = false;
                MessageHandler.Instance.WriteToLog(
                    string.Format("Reading license information failed. {0}", "Invalid number of token."), bTrace: true);
                return false;
            }

            // The first field must contain exactly one ':' and splits into name and kind, e.g.
            // "LIC_X: FULL" gives name "LIC_X" and kind Full.
            string[] nameValuePair = tokens[0].Split(':');
            if (2 != nameValuePair.GetLength(0))
            {
                license.Valid = false;
                MessageHandler.Instance.WriteToLog(string.Format("Reading license information failed. {0}", "Invalid number of subtoken."), bTrace: true);
                return false;
            }

            license.Name = nameValuePair[0].Trim();

            switch (nameValuePair[1].Trim())
            {
                case "FULL":
                    license.Kind = RuntimeLicenseItem.LicenseKind.Full;
                    break;
                case "DEMO":
                    license.Kind = RuntimeLicenseItem.LicenseKind.Evaluation;
                    break;
                default:
                    license.Kind = RuntimeLicenseItem.LicenseKind.Undefined;
                    break;
            }

            license.ExpirationDate = tokens[1].Trim();

            // unknown content
            string _unknownToken = tokens[2].Trim();

            license.Info = tokens[3].Trim();

            tokens[4] = tokens[4].Trim();
            // At least three characters are needed because index 1 selects the type, e.g. "#W123"
            // gives Wibu with dongle "123".
            if (tokens[4].Length < 3)
            {
                license.Valid = false;
                MessageHandler.Instance.WriteToLog(string.Format("Reading license information failed. {0}", "Invalid licenseidentification format."), bTrace: true);
                return false;
            }

            switch (tokens[4][1])
            {
                case 'W':
                    license.Type = RuntimeLicenseItem.LicenseType.Wibu;
                    // Trim with these characters removes them from both ends only, so "#W12W"
                    // yields "12".
                    license.DongleNumber = tokens[4].Trim(new char[] { '#', 'W' });
                    break;
                case 'N':
                    license.Type = RuntimeLicenseItem.LicenseType.FlexNet;
                    license.DongleNumber = tokens[4].Trim(new char[] { '#', 'N' });
                    break;
                case 'F':
                    license.Type = RuntimeLicenseItem.LicenseType.Free;
                    license.DongleNumber = tokens[4].Trim(new char[] { '#', 'F' });
                    break;
                default:
                    license.Type = RuntimeLicenseItem.LicenseType.Undefined;
                    license.DongleNumber = "-1";
                    license.Valid = false;
                    MessageHandler.Instance.WriteToLog(string.Format("Reading license information failed. {0}", "Invalid licenseidentification format."), bTrace: true);
                    return false;
            }

            license.Version = tokens[5].Trim();
            return true;
        }

        /// <summary>
        /// Differ between different type of lines, ignore
        /// some of them
        /// </summary>
        private static bool SkipLine(string line)
        {
            bool result = false;

            // Empty line:
            result |= string.IsNullOrEmpty(line);

            return result;
        }


        /// <summary>
        /// Iterates a fresh copy from RuntimeLicenseItems, not the live list.
        /// </summary>
        internal bool ContainsNetworkLicenses()
        {
            foreach (var license in RuntimeLicenseItems)
            {
                if (license.IsNetworkLicense)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Tries to update an existing License Information. The reference identifiert are the license Name and DongleNumber.
        /// </summary>
        /// <param name="existingItem">Entry to be updated.</param>
        /// <param name="newItem">Entry providing the new content.</param>
        internal RuntimeLicenseItem UpdateContent(RuntimeLicenseItem existingItem, RuntimeLicenseItem newItem)
        {
            // The existing item is changed in place and the file is rewritten at once; if the
            // identity check fails the item stays as it was but the file is still saved.
            RuntimeLicenseItem updatedItem = existingItem.UpdateContent(newItem);
            // Automatically save licence file
            Save();
            return updatedItem;
        }


        /// <summary>
        /// Adds new content to the license file. The content needs to be complete. The strings will 
        /// not be manipulated in any way.
        /// </summary>
        /// <param name="newItem">Entry providing the license file line.</param>
        internal RuntimeLicenseItem AddContent(RuntimeLicenseItem newItem)
        {
            // Parses the line of newItem again rather than using its fields; on failure null is
            // returned and nothing is added, but Save still runs.
            RuntimeLicenseItem licenseItem = ParseLicenseLine(null, newItem.LicenseFileLine);
            // Automatically save licence file
            Save();
            return licenseItem;
        }

    }
}
