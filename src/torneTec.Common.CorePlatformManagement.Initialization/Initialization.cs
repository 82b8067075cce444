/*
 * Connects the platform-management operation slots to their implementations and registers named
 * value types at startup. BasicInitialization1 runs the steps in order: common types, then this
 * assembly's types, then license handling, then the operation wiring. RegisterOperations assigns
 * methods of CorePlatformManager, InventoryReader and RealTimeApplicationManager to static functor
 * properties on the Platform, AccessPlatformSynchronisation and RealTimeApplication setters,
 * behind a static once-only flag. RegisterITypes builds translated enumeration types from the
 * CommonTypes value sets and stores them in ITypeServicePoint under fixed names.
 * SetSupportedPlatforms and SetDownloadFunctor write separate static properties that none of the
 * other methods here assign.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Xml.Linq;
using TorneTec.Hbc.Data;
using TorneTec.Hbc.Data.Helpers.Misc;
using torneTec.Common.CorePlatformManagement.InventoryReader;
using torneTec.Common.CorePlatformManagement.Operations;
using static torneTec.Common.CorePlatformManagement.Operations.Platform;
using static torneTec.Common.CorePlatformManagement.Operations.RealTimeApplication;
using static torneTec.Common.CorePlatformManagement.Operations.AccessPlatformSynchronisation;
using torneTec.Common.Foundation.BasicDataStructureInterfaces;
using torneTec.Common.Foundation.FundamentalTypes;
using torneTec.Common.CorePlatformManagement.CommonTypes;
using torneTec.Common.CorePlatformManagement.ConnectionHandling;
using torneTec.Common.CorePlatformManagement.ConnectionHandling.Download;
using torneTec.Common.Foundation.BasicDataStructures;
using ChannelId = torneTec.Common.CorePlatformManagement.CommonTypes.ChannelId;
using Environment = torneTec.Common.CorePlatformManagement.HWTopology.Helpers.Environment;
using HWTopology = torneTec.Common.CorePlatformManagement.HWTopology;
using IType = torneTec.Common.Foundation.BasicDataStructureInterfaces.IType;
using ITypeImpl = torneTec.Common.Foundation.BasicDataStructures.ITypeImpl;
using TypeInitialization = TorneTec.Hbc.Data.Helpers.Initialization.TypeInitialization;


namespace torneTec.Common.CorePlatformManagement.Initialization
{

	/// <summary>
	/// Contains the methods for initializing all parts of a client containing this Assembly.
	/// </summary>
	

	public static class Initialization
	{
		#region Initialization and Version-Setting

		/// <summary>
		/// This method performs the Initialization. This method MUST BE CALLED on client side 
		/// before using the ATE-Assemblies from a standalone client.
		/// </summary>
		public static void BasicInitialization1()
		{
			// Common types are registered before this assembly's own types, and the operation
			// wiring is last, after license handling has been initialized.
			TypeInitialization.RegisterCommonTypesITypes();
			RegisterITypes();
			torneTec.Common.CorePlatformManagement.ConnectionHandling.Download.LicenseHandling.Initialize();
			RegisterOperations();
		}
			
		/// <summary>
		/// The given array is assigned as is to CorePlatformManager.SupportedBoardTypes, with no
		/// check for null, empty or duplicate names here; neither RegisterOperations nor
		/// RegisterITypes assigns this property.
		/// </summary>
		public static void SetSupportedPlatforms(string[] platforms)
		{
            torneTec.Common.CorePlatformManagement.ConnectionHandling.CorePlatformManager.SupportedBoardTypes = platforms;
		}

		/// <summary>
		/// RegisterOperations never assigns DownloadWithTransactionFunctor, so a functor set here
		/// is not replaced when the wiring runs before or after this call.
		/// </summary>
		public static void SetDownloadFunctor(Func<ISteerer, IDisposable, string, Pair<IResult, ulong>> download)
        {
			torneTec.Common.CorePlatformManagement.Operations.RealTimeApplication.Setter.DownloadWithTransactionFunctor = download;
        }

		/// <summary>
		/// Starts false and is set by the first call to RegisterOperations; it is static, so it
		/// lasts for the whole process.
		/// </summary>
		private static bool alreadyRegistered = false;

		public static void RegisterOperations()
		{
			// The flag is set before any assignment, so every later call returns here, including
			// one made after an earlier call threw partway through.
			if (alreadyRegistered)
				return;
			alreadyRegistered = true;

			// Import operations are registered before any functor slot is filled.
			ImportAdapter.RegisterImportOperations();

			//CorePlatformManagement

			torneTec.Common.CorePlatformManagement.Operations.Platform.Setter.GetRtlibVersionFunctor = (ProductFamily type) => {             
               // Receives the version found by the environment lookup; the lambda returns it
               // whatever the lookup's outcome.
               Environment.RtlibVersion version;
               bool s = Environment.GetRtlibVersionFromEnvironment(type, false, out version);
               // A true lookup gives Result.Success and a false one gives Result.Error; in both
               // cases the version is cast to the operations-layer RtlibVersion and paired with
               // the result.
               return FTuple.Get<IResult, RtlibVersion>(s ? Result.Success : Result.Error, (RtlibVersion)version);
           };

			torneTec.Common.CorePlatformManagement.Operations.Platform.Setter.CreatePlatformHandleFunctor = CorePlatformManager.CreatePlatformHandle;
			torneTec.Common.CorePlatformManagement.Operations.Platform.Setter.CreatePlatformHandleWithFilterFunctor = CorePlatformManager.CreatePlatformHandle;
			torneTec.Common.CorePlatformManagement.Operations.Platform.Setter.ScanForPlatformWithHandleFunctor = CorePlatformManager.ScanForPlatform;
			torneTec.Common.CorePlatformManagement.Operations.Platform.Setter.ScanForPlatformsFunctor = CorePlatformManager.ScanForPlatforms;
			torneTec.Common.CorePlatformManagement.Operations.Platform.Setter.RegisterOnPlatformConnected = CorePlatformManager.RegisterOnPlatformConnected;
			torneTec.Common.CorePlatformManagement.Operations.Platform.Setter.UnregisterOnPlatformConnected = CorePlatformManager.UnregisterOnPlatformConnected;
			torneTec.Common.CorePlatformManagement.Operations.Platform.Setter.GetPlatformInformationFunctor = CorePlatformManager.GetPlatformInformation;
			torneTec.Common.CorePlatformManagement.Operations.Platform.Setter.RegisterOnPlatformChangedFunctor = CorePlatformManager.RegisterOnPlatformChanged;
			torneTec.Common.CorePlatformManagement.Operations.Platform.Setter.UnregisterOnPlatformChangedFunctor = CorePlatformManager.UnregisterOnPlatformChanged;
			// Inventory reading goes through CorePlatformManager, while IBin conversion on the
			// next line is bound directly to the static InventoryReader.
			torneTec.Common.CorePlatformManagement.Operations.Platform.Setter.ReadInventoryFunctor = CorePlatformManager.ReadInventory;
			torneTec.Common.CorePlatformManagement.Operations.Platform.Setter.SubmitPlatformDiffMessages = CorePlatformManager.SubmitPlatformDiffMessages;
			torneTec.Common.CorePlatformManagement.Operations.Platform.Setter.ConvertIBinFileFunctor = InventoryReader.InventoryReader.ConvertIBinFile;

			torneTec.Common.CorePlatformManagement.Operations.AccessPlatformSynchronisation.Setter.CreateAccessInstanceFunctor = CorePlatformManager.CreateAccessInstance;
			torneTec.Common.CorePlatformManagement.Operations.AccessPlatformSynchronisation.Setter.GetSynchronizerFunctor = CorePlatformManager.GetSynchronizer;
			torneTec.Common.CorePlatformManagement.Operations.AccessPlatformSynchronisation.Setter.AddPlatformToSynchronizerFunctor = CorePlatformManager.AddPlatformToSynchronizer;
			torneTec.Common.CorePlatformManagement.Operations.AccessPlatformSynchronisation.Setter.RemovePlatformFromSynchronizerFunctor = CorePlatformManager.RemovePlatformFromSynchronizer;
			torneTec.Common.CorePlatformManagement.Operations.AccessPlatformSynchronisation.Setter.GetPlatformEntityFunctor = CorePlatformManager.GetPlatformEntity;
			torneTec.Common.CorePlatformManagement.Operations.AccessPlatformSynchronisation.Setter.GetPlatformHandleFunctor = CorePlatformManager.GetPlatformHandle;
			// Three inventory-adoption slots are filled: this one goes straight to
			// InventoryReader, the XDocument one gets a reader for its Access, and the IDisposable
			// one goes to CorePlatformManager.
			torneTec.Common.CorePlatformManagement.Operations.AccessPlatformSynchronisation.Setter.AdoptInventoryFunctor = InventoryReader.InventoryReader.AdoptInventory;
			// For each call, a reader is fetched for the given Access, and the document is read
			// under the parent object with the caller's validate callback.
			torneTec.Common.CorePlatformManagement.Operations.AccessPlatformSynchronisation.Setter.AdoptInventoryFunctorXDoc = (Access acc, XDocument invDoc, IObjectBase parent, Func<IObjectBase, bool> validate) => (InventoryReader.InventoryReader.GetInventoryReader(acc).ReadInventory(invDoc, parent, validate));
			torneTec.Common.CorePlatformManagement.Operations.AccessPlatformSynchronisation.Setter.AdoptInventoryFunctorIDisposable = CorePlatformManager.AdoptInventory;
			torneTec.Common.CorePlatformManagement.Operations.AccessPlatformSynchronisation.Setter.WriteHardwareParametersFunctor = CorePlatformManager.WriteHardwareParameters;
			torneTec.Common.CorePlatformManagement.Operations.AccessPlatformSynchronisation.Setter.InitializeHardwareConfigurationFunctor = CorePlatformManager.InitializeHardwareConfiguration;
			torneTec.Common.CorePlatformManagement.Operations.AccessPlatformSynchronisation.Setter.GetLastModifiedProcessingUnitEntityFunctor = CorePlatformManager.GetLastModifiedProcessingUnitEntity;

            // The plain download and the download with progress share the method group Download;
            // each slot gets the overload that fits its delegate type.
            torneTec.Common.CorePlatformManagement.Operations.RealTimeApplication.Setter.DownloadFunctor = RealTimeApplicationManager.Download;
            torneTec.Common.CorePlatformManagement.Operations.RealTimeApplication.Setter.DownloadWithProgessFunctor = RealTimeApplicationManager.Download;
            torneTec.Common.CorePlatformManagement.Operations.RealTimeApplication.Setter.GetApplicationPartIdsFunctor = RealTimeApplicationManager.GetApplicationPartIds;
			torneTec.Common.CorePlatformManagement.Operations.RealTimeApplication.Setter.GetAllApplicationPartIdsFunctor = RealTimeApplicationManager.GetApplicationPartIds;
			torneTec.Common.CorePlatformManagement.Operations.RealTimeApplication.Setter.GetApplicationIdsFunctor = RealTimeApplicationManager.GetApplicationIds;
			torneTec.Common.CorePlatformManagement.Operations.RealTimeApplication.Setter.StartApplicationPartFunctor = RealTimeApplicationManager.StartApplicationPart;
			torneTec.Common.CorePlatformManagement.Operations.RealTimeApplication.Setter.StartApplicationFunctor = RealTimeApplicationManager.StartApplication;
			torneTec.Common.CorePlatformManagement.Operations.RealTimeApplication.Setter.StopApplicationPartFunctor = RealTimeApplicationManager.StopApplicationPart;
			torneTec.Common.CorePlatformManagement.Operations.RealTimeApplication.Setter.StopApplicationFunctor = RealTimeApplicationManager.StopApplication;
			torneTec.Common.CorePlatformManagement.Operations.RealTimeApplication.Setter.UnloadApplicationPartFunctor = RealTimeApplicationManager.UnloadApplicationPart;
			torneTec.Common.CorePlatformManagement.Operations.RealTimeApplication.Setter.UnloadApplicationFunctor = RealTimeApplicationManager.UnloadApplication;
            torneTec.Common.CorePlatformManagement.Operations.RealTimeApplication.Setter.RegisterOnApplicationStateChangedFunctor = RealTimeApplicationManager.RegisterOnApplicationStateChanged;
			torneTec.Common.CorePlatformManagement.Operations.RealTimeApplication.Setter.UnRegisterOnApplicationStateChangedFunctor = RealTimeApplicationManager.UnregisterOnApplicationStateChanged;
			torneTec.Common.CorePlatformManagement.Operations.RealTimeApplication.Setter.RegisterOnApplicationPartStateChangedFunctor = RealTimeApplicationManager.RegisterOnApplicationPartStateChanged;
			torneTec.Common.CorePlatformManagement.Operations.RealTimeApplication.Setter.UnRegisterOnApplicationPartStateChangedFunctor = RealTimeApplicationManager.UnregisterOnApplicationPartStateChanged;
			torneTec.Common.CorePlatformManagement.Operations.RealTimeApplication.Setter.GetApplicationPartInformationFunctor = RealTimeApplicationManager.GetApplicationPartInformation;
			torneTec.Common.CorePlatformManagement.Operations.RealTimeApplication.Setter.GetApplicationInformationFunctor = RealTimeApplicationManager.GetApplicationInformation;
			torneTec.Common.CorePlatformManagement.Operations.RealTimeApplication.Setter.GetLoadedApplication = RealTimeApplicationManager.GetLoadedApplication;
			torneTec.Common.CorePlatformManagement.Operations.RealTimeApplication.Setter.LoadApplicationFromFlashFunctor = RealTimeApplicationManager.LoadApplicationFromFlash;
			torneTec.Common.CorePlatformManagement.Operations.RealTimeApplication.Setter.RemoveApplicationFromFlashFunctor = RealTimeApplicationManager.RemoveApplicationFromFlash;
			torneTec.Common.CorePlatformManagement.Operations.RealTimeApplication.Setter.GetFlashedApplicationPartsFunctor = RealTimeApplicationManager.GetFlashedApplicationParts;
			torneTec.Common.CorePlatformManagement.Operations.RealTimeApplication.Setter.GetAllFlashedApplicationPartsFunctor = RealTimeApplicationManager.GetFlashedApplicationParts;
			torneTec.Common.CorePlatformManagement.Operations.RealTimeApplication.Setter.GetFlashedApplicationIdsFunctor = RealTimeApplicationManager.GetFlashedApplicationIds;
			torneTec.Common.CorePlatformManagement.Operations.RealTimeApplication.Setter.GetFlashedApplicationInformationFunctor = RealTimeApplicationManager.GetFlashedApplicationInformation;
			torneTec.Common.CorePlatformManagement.Operations.RealTimeApplication.Setter.GetFlashedApplicationPartInformationFunctor = RealTimeApplicationManager.GetFlashedApplicationPartInformation;
			torneTec.Common.CorePlatformManagement.Operations.RealTimeApplication.Setter.GetLoadedFlashApplication = RealTimeApplicationManager.GetLoadedFlashApplication;
			torneTec.Common.CorePlatformManagement.Operations.RealTimeApplication.Setter.ActivateFlashApplicationFunctor = RealTimeApplicationManager.ActivateFlashApplication;
			torneTec.Common.CorePlatformManagement.Operations.RealTimeApplication.Setter.DectivateFlashApplicationFunctor = RealTimeApplicationManager.DeactivateFlashApplication;
			torneTec.Common.CorePlatformManagement.Operations.RealTimeApplication.Setter.ClearFlashFunctor = RealTimeApplicationManager.ClearFlash;
		}

		/// <summary>
		/// Each call replaces or adds the type stored under each name; the names must match the
		/// ones that consumers look up in ITypeServicePoint.
		/// </summary>
		public static void RegisterITypes()
		{
			// Array-based value sets go through the overload that drops default(T); for example,
			// ChannelType values {0, 1, 2} become a type holding only 1 and 2.
			ITypeServicePoint.SetTypeForName("ChannelType", CreateTranslatedEnumType<int>("ChannelType", CommonTypes.ChannelType.Values));
			// Here T is string, so default(T) is null, and only a null entry is dropped from
			// ChannelTypeName's values.
			ITypeServicePoint.SetTypeForName("ChannelTypeName", CreateTranslatedEnumType<string>("ChannelTypeName", CommonTypes.ChannelTypeName.Values));
			ITypeServicePoint.SetTypeForName("DigitalOutputMode", CreateTranslatedEnumType<int>("DigitalOutputMode", CommonTypes.DigitalOutputMode.Values));
			ITypeServicePoint.SetTypeForName("ElectricalInterfaceType", CreateTranslatedEnumType<int>("ElectricalInterfaceType", CommonTypes.ElectricalInterfaceType.Values));
			ITypeServicePoint.SetTypeForName("EnhancementMode", CreateTranslatedEnumType<int>("EnhancementMode", CommonTypes.EnhancementMode.Values));
			ITypeServicePoint.SetTypeForName("FailureClasses", CreateTranslatedEnumType<int>("FailureClasses", CommonTypes.FailureClasses.Values));
			ITypeServicePoint.SetTypeForName("HardwareFunctionalitiesType", CreateTranslatedEnumType<int>("HardwareFunctionalitiesType", CommonTypes.HardwareFunctionalitiesType.Values));
			ITypeServicePoint.SetTypeForName("HardwareFunctionType", CreateTranslatedEnumType<int>("HardwareFunctionType", CommonTypes.HardwareFunctionType.Values));
			ITypeServicePoint.SetTypeForName("MeasurementPoint", CreateTranslatedEnumType<int>("MeasurementPoint", CommonTypes.MeasurementPoint.Values));
			ITypeServicePoint.SetTypeForName("PotentialRole", CreateTranslatedEnumType<int>("PotentialRole", CommonTypes.PotentialRole.Values));
			// ChannelId uses its own Create result instead of a translated enumeration type built
			// from values.
			ITypeServicePoint.SetTypeForName("ChannelId", CommonTypes.ChannelId.Create());
			// The cast to IEnumerable<int> selects the overload with a params filter; no filter is
			// given, so nothing is removed and 0 stays a valid value for both feature-tag types.
			ITypeServicePoint.SetTypeForName("FeaturesFeatureTag", CreateTranslatedEnumType<int>("FeaturesFeatureTag", (IEnumerable<int>)CommonTypes.FeaturesFeatureTag.Values.Values));
			ITypeServicePoint.SetTypeForName("OptionsFeatureTag", CreateTranslatedEnumType<int>("OptionsFeatureTag", (IEnumerable<int>)CommonTypes.OptionsFeatureTag.Values.Values));
			ITypeServicePoint.SetTypeForName("Linkspeed", CreateTranslatedEnumType<int>("Linkspeed", CommonTypes.Linkspeed.Values));
		}

		#endregion

		#region Some Helper stuff for IType creation

		/// <summary>
		/// Passes default(T) as the only filter value, so 0 for int and null for string are left
		/// out of the type but still handed to the translation wrapper.
		/// </summary>
		private static IType CreateTranslatedEnumType<T>(string name, T[] values)
        {
			return CreateTranslatedEnumType<T>(name, (IEnumerable<T>)values, default(T));
		}

		/// <summary>
		/// Builds a simple type whose values, count and membership test all come from one filtered
		/// set, then wraps it in a localization-based translation type under the given name.
		/// </summary>
		private static IType CreateTranslatedEnumType<T>(string name, IEnumerable<T> values, params T[] filter)
		{
			// Removes filter entries and collapses duplicates; for example, values {0, 1, 1, 2}
			// with filter {0} give the set {1, 2}.
			var filteredValues = new HashSet<T>(values.Where(v => !filter.Contains(v)));
			var rstype = ITypeImpl.SimpleType.Create<T>();
			rstype.Values = filteredValues.Cast<object>();
			// The count is taken from the set after filtering and removing duplicates, so it
			// matches the values on the line above.
			rstype.NumberOfValues = filteredValues.Count;
			// A value is accepted only if it is a T and is in the set; a boxed long 1 fails
			// against an int type even though 1 is in the set.
			rstype.IsValueFunctor = (v => ((v is T) && filteredValues.Contains((T)v)));
			// The filter values are passed as objects to the translation type alongside the base
			// type and name.
			return ITypeImpl.SimpleTranslationType.CreateLocalizationBased(rstype, name, filter.Cast<object>());
		}
		#endregion
	}
}
