using System;
using System.Text;

using System.IO;

using torneTec.SessionManagerGUI.UserMessages;
using torneTec.SessionManagerInterfaces;
using torneTec.SessionManagerGUI.Properties;
using System.Windows;

namespace torneTec.SessionManagerGUI.SessionManagerView
{
    /// <summary>
    /// Class for integrating the Model Compare installation set in the torneTec+Classic functionality in
    /// accordance with the settings of the "Install and export options" view.
    /// </summary>
    public class MocTornetecClassicIntegrator : ITornetecClassicIntegrator
    {
        #region constructor
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="tornetec">actual torneTec installation set</param>
        ///<param name="currentInstSet"> currently selected installation set</param>
        public MocTornetecClassicIntegrator(IInstallationSet tornetec, InstallationSetInfo currentInstSet)
        {
            InstSetTornetec = tornetec;
            // The root of the selected Model Compare set; it is put into the config scripts in
            // place of the placeholder.
            MocRoot = currentInstSet.RootDirectory;
        } 
        #endregion

        #region properties
        private IInstallationSet InstSetTornetec { get; set; }

        private string MocRoot { get; set; }
        #endregion

        #region public methods
        /// <summary>
        /// Integrates the current installation set in torneTec+Classic.
        /// </summary>
        public void Integrate()
        {
            // Refuses with an information message instead of partly writing files when the
            // pre-checks fail.
            if (!CanModifyTornetecClassicAccordingly())
            {
                MessageHandler.Instance.WriteToLogAndDisplay(Resources.Info_CannotModifyTornetecClassic,
                    Resources.IM_CaptionInstallationManager, MessageBoxButton.OK, MessageBoxImage.Information, false);
            }
            else
            {
                try
                {
                    // perform config of Local directory
                    string configPath;
                    DirectoryInfo di;
                    GetConfigPath(out configPath, out di);

                    // When the Local folder is missing nothing is written, and the method still
                    // returns as if it succeeded.
                    if (di.Exists)
                    {
                        // The two scripts are written one after the other; if the second one
                        // fails, the first is left in place and IsIntegrated reports false.
                        CreateConfigFile(Resources.mdlcomp_2_1_config, MocRoot, (configPath + "\\mdlcomp_2_1_config.m"));
                        CreateConfigFile(Resources.mlcon_2_2_config, MocRoot, (configPath + "\\ml_2_2_config.m"));
                    }
                }
                catch
                {
                    // do nothing in case of an exception
                }

            }
        }

        private void CreateConfigFile(string fileContent, string rootDir, string configPath)
        {
            FileInfo info = new FileInfo(configPath);
            if (info.Exists)
            {
                info.Delete();
            }

            StreamWriter sw = info.AppendText();
            // Every "§§§" in the template resource is replaced by the root directory.
            sw.Write(fileContent.Replace("§§§", rootDir));
            sw.Close();
        }

        /// <summary>
        /// Returns information if the current installation set in torneTec+Classic is integrated.
        /// </summary>
        /// <returns><c>true</c> if the current installation set is integrated in torneTec+Classic; otherwise <c>false</c>.</returns>
        public bool IsIntegrated()
        {
            bool retVal = false;
            try
            {
                // get local config path
                string configPath;
                DirectoryInfo di;
                GetConfigPath(out configPath, out di);


                if (di.Exists)
                {
                    // check file existence of mdlcomp_2_1_config.m -> in case of not existing we assume not integrated state
                    FileInfo fi = new FileInfo(configPath + "\\mdlcomp_2_1_config.m");

                    // check file existence of ml_2_2_config.m -> in case of not existing we assume not integrated state
                    FileInfo fi2 = new FileInfo(configPath + "\\ml_2_2_config.m");
                    // Counts as integrated only when both scripts exist; one script alone means
                    // not integrated.
                    retVal = (fi.Exists && fi2.Exists);
                }
            }
            catch
            {
                // ignore exception
                // do nothing
            }
            return retVal;
        }

        /// <summary>
        /// Disintegrates the current installation set in torneTec+Classic.
        /// </summary>
        public void Disintegrate()
        {
            if (!CanModifyTornetecClassicAccordingly())
            {
                MessageHandler.Instance.WriteToLogAndDisplay(Resources.Info_CannotModifyTornetecClassic,
                    Resources.IM_CaptionInstallationManager, MessageBoxButton.OK, MessageBoxImage.Information, false);
            }
            else
            {

                try
                {
                    // perform delete of config files mdlcomp_2_1_config.m and ml_2_2_config.m
                    // get local config path
                    string configPath;
                    DirectoryInfo di;
                    GetConfigPath(out configPath, out di);

                    if (di.Exists)
                    {
                        FileInfo fi = new FileInfo(configPath + "\\mdlcomp_2_1_config.m");
                        FileInfo fi2 = new FileInfo(configPath + "\\ml_2_2_config.m");
                        // FileInfo.Delete does not throw for a missing file, but a locked or
                        // read-only file aborts the second delete through the catch.
                        fi.Delete();
                        fi2.Delete();
                    }
                }
                catch
                {
                    // do nothing in case of an exception
                }

            }
        }
        #endregion

        #region private methods
        private void GetConfigPath(out string configPath, out DirectoryInfo di)
        {
            // Trailing separators are trimmed so that the appended path does not get a doubled
            // backslash.
            string rootDir = InstSetTornetec.RootDirectory.TrimEnd(new char[] { '\\', '/' });
            configPath = rootDir + "\\Matlab\\Local";
            di = new DirectoryInfo(configPath);
        }

        /// <summary>
        /// Returns false when the incoming value is false or the probe fails; a probe for a missing
        /// file creates the file and deletes it again.
        /// </summary>
        private bool CheckFile(bool retVal, StringBuilder sb, DirectoryInfo di, FileInfo fi)
        {
            if (fi.Exists)
            {
                // verify that the existing file is writable
                try
                {
                    // Opening for append without writing checks write access but still creates
                    // nothing new and changes no content.
                    StreamWriter sw = fi.AppendText();
                    sw.Close();
                }
                catch
                {
                    retVal = false;
                    sb.AppendLine(String.Format(Resources.Msg_CannotRemoveFiles, fi.Name, di.FullName));
                }
            }
            else
            {
                // verify that the file could be created
                try
                {
                    StreamWriter sw = fi.AppendText();
                    sw.Close();
                    fi.Delete();
                }
                catch
                {
                    retVal = false;
                    sb.AppendLine(String.Format(Resources.Msg_CannotCreateFiles, fi.Name, di.FullName));
                }
            }
            return retVal;
        }
        #endregion
        /// <summary>
        /// Indicates if the tornetec+classic integration for the current installation set could be modified according to the current local accessibility of files.
        /// </summary>
        /// <returns><c>true</c> if changes could be done; otherwise <c>false</c>.</returns>
        public bool CanModifyTornetecClassicAccordingly()
        {
            // Gathers reasons in sb but returns only the bool; the message text is not used by any
            // caller shown here.
            bool retVal = true;
            StringBuilder sb = new StringBuilder();
            sb.AppendLine(Resources.Msg_Base);
 
            // version conflict because of the existence of two products named 'Model Compare'
            foreach (IProduct p in InstSetTornetec.Products)
            {
                // NOTE: This is ugly because the IProductDescription.UniqueName is not unique at all in current version...
                // The real unique name is build by the IProductDescription.UniqueName in combination with the IProduct.Version... 
                if (p.UniqueName.ToLower() == "modelcompare")
                {
                    retVal = false;
                    sb.AppendLine(String.Format(Resources.Msg_ClassicContainsInstSet, "Model Compare"));
                    break;
                }
            }

            try
            {
                // existence of mdlcomp_config.m
                // get local config path
                string configPath;
                DirectoryInfo di;
                GetConfigPath(out configPath, out di);

                if (di.Exists)
                {                    
                    // check file existence of mdlcomp_config.m -> in case of existing we assume matlab 6.5 and not integrated state
                    FileInfo info = new FileInfo(configPath + "\\mdlcomp_config.m");
                    // An existing old-style mdlcomp_config.m blocks integration, since the new
                    // scripts would then conflict with it.
                    if (info.Exists)
                    {
                        retVal = false;
                        sb.AppendLine(String.Format(Resources.Msg_ClassicContainsConfigFile, di.FullName, "mdlcomp_config.m"));
                    }

                    // creation of mdlcomp_2_1_config.m
                    FileInfo info2 = new FileInfo(configPath + "\\mdlcomp_2_1_config.m");
                    // CheckFile already folds in retVal, so the &= adds nothing beyond its result.
                    retVal &= CheckFile(retVal, sb, di, info2);
                }
                else
                {
                    retVal = false;
                    sb.AppendLine(String.Format(Resources.Msg_FolderDoesNotExist, di.FullName));
                }
            }
            catch
            {
                sb.AppendLine(Resources.Msg_UnknownReason);
                retVal = false;
            }

            return retVal;

        } 
    }
}
