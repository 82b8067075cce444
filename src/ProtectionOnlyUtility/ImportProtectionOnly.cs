/*
 * Imports a license update file into the local container system through the CodeMeter API. Each
 * constructor does the whole job. The parameterless one takes the update bytes from an embedded
 * resource and reads mask and serial from the application settings. The other one reads the bytes
 * from a file path. Both then call executeRAU, which opens an admin-level local entry, imports the
 * bytes and prints a confirmation, turning any API failure into an exception with the API's last
 * error text.
 */
using ProtectionOnlyUtility.Properties;
using System;
using System.IO;

namespace ProtectionOnlyUtility
{
    class ImportProtectionOnly
    {

        /// <summary>
        /// Static, so every new instance replaces the API object that executeRAU uses.
        /// </summary>
        static CodeMeter.Api cmApi;
        private uint FIRMCODE;
        private ushort mask;
        private uint serial;

        public ImportProtectionOnly()
        {
            cmApi = new CodeMeter.Api();
            mask = Settings.Default.mask;
            serial = Settings.Default.serial;
            FIRMCODE = Settings.Default.firmcode;

            executeRAU(Resource.protectionOnlyUFC);
        }

        /// <summary>
        /// This constructor leaves mask and serial at their default of zero, so the confirmation
        /// message prints 0-0.
        /// </summary>
        public ImportProtectionOnly(string rauPath)
        {
            cmApi = new CodeMeter.Api();

            try
            {
                byte[] bytes = File.ReadAllBytes(rauPath);
                executeRAU(bytes);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        private void executeRAU(byte[] protectionOnly)
        {

            try
            {
                CodeMeter.CmCredential cred = new CodeMeter.CmCredential();
                CodeMeter.CmAccess2 cmAccess = new CodeMeter.CmAccess2();
                cmAccess.Credential = cred;

                // Admin access with IgnoreBoxMask opens a local entry that is not bound to one
                // container's box mask. The import call uses this entry as its handle, and a null
                // result means the access failed.
                cmAccess.Ctrl |= CodeMeter.CmAccess.Option.Admin;
                cmAccess.Ctrl |= CodeMeter.CmAccess.Option.IgnoreBoxMask;

                var entry = cmApi.CmAccess2(CodeMeter.CmAccessOption.Local, cmAccess);
                if (entry == null)
                {
                    throw new Exception(cmApi.CmGetLastErrorText());
                }

                CodeMeter.CmLtRequest cmLtRequest = new CodeMeter.CmLtRequest();
                CodeMeter.CmLtFlags flags = CodeMeter.CmLtFlags.None;

                var importResult = cmApi.CmLtImportUpdate(entry, flags, protectionOnly);
                if (!importResult)
                {
                    throw new Exception(cmApi.CmGetLastErrorText());
                }
                // Mask and serial here are the values read from settings, not values reported back
                // by the import.
                System.Console.WriteLine("torneTec Crypt Container " + mask + "-" + serial + " has been imported.");

            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
    }
}
