/*
 * Removes the license from every locally attached container that isProtectionOnly accepts, using
 * the CodeMeter API. The constructor does the whole job: it creates the API object and calls
 * remove. remove opens an admin-level local entry, lists the containers, opens each one by its box
 * mask and serial number, and asks the API to remove its license. API failures become exceptions
 * with the last error text, while finding no matching container is only reported.
 */
using System;

namespace ProtectionOnlyUtility
{
    partial class RemoveProtectionOnly
    {
        /// <summary>
        /// remove reads this static field, so it only works after a constructor has set it, and
        /// each new instance replaces it.
        /// </summary>
        static CodeMeter.Api cmApi;
        public RemoveProtectionOnly()
        {
            try
            {
                cmApi = new CodeMeter.Api();
                remove();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        internal void remove()
        {
            try
            {
                CodeMeter.CmAccess2 cmAccess = new CodeMeter.CmAccess2();
                cmAccess.Ctrl |= CodeMeter.CmAccess.Option.Admin;
                cmAccess.Ctrl |= CodeMeter.CmAccess.Option.IgnoreBoxMask;

                CodeMeter.HCMSysEntry entry = cmApi.CmAccess2(CodeMeter.CmAccessOption.Local, cmAccess);

                if (entry != null)
                {

                    // Only dongles are listed here. An empty array skips the loop and leads
                    // straight to the not-found message.
                    CodeMeter.CmBoxInfo[] boxes = cmApi.CmGetBoxes(entry, CodeMeter.CmGetBoxesOption.Dongles);
                    bool atLeastOneFound = false;

                    foreach (CodeMeter.CmBoxInfo box in boxes)
                    {
                        var cmAccessDongle = new CodeMeter.CmAccess2();
                        cmAccessDongle.Ctrl |= CodeMeter.CmAccess.Option.Admin;
                        cmAccessDongle.BoxMask = box.BoxMask;
                        cmAccessDongle.SerialNumber = box.SerialNumber;
                        CodeMeter.HCMSysEntry entryDongle = cmApi.CmAccess2(CodeMeter.CmAccessOption.Local, cmAccessDongle);

                        // A container that cannot be opened, or that isProtectionOnly rejects, is
                        // skipped without any error.
                        if (entryDongle != null && isProtectionOnly(entryDongle))
                        {
                            bool value = true; // CmActLicenseControlOption.RemoveLicense  requires bool

                            // The first failed removal throws and ends the loop, so containers
                            // later in the list keep their licenses while earlier ones stay
                            // removed.
                            if (cmApi.CmActLicenseControl(entryDongle, CodeMeter.CmActLicenseControlOption.RemoveLicense, value))
                            {
                                System.Console.WriteLine("torneTec Crypt Container " + box.BoxMask + "-" + box.SerialNumber + " has been removed.");
                                atLeastOneFound = true;
                            }
                            else
                            {
                                throw new Exception(cmApi.CmGetLastErrorText());
                            }
                        }
                    }
                    if (!atLeastOneFound)
                    {
                        System.Console.WriteLine("No torneTec Crypt Container has been found.");
                    }
                }
                else
                {
                    throw new Exception(cmApi.CmGetLastErrorText());
                }

            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
    }
}
