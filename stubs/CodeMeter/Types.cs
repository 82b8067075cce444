// Stand-in for the data types of the CodeMeter .NET API (WibuCmNET.dll): the requests that the
// callers fill in and the records that the licensing system would hand back. Only the members that
// the callers use.
using System;

namespace CodeMeter
{
    public enum CmAccessOption : uint
    {
        Local = 0,
        CmAccessLocal = 0,
        CmAccessLan = 1,
        CmAccessLocalLan = 2,
        CmAccessNetworkSlotOnly = 3,
        CmAccessGlobal = 4,
    }

    public class CmAccess
    {
        [Flags]
        public enum Option : uint
        {
            None = 0,
            Admin = 0x1,
            IgnoreBoxMask = 0x2,
            IncludeNetwork = 0x4,
            IncludeBlackListBox = 0x8,
            CmAccessAsWorksheet = 0x10,
            CmAccessReadOnly = 0x20,
            CmAccessModeSubsysOnly = 0x40,
        }
    }

    public class CmCredential
    {
    }

    public class CmAccess2
    {
        public CmAccess.Option Ctrl { get; set; }

        public uint FirmCode { get; set; }

        public uint ProductCode { get; set; }

        public ushort ProductItemReference { get; set; }

        public ushort BoxMask { get; set; }

        public uint SerialNumber { get; set; }

        public string Servername { get; set; }

        public CmCredential Credential { get; set; }
    }

    public enum CmGetBoxesOption : uint
    {
        CmGetDongles = 1,
        Dongles = 1,
        CmGetActLicenses = 2,
    }

    public class CmBoxInfo
    {
        public ushort BoxMask { get; set; }

        public uint SerialNumber { get; set; }

        public byte MajorVersion { get; set; }

        public byte MinorVersion { get; set; }
    }

    public enum CmGetBoxContentsOption : uint
    {
        CmGetBoxContentsByBoxMaskAndSerial = 1,
    }

    public class CmBoxEntry2
    {
        [Flags]
        public enum LQFlags : uint
        {
            None = 0,
            LocalLicense = 0x1,
        }

        public enum Status : uint
        {
            None = 0,
            Expired = 1,
            ReturnTime = 2,
        }

        public string FirmItemText { get; set; }

        public uint FirmCode { get; set; }

        public uint ProductCode { get; set; }

        public ushort ProductItemRef { get; set; }

        public ushort ModuleRef { get; set; }

        /// <summary>Which of the options below are set, as GlobalEntryOption bits.</summary>
        public uint SetPios { get; set; }

        public uint FeatureMap { get; set; }

        public uint UnitCounter { get; set; }

        public uint LicenseQuantity { get; set; }

        public LQFlags LicenseQuantityFlags { get; set; }

        public uint LingerTime { get; set; }

        public uint UsagePeriodLifeTime { get; set; }

        public CmTime UsagePeriodStartTime { get; set; } = new CmTime();

        public CmTime ActivationTime { get; set; } = new CmTime();

        public CmTime ExpirationTime { get; set; } = new CmTime();

        public CmTime MaintenancePeriodStart { get; set; } = new CmTime();

        public CmTime MaintenancePeriodEnd { get; set; } = new CmTime();

        public CmTime TransferBorrowExpirationTime { get; set; } = new CmTime();

        public ushort TransferBoxMask { get; set; }

        public uint TransferSerialNumber { get; set; }

        public byte[] TransferId { get; set; } = new byte[0];

        public Status TransferStatus { get; set; }
    }

    [Flags]
    public enum GlobalEntryOption : uint
    {
        FeatureMap = 0x1,
        UnitCounter = 0x2,
        Text = 0x4,
        ProtectedData = 0x8,
        ExtProtected = 0x10,
        UserData = 0x20,
    }

    public static class CmConvert
    {
        /// <summary>The option is the low word of an entry's Ctrl; the high word is its type.</summary>
        public static GlobalEntryOption ToGlobalEntryOption(uint ctrl)
        {
            return (GlobalEntryOption)(ctrl & 0xFFFF);
        }
    }

    public class CmEntryData
    {
        public uint Ctrl { get; set; }

        public uint DataLen { get; set; }

        public byte[] Data { get; set; } = new byte[0];
    }

    public class CmInternalEntryInfo
    {
        public uint FirmItemReference { get; set; }

        public ushort ProductItemReference { get; set; }

        public uint FirmItemType { get; set; }

        public uint FirmUpdateCounter { get; set; }
    }

    public class CmBoxEntry
    {
        public string FirmItemText { get; set; }

        public uint FirmAccessCounter { get; set; }
    }

    public class CmBoxStatus
    {
        [Flags]
        public enum Option : uint
        {
            CmBoxStatusAttachedToSubsystem = 0x1,
        }

        public uint Status { get; set; }
    }

    public class CmActLicenseInfo2
    {
        public string CmActId { get; set; }
    }

    public enum CmGetInfoOption : uint
    {
        CmInfoGetBoxInfo = 1,
        CmInfoGetBoxStatus = 2,
        CmInfoGetBoxEntry = 3,
        CmInfoGetBoxInternalEntryInfo = 4,
        CmInfoGetActLicenseInfo = 5,
        CmInfoLtHistory = 6,
        CM_GEI_PROPERTIES_ALL = 7,
        CM_GEI_TRANSFERINFO = 8,
        CM_GEI_LT_HISTORY = 9,
        CM_GEI_NETINFO_CLUSTER = 10,
        CM_GEI_DYNAMIC_DATA = 11,
    }

    [Flags]
    public enum CmGetServersOption : ulong
    {
        None = 0,
        IncludeLAN = 0x1,
        IncludeMulticast = 0x2,
        IncludeRunningWibuCmServices = 0x4,
        ResolveIP = 0x8,
        RetryOnFail = 0x10,
        IncludeNames = 0x20,
        IncludeSsl = 0x40,
    }

    [Flags]
    public enum CmLtFlags : uint
    {
        None = 0,
        CheckUsable = 0x1,
        Once = 0x2,
    }

    public class CmLtRequest
    {
        public uint FirmCode { get; set; }
    }

    public class CmLtTransfer
    {
        public enum Option : uint
        {
            DoTransfer = 1,
        }

        public Option Ctrl { get; set; }

        public CmTime BorrowExpirationTime { get; set; }
    }

    public enum CmLtCleanupOption : uint
    {
        CleanupBorrowInformationOnly = 1,
    }

    public enum CmActLicenseControlOption : uint
    {
        RemoveLicense = 1,
    }

    public enum GlobalProgrammingOption : uint
    {
        RuntimeTimeDep = 1,
        ApplyOffline = 2,
        BoxControl = 3,
    }

    public enum CmGetContextFileOption : uint
    {
        BufferUpdateWibuCmRaC = 1,
    }

    public enum CmExecuteRemoteUpdateOption : uint
    {
        CmExecuteUpdateOptionWibuCmRaU = 1,
    }

    public class CmFas
    {
        public ushort Mask { get; set; }

        public uint Serial { get; set; }
    }

    public class CmCreateItem
    {
        public uint FirmCode { get; set; }

        public uint ProductCode { get; set; }

        public uint FirmItemType { get; set; }

        public uint FirmUpdateCounter { get; set; }

        public CmBoxInfo BoxInfoUser { get; set; }
    }

    /// <summary>An item that a programming sequence updates.</summary>
    public abstract class CmProgramItem
    {
        public uint FirmItemReference { get; set; }
    }

    public class CmProgramUpdateProductItem : CmProgramItem
    {
        public ushort ProductItemReference { get; set; }
    }

    public class CmProgramUpdateFirmItem : CmProgramItem
    {
        public enum Option : uint
        {
            None = 0,
            CodeMeterApiProg = 1,
        }

        public Option Ctrl { get; set; }

        public string Text { get; set; }
    }

    public class CmProgramBoxControl
    {
        public enum Option : uint
        {
            None = 0,
            InverseFlags = 1,
        }

        public Option Ctrl { get; set; }

        public uint IndicatorFlags { get; set; }
    }

    /// <summary>An option of a product item that CmCreateProductItemOption writes.</summary>
    public abstract class CmCreatePio
    {
    }

    public class CmCreatePioProductCode : CmCreatePio
    {
        public enum Option : uint
        {
            None = 0,
        }

        public Option TvbCtrl { get; set; }

        public uint FirmItemReference { get; set; }

        public ushort ProductItemReference { get; set; }

        public uint ProductCode { get; set; }
    }

    public class CmCreatePioUserData : CmCreatePio
    {
        public byte[] Data { get; set; }
    }

    [Flags]
    public enum CmCreateProductItemOptionOption : uint
    {
        None = 0,
        InsertOnly = 0x1,
        ReplaceOnly = 0x2,
        UserData = 0x10,
        TimeFromLocalClock = 0x100,
    }

    /// <summary>A point in time (UTC), also counted in seconds since 2000-01-01.</summary>
    public class CmTime
    {
        private static readonly DateTime Epoch = new DateTime(2000, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        public ushort Year { get; set; }

        public ushort Month { get; set; }

        public ushort Day { get; set; }

        public ushort Hours { get; set; }

        public ushort Minutes { get; set; }

        public ushort Seconds { get; set; }

        public uint SecondsSince01_01_2000 { get; set; }

        /// <summary>The seconds since 2000 of the date and time fields.</summary>
        public uint GetTime()
        {
            DateTime time = new DateTime(Year, Month, Day, Hours, Minutes, Seconds, DateTimeKind.Utc);
            return (uint)(time - Epoch).TotalSeconds;
        }

        public DateTime GetDateTime()
        {
            return Epoch.AddSeconds(SecondsSince01_01_2000);
        }
    }
}

namespace CodeMeter
{
    public class CmLtHistory
    {
        public enum HistoryStatus : uint
        {
            CmLtHistoryActive = 1,
            CmLtHistoryExpired = 2,
        }

        public HistoryStatus Status { get; set; }

        public ushort BoxMask { get; set; }

        public uint SerialNumber { get; set; }

        public byte[] TransferId { get; set; } = new byte[0];

        public CmTime TransferTime { get; set; } = new CmTime();

        public CmTime ExpirationTime { get; set; } = new CmTime();
    }

    public class CmLtTransferOptions
    {
        public enum eTransferType : uint
        {
            borrow = 1,
        }

        public eTransferType TransferType { get; set; }

        public uint TransferDepth { get; set; }

        public uint MaxBorrowPeriod { get; set; }

        public string[] TargetIds { get; set; } = new string[0];
    }

    public class CmNetInfoCluster
    {
        public uint FirmCode { get; set; }

        public ushort ProductItemRef { get; set; }

        public ushort Mask { get; set; }

        public uint Serial { get; set; }

        public uint UsedLicenses { get; set; }

        public uint FreeLicenses { get; set; }
    }
}

namespace CodeMeter.Managing
{
    /// <summary>Turns a programming request into the bytes that CmProgram takes.</summary>
    public static class Serializer
    {
        public static byte[] ToByteArray(CodeMeter.CmProgramBoxControl control)
        {
            byte[] bytes = new byte[8];
            BitConverter.GetBytes((uint)control.Ctrl).CopyTo(bytes, 0);
            BitConverter.GetBytes(control.IndicatorFlags).CopyTo(bytes, 4);
            return bytes;
        }
    }
}

// The callers import the namespaces WibuCm and WibuCmNET but use none of their types.
namespace WibuCm
{
    internal static class NamespaceMarker
    {
    }
}

namespace WibuCmNET
{
    internal static class NamespaceMarker
    {
    }
}
