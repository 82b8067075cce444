namespace torneTec.SessionManager.Licensing
{
    using torneTec.SessionManager.Services;
    using Microsoft.Win32;
    using System;
    using System.Collections.Generic;
    using System.IO;

    /// <summary>
    /// Class encapsulates all constant values that are or should be used for license handling.
    /// </summary>
	internal static class Constants
	{
		internal const UInt32 FirmCodeTornetecDongle = 102372;
		internal const UInt32 FirmCodeTestDongle = 10;
		internal const UInt32 FirmCodeTestAct = 5010;
		internal const UInt32 FirmCodeTestUfc = 6000010;
		internal const UInt32 FirmCodeTornetecUfc = 6000107;
		internal const Int32 FirmCodeTornetecWibuKey = 470;
		internal const Int32 FirmCodeTestTornetecWibuKey = 4116;

		internal const Int32 ProductCodeTornetecContainer = 3;
		internal const Int32 ProductCodeWibuKeyId = 1;
		internal const Int32 ProductCodeProtectionOnly = 2;
		internal const Int32 ProductCodeLicAdminLicense = 1333;

		internal const UInt32 FeatureMapEntrySpecialLicenses = 0;
		internal const UInt32 FeatureMapEntryStandardLicense = 1;
		internal const UInt32 FeatureMapEntryPlatformBoundLicense = 2;
		internal const UInt32 FeatureMapEntryNamedUser = 4;

		internal const Int32 ExtendedProtectedDataIndexTicketId = 0;

		/// <summary>
		/// Each of these properties reads ApplicationSettings on every access, so a settings change
		/// applies immediately.
		/// </summary>
		internal static UInt32 FirmCode
		{
			get
			{
				if (ApplicationSettings.FirmCodeSupport == FirmCodeSupport.TestUfc)
				{
					return Constants.FirmCodeTestUfc;
				}
				return Constants.FirmCodeTornetecUfc;
			}
		}

		/// <summary>
		/// Holds FirmCode plus PreUfcFirmCodes for the same mode. Keep the three properties in step
		/// when adding a firm code.
		/// </summary>
		internal static UInt32[] FirmCodes
		{
			get
			{
				if (ApplicationSettings.FirmCodeSupport == FirmCodeSupport.TestUfc)
				{
					return new UInt32[] { Constants.FirmCodeTestUfc, Constants.FirmCodeTestDongle, Constants.FirmCodeTestAct };
				}
				return new UInt32[] { Constants.FirmCodeTornetecUfc, Constants.FirmCodeTornetecDongle };
			}
		}

		internal static UInt32[] PreUfcFirmCodes
		{
			get
			{
				if (ApplicationSettings.FirmCodeSupport == FirmCodeSupport.TestUfc)
				{
					return new UInt32[] { Constants.FirmCodeTestDongle, Constants.FirmCodeTestAct };
				}
				return new UInt32[] { Constants.FirmCodeTornetecDongle };
			}
		}

		internal static UInt32 PreUfcFirmCode
		{
			get
			{
				if (ApplicationSettings.FirmCodeSupport == FirmCodeSupport.TestUfc)
				{
					return Constants.FirmCodeTestDongle;
				}
				return Constants.FirmCodeTornetecDongle;
			}
		}

		/// <summary>
		/// Chosen by its own setting, independent of FirmCodeSupport.
		/// </summary>
		internal static Int32 WibuKeyFirmCode
		{
			get
			{
				if (ApplicationSettings.UseDevelopWibuKeyId)
				{
					return Constants.FirmCodeTestTornetecWibuKey;
				}
				return Constants.FirmCodeTornetecWibuKey;
			}
		}

		/// <summary>
		/// Identifiers of the container types used for dongle and activation containers.
		/// </summary>
		internal const String CmActIdDongle = "1000";
		internal const String CmActIdActDefault = "2100";
		/// <summary>
		/// Holds the same value as CmActIdActBorrowTarget. Changing one without the other makes
		/// them disagree.
		/// </summary>
		internal const String CmActIdBorrowTargetActDefault = "2201";
		internal const String CmActIdActArchive = "2101";
		internal const String CmActIdActBorrowTarget = "2201";
		internal const String CmActIdActCrypt = "2200";

		internal const String CmContainerTypeNameDongle = "CmDongle";
		internal const String CmContainerTypeNameActDefault = "torneTec Activation Container";
		internal const String CmContainerTypeNameActArchive = "torneTec Archive Container";
		internal const String CmContainerTypeNameActBorrowTarget = "torneTec Borrow Container";
		internal const String CmContainerTypeNameActCrypt = "torneTec Crypt Container";

		/// <summary>
		/// Validation pattern for a ticket that consists of five groups of five alphanumeric characters.
		/// </summary>
		internal const String TicketPattern = "^[0-9a-zA-Z]{5}-[0-9a-zA-Z]{5}-[0-9a-zA-Z]{5}-[0-9a-zA-Z]{5}-[0-9a-zA-Z]{5}$";

		/// <summary>
		/// Validation pattern for a ticket that is used in a ticket group. This kind of ticket
		/// always starts with the act keyword.
		/// </summary>
		internal const String TicketGroupPattern = "^[Aa]{1}[Cc]{1}[Tt]{1}-[0-9a-zA-Z]{5}-[0-9a-zA-Z]{5}-[0-9a-zA-Z]{5}-[0-9a-zA-Z]{5}-[0-9a-zA-Z]{5}$";

		/// <summary>
		/// Contains the dongle box mask for least supported dongle boxes.
		/// </summary>
		internal const UInt16 LeastSupportedDongleBoxMask = 3;

		/// <summary>
		/// Defines the least major version of the dongle firmware supported by the license management.
		/// </summary>
		internal const Byte LeastRequiredCmDongleFirmwareMajorVersion = 4;

		/// <summary>
		/// Defines the least minor version of the dongle firmware supported by the license management.
		/// </summary>
		internal const Byte LeastRequiredCmDongleFirmwareMinorVersion = 10;

		/// <summary>
		/// Wibu key registry path to read the exe path to CodeMeter from Windows.
		/// </summary>
		internal const String CodeMeterRegistryPathServerCurrentVersion = @"SOFTWARE\WIBU-SYSTEMS\CodeMeter\Server\CurrentVersion";
		/// <summary>
		/// Relative to HKEY_LOCAL_MACHINE. The properties below open it through
		/// EnvironmentAccess64.
		/// </summary>
		internal const String CodeMeterRegistryPath = @"SOFTWARE\WIBU-SYSTEMS\CodeMeter";	
		internal const String CodeMeterRegistryValueExePath = "ExePath";
		internal const String CodeMeterRegistryValueRuntimeVersion = "RuntimeVersion";		
		
		/// <summary>
		/// This is the URL to check if the local web server application is available.
		/// </summary>
		internal const String ServerSearchList = "http://localhost:22352/configuration/server_search_list.html";
	
		/// <summary>
		/// The list of product codes that are not to be displayed.
		/// </summary>
		internal static List<UInt32> HiddenProductCodes
		{
			get
			{
				// The int constants convert implicitly because they are positive. A new list is
				// built per call, so callers may change it freely.
				List<UInt32> productCodes = new List<uint>()
				{
					Constants.ProductCodeTornetecContainer, Constants.ProductCodeProtectionOnly, Constants.ProductCodeWibuKeyId
				};
				
				return productCodes;
			}
		}

		/// <summary>
		/// This property returns the path to the codemeter executable cmu32.exe. If we cannot find the
		/// path to this executable it returns an empty string instead.
		/// </summary>
		internal static String CodeMeterCmuExecutablePath
		{
			get
			{
				try
				{
					RegistryKey registryKey = EnvironmentAccess64.OpenRegistryKey(RegistryHive.LocalMachine, Constants.CodeMeterRegistryPathServerCurrentVersion);
					if (registryKey == null)
					{
						SessionManagerLogging.WriteInfoLogEntry(String.Format("Property tornetec.SessionManager.Licensing.Constants.CodeMeterCmuExecutablePath: The expected registry key 'SOFTWARE\\WIBU-SYSTEMS\\CodeMeter\\Server\\CurrentVersion' does not exist."));
						return String.Empty;
					}

					// A value that is not a string, such as a DWORD, yields null here and is
					// treated like a missing value.
					String codeMeterCmuExecutablePath = registryKey.GetValue(CodeMeterRegistryValueExePath) as String;
					// Closed right after the read, before the value is checked.
					registryKey.Close();

					if (String.IsNullOrEmpty(codeMeterCmuExecutablePath) == true)
					{
						SessionManagerLogging.WriteInfoLogEntry(String.Format("Property tornetec.SessionManager.Licensing.Constants.CodeMeterCmuExecutablePath: The data of the registry value 'ExePath' is not a string as expected."));
						return String.Empty;
					}
					// ExePath is treated as a folder. "C:\X" becomes "C:\X\cmu32.exe". Whether the
					// file exists is not checked.
					codeMeterCmuExecutablePath = System.IO.Path.Combine(codeMeterCmuExecutablePath, "cmu32.exe");

					return codeMeterCmuExecutablePath;
				}
				catch (Exception exception)
				{
					SessionManagerLogging.WriteExceptionLogEntry(true, String.Concat("An error occurred at property tornetec.SessionManager.Licensing.Constants.CodeMeterCmuExecutablePath."), exception);
                    return String.Empty;
				}

			}
		}

		/// <summary>
		/// This property returns the version of the installed codemeter runtime that we can access from registry.
		/// </summary>
		internal static String CodeMeterRuntimeVersion
		{
			get
			{
				try
				{
					RegistryKey registryKey = EnvironmentAccess64.OpenRegistryKey(RegistryHive.LocalMachine, Constants.CodeMeterRegistryPath);
					if (registryKey == null)
					{
						SessionManagerLogging.WriteInfoLogEntry(String.Format("Property tornetec.SessionManager.Licensing.Constants.CodeMeterRuntimeVersion: The expected registry key 'SOFTWARE\\WIBU-SYSTEMS\\CodeMeter' does not exist."));
						return String.Empty;
					}

					// Returned exactly as stored, without parsing or validation.
					String codeMeterRuntimeVersion = registryKey.GetValue(CodeMeterRegistryValueRuntimeVersion) as String;
					registryKey.Close();

					if (String.IsNullOrEmpty(codeMeterRuntimeVersion) == true)
					{
						SessionManagerLogging.WriteInfoLogEntry(String.Format("Property tornetec.SessionManager.Licensing.Constants.CodeMeterRuntimeVersion: The data of the registry value 'RuntimeVersion' is not a string as expected."));
						return String.Empty;
					}
					return codeMeterRuntimeVersion;
				}
				catch (Exception exception)
				{
					SessionManagerLogging.WriteExceptionLogEntry(true, String.Concat("An error occurred at property tornetec.SessionManager.Licensing.Constants.CodeMeterRuntimeVersion."), exception);
                    return String.Empty;
				}

			}
		}

		/// <summary>
		/// This property returns the path to the codemeter control center executable CodeMeterCC.exe. If we 
		/// cannot find the path to this executable it returns an empty string instead.
		/// </summary>
		internal static String CodeMeterControlCenterExecutablePath
		{
			get
			{
				try
				{
					// Reads the same key and value as CodeMeterCmuExecutablePath. Only the file
					// name appended differs.
					RegistryKey registryKey = EnvironmentAccess64.OpenRegistryKey(RegistryHive.LocalMachine, Constants.CodeMeterRegistryPathServerCurrentVersion);
					if (registryKey == null)
					{
						SessionManagerLogging.WriteInfoLogEntry(typeof(Constants), String.Format("The expected registry key 'SOFTWARE\\WIBU-SYSTEMS\\CodeMeter\\Server\\CurrentVersion' does not exist."), nameof(Constants.CodeMeterControlCenterExecutablePath));
						return String.Empty;
					}

					String codeMeterCmuExecutablePath = registryKey.GetValue(CodeMeterRegistryValueExePath) as String;
					registryKey.Close();

					if (String.IsNullOrEmpty(codeMeterCmuExecutablePath) == true)
					{
						SessionManagerLogging.WriteInfoLogEntry(typeof(Constants), String.Format("The data of the registry value 'ExePath' is not a string as expected."), nameof(Constants.CodeMeterControlCenterExecutablePath));
						return String.Empty;
					}
					codeMeterCmuExecutablePath = System.IO.Path.Combine(codeMeterCmuExecutablePath, "CodeMeterCC.exe");

					return codeMeterCmuExecutablePath;
				}
				catch (Exception exception)
				{
					SessionManagerLogging.WriteExceptionLogEntry(typeof(Constants), true, exception, nameof(Constants.CodeMeterControlCenterExecutablePath));
                    return String.Empty;
				}

			}
		}

		/// <summary>
		/// Returns path to dongle firmware storage folder. This is under '%ProgramData%\torneTec\CodeMeterFirmwareUpdates\'.
		/// </summary>
		internal static String CodeMeterDongleFirmwareUpdateFolder
		{
			get
			{
				// Only the path is built. The folder is not created here.
				String dongleFirmwareUpdateFolder = System.IO.Path.Combine(Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData), "torneTec", "CodeMeterFirmwareUpdates");

				return dongleFirmwareUpdateFolder; 
			}
		}
	}
}
