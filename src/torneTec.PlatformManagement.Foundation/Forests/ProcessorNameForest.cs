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
    /// The processor names of a platform: per platform or processing unit (by name) the pairs
    /// of an identifier ("ProcessorName" for a multiprocessor member; Core1, Core2, ... for a
    /// processing unit's processors) and the processor's name; an empty name stands for the
    /// name that the real-time application gives the processor.
    /// </summary>
    public class ProcessorNameForest
    {
        public ProcessorNameForest(IPlatformObject owner, IDictionary<string, IEnumerable<Pair<string, string>>> processorNames)
        {
            Owner = owner;
            ProcessorNames = processorNames.ToDictionary(p => p.Key, p => (IEnumerable<Pair<string, string>>)p.Value.ToList());
        }

        public IPlatformObject Owner { get; }

        public IPlatformObject Platform => Owner;

        public IDictionary<string, IEnumerable<Pair<string, string>>> ProcessorNames { get; }

        /// <summary>The processing units (the forest's top nodes).</summary>
        public IEnumerable<string> TopNodes => ProcessorNames.Keys;

        /// <summary>The processor names of a processing unit.</summary>
        public IEnumerable<Pair<string, string>> Children(string processingUnit) => ProcessorNames.TryGetValue(processingUnit, out var names) ? names : Enumerable.Empty<Pair<string, string>>();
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
            // The names are kept with the members' register infos in the recent hardware, which
            // registers them again in a later start.
            var owner = forest.Owner as torneTec.PlatformManagement.PlatformObjects.BasePlatform;
            if (owner?.RegistrationInfo is IPlatformRegisterInfo registerInfo)
            {
                foreach (var child in registerInfo.Children)
                {
                    var member = names.Keys.FirstOrDefault(m => (m as IPlatformObject)?.PoName == child.Name);
                    if (member != null)
                    {
                        child.Configuration["ProcessorName"] = names[member];
                    }
                }
                owner.FeatureManager?.Coordinator?.PlatformObjectManager?.PlatformRegisterInfoServer.RecentHardware.UpdateItems(new[] { registerInfo });
            }
            return true;
        }
    }
}
