/*
 * Models a DS1007 platform on top of HybridPlatformBase: it reports its type, node resource and
 * sub-module number, creates DS1007ProcessingUnit objects and manages per-core processor names.
 * The constructor counts processing units from the "RegisterInfo" creation entry into puCount.
 * NewProcessingUnit uses that count to add empty core-name entries to each unit's configuration
 * when there are two or more units. GetProcessorNames reads core names from recent hardware
 * records that share a unit's name, and otherwise builds empty names per core from the live
 * processing units. SetProcessorNames, the download menu commands, the download path and
 * PlatformFurtherProcessing all go through the processor-name editing provider feature.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.InteropServices;

using TorneTec.Hbc.Data;
using torneTec.Common.Foundation.BasicDataStructures.Enumerable;
using torneTec.Common.Foundation.BasicDataStructureInterfaces;
using torneTec.Common.Foundation.FundamentalTypes;
using torneTec.Common.MessageHandler.MessageWrapper;
using torneTec.InterfaceDefinitions.PlatformManagement;
using torneTec.InterfaceDefinitions.PlatformManagement.Internal;
using torneTec.InterfaceDefinitions.PlatformManagement.PlatformInterfaces;
using torneTec.PlatformManagement.Automation;
using torneTec.PlatformManagement.Foundation;
using torneTec.PlatformManagement.Foundation.Forests;
using torneTec.PlatformManagement.Foundation.Interfaces;
using torneTec.PlatformManagement.Platforms.Automation;
using torneTec.PlatformManagement.PlatformObjects;
using torneTec.PlatformManagement.PlatformObjects.DownloadManager;
using torneTec.PlatformManagement.SmartPlatforms;
using torneTec.PlatformManagement.SmartPlatforms.Properties;

namespace torneTec.PlatformManagement.Platforms
{

    /// <summary>
    ///   Platform object class DS1007.
    /// </summary>
    [ComVisible(true)]
    [ComDefaultInterface(typeof(IRTApplicationSupportingPlatform))]
    [ClassInterface(ClassInterfaceType.AutoDispatch)]
    public sealed class DS1007Platform : HybridPlatformBase, IIOBoardSupportingPlatform,
                                         IProcessorNameSupportingPlatform, IPlatformFurtherProcessing
    {
        /// <summary>
        /// Stays 1 unless the constructor finds register info; only NewProcessingUnit reads it,
        /// where a value of 2 or more turns on core-name seeding.
        /// </summary>
        private int puCount = 1;

        #region Constants

        #endregion

        #region ctor

        /// <summary>
        ///   Initializes a new instance of the DS1007Platform class.
        /// </summary>
        public DS1007Platform()
        {
            // Instantiate the automation type.
            automationFacadeType = typeof(DS1007PlatformAutomation);
        }

        /// <summary>
        ///   Initializes a new instance of the <see cref="DS1007Platform"/> class with the given <see cref="IPlatformCreationInfo"/> object and name.
        /// </summary>
        /// <param name="creationInfo">A <see cref="IPlatformCreationInfo"/> object to create this platform.</param>
        /// <param name="platformName">The name of the platform.</param>
        /// <exception cref="ArgumentNullException">
        ///   Thrown if <paramref name="creationInfo"/> is null.
        /// </exception>
        public DS1007Platform(IPlatformCreationInfo creationInfo, string platformName) : base(creationInfo, platformName)
        {
            // Instantiate the automation type.
            automationFacadeType = typeof(DS1007PlatformAutomation);
            // Without creation info or its entries, puCount keeps its default of 1.
            if (creationInfo != null && creationInfo.CreationInfo != null)
            {
                // Selects the creation entry keyed "RegisterInfo"; only the first match is used
                // below.
                var obj = creationInfo.CreationInfo.Where(x => x.Key == "RegisterInfo");
                if(obj != null)
                {
                    var res = obj.FirstOrDefault();
                    // The 'as' cast yields null when the entry's value is not register info, which
                    // again leaves puCount at 1.
                    var registerInfo = res.Value as IPlatformRegisterInfo;
                    if (registerInfo != null)
                    {
                        // One child per processing unit, so register info with two children gives
                        // puCount 2; no children gives 0, and seeding is then skipped.
                        puCount = registerInfo.Children.Count();
                    }
                }
            }
        }

        #endregion

        #region Propeties

        /// <summary>
        /// Gets the platform type.
        /// </summary>
        protected override PlatformType PlatformTypeInternal
        {
            get { return PlatformType.DS1007; }
        }

        /// <inheritdoc />
        public override string PlatformNodes
        {
            get
            {
                return Resources.PlatformNodes_DS1007;
            }
        }

        /// <inheritdoc />
        protected override int GetSubModuleNumber()
        {
            // int.Parse throws FormatException if the resource text is not an integer.
            return int.Parse(Resources.DS_SUBMODUL);
        }

        /// <summary>
        /// Reads the pi information.
        /// </summary>
        /// <param name="poInformation">The pi information.</param>
        protected override object GetPlatformInformationInternal(PlatformInformation poInformation)
        {
            object result = null;

            // Only the type string and the editing processor names are answered here; every other
            // kind goes to the base class.
            switch (poInformation)
            {
                case PlatformInformation.PlatformTypeString:
                    result = Resources.Ds1007PlatformTypeString;
                    break;
                case PlatformInformation.EditingProcessorNames:
                    // The names are rebuilt from hardware and processing units on each request;
                    // they are not cached.
                    result = GetProcessorNames();
                    break;
                default:
                    result = base.GetPlatformInformationInternal(poInformation);
                    break;
            }
            return result;
        }

        protected override bool HasPlatformInformationInternal(PlatformInformation poInformation)
        {
            bool result = false;

            // Advertises EditingProcessorNames so callers know to request it; this must stay in
            // step with the case in GetPlatformInformationInternal.
            if (poInformation == PlatformInformation.EditingProcessorNames)
            {
                result = true;
            }
            else
            {
                result = base.HasPlatformInformationInternal(poInformation);
            }
            return result;
        }

        public override bool Create(object featureManager, object configuration)
        {
            return base.Create(featureManager, configuration);
        }

        /// <summary>
        /// Creates the DS1007 unit with the platform's HandleModification handler, then, for
        /// platforms with two or more units, makes sure the unit's configuration holds one entry
        /// per core.
        /// </summary>
        protected override ProcessingUnit NewProcessingUnit(IPlatformRegisterInfo puRegisterInfo, IObjectBase puObjectBase)
        {
            ProcessingUnit pu = new DS1007ProcessingUnit(this, puRegisterInfo, puObjectBase, HandleModification);
            //修改processorNameSetting
            if (puCount >= 2)
            {
                var core1 = pu.Root;
                if (core1 != null)
                {
                    // The core count comes only from the unit's root node property
                    // "NumberOfCores"; without that node or property nothing is added.
                    var coreNumberProperty = core1.GetProperty("NumberOfCores");
                    if (coreNumberProperty != null)
                    {
                        //核心数只能查core1
                        int coreNumber = Convert.ToInt32(coreNumberProperty.Value);
                        // Example: NumberOfCores 2 formats NameOfCoreIdentifier with 1 and then 2,
                        // and adds each missing key with an empty name, which stands for the RTI
                        // name at download. A null property value converts to 0 and the loop does
                        // not run.
                        for (int i = 1; i <= coreNumber; i++)
                        {
                            var corename = String.Format(Foundation.Properties.Resources.NameOfCoreIdentifier, i);
                            object name;
                            // Keys that already exist keep their stored names, so a rebuilt unit
                            // does not lose edited names and no duplicate key is added.
                            if (!puRegisterInfo.Configuration.TryGetValue(corename, out name))
                            {
                                puRegisterInfo.Configuration.Add(corename, "");
                            }
                        }
                    }
                }
            }
            return pu;
        }

        /// <inheritdoc />
        protected override bool CheckViewIsNetworkView()
        {
            // True only for the Network view; every other view reports false.
            if (platformView != PlatformView.Network)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Gets the current processor names.
        /// </summary>
        /// <returns> The first string of the <see cref="Pair{T1,T2}"/> entries is the identifier of a processor name. The
        /// second one is the name of the processor. If the name is empty the name used in RTI by the processor is shown.</returns>
        public IDictionary<string, IEnumerable<Pair<string, string>>> GetProcessorNames()
        {
            // Keys are processing unit names; values are (identifier, name) pairs for that unit's
            // processors.
            var result = new Dictionary<string, IEnumerable<Pair<string, string>>>();
            // If the object manager does not support IPlatformObjectManager2, an empty dictionary
            // is returned.
            var objectManager = FeatureManager.GetPlatformObjectAccess() as IPlatformObjectManager2;
            if (objectManager != null)
            {
                // Recent hardware records of this platform type are the source of stored processor
                // names.
                var hardwares = objectManager.PlatformRegisterInfoServer.RecentHardware.GetItems(
                    new[] {PlatformType}, true);
                if (hardwares != null)
                {
                    // Shared across all units and never reset: once the first unit has core
                    // entries, every later unit is added even if it has none. The fallback below
                    // runs only when the first unit has none.
                    bool existConfig = false;
                    foreach (var pu in RegisterInfo.Children)
                    {
                        string puName = pu.Name;
                        //找到同名的配置，从硬件配置中读取processornames
                        var rpu = hardwares.Where(x => x.Name == puName);
                        IEnumerable<Pair<string, string>> processorNames = new EmptyEnumerable<Pair<string, string>>();
                        foreach (var p in rpu)
                        {
                            var conf = p.Configuration;
                            IList<Pair<string, string>> pname = new List<Pair<string, string>>();
                            foreach (var item in conf)
                            {
                                var identifier = item.Key;
                                //CoreN
                                if (!string.IsNullOrEmpty(identifier) &&
                                    identifier.ToUpper().Contains(Foundation.Properties.Resources.Identifier_ProcessorName_CORE))
                                {
                                    string name = item.Value.ToString();
                                    var pair = new Pair<string, string>(identifier, name);
                                    pname.Add(pair);
                                    existConfig = true;
                                }
                            }

                            // Because existConfig can already be true from an earlier unit or
                            // record, a record with no core entries can still replace
                            // processorNames with an empty collection.
                            if (existConfig)
                            {
                                processorNames = new Collection<Pair<string, string>>(pname);
                            }
                        }

                        // This break can only happen on the first unit, so result is still empty
                        // when the fallback starts and its Add calls cannot collide with earlier
                        // keys.
                        if (!existConfig)
                        {
                            break;
                        }
                        // Unit names are the dictionary keys, so each register child name must be
                        // distinct or Add throws.
                        result.Add(puName, processorNames);
                    }
                    // Fallback used when the first unit has no stored core names: it builds
                    // placeholder names from the live processing units.
                    if (!existConfig)
                    {
                        var pusowner = this as IProcessingUnitOwningPlatform;
                        if (pusowner != null)
                        {
                            foreach (var item in pusowner.ProcessingUnits)
                            {
                                // Items that are not IPlatformObjectBase are skipped, since their
                                // PoName is needed as the key.
                                var pu = item as IPlatformObjectBase;
                                if (pu != null)
                                {

                                    var puname = pu.PoName;
                                    if (item != null)
                                    {
                                        var processor1 = (item as IHardwareTree).Root;
                                        if (processor1 != null)
                                        {
                                            IEnumerable<Pair<string, string>> processorNames =
                                                new EmptyEnumerable<Pair<string, string>>();
                                            // A unit whose root lacks "NumberOfCores" is still
                                            // added, with an empty sequence.
                                            var coreNumberProperty = processor1.GetProperty("NumberOfCores");
                                            if (coreNumberProperty != null)
                                            {
                                                IList<Pair<string, string>> newname =
                                                    new List<Pair<string, string>>();
                                                //核心数只能查core1
                                                int coreNumber = Convert.ToInt32(coreNumberProperty.Value);
                                                // Example: a root reporting 4 cores yields four
                                                // pairs, identifiers formatted with 1 to 4, each
                                                // with an empty name; empty names mean the RTI names
                                                // are used.
                                                for (int i = 1; i <= coreNumber; i++)
                                                {
                                                    var coreName =
                                                        string.Format(
                                                            Foundation.Properties.Resources.NameOfCoreIdentifier,
                                                            i);
                                                    string name = string.Empty;
                                                    var pair = new Pair<string, string>(coreName, name);
                                                    newname.Add(pair);
                                                }

                                                processorNames = new Collection<Pair<string, string>>(newname);
                                            }

                                            result.Add(puname, processorNames);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Sets the processor names.
        /// </summary>
        /// <remarks> Can fail, if <paramref name="processorNames"/> does not match the hardware configuration.</remarks>
        /// <param name="processorNames">The new processor names given as a decorated tree strcuture. The
        /// Tree structure: 
        /// The first elements of the <see cref="Tuple{T1,T2}"/> is the Pu name.
        /// The second element of the Tuple are a list of other tuples. The first element of second tulple
        /// is the identifier of processor name(Core1,Core2,Asic1,...,every Pu processor is named uniquely
        /// in its own Pu),the second is the name of the processor.
        ///Any of the enumerations may be empty. All empty names are interpreted as
        /// RTI names during downloads.</param>
        /// <returns>True if the processor names have been set or the platform is allowed not to have processor names.</returns>
        public bool SetProcessorNames(
            IDictionary<string, IEnumerable<Pair<string, string>>> processorNames)
        {
            // Stays false when the editing provider feature is missing or does not implement
            // IProcessorNameEditingProvider.
            bool result = false;

            var factory = FeatureManager.GetFeature(PlatformManagementConstants.ProcessorNameEditingProvider)
                          as IProcessorNameEditingProvider;
            if (factory != null)
            {
                // The forest couples this platform with the requested names; the provider decides
                // whether they fit the hardware and returns the outcome.
                var forest = new ProcessorNameForest(this, processorNames);
                result = factory.ApplyProcessorNames(forest);
            }

            return result;
        }

        /// <summary>
        /// Determines whether the specified menu command is visible for the platform.
        /// </summary>;
        /// <param name="source">Identifies the requested menu and provides a context. This
        /// will commonly be an platform, a platform object or a graphical layer of a browser pane.</param>
        /// <param name="commandId">Specifies the platform independent description of
        /// the desired menu command.</param>
        /// <returns>True if the specified commandId is visible.</returns>
        public override bool GetMenuItemVisible(object source, int commandId)
        {
            // Hide menu entries if the platform is a multiprocessor platform.
            var menuCommand = (PlatformCommandId)commandId;
            // The four download commands are hidden on a multiprocessor platform; for a single
            // processor, and for every other command, the base class decides.
            switch (menuCommand)
            {
                case PlatformCommandId.DownVerCodeAsDefaultApp:
                case PlatformCommandId.DownParamAsDefaultApp:
                case PlatformCommandId.DownVerCodeToNew:
                case PlatformCommandId.DownParamToNew:
                    {
                        if (IsMultiprocessor)
                        {
                            return false;
                        }
                        break;
                    }
            }

            return base.GetMenuItemVisible(source, commandId);
        }
        public override object InvokeMenuCommand(object source, int commandId)
        {
            object result = null;

            // Commands are handled only for hardware-node sources; for any other source nothing
            // runs and null is returned without calling the base class.
            if (source is IHardwareNode)
            {
                var menuCommand = (PlatformCommandId)commandId;
                switch (menuCommand)
                {
                    case PlatformCommandId.DownVerCodeAsDefaultApp:
                    case PlatformCommandId.DownVerCodeToNew:
                        {
                            InteractiveDownloadSteerer2 downloadSteerer;
                            // Both branches build the steerer with the same arguments:
                            // DownVerCodeToNew maps to ReplaceActiveApp, the other command to
                            // DownLoadAsDefaultApp.
                            if (CheckProcessorNamesEmpty())
                            {
                                downloadSteerer = new InteractiveDownloadSteerer2(MessageWrapper,
                                    menuCommand == PlatformCommandId.DownVerCodeToNew
                                        ? LoadOption.ReplaceActiveApp
                                        : LoadOption.DownLoadAsDefaultApp);
                            }
                            else
                            {
                                downloadSteerer = new InteractiveDownloadSteerer2(MessageWrapper,
                                    menuCommand == PlatformCommandId.DownVerCodeToNew
                                        ? LoadOption.ReplaceActiveApp
                                        : LoadOption.DownLoadAsDefaultApp);
                            }
                        
                            downloadSteerer.PlatformName = PoName;
                            // The getter returns this platform for any name passed in.
                            downloadSteerer.PlatformObjectGetterFunctor = name => this;
                            IRealTimeApplication application;
                            // The loaded application is not used; for these commands the method
                            // returns null.
                            LoadRealTimeApplication(null, downloadSteerer, out application);
                        
                            break;
                        }
                    default:
                        result = base.InvokeMenuCommand(source, commandId);
                        break;
                }
            }
            return result;
        }

        protected override DownloadResult LoadRealTimeApplicationInternal(string applicationFullPath, ISdfParseResult2 sdfParseResult, IDownloadSteerer downloadSteerer, Func<IEnumerable<string>, bool> requestTransactionFunctor, Func<IEnumerable<string>, object, bool> startTransactionFunctor, Action<IEnumerable<string>, object> finishTransactionFunctor, Action<IEnumerable<string>, object> cancelTransactionFunctor, out IRealTimeApplication application)
        {
            // Opens the processor-name editor for this platform before every download that goes
            // through this path, then hands the download to the base class unchanged.
            ShowEditingProcessorNames();
            return base.LoadRealTimeApplicationInternal(applicationFullPath, sdfParseResult, downloadSteerer,
                                                      requestTransactionFunctor,
                                                      startTransactionFunctor, finishTransactionFunctor,
                                                      cancelTransactionFunctor, out application);
        }

        #endregion

        #region PlatformObjectCaption

        /// <summary>
        /// Answers follow-up work requests: a rename opens the name editor, a download returns the
        /// provider's empty-names check, and SDF parsing and any other id return true.
        /// </summary>
        public bool PlatformFurtherProcessing(SubsequentWorkId Id)
        {
            bool result = true;
            switch (Id)
            {
                //请求重名
                case SubsequentWorkId.requestRename:
                {
                    ShowEditingProcessorNames();
                }
                    break;
                case SubsequentWorkId.requestDownload:
                {
                    // Only this case can return false, when the provider is missing or reports
                    // that names are not set as required.
                    result = CheckProcessorNamesEmpty();
                }
                    break;
                case SubsequentWorkId.stepsInSdfParsing:
                {
                    result = true;
                }
                    break;
            }


            return result;
        }

        /// <summary>
        /// 检查下载是否进入processorname窗口
        /// </summary>
        /// <returns>True if the processor names have been set or the platform is allowed not to have processor names.</returns>
        private bool CheckProcessorNamesEmpty()
        {
            // False when the feature does not implement IProcessorNameEditingProvider2, which
            // blocks the requestDownload case of PlatformFurtherProcessing.
            bool result = false;

            var processorNameEditingProvider =
                FeatureManager.GetFeature(PlatformManagementConstants.ProcessorNameEditingProvider) as
                    IProcessorNameEditingProvider2;
            if (processorNameEditingProvider != null)
            {
                // The provider works on a list of platform objects, so this platform is passed as
                // a one-element list.
                List<IPlatformObject> lstPo = new List<IPlatformObject>();
                lstPo.Add(this);
                result = processorNameEditingProvider.ProcessorNamesEmpty(lstPo);
            }

            return result;
        }

        private void ShowEditingProcessorNames()
        {
            var processorNameEditingProvider =
                FeatureManager.GetFeature(PlatformManagementConstants.ProcessorNameEditingProvider) as
                    IProcessorNameEditingProvider2;
            // Without an IProcessorNameEditingProvider2 feature no editor is shown and the caller
            // continues.
            if (processorNameEditingProvider != null)
            {
                List<IPlatformObject> lstPo = new List<IPlatformObject>();
                lstPo.Add(this);
                processorNameEditingProvider.EditingProcessorNames(lstPo, true);
            }
        }

        #endregion
    }
}
