using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using torneTec.InterfaceDefinitions.PlatformManagement;
using torneTec.InterfaceDefinitions.PlatformManagement.Internal;
using torneTec.InterfaceDefinitions.PlatformManagement.MPPlatformInterfaces;
using torneTec.PlatformManagement.Platforms;
using torneTec.PlatformManagement.Foundation.Forests;

namespace torneTec.PlatformManagement.Coordinator
{
    /// <summary>
    /// The platform management's editor of processor names (the feature
    /// <see cref="PlatformManagementConstants.ProcessorNameEditingProvider"/>): it keeps a platform's
    /// processor names with its processing units' register infos in the recent hardware (setting
    /// per processor identifier, such as Core1), where the platform reads them back. A host without
    /// a window asks the user nothing.
    /// </summary>
    public class ProcessorNameEditingProvider : IProcessorNameEditingProvider2
    {
        private readonly PlatformObjectManager platformObjectManager;

        public ProcessorNameEditingProvider(PlatformObjectManager platformObjectManager)
        {
            this.platformObjectManager = platformObjectManager;
        }

        /// <summary>Applies the names to the units of the platform's register info; false where a unit is not the platform's.
        /// A multiprocessor system's (or member's) names go to its members.</summary>
        public bool ApplyProcessorNames(ProcessorNameForest processorNames)
        {
            if (processorNames.Platform is IMPConfiguration || processorNames.Platform is IMultiprocessorMember)
            {
                return new Foundation.Forests.ProcessorNameEditingProvider().ApplyProcessorNames(processorNames);
            }
            var registerInfo = (processorNames.Platform as IPlatformRegister)?.RegisterInfo;
            if (registerInfo == null)
            {
                return false;
            }
            foreach (var unitName in processorNames.TopNodes)
            {
                var unit = registerInfo.Children.FirstOrDefault(child => child.Name == unitName);
                if (unit == null)
                {
                    Trace.TraceError("Platform management: the platform {0} has no processing unit {1}.", processorNames.Platform.PoName, unitName);
                    return false;
                }
                foreach (var name in processorNames.Children(unitName))
                {
                    unit.Configuration[name.First] = name.Second ?? string.Empty;
                }
            }
            platformObjectManager.AddRegisterInfo(new[] { registerInfo });
            return true;
        }

        /// <summary>True where a processor of a unit of the platforms has no name yet.</summary>
        public bool ProcessorNamesEmpty(List<IPlatformObject> platforms)
        {
            return platforms.OfType<IProcessorNameSupportingPlatform>().Any(platform => platform.GetProcessorNames().Values.Any(names => !names.Any() || names.Any(name => string.IsNullOrEmpty(name.Second))));
        }

        /// <summary>Shows the processor names to edit; there is no window to show them in here, so they stay.</summary>
        public void EditingProcessorNames(List<IPlatformObject> platforms, bool beforeDownload)
        {
            Trace.WriteLine("Platform management: the processor names of " + string.Join(", ", platforms.Select(p => p.PoName)) + " stay as they are.");
        }
    }
}
