/*
 * Rewrites every existing license file of all installation sets by loading and saving it through
 * RuntimeLicenseFileAccessor, when the precondition validator allows changing these files. The
 * result is true only if each listed file existed and loaded and saved without error; each failure
 * is logged and the remaining files are still processed.
 */
using System;
using torneTec.SessionManagerInterfaces;
using torneTec.SessionManager;
using torneTec.SessionManagerGUI.FileAccessor;
using torneTec.SessionManagerGUI.Validator;
using System.IO;

namespace torneTec.SessionManagerGUI.Utils
{
    class RuntimeLicenseFileNormalizer
    {
        internal bool NormalizeAllRuntimeLicenseFiles(ISessionManager sessionManager)
        {
            SessionManagerLogging.WriteInfoLogEntry("Method " + this.GetType().ToString() + ": Start.");
            bool retVal = true;
            // When changes are not allowed, nothing is touched, true is returned, and only the
            // start entry is logged, not the end entry.
            if ( PreconditionValidator.Instance.CanModifyRuntimeLicenseFiles)
            {
                try
                {
                    foreach (IInstallationSet instSet in sessionManager.InstallationSets)
                    {
                        foreach (string filePath in instSet.LicenseFilePaths)
                        {
                            FileInfo licenseFile = new FileInfo(filePath);
                            if(licenseFile.Exists)
                            {
                                // The inner catch keeps one bad file from stopping the others; the
                                // outer one only sees errors from enumerating sets and paths.
                                try
                                {
                                    // A new accessor per file, so no loaded state carries over
                                    // from the previous file.
                                    RuntimeLicenseFileAccessor runtimeAccessor = new RuntimeLicenseFileAccessor();
                                    if(runtimeAccessor.TryLoad( licenseFile.FullName ))
                                    {
                                        // Saving what was just loaded writes the file back in the
                                        // accessor's form, which is the normalizing step.
                                        if(!runtimeAccessor.Save())
                                        {
                                            SessionManagerLogging.WriteErrorLogEntry("An error occurred in method " + this.GetType().ToString() + ": Failed to save normalized license file " + filePath);
                                            retVal = false;
                                        }
                                    }
                                    else
                                    {
                                        SessionManagerLogging.WriteErrorLogEntry("An error occurred in method " + this.GetType().ToString() + ": Failed to load license file for normalizing " + filePath);
                                        retVal = false;
                                    }
                                }
                                catch (Exception exc)
                                {
                                    SessionManagerLogging.WriteExceptionLogEntry(true, "An error occurred in method " + this.GetType().ToString() + "." + filePath, exc);
                                    retVal = false;
                                }
                            }
                            else
                            {
                                // File does not exist
                                SessionManagerLogging.WriteErrorLogEntry("An error occurred in method " + this.GetType().ToString() + ": The specified file does not exist: " + filePath);
                                // A missing file also makes the overall result false.
                                retVal = false;
                            }
                        }
                    }
                }
                catch (Exception exc)
                {
                    SessionManagerLogging.WriteExceptionLogEntry(true, "An error occurred in method " + this.GetType().ToString() + ".", exc);
                    retVal = false;
                }
                SessionManagerLogging.WriteInfoLogEntry("Method " + this.GetType().ToString() + ": End.");
            }
            return retVal;
        }
    }
}
