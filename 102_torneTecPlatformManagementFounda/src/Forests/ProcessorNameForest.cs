using System.Collections.Generic;
using System.Linq;
using torneTec.Common.Foundation.FundamentalTypes;
using torneTec.InterfaceDefinitions.PlatformManagement;

namespace torneTec.PlatformManagement.Foundation.Forests
{
    /// <summary>
    /// The processor names of a platform: per processing unit (by name) the pairs of processor
    /// identifier (Core1, Core2, ...) and the processor's name; an empty name stands for the
    /// name that the real-time application gives the processor.
    /// </summary>
    public class ProcessorNameForest
    {
        public ProcessorNameForest(IPlatformObject platform, IDictionary<string, IEnumerable<Pair<string, string>>> processorNames)
        {
            Platform = platform;
            ProcessorNames = processorNames.ToDictionary(p => p.Key, p => (IEnumerable<Pair<string, string>>)p.Value.ToList());
        }

        public IPlatformObject Platform { get; }

        public IDictionary<string, IEnumerable<Pair<string, string>>> ProcessorNames { get; }

        /// <summary>The processing units (the forest's top nodes).</summary>
        public IEnumerable<string> TopNodes => ProcessorNames.Keys;

        /// <summary>The processor names of a processing unit.</summary>
        public IEnumerable<Pair<string, string>> Children(string processingUnit) => ProcessorNames.TryGetValue(processingUnit, out var names) ? names : Enumerable.Empty<Pair<string, string>>();
    }
}
