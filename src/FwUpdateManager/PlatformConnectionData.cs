/*
 * Keeps the changing state of each platform connection during firmware updates.
 * PlatformConnectionData is one connection's record: platform objects, command and inventory
 * lists, archive details, listener and dialog callbacks, and progress counters, with its
 * constructor giving the properties it names a known starting value. PlatformDataStorage keeps
 * these records in a list, and add returns a uint slot number that callers later pass to the
 * indexer to read or replace the record. remove and removeAll clear slots to null without
 * shrinking the list, so numbers already handed out keep pointing at the same records. A later add
 * reuses the first cleared slot and then trims cleared slots from the end.
 */
using System;
using System.Collections.Generic;

using torneTec.SessionManagerInterfaces;
using torneTec.InterfaceDefinitions.PlatformManagement;
using FwUpdateManagerInterface;
using System.Threading;


namespace torneTec.PlatformManagement.FwUpdateManager
{
	/// <summary>
	/// Holds all platform connection specific informations
	/// </summary>
	class PlatformConnectionData
	{
			
		/// <summary>
		/// Sets each property listed below to its starting value, mostly null, false or zero, so a
		/// caller must assign the platform objects, lists, paths and listener delegates before any
		/// code reads them. Properties not named here, such as lastSingleCmdCommand,
		/// lastSingleCmdCommandModifier, CurrentFwUpdateElementMessage and latestGuid, keep the
		/// language default for their type.
		/// </summary>
		internal PlatformConnectionData()
		{
			ParentPlatform = null;
			Platform = null;
			MPSystemFlag = false;
			BaseFwUpdater = null;
			BaseFwProcessId = 0;
			UpdateServerId = 0;
			PlatformConnectionInfo = null;
			NetConnectionFlag = false;
			CMDDArray = null;
			FWParamDArray = null;
			InventoryList = null;
			CmdListIndexList = null;
			ReverseCmdListIndexList = null;
			FWDataDirectoryRelative = null;
			FWDataDirectoryAbsolute = null;
			DLLDirectoryAbsolute = null;
			CmdListThread = null;
			ExecFirst = false;
			CmdListExecuteState = 0;
			CmdProgressListener = null;
			CmdGuidProgressListener = null;
			StatusListener = null;
			MessageListener = null;
			RebootDialog = null;
			YesNoDialog = null;
			// The overall result starts true, so it reports success until some step sets it to
			// false.
			OverallResult = true;
			ElementsUpdated = 0;
			CommonArcProperties = null;
			VersionInfoOnHwChanged = false;
			// Starts at -1, a value that no zero-based list position can take.
			CmdListExecuteIndex = -1;
			Command = 0;
			CommandModifier = 0;
			ArchiveFilename = null;
			ArchiveFilenameAbsolute = null;
			ExpectedUpdateDuration = 0;
			ElementExpectedUpdateDuration = null;
			PlannedCmdListIndexList = null;
			UpdateElementCounter = 0;
			UpdateElementCount = 0;
			// Platform access starts allowed, unlike most other flags here, which start false.
			PlatformAccessAllowed = true;
			GuiToolUpdateSequenceStarted1stTime = false;
			updateSequenceStarted = false;
			UpdateSequenceFailed = false;
			ErrorOccurredDuringSilentUpdate = false;
			DosToolSilentMode = false;
			RestoreBfwMode = false;
			goldenCodeArchiveFlag = false;
			defaultArchiveFlag = false;
			customFirmwarePresent = false;
			customFirmwarePreserve = false;
			mabxBaseBoardInGoldenCodeFlag = false;
			mabxIOModuleInGoldenCodeFlag = false;
			mabxIOModuleInGoldenCodeDueToPLDErrorFlag = false;
			SmartIfPlatformDisablePlatformReboot = false;
			SmartIfPlatformScriptRebootTriggered = false;
			InventoryIncomplete = false;
			BootFirmwareCorrupt = false;
			SmartIfPlatformFlashApplStopped = false;
			lastSingleCmdIdx = 0;
			updateServerPort = 0;
			updateServerPortValid = false;
			fwManagerIs64BitProcess = false;
			archiveSupports64Bit = false;
			archiveSupports32Bit = false;
			internalBaseFwUpdaterMode = false;
			notSupportedHardwareUserInfoMessages = null;
			archiveSupportsUserInfo = false;
			updateServerName = null;
			OutputMessagesMemory = null;
			TemporaryTaHelper = null;
			SCALEXIOUpdateSequenceFailed = false;
			SCALEXIOUpdateSequenceSkippedCompletely = false;
			SCALEXIOUpdateTransferAdditionalFirmwareFilesSkipped = false;
			// Unlike the other SCALEXIO values, this wait duration starts non-zero, at 10.
			SCALEXIORebootWaitDuration = 10;
			SCALEXIORebootWaitTerminate = false;
			SCALEXIOIgnoreNewVersionCheck = false;
			SCALEXIOHwcIdErrorElementName = null;
			ReservedPlatformArchivePartlySupported = false;
			ReservedPlatformArchivePartlySupportedFlag = false;
			InventoryConsistencyError = false;
			UnequalFwVersionUpdOrderValues = null;
			SelectedUpdateCommandParameter = string.Empty;
			EscapeCharaterImDataAvailable = false;
			DS1007DS1202RPCArchiveAvailable = false;
			RPCServerDLLFileName = string.Empty;
			SCALEXIORebootWaitTimeoutDisable = false;
			SCALEXIORebootWaitTimeoutOccurred = false;
			CurrentArchiveCRC = 0;
			GUIUpdateCancelFlag = false;
			CurrentFwUpdateElement = null;
			CurrentFwUpdateElementProgress = 0;
			// The previous progress starts at 9999 while the current progress starts at 0, so a
			// comparison of the two finds them unequal until the old value is updated.
			CurrentFwUpdateElementProgressOld = 9999;
			FirstStatusGetCall = 0;
			FirstUpdateServerStartCall = 0;
			// The mutex starts null and has to be assigned before anything waits on it.
			FwUpdateElementProgressMutex = null;
			// This dictionary is the only collection the constructor creates; every other list and
			// dictionary property starts null and must be assigned before use.
			CurrentProgressStates= new Dictionary<int, uint>();
		}
		~PlatformConnectionData()
		{
		}

		public IPlatformObject ParentPlatform { get; set; }
		public IPlatformObjectBase Platform { get; set; }
		public bool MPSystemFlag { get; set; }
		public IBaseFwUpdaterWrapper BaseFwUpdater { get; set; }
		public uint BaseFwProcessId { get; set; }
		public uint UpdateServerId { get; set; }

		public Dictionary<String, String> PlatformConnectionInfo { get; set; }
		public bool NetConnectionFlag { get; set; }
		public List<Dictionary<String, Object>> CMDDArray { get; set; }
		public List<Dictionary<String, Object>> FWParamDArray { get; set; }
		public List<Dictionary<String, Object>> InventoryList { get; set; }
		public List<uint> CmdListIndexList { get; set; }
		public List<uint> ReverseCmdListIndexList { get; set; }
		public string FWDataDirectoryRelative { get; set; }
		public string FWDataDirectoryAbsolute { get; set; }
		public string DLLDirectoryAbsolute { get; set; }

		public Thread CmdListThread { get; set; }

		public bool OverallResult { get; set; }
		public uint ElementsUpdated { get; set; }
		public uint CmdListExecuteState { get; set; }
		public bool ExecFirst { get; set; }
		public Dictionary<String, String> CommonArcProperties { get; set; }
		public bool VersionInfoOnHwChanged { get; set; }
		public int CmdListExecuteIndex { get; set; }
		public FWCommand Command { get; set; }
		public FWCommandModifier CommandModifier { get; set; }
		public string ArchiveFilename { get; set; }
		public string ArchiveFilenameAbsolute { get; set; }
		public uint ExpectedUpdateDuration { get; set; }
		public List<uint> ElementExpectedUpdateDuration { get; set; }
		public List<uint> PlannedCmdListIndexList { get; set; }
		public uint UpdateElementCounter { get; set; }
		public uint UpdateElementCount { get; set; }
		public bool PlatformAccessAllowed { get; set; }
		public bool GuiToolUpdateSequenceStarted1stTime { get; set; }
		public bool updateSequenceStarted { get; set; }
		public bool UpdateSequenceFailed { get; set; }
		public bool ErrorOccurredDuringSilentUpdate { get; set; }
		public bool DosToolSilentMode { get; set; }
		public bool RestoreBfwMode { get; set; }
		public bool goldenCodeArchiveFlag { get; set; }
		public bool defaultArchiveFlag { get; set; }
		public bool customFirmwarePresent { get; set; }
		public bool customFirmwarePreserve { get; set; }
		public bool mabxBaseBoardInGoldenCodeFlag { get; set; }
		public bool mabxIOModuleInGoldenCodeFlag { get; set; }
		public bool mabxIOModuleInGoldenCodeDueToPLDErrorFlag { get; set; }
		public bool SmartIfPlatformDisablePlatformReboot { get; set; }
		public bool SmartIfPlatformScriptRebootTriggered { get; set; }
		public bool InventoryIncomplete { get; set; }
		public bool BootFirmwareCorrupt { get; set; }
		public bool SmartIfPlatformFlashApplStopped { get; set; }
		public int lastSingleCmdIdx { get; set; }
		public int updateServerPort { get; set; }
		public bool updateServerPortValid { get; set; }
		public bool fwManagerIs64BitProcess { get; set; }
		public bool archiveSupports64Bit { get; set; }
		public bool archiveSupports32Bit { get; set; }
		public bool internalBaseFwUpdaterMode { get; set; }
		public List<String> notSupportedHardwareUserInfoMessages { get; set; }
		public bool archiveSupportsUserInfo { get; set; }
		public string updateServerName { get; set; }
		public FWCommand lastSingleCmdCommand { get; set; }
		public FWCommandModifier lastSingleCmdCommandModifier { get; set; }

		public Dictionary<String, String> OutputMessagesMemory { get; set; }
		public torneTec.PlatformManagement.Foundation.Utils.TransactionHelper TemporaryTaHelper { get; set; }

		public Dictionary<int, uint> CurrentProgressStates { get; set; }
		public IFwUpdateElement CurrentFwUpdateElement { get; set; }
		public uint CurrentFwUpdateElementProgress { get; set; }
		public uint CurrentFwUpdateElementProgressOld { get; set; }
		public uint FirstStatusGetCall { get; set; }
		public uint FirstUpdateServerStartCall { get; set; }
		public bool InventoryConsistencyError { get; set; }
		public Dictionary<int,string> UnequalFwVersionUpdOrderValues { get; set; }
		public string CurrentFwUpdateElementMessage { get; set; }
		public Mutex FwUpdateElementProgressMutex { get; set; }
		public bool SCALEXIOUpdateSequenceFailed { get; set; }
		public bool SCALEXIOUpdateSequenceSkippedCompletely { get; set; }
		public bool SCALEXIOUpdateTransferAdditionalFirmwareFilesSkipped { get; set; }
		public uint SCALEXIORebootWaitDuration { get; set; }
		public bool SCALEXIORebootWaitTerminate { get; set; }
		public bool SCALEXIOIgnoreNewVersionCheck { get; set; }
		public string SCALEXIOHwcIdErrorElementName { get; set; }
		public bool ReservedPlatformArchivePartlySupported { get; set; }
		public bool ReservedPlatformArchivePartlySupportedFlag { get; set; }
		public string SelectedUpdateCommandParameter { get; set; }
		public bool EscapeCharaterImDataAvailable { get; set; }
		public bool DS1007DS1202RPCArchiveAvailable { get; set; }
		public string RPCServerDLLFileName { get; set; }
		public bool SCALEXIORebootWaitTimeoutDisable { get; set; }
		public bool SCALEXIORebootWaitTimeoutOccurred { get; set; }
		public uint CurrentArchiveCRC { get; set; }
		public bool GUIUpdateCancelFlag { get; set; }
		public ProgressListenerDelegate CmdProgressListener { get; set; }
		public GuidProgressListenerDelegate CmdGuidProgressListener { get; set; }
		public StatusListenerDelegate StatusListener { get; set; }
		public MessageListenerDelegate MessageListener { get; set; }
		public UserRebootDialogDelegate RebootDialog { get; set; }
		public UserYesNoDialogDelegate YesNoDialog { get; set; }
		public Guid latestGuid { get; set; }
	}

	/// <summary>
	/// Holds all platform connection informations
	/// </summary>
	class PlatformDataStorage
	{
		/// <summary>
		/// constructor
		/// </summary>
		internal PlatformDataStorage()
		{
			// ElementIndex tracks Data.Count: add increments it when it appends and decrements it
			// with each RemoveAt, so it equals the number of slots, cleared ones included.
			ElementIndex = 0;
			Data = new List<PlatformConnectionData>();
		}

		/// <summary>
		/// destructor
		/// </summary>
		~PlatformDataStorage()
		{
			Data = null;
		}

		/// <summary>
		/// read and write access to platform specific data entry <index> of the storage
		/// </summary>
		/// <param name="index"> Index</param>
		/// <returns>item at position <index> of the storage</returns>
		public PlatformConnectionData this[uint index]
		{
			// Returns null for a slot cleared by remove or removeAll. An index at or past the slot
			// count makes the List indexer throw ArgumentOutOfRangeException.
			get
			{
				return Data[(int)index];
			}
			set
			{
				// Replaces the record in an existing slot only and cannot grow the list, so new
				// records go through add.
				Data[(int)index] = value;
			}
		}
		/// <summary>
		///  adds a new platform specific data entry, reusing the first free slot of the storage list
		/// </summary>
		/// <param name="AddElement">Data entry to add</param>
		/// <returns> Index of new entry in storage list</returns>
		public uint add (PlatformConnectionData AddElement)
		{
			uint i;
			int index;
			bool EmptyFoundFlag = false;
			// Finds the first cleared slot; every slot before it holds a record.
			for (index = 0; index < Data.Count; index++)
			{
				if ((Data[index] == null))
				{
					EmptyFoundFlag = true;	
					break;
				}
			}

			// Reusing a cleared slot keeps the list from growing while live records keep their
			// numbers.
			if (EmptyFoundFlag == true)
			{
				Data[index] = AddElement;
				i = (uint)index;

				// Drops cleared slots from the end of the list and stops at the first record from
				// the end; the slot just filled always ends the loop. Example: with [A, null,
				// null, null], add(B) fills slot 1, removes slots 3 and 2, leaves [A, B] and
				// returns 1.
				while ((Data[(int)ElementIndex - 1] == null))
				{
					ElementIndex = ElementIndex - 1;
					Data.RemoveAt((int)ElementIndex);
				}
			}
			else
			{
				Data.Add(AddElement);
				// Before the append, ElementIndex equalled the old count, which is the position
				// Add just used, so it is the number returned.
				i = (uint)ElementIndex;
				ElementIndex = ElementIndex + 1;
			}

			return i;
				
		}
		/// <summary>
		/// clears the entry at index position
		/// </summary>
		/// <param name="RemoveIndex">list index of the removed entry</param>
		/// <returns>always 0</returns>
		public uint remove (uint RemoveIndex)
		{
			// Clears the slot instead of removing it, so the numbers of later records do not
			// shift; the list only shrinks during a later add. The returned 0 carries no status.
			Data[(int)RemoveIndex] = null;
			return 0;
		}
		/// <summary>
		/// clears all entries
		/// </summary>
		/// <returns>always 0</returns>
		public uint removeAll ()
		{
			// Keeps the slot count. The next add reuses slot 0 and then trims every other slot,
			// since all of them are cleared.
			for (int index = 0; index < Data.Count; index++)
			{
				Data[index] = null;	
			}
			return 0;
		}

		
		/// <summary>
		/// number of entries in the storage list
		/// </summary>
		private int ElementIndex;
		/// <summary>
		/// storage containing  platform specific data
		/// </summary>
		private List<PlatformConnectionData> Data;
	}
}
