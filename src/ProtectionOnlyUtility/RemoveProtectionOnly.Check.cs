using System.Linq;
using ProtectionOnlyUtility.Properties;

namespace ProtectionOnlyUtility
{
    partial class RemoveProtectionOnly
    {
        /// <summary>
        /// Product code of the protection-only licence.
        /// </summary>
        private const uint ProtectionOnlyProductCode = 2;

        /// <summary>
        /// The opened container is the torneTec Crypt Container: a CmActLicense of the configured
        /// CmActID that holds the protection-only product under the configured firm code.
        /// </summary>
        private bool isProtectionOnly(CodeMeter.HCMSysEntry entry)
        {
            var actInfo = cmApi.CmGetInfo(entry, CodeMeter.CmGetInfoOption.CmInfoGetActLicenseInfo) as CodeMeter.CmActLicenseInfo2;
            var boxInfo = cmApi.CmGetInfo(entry, CodeMeter.CmGetInfoOption.CmInfoGetBoxInfo) as CodeMeter.CmBoxInfo;
            if (actInfo == null || boxInfo == null || actInfo.CmActId != Settings.Default.CmActID)
            {
                return false;
            }

            var entries = cmApi.CmGetBoxContents2(entry, CodeMeter.CmGetBoxContentsOption.CmGetBoxContentsByBoxMaskAndSerial, Settings.Default.firmcode, boxInfo);
            return entries != null && entries.Any(e => e.FirmCode == Settings.Default.firmcode && e.ProductCode == ProtectionOnlyProductCode);
        }
    }
}
