using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using torneTec.Common.Foundation.FundamentalTypes;
using torneTec.InterfaceDefinitions.PlatformManagement;
using torneTec.InterfaceDefinitions.PlatformManagement.MPPlatformInterfaces;
using torneTec.PlatformManagement.Platforms;

namespace torneTec.PlatformManagement.Foundation.Forests
{
    /// <summary>
    /// The processor names of a platform's processors: per platform name its
    /// ("ProcessorName", name) pairs.
    /// </summary>
    public class ProcessorNameForest
    {
        public ProcessorNameForest(IPlatformObject owner, IDictionary<string, IEnumerable<Pair<string, string>>> processorNames)
        {
            Owner = owner;
            ProcessorNames = processorNames;
        }

        public IPlatformObject Owner { get; }

        public IDictionary<string, IEnumerable<Pair<string, string>>> ProcessorNames { get; }
    }

    /// <summary>
    /// Checks processor names: a name is a C identifier (a letter or underscore, then letters,
    /// digits or underscores), as the application's build uses it.
    /// </summary>
    public static class ProcessorNameGenerator
    {
        public static bool IsValidProcessorName(string processorName)
        {
            return !string.IsNullOrEmpty(processorName) && Regex.IsMatch(processorName, "^[A-Za-z_][A-Za-z0-9_]*$");
        }
    }

    /// <summary>
    /// Applies edited processor names to a platform's processors.
    /// </summary>
    public interface IProcessorNameEditingProvider
    {
        /// <summary>False where a name is invalid or two processors would get the same name.</summary>
        bool ApplyProcessorNames(ProcessorNameForest forest);
    }

    /// <summary>
    /// The processor name editing of the platform management: sets the names of a
    /// multiprocessor system's members (or of the platform itself) where all of them are valid
    /// and unique (case ignored).
    /// </summary>
    public class ProcessorNameEditingProvider : IProcessorNameEditingProvider
    {
        public bool ApplyProcessorNames(ProcessorNameForest forest)
        {
            var names = new Dictionary<IMultiprocessorMember, string>();
            var members = new List<IPlatformObject>();
            var group = (forest.Owner as IMPConfiguration)?.Platforms;
            if (group != null)
            {
                foreach (IPlatformObject member in group)
                {
                    members.Add(member);
                }
            }
            foreach (var entry in forest.ProcessorNames)
            {
                var member = (members.FirstOrDefault(p => p.PoName == entry.Key) ?? forest.Owner) as IMultiprocessorMember;
                string name = entry.Value?.FirstOrDefault(p => p.First == "ProcessorName")?.Second;
                if (member != null && name != null)
                {
                    if (!ProcessorNameGenerator.IsValidProcessorName(name))
                    {
                        return false;
                    }
                    names[member] = name;
                }
            }
            if (names.Values.GroupBy(n => n.ToUpperInvariant()).Any(g => g.Count() > 1))
            {
                return false;
            }
            foreach (var name in names)
            {
                name.Key.ProcessorName = name.Value;
            }
            return true;
        }
    }
}
