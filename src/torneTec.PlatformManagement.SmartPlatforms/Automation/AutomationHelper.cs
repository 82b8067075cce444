/*
 * Looks up a processing unit inside a platform's hardware trees and, from it, collects its
 * Ethernet switches and adapters, its real-time application parts and its display name; it also
 * renames the board, guards flash erase and flash loading, initializes hardware from an .htfx
 * file, and builds load flags for controlled application loading. Several methods share one
 * pattern: open a message-wrapper context tagged with the operation name, do the work, read any
 * error recorded in the context message with TLSMessageWrapper.GetError, and rethrow it as a
 * COMException once the context is disposed. Hardware nodes come in through a Func, so each Invoke
 * fetches the node afresh. Caller-supplied delegates (funcAlternative, funcLoadApplication) do the
 * actual flash or load work, and these helpers decide whether and how they are called.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

using torneTec.Common.MessageHandler.MessageWrapper;
using torneTec.InterfaceDefinitions.PlatformManagement;
using torneTec.InterfaceDefinitions.PlatformManagement.PlatformInterfaces;
using torneTec.PlatformManagement.Automation;
using torneTec.PlatformManagement.Foundation.Utils;
using torneTec.PlatformManagement.PlatformObjects;
using torneTec.PlatformManagement.PlatformObjects.Automation;
using torneTec.PlatformManagement.PlatformObjects.Messages;
using torneTec.PlatformManagement.PlatformObjects.Utils;
using torneTec.PlatformManagement.SmartPlatforms.Properties;

namespace torneTec.PlatformManagement.Platforms.Automation
{
    /// <summary>
    /// Has no fields, so every method works only on its arguments and shares no state between
    /// calls.
    /// </summary>
    internal static class AutomationHelper
    {
        #region GetEthernetSwitches

        /// <summary>
        /// Gets the ethernet switches.
        /// </summary>
        /// <param name="puNode">The pu node.</param>
        /// <param name="platform">The platform.</param>
        /// <returns></returns>
        public static EthernetSwitches GetEthernetSwitches(IHardwareNode puNode, IPlatformObject platform)
        {
            // puNode must equal the Root of one of the platform's processing-unit trees; a null
            // argument or a platform that owns no processing units gives null rather than an
            // exception.
            if ((puNode != null) && (platform != null) && (platform is IProcessingUnitOwningPlatform))
            {
                var processingUnitPlatform = (IProcessingUnitOwningPlatform)platform;

                //find which pu we actually are
                var pu =
                    processingUnitPlatform.ProcessingUnits.Cast<IHardwareTree>().FirstOrDefault(x => x.Root.Equals(puNode)) as
                        IProcessingUnit;

                // No processing unit whose root equals puNode also gives null; Cast requires every
                // processing unit to implement IHardwareTree.
                if (pu != null)
                {
                    //get all switches in the root hierarchy
                    var node = pu as IHardwareTree;

                    if (node != null)
                    {
                        // Only nodes whose HardwareType is exactly "EthernetSwitch" match,
                        // case-sensitively; a null result from FindNodes gives null, while any
                        // non-null result, even an empty one, is wrapped.
                        var switches = node.FindNodes(x => x.HardwareType == "EthernetSwitch");

                        if (switches != null)
                        {
                            return new EthernetSwitches(switches);
                        }
                    }
                }
            }

            return null;
        }

        #endregion

        #region GetEthernetAdapters

        /// <summary>
        /// Gets the ethernet adapters.
        /// </summary>
        /// <param name="puNode">The pu node.</param>
        /// <param name="platform">The platform.</param>
        /// <returns></returns>
        public static EthernetAdapters GetEthernetAdapters(IHardwareNode puNode, IPlatformObject platform)
        {
            if ((puNode != null) && (platform != null) && (platform is IProcessingUnitOwningPlatform))
            {
                var processingUnitPlatform = (IProcessingUnitOwningPlatform)platform;

                //find which pu we actually are
                var pu =
                    processingUnitPlatform.ProcessingUnits.Cast<IHardwareTree>().FirstOrDefault(x => x.Root.Equals(puNode)) as
                        IProcessingUnit;

                if (pu != null)
                {
                    //get all adapters in the root hierarchy
                    var node = pu as IHardwareTree;

                    if (node != null)
                    {
                        // Same lookup as GetEthernetSwitches, but matching the exact string
                        // "EthernetAdapter"; a null FindNodes result gives null and any other
                        // result is wrapped.
                        var adapters = node.FindNodes(x => x.HardwareType == "EthernetAdapter");

                        if (adapters != null)
                        {
                            return new EthernetAdapters(adapters);
                        }
                    }
                }
            }

            return null;
        }
        #endregion

        #region GetApplicationParts
        /// <summary>
        /// Gets the application parts.
        /// </summary>
        /// <param name="platform">The platform.</param>
        /// <param name="hwNodeGetter">The hw node getter.</param>
        /// <returns></returns>
        public static SmartRealTimeApplicationsCollectionAutomation GetApplicationParts
            (IPlatformObject platform, Func<IHardwareNode> hwNodeGetter)
        {
            // platform is cast without a check, so it must implement
            // IRTApplicationSupportingPlatform.
            var applicationParts = new List<IRealTimeApplicationPart>();

            foreach (var application in ((IRTApplicationSupportingPlatform)platform).RTApplications)
            {
                // Applications that do not implement IControllableRealTimeApplication2 add no
                // parts.
                if (application is IControllableRealTimeApplication2)
                {
                    var controllableApplication = (IControllableRealTimeApplication2)application;

                    // Keeps only the parts whose IPAddress equals the node's NetClient property
                    // value; the lambda invokes hwNodeGetter again for every part it tests.
                    applicationParts.AddRange(controllableApplication.ApplicationParts.Where(
                        y => y.IPAddress.Equals(hwNodeGetter.Invoke().GetProperty("NetClient").Value)));
                }
            }

            // The collection is built even when no part matched, so the result is never null.
            var smartRealTimeApplicationsCollection = new SmartRealTimeApplicationsCollectionAutomation(applicationParts, platform);

            return smartRealTimeApplicationsCollection;
        }
        #endregion

        #region GetDisplayName
        /// <summary>
        /// Gets the name of the display.
        /// </summary>
        /// <param name="hwNodeGetter">The hw node getter.</param>
        /// <returns></returns>
        public static String GetDisplayName(Func<IHardwareNode> hwNodeGetter)
        {
            // Stays empty when the node's tree is not a processing-unit-owning platform or no
            // unit's root matches the node.
            var displayName = String.Empty;

            var processingUnitPlatform = hwNodeGetter.Invoke().HardwareTree as IProcessingUnitOwningPlatform;
            IPlatformObjectBase platformObjectBase = null;

            if (processingUnitPlatform != null)
            {
                foreach (var processingUnit in processingUnitPlatform.ProcessingUnits)
                {
                    // == on these interface types compares references, unlike the Equals used by
                    // the Ethernet lookups; the loop does not break, so if several units matched,
                    // the last one's name would win.
                    if ((processingUnit as IHardwareTree).Root == hwNodeGetter.Invoke()) //find the pu, where the given hwNode belongs
                    {
                        platformObjectBase = processingUnit as IPlatformObjectBase;

                        if (platformObjectBase != null)
                        {
                            // A matching unit that is not an IPlatformObjectBase leaves the name
                            // empty.
                            displayName = platformObjectBase.PoDisplayName;
                        }
                    }
                }
            }

            return displayName;
        }

        #endregion

        #region SetName
        /// <summary>
        /// Sets the name of the board.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="platform">The platform.</param>
        /// <param name="hwNodeGetter">The hw node getter.</param>
        public static void SetBoardName(String name, IPlatformObject platform, Func<IHardwareNode> hwNodeGetter)
        {
            String error = String.Empty;

            // The context gathers any error raised while the Name property is being set; the error
            // is read before the context is disposed.
            using (var context = ((MessageWrapperBase)((BasePlatform)platform).MessageWrapper).CreateContext(new InfoPmAutomationContextMessage("SetBoardName")))
            {
                hwNodeGetter.Invoke().SetProperty("Name", name);

                error = Foundation.Utils.TLSMessageWrapper.GetError(context.ContextMessage);
            }

            // Success is judged by reading Name back and comparing it case-insensitively, so
            // setting "board1" on a node that reports "BOARD1" succeeds silently even if an error
            // was recorded; only a mismatch throws, and then the recorded error text wins over the
            // generic resource message.
            if ((hwNodeGetter.Invoke().GetProperty("Name").Value as string).ToUpper() != name.ToUpper())
            {
                if (!string.IsNullOrEmpty(error))
                {
                    throw new COMException(error);
                }
                else
                {
                    throw new COMException(Resources.COMExceptionPropertyCouldNotBeSet);
                }
            }
        }

        #endregion

        #region ClearCompleteFlash
        /// <summary>
        /// Clears the complete flash memory.
        /// </summary>
        public static void ClearCompleteFlash(IPlatformObject platform, Action funcAlternative)
        {
            // A null platform does nothing; a non-null one must implement
            // IProcessingUnitOwningPlatform because of the unchecked cast.
            if (platform != null)
            {
                // Get the processing unit
                List<IProcessingUnit> processingUnits = ((IProcessingUnitOwningPlatform)platform).ProcessingUnits.ToList();

                // An empty unit list leaves the method without calling the alternative or showing
                // anything.
                if ((processingUnits != null) && (processingUnits.Count > 0))
                {
                    // The caller's funcAlternative runs once for the whole platform if any unit
                    // lacks IPlatformInformation, does not report IsRTAEraseSupported, or reports
                    // it as true; for example, with two units reporting true and false, the
                    // alternative runs. The warning path below is reached only when every unit
                    // reports false.
                    if (processingUnits.Any(
                        pu =>
                        {
                            var platformInformation = pu as IPlatformInformation;

                            return platformInformation == null ||
                                   !platformInformation.HasPlatformInformation(PlatformInformation.IsRTAEraseSupported) ||
                                   (bool) platformInformation.GetPlatformInformation(PlatformInformation.IsRTAEraseSupported);
                        }))
                    {
                        funcAlternative();
                        return;
                    }

                    // When the warning path is taken, no erase happens here; the method only
                    // informs and reports errors.
                    String error = String.Empty;

                    using (var context = ((MessageWrapperBase)((BasePlatform)platform).MessageWrapper).CreateContext(new InfoPmAutomationContextMessage("ClearCompleteFlash")))
                    {
                        String processingUnitNames = String.Empty;

                        foreach (var pu in processingUnits)
                        {
                            // Each unit is cast to the concrete ProcessingUnit, and the names are
                            // joined with ", ", so units named "PU1" and "PU2" give "PU1, PU2" in
                            // the dialog text.
                            String processingUnitName = ((ProcessingUnit)pu).GetPlatformInformation(PlatformInformation.Name)?.ToString();

                            processingUnitNames = String.IsNullOrEmpty(processingUnitNames) ? processingUnitName : processingUnitNames + ", " + processingUnitName;
                        }

                        //Display a dialog box with the corresponding warning message.
                        var message = new ErrorPlaceholderDialogOK(string.Format(PlatformObjects.Properties.Resources.MessageFlashNotSupportedByFirmware,
                                                                                 processingUnitNames));

                        ((MessageWrapperBase)((BasePlatform)platform).MessageWrapper).Submit(message);


                        // Reads any error recorded while the dialog was submitted, before the
                        // context is disposed.
                        error = Foundation.Utils.TLSMessageWrapper.GetError(context.ContextMessage);
                    }

                    // Without a recorded error the method returns normally, even though nothing
                    // was erased.
                    if (!string.IsNullOrEmpty(error))
                        throw new COMException(error);
                }
            }
        }

        #endregion

        #region InitializeHardwareConfiguration
        /// <summary>
        /// Initializes the hardware configuration with the desired .htfx file
        /// </summary>
        /// <param name="platform"></param>
        /// <param name="htfxFilePath">The htfx file path.</param>
        public static void InitializeHardwareConfiguration(IPlatformObject platform, String htfxFilePath)
        {
            //** Check for the null/Empty path
            if (String.IsNullOrEmpty(htfxFilePath))
            {
                // The checks run in order (empty, missing file, wrong extension), so each failure
                // gives a distinct resource message.
                throw new System.Runtime.InteropServices.COMException(Resources.COMExceptionInvalidArgument);
            }

            //** Check for inavlid/incorrect path
            if (!System.IO.File.Exists(htfxFilePath))
            {
                throw new System.Runtime.InteropServices.COMException(Resources.COMExceptionInvalidPath);
            }

            //** Check for the file format
            if (!System.IO.Path.GetExtension(htfxFilePath).ToLower().Equals(".htfx"))
            {
                // The extension is lowercased before comparing, so "Config.HTFX" is accepted.
                throw new System.Runtime.InteropServices.COMException(Resources.COMExceptionInvalidInputFormat);
            }

            // Work is handed to the SmartSynchronizer singleton, keyed by the platform's PoName.
            OperationResult operationResult = PlatformObjects.Utils.SmartSynchronizer.Instance.InitializeHardwareConfiguration(platform.PoName, htfxFilePath);

            //** Return the result
            if (!operationResult.Succeeded)
            {
                // Only Succeeded is checked; any details in operationResult are not passed into
                // the exception.
                throw new COMException(Resources.COMExceptionInitializationFailed);
            }
        }
        #endregion

        #region LoadRealTimeApplicationToFlash
        /// <summary>
        /// Loads to flash only on a platform with exactly one processing unit: two or more throw,
        /// none returns without doing anything, and a single unit reporting IsRTAEraseSupported as
        /// false gets the warning dialog instead of the load.
        /// </summary>
        public static void LoadRealTimeApplicationToFlash(string ApplicationFullPath, IPlatformObject platform, Action<string> funcAlternative)
        {
            if (platform != null)
            {
                // Get the processing unit
                var processingUnitsRaw = ((IProcessingUnitOwningPlatform)platform).ProcessingUnits;
                var processingUnits = processingUnitsRaw.ToList();

                // This function should not be called if more than one PU is available
                if ((processingUnits != null) && (processingUnits.Count >= 2))
                {
                    // The message is formatted with the platform's PoName, and no delegate is
                    // called.
                    throw new COMException(String.Format(PlatformObjects.Properties.Resources.IDS_EXCEPT_LOADTOFLASH_NOT_POSSIBLE_MP,
                                                         ((IPlatformObjectBase)platform).PoName));
                }
                else if ((processingUnits != null) && (processingUnits.Count == 1))
                {
                    // The single unit must be the concrete ProcessingUnit type for anything
                    // further to happen.
                    var processingUnit = processingUnits.FirstOrDefault() as ProcessingUnit;

                    if (processingUnit != null)
                    {
                        var platformInformation = processingUnit as IPlatformInformation;

                        // When the single unit is not a ProcessingUnit, neither the dialog nor
                        // funcAlternative runs and the call returns silently. A unit that does not
                        // report IsRTAEraseSupported is handed to funcAlternative.
                        if ((platformInformation != null) &&
                            (platformInformation.HasPlatformInformation(PlatformInformation.IsRTAEraseSupported)))
                        {
                            // Throw exception for all the boards not supporting the required firmware
                            if (!(bool) platformInformation.GetPlatformInformation(PlatformInformation.IsRTAEraseSupported))
                            {
                                String error = String.Empty;

                                // Mirrors the warning path of ClearCompleteFlash for one unit: the
                                // dialog is submitted inside a tagged context, and any recorded
                                // error is rethrown after disposal.
                                using (var context = ((MessageWrapperBase)((BasePlatform)platform).MessageWrapper).CreateContext(new InfoPmAutomationContextMessage("LoadRealTimeApplicationToFlash")))
                                {
                                    String name = processingUnit.GetPlatformInformation(PlatformInformation.Name)?.ToString();

                                    //Display a dialog box with the corresponding warning message.
                                    var message = new ErrorPlaceholderDialogOK(string.Format(PlatformObjects.Properties.Resources.MessageFlashNotSupportedByFirmware,
                                                                                             name));

                                    ((MessageWrapperBase)((BasePlatform)platform).MessageWrapper).Submit(message);
                                    // Read inside the using so the error is taken from the context
                                    // message before the context ends.
                                    error = Foundation.Utils.TLSMessageWrapper.GetError(context.ContextMessage);
                                }

                                // Without a recorded error the method returns normally and the
                                // application is not loaded.
                                if (!string.IsNullOrEmpty(error))
                                    throw new COMException(error);
                            }
                            else
                            {
                                // funcAlternative is reached only for exactly one unit that
                                // reports RTA erase support as true or does not report it.
                                funcAlternative(ApplicationFullPath);
                            }
                        }
                        else
                        {
                            funcAlternative(ApplicationFullPath);
                        }
                    }
                }
            }
        }

        #endregion

        #region LoadRealTimeApplication for Controllable
        /// <summary>
        /// Unified loading method for real-time applications on automation platforms.
        /// Handles compatibility options and optional start.
        /// </summary>
        /// <param name="ApplicationFullPath">Full path to the real-time application.</param>
        /// <param name="StopCurrentlyRunningApplication">If true, stop the running application before loading.</param>
        /// <param name="StartAfterLoading">If true, start the application after loading.</param>
        /// <param name="ReducedCompatibilityBehavior">Reduced compatibility mode.</param>
        /// <param name="funcCheckEnum">Function to check enum values (for validation).</param>
        /// <param name="funcLoadApplication">Delegate to call the platform's LoadApplication method.</param>
        public static void LoadRealtimeApplicationControlled(
            string ApplicationFullPath,
            bool StopCurrentlyRunningApplication,
            bool StartAfterLoading,
            ReducedCompatibilityBehavior ReducedCompatibilityBehavior,
      
            Func<Type, object, bool> funcCheckEnum,
            Action<string, LoadOption> funcLoadApplication)
        {
            // Argument checks
            if (string.IsNullOrEmpty(ApplicationFullPath) || !System.IO.File.Exists(ApplicationFullPath))
                throw new ArgumentException();

            // After the path check (a null, empty or missing file throws a bare
            // ArgumentException), the caller's funcCheckEnum decides whether the
            // ReducedCompatibilityBehavior value is acceptable; a false result throws with the
            // out-of-range message.
            if (!funcCheckEnum(typeof(ReducedCompatibilityBehavior), ReducedCompatibilityBehavior))
                throw new ArgumentException(PlatformObjects.Properties.Resources.IDS_EXCEPT_PROP_ARGUMENT_OUT_OF_RANGE);

            // Build LoadOption flags
            LoadOption loadOption = LoadOption.None;
            // Flags are combined with |; for example, Stop=false, Start=false with only BehaviorV1
            // gives NoReset | ConsiderReducedCompatibilityBehaviorV1.
            if (!StopCurrentlyRunningApplication)
                loadOption |= LoadOption.NoReset;
            if (StartAfterLoading)
                loadOption |= LoadOption.AfterLoad;
            // BehaviorV2 takes precedence: when both V1 and V2 are set, only
            // KeepWriteableVariables is added.
            if (ReducedCompatibilityBehavior.HasFlag(ReducedCompatibilityBehavior.BehaviorV2))
                loadOption |= LoadOption.KeepWriteableVariables;
            else if (ReducedCompatibilityBehavior.HasFlag(ReducedCompatibilityBehavior.BehaviorV1))
                loadOption |= LoadOption.ConsiderReducedCompatibilityBehaviorV1;
            // NoReset and ForceLoad each depend on one value of StopCurrentlyRunningApplication,
            // so they are never both set; Stop=true, Start=true with BehaviorV2 gives AfterLoad |
            // KeepWriteableVariables | ForceLoad.
            if (StopCurrentlyRunningApplication)
                loadOption |= LoadOption.ForceLoad;

            // This method does not touch the platform itself; the delegate performs the load with
            // the computed flags.
            funcLoadApplication(ApplicationFullPath, loadOption);
        }

        #endregion

    }
}
