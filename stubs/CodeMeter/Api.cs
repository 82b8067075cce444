// Stand-in for the CodeMeter .NET API (WibuCmNET.dll) and the CodeMeter runtime behind it, a
// licence server that can't be had here. It holds no container, licence or key and refuses every
// request that needs one: access to the local or network licensing system itself opens (so that
// listing works and finds nothing), every access to a container, firm item or product item fails
// with "entry not found", and every import, transfer, programming or update is refused.
using System;

namespace CodeMeter
{
    /// <summary>The error codes that this stand-in reports.</summary>
    public enum ErrorCodes2 : uint
    {
        CMERROR_NO_ERROR = 0,
        CMERROR_ENTRY_NOT_FOUND = 200,
    }

    /// <summary>A handle that <see cref="Api.CmAccess2"/> hands out.</summary>
    public class HCMSysEntry
    {
        internal HCMSysEntry(CmAccessOption option, CmAccess2 access)
        {
            Option = option;
            Access = access;
        }

        internal CmAccessOption Option { get; }

        internal CmAccess2 Access { get; }

        internal bool Released { get; set; }
    }

    public class Api
    {
        private ErrorCodes2 lastError = ErrorCodes2.CMERROR_NO_ERROR;

        /// <summary>
        /// Opens the licensing system itself when no container, firm item or product item is named;
        /// anything else names an entry that doesn't exist here.
        /// </summary>
        public HCMSysEntry CmAccess2(CmAccessOption option, CmAccess2 access)
        {
            if (access == null || access.FirmCode != 0 || access.ProductCode != 0 || access.ProductItemReference != 0 || access.SerialNumber != 0
                || (access.BoxMask != 0 && (access.Ctrl & CmAccess.Option.IgnoreBoxMask) == 0))
            {
                return Refuse<HCMSysEntry>(null);
            }

            lastError = ErrorCodes2.CMERROR_NO_ERROR;
            return new HCMSysEntry(option, access);
        }

        public bool CmRelease(HCMSysEntry entry)
        {
            if (entry == null || entry.Released)
            {
                return Refuse(false);
            }

            entry.Released = true;
            lastError = ErrorCodes2.CMERROR_NO_ERROR;
            return true;
        }

        /// <summary>The licensing system holds no container.</summary>
        public CmBoxInfo[] CmGetBoxes(HCMSysEntry entry, CmGetBoxesOption option)
        {
            return entry == null ? Refuse(new CmBoxInfo[0]) : Succeed(new CmBoxInfo[0]);
        }

        public CmBoxEntry2[] CmGetBoxContents2(HCMSysEntry entry, CmGetBoxContentsOption option, uint firmCode, CmBoxInfo box)
        {
            return Refuse(new CmBoxEntry2[0]);
        }

        public object CmGetInfo(HCMSysEntry entry, CmGetInfoOption option)
        {
            return Refuse<object>(null);
        }

        /// <summary>No server runs on the network.</summary>
        public string[] CmGetServers(CmGetServersOption option)
        {
            return CmGetServers(option, out int count);
        }

        public string[] CmGetServers(CmGetServersOption option, out int count)
        {
            count = 0;
            return Succeed(new string[0]);
        }

        public bool CmLtImportUpdate(HCMSysEntry entry, CmLtFlags flags, byte[] update)
        {
            return Refuse(false);
        }

        public bool CmLtCleanup(HCMSysEntry entry, CmLtCleanupOption option)
        {
            return Refuse(false);
        }

        public bool CmLtCreateContext(HCMSysEntry entry, CmLtFlags flags, CmLtRequest request, byte[] data, out byte[] context)
        {
            context = new byte[0];
            return Refuse(false);
        }

        public bool CmLtDoTransfer(HCMSysEntry entry, CmLtFlags flags, CmLtTransfer transfer, byte[] context, out byte[] update)
        {
            update = new byte[0];
            return Refuse(false);
        }

        public bool CmLtCreateReceipt(HCMSysEntry entry, CmLtFlags flags, CmLtRequest request, out byte[] receipt)
        {
            receipt = new byte[0];
            return Refuse(false);
        }

        public bool CmLtConfirmTransfer(HCMSysEntry entry, CmLtFlags flags, byte[] receipt)
        {
            return Refuse(false);
        }

        public bool CmActLicenseControl(HCMSysEntry entry, CmActLicenseControlOption option, bool value)
        {
            return Refuse(false);
        }

        public byte[] CmCreateSequence(HCMSysEntry entry, GlobalProgrammingOption option, ref CmCreateItem createItem, CmProgramItem item)
        {
            return Refuse(new byte[0]);
        }

        public bool CmProgram(HCMSysEntry entry, GlobalProgrammingOption option, byte[] sequence)
        {
            return Refuse(false);
        }

        public bool CmCreateProductItemOption(HCMSysEntry entry, CmCreateProductItemOptionOption option, CmCreatePio pio)
        {
            return Refuse(false);
        }

        public bool CmGetRemoteContextBuffer(HCMSysEntry entry, CmGetContextFileOption option, uint[] firmCodes, out string context)
        {
            context = string.Empty;
            return Refuse(false);
        }

        public bool CmExecuteRemoteUpdate(HCMSysEntry entry, CmExecuteRemoteUpdateOption option, byte[] update, string file, out CmFas[] fas)
        {
            fas = new CmFas[0];
            return Refuse(false);
        }

        public bool CmExecuteRemoteUpdate(HCMSysEntry entry, CmExecuteRemoteUpdateOption option, string update, string file, out CmFas[] fas)
        {
            fas = new CmFas[0];
            return Refuse(false);
        }

        public ErrorCodes2 CmGetLastErrorCode2()
        {
            return lastError;
        }

        public string CmGetLastErrorText()
        {
            return lastError == ErrorCodes2.CMERROR_ENTRY_NOT_FOUND ? "Error 200: Entry not found." : "No error.";
        }

        private T Refuse<T>(T result)
        {
            lastError = ErrorCodes2.CMERROR_ENTRY_NOT_FOUND;
            return result;
        }

        private T Succeed<T>(T result)
        {
            lastError = ErrorCodes2.CMERROR_NO_ERROR;
            return result;
        }
    }
}
