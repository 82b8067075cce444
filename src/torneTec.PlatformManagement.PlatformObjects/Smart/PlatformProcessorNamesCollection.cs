/*
 * Turns a map of processing unit names to (identifier, name) pairs into automation collections:
 * each unit becomes a UnitProcessorNames holding one ProcessorName per pair. Clients look up
 * units, and processors within a unit, by zero-based position or by name ignoring case. They may
 * change a processor's Name, and ProcessorNames then builds a new dictionary from these objects,
 * so the changes show up there.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using torneTec.Common.Foundation.FundamentalTypes;
using torneTec.PlatformManagement.Automation;

namespace torneTec.PlatformManagement.PlatformObjects.Automation
{
    /// <summary>
    /// The processor names of a platform's processing units for automation clients: per unit (by
    /// its name or position) its processors' names, which a client may change and apply.
    /// </summary>
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    public class PlatformProcessorNamesCollection : IPmPlatformProcessorNames
    {
        private readonly List<UnitProcessorNames> units;

        public PlatformProcessorNamesCollection(IDictionary<string, IEnumerable<Pair<string, string>>> processorNames)
        {
            // The pairs are copied here, so later edits to the passed dictionary are not seen. The
            // units keep the dictionary's enumeration order, which decides what an integer index
            // selects.
            units = processorNames.Select(unit => new UnitProcessorNames(unit.Key, unit.Value)).ToList();
        }

        /// <summary>The names as they stand now, per processing unit the pairs of identifier and name.</summary>
        public IDictionary<string, IEnumerable<Pair<string, string>>> ProcessorNames =>
            units.ToDictionary(unit => unit.Unit, unit => (IEnumerable<Pair<string, string>>)unit.Names.Select(n => new Pair<string, string>(n.Identifier, n.Name)).ToList());

        public int Count => units.Count;

        public IEnumerator GetEnumerator() => units.GetEnumerator();

        /// <summary>
        /// An int is taken as a position, and one out of range throws from the list. Any other
        /// value is compared with unit names as a string, ignoring case, so Item("pu1") finds unit
        /// "PU1". No match throws ArgumentException.
        /// </summary>
        public IPmProcessorNames Item(object Index) => Index is int index ? units[index] : units.FirstOrDefault(u => string.Equals(u.Unit, Index as string, StringComparison.OrdinalIgnoreCase)) ?? throw new ArgumentException("No processing unit '" + Index + "'.");

        /// <summary>
        /// Does the same checks as Item without throwing: true means Item with that index returns a
        /// unit.
        /// </summary>
        public bool Contains(object Index) => Index is int index ? index >= 0 && index < units.Count : units.Any(u => string.Equals(u.Unit, Index as string, StringComparison.OrdinalIgnoreCase));

        /// <summary>The processor names of one processing unit.</summary>
        [ComVisible(true)]
        [ClassInterface(ClassInterfaceType.None)]
        public class UnitProcessorNames : IPmProcessorNames
        {
            internal UnitProcessorNames(string unit, IEnumerable<Pair<string, string>> names)
            {
                Unit = unit;
                // A pair's First becomes the identifier and its Second the name.
                Names = names.Select(n => new ProcessorName(n.First, n.Second)).ToList();
            }

            public string Unit { get; }

            internal List<ProcessorName> Names { get; }

            public int Count => Names.Count;

            public IEnumerator GetEnumerator() => Names.GetEnumerator();

            public IPmProcessorName Item(object Index) => Index is int index ? Names[index] : Names.FirstOrDefault(n => string.Equals(n.Identifier, Index as string, StringComparison.OrdinalIgnoreCase)) ?? throw new ArgumentException("No processor '" + Index + "'.");

            public bool Contains(object Index) => Index is int index ? index >= 0 && index < Names.Count : Names.Any(n => string.Equals(n.Identifier, Index as string, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>The name of one processor (its identifier, such as Core1, and its name).</summary>
        [ComVisible(true)]
        [ClassInterface(ClassInterfaceType.None)]
        public class ProcessorName : IPmProcessorName
        {
            internal ProcessorName(string identifier, string name)
            {
                Identifier = identifier;
                Name = name;
            }

            public string Identifier { get; }

            /// <summary>
            /// This is the only setter, and ProcessorNames reads it back.
            /// </summary>
            public string Name { get; set; }
        }
    }
}
