/*
 * Reads and writes the plain-text network license file that names the license server. Read scans
 * every line for a SERVER entry and splits it into host, host ID and optional port. Write builds a
 * fixed text with a comment header and a SERVER line, moves any existing file to a backup beside
 * it, then writes the new text and widens its access rights. Both methods report problems by
 * logging and returning false instead of throwing. A file written with an empty port reads back
 * with an empty port, because the trailing space is trimmed away.
 */
using System;
using System.IO;
using torneTec.SessionManagerGUI.OS;
using torneTec.SessionManagerGUI.UserMessages;

namespace torneTec.SessionManagerGUI.FileAccessor
{
    public class NetLicenseFileAccessor
    {

        /// <summary>
        /// Reads the network license file.
        /// </summary>
        /// <param name="licenseFilePath">license file path.</param>
        /// <param name="host">returns the host.</param>
        /// <param name="hostID">returns the host ID.</param>
        /// <param name="port">returns the port.</param>
        /// <returns>True if success, False otherwise.</returns>
        public static bool Read(string licenseFilePath, out string host, out string hostID, out string port)
        {
            // Stays true when no SERVER line is found; the outputs are then all empty.
            bool result = true;
            host = string.Empty;
            hostID = string.Empty;
            port = string.Empty;
            
            try
            {
                using (StreamReader sr = new StreamReader(licenseFilePath))
                {
                    while (!sr.EndOfStream)
                    {
                        // Lines are trimmed before the check, so indented entries still match;
                        // comment lines starting with # and the USE_SERVER line do not start with
                        // SERVER and are skipped.
                        string line = sr.ReadLine().Trim();
                        if (line.StartsWith("SERVER"))
                        {
                            // Splits on single spaces: SERVER lic01 ANY 27000 gives four words and
                            // port 27000, while two spaces in a row produce an empty word and
                            // change the count.
                            var words = line.Split(new char[] { ' ' });
                            if (words.Length == 3)
                            {
                                host = words[1];
                                hostID = words[2];
                                port = string.Empty;
                            }
                            else if (words.Length == 4)
                            {
                                host = words[1].Trim();
                                hostID = words[2].Trim();
                                port = words[3].Trim();
                            }
                            else
                            {
                                // A malformed SERVER line marks the read as failed, but scanning
                                // goes on, and a later well-formed SERVER line still overwrites
                                // the outputs; with several SERVER lines the last well-formed one
                                // wins.
                                result = false;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageHandler.Instance.WriteExceptionToLog(string.Format("Failed reading network license file: {0}", licenseFilePath), ex, true);
                result = false;
            }

            return result;
        }

        /// <summary>
        /// Writes the network torneTec license to a file and saves it under the given file name.
        /// </summary>
        /// <param name="licDatFile">The license data file.</param>
        /// <param name="licServerName">The name of the license server.</param>
        /// <param name="licServerPort">The port the license server is using.</param>
        /// <returns></returns>
        public static bool Write(string licDatFile, string licServerName, string licServerPort)
        {
            bool success = true;
            try
            {
                FileInfo fi = new FileInfo(licDatFile);
                // Formatted with the short date pattern of the current culture.
                string dateString = DateTime.Now.ToShortDateString();
                if (string.IsNullOrEmpty(dateString))
                {
                    dateString = string.Empty;
                }
                if (string.IsNullOrEmpty(licServerName))
                {
                    licServerName = string.Empty;
                }
                if (string.IsNullOrEmpty(licServerPort))
                {
                    licServerPort = string.Empty;
                }
                System.Text.StringBuilder content = new System.Text.StringBuilder();
                content.Append("# torneTec Floating Network License");                               // title
                content.Append(Environment.NewLine);
                content.Append($"# Created: {dateString}");	                                        // date
                content.Append(Environment.NewLine);
                content.Append("#");
                content.Append(Environment.NewLine);
                content.Append("# Usage: SERVER host hostid [port]");
                content.Append(Environment.NewLine);
                content.Append("# host: hostname or ip address - ip address must be in format ###.###.###.###");
                content.Append(Environment.NewLine);
                content.Append("# hostid: Always ANY !");
                content.Append(Environment.NewLine);
                content.Append("# port: TCP port on server - specify only if you really know this number otherwise leave this blank!");
                content.Append(Environment.NewLine);
                content.Append("#");
                content.Append(Environment.NewLine);
                // The host ID is always written as ANY; with an empty port the line ends in a
                // space, which Read trims off before it finds three words.
                content.Append($"SERVER {licServerName} ANY {licServerPort}");	                            // server computer name / port number
                content.Append(Environment.NewLine);
                content.Append("USE_SERVER");
                content.Append(Environment.NewLine);
                content.Append("VENDOR TORNETEC");
                content.Append(Environment.NewLine);
                if (fi.Exists)
                {
                    // make file writable
                    fi.Attributes = FileAttributes.Normal;
                    // save backup copy
                    string licDatPath = fi.DirectoryName;
                    // The backup name is fixed, so it does not follow the name of licDatFile, and
                    // each directory keeps only one previous version.
                    string licDatBakFile = Path.Combine(licDatPath, "license.dat.bak");
                    if (File.Exists(licDatBakFile))
                    {
                        // Removed first because MoveTo throws when the target file already exists.
                        File.Delete(licDatBakFile);
                    }
                    fi.MoveTo(licDatBakFile);
                }
                // Separate handler so that write errors are logged with the target file name; if
                // this step fails after the move, the previous content exists only in the backup
                // file.
                try
                {
                    // create file on same path
                    using (StreamWriter sw = new StreamWriter(licDatFile))
                    {
                        sw.Write(content.ToString());
                        sw.Close();
                    }
                    // set file permissions to rw Everyone
                    torneTec.SessionManagerGUI.OS.SystemService.AddModifyRightForEveryone(new FileInfo(licDatFile));
                }
                catch (Exception ex)
                {
                    MessageHandler.Instance.WriteExceptionToLog(string.Format("Failed writing file: {0}", licDatFile), ex, true);
                    success = false;
                }
            }
            catch (Exception ex)
            {
                MessageHandler.Instance.WriteExceptionToLog("Failed writing license.dat file.", ex, true);
                success = false;
            }
            return success;
        }

        internal static string GetTempLicenseDatFile()
        {
            // Fixed name in the temp folder of the current user, so every call returns the same
            // path and a later write replaces an earlier one.
            return Path.Combine(Path.GetTempPath(), "License.dat");
        }

    }
}
