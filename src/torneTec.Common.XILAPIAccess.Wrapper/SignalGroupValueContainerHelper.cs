/*
 * Holds one signal group's raw samples, the subset whose time stamps were matched, and a cursor
 * for walking the raw time stamps. A matching pass runs Reset first, then advances with MoveNext
 * and calls Found at each matched position. It finishes with RemoveNotRequieredItems, which drops
 * raw samples up to the last match so that only unmatched tail samples carry over to the next
 * capture. Raw time stamps and raw value lists are indexed in parallel: entry i of every list
 * belongs to time stamp i.
 */
using ASAM.XIL.Interfaces.Testbench.Common.ValueContainer;
using ASAM.XIL.Interfaces.Testbench.Common.ValueContainer.Enum;

using System;
using System.Collections;
using System.Collections.Generic;

namespace torneTec.Common.XILAPIAccess.Wrapper.XIL
{
    /// <summary>
    /// The Class SignalGroupValueContainerHelper helpes to move trough the recording for getting all signal group values for every time step.
    /// </summary>
    public class SignalGroupValueContainerHelper
    {
        private readonly Dictionary<string, Tuple<DataType, IEnumerable>> filteredSignalValues = new Dictionary<string, Tuple<DataType, IEnumerable>>();
        private readonly Dictionary<string, Tuple<DataType, IEnumerable>> signalValues = new Dictionary<string, Tuple<DataType, IEnumerable>>();
        private readonly List<double> timeStamps = new List<double>();
        private IList<double> filteredTimeStamps = new List<double>();
        /// <summary>
        /// Index of the most recent Found call; -1 means no match yet, which makes
        /// RemoveNotRequieredItems remove zero entries.
        /// </summary>
        private int lastFoundItem = -1;
        /// <summary>
        /// Cursor into timeStamps. It starts at 0 and is not adjusted when entries are removed, so
        /// Reset must run before the next pass.
        /// </summary>
        private int currentIndex;

        /// <summary>
        /// The current item
        /// </summary>
        public double CurrentItem
        {
            get
            {
                // Throws ArgumentOutOfRangeException when timeStamps is empty, since currentIndex
                // is then 0.
                return this.timeStamps[this.currentIndex];
            }
        }

        /// <summary>
        /// The current index
        /// </summary>
        public int CurrentIndex
        {
            get
            {
                return this.currentIndex;
            }
        }

        /// <summary>
        /// Gets the filtered signal values
        /// </summary>
        public Dictionary<string, Tuple<DataType, IEnumerable>> FilteredSignalValues
        {
            get
            {
                return this.filteredSignalValues;
            }
        }

        /// <summary>
        /// Gets or sets the filtered time stamps
        /// </summary>
        public IList<double> FilteredTimeStamps
        {
            get { return this.filteredTimeStamps; }
            set
            {
                // Lets the container swap in a different collection; Found and Reset then add to
                // and clear that collection instead of the original list.
                this.filteredTimeStamps = value;
            }
        }

        /// <summary>
        /// Gets the signal values
        /// </summary>
        public Dictionary<string, Tuple<DataType, IEnumerable>> SignalValues
        {
            get
            {
                return this.signalValues;
            }
        }

        /// <summary>
        /// Gets the time stamps
        /// </summary>
        public IList<double> TimeStamps
        {
            get
            {
                return this.timeStamps;
            }
        }

        /// <summary>
        /// Sets the current item as found
        /// </summary>
        public void Found()
        {
            // Copies the sample at the cursor into every filtered list. Only boolean, double,
            // int64 and uint64 signals are handled; any other stored type throws
            // NotSupportedException.
            this.lastFoundItem = this.currentIndex;
            this.FilteredTimeStamps.Add(this.timeStamps[this.lastFoundItem]);

            foreach (KeyValuePair<string, Tuple<DataType, IEnumerable>> keyValuePair in this.SignalValues)
            {
                switch (keyValuePair.Value.Item1)
                {
                    case DataType.T_BOOLEAN:
                        this.Found<bool>(keyValuePair.Key, keyValuePair.Value.Item2);
                        break;
                    case DataType.T_DOUBLE:
                        this.Found<double>(keyValuePair.Key, keyValuePair.Value.Item2);
                        break;
                    case DataType.T_INT64:
                        this.Found<long>(keyValuePair.Key, keyValuePair.Value.Item2);
                        break;
                    case DataType.T_UINT64:
                        this.Found<ulong>(keyValuePair.Key, keyValuePair.Value.Item2);
                        break;
                    default:
                        throw new NotSupportedException();
                }
            }
        }

        /// <summary>
        /// Moves the counter to the next item
        /// </summary>
        public void MoveNext()
        {
            // The cursor stops at the last entry instead of running past it: with 3 time stamps,
            // MoveNext at index 2 leaves 2, and with none it stays 0.
            if (this.currentIndex < this.timeStamps.Count - 1)
            {
                this.currentIndex++;
            }
        }

        /// <summary>
        /// Removes all items that are not required anymore
        /// </summary>
        public void RemoveNotRequieredItems()
        {
            // Removes lastFoundItem + 1 entries from the front. After a last match at index 4,
            // entries 0 to 4 are removed and the old index 5 becomes 0. The same count is removed
            // from every raw value list, so the lists stay aligned.
            this.timeStamps.RemoveRange(0, this.lastFoundItem + 1);

            foreach (KeyValuePair<string, Tuple<DataType, IEnumerable>> keyValuePair in this.SignalValues)
            {
                switch (keyValuePair.Value.Item1)
                {
                    case DataType.T_BOOLEAN:
                        this.RemoveNotRequieredItems<bool>(keyValuePair.Value.Item2);
                        break;
                    case DataType.T_DOUBLE:
                        this.RemoveNotRequieredItems<double>(keyValuePair.Value.Item2);
                        break;
                    case DataType.T_INT64:
                        this.RemoveNotRequieredItems<long>(keyValuePair.Value.Item2);
                        break;
                    case DataType.T_UINT64:
                        this.RemoveNotRequieredItems<ulong>(keyValuePair.Value.Item2);
                        break;
                    default:
                        throw new NotSupportedException();
                }
            }
        }

        /// <summary>
        /// Resets the helper
        /// </summary>
        public void Reset()
        {
            // Only the filtered data and the cursor are reset. Raw time stamps and values are
            // kept, so samples carried over from earlier captures take part in the next pass.
            this.lastFoundItem = -1;
            this.currentIndex = 0;
            this.filteredTimeStamps.Clear();

            // now remove unneeded timestamps and signalvalues
            foreach (Tuple<DataType, IEnumerable> tuple in this.FilteredSignalValues.Values)
            {
                // Lists are cleared in place rather than replaced, so FilteredSignalValues keeps
                // the same instances. Types other than the four listed throw
                // NotSupportedException.
                DataType dataType = tuple.Item1;

                switch (dataType)
                {
                    case DataType.T_BOOLEAN:
                        if (tuple.Item2 is IList<bool> list1)
                        {
                            list1.Clear();
                        }

                        break;

                    case DataType.T_DOUBLE:
                        if (tuple.Item2 is IList<double> list2)
                        {
                            list2.Clear();
                        }

                        break;

                    case DataType.T_INT64:
                        if (tuple.Item2 is IList<Int64> list3)
                        {
                            list3.Clear();
                        }

                        break;

                    case DataType.T_UINT64:
                        if (tuple.Item2 is IList<UInt64> list4)
                        {
                            list4.Clear();
                        }

                        break;

                    default:
                        throw new NotSupportedException();
                }
            }
        }

        /// <summary>
        /// Adds the raw value at lastFoundItem to the matching filtered list. If either list is not
        /// an IList&lt;T&gt; of the expected element type, nothing is added for that name.
        /// </summary>
        private void Found<T>(string key, IEnumerable enumerable)
        {
            if (this.FilteredSignalValues[key].Item2 is IList<T> filteredValues)
            {
                if (enumerable is IList<T> list)
                {
                    filteredValues.Add(list[this.lastFoundItem]);
                }
            }
        }

        /// <summary>
        /// Raw lists are created as List&lt;T&gt;, which RemoveRange requires; any other collection
        /// is left untouched.
        /// </summary>
        private void RemoveNotRequieredItems<T>(IEnumerable enumerable)
        {
            if (enumerable is List<T> list)
            {
                list.RemoveRange(0, this.lastFoundItem + 1);
            }
        }
    }
}
