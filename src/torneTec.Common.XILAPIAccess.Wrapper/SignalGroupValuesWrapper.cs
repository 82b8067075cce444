using ASAM.XIL.Interfaces.Testbench.Common.CaptureResult;
using ASAM.XIL.Interfaces.Testbench.Common.ValueContainer;

using torneTec.Common.XILAPIInterfaces.Base;

using System;
using System.Collections.Generic;

namespace torneTec.Common.XILAPIAccess.Wrapper.XIL
{
    /// <summary>
    /// The SignalGroupValuesWrapper class transforms the signal group values from the XIL API to a other format using containers.
    /// </summary>
    internal class SignalGroupValuesWrapper
    {
        private readonly Dictionary<string, SignalGroupValueContainer> signalGroupValueContainers = new Dictionary<string, SignalGroupValueContainer>();

        /// <summary>
        /// Gets a unordered list of the signal group names.
        /// </summary>
        public ICollection<string> SignalGroupNames
        {
            get { return this.signalGroupValueContainers.Keys; }
        }

        /// <summary>
        /// Gets a unordered list of the signal group value containers.
        /// </summary>
        public ICollection<SignalGroupValueContainer> SignalGroupValueContainers
        {
            get { return this.signalGroupValueContainers.Values; }
        }

        /// <summary>
        /// Cleares the recording configuration
        /// </summary>
        public void ClearConfiguration()
        {
            this.signalGroupValueContainers.Clear();
        }

        /// <summary>
        /// Update the signal group value container to display the information of a capture result. The signal group containers for signal group values will be created.
        /// </summary>
        /// <param name="captureResult">The capture result which contains the new signal group values.</param>
        public void Update(ICaptureResult captureResult)
        {
            foreach (string signalGroupName in captureResult.SignalGroupNames)
            {
                if (!this.signalGroupValueContainers.ContainsKey(signalGroupName))
                {
                    this.signalGroupValueContainers.Add(signalGroupName, new SignalGroupValueContainer());
                }

                ISignalGroupValue signalGroupValue;
                PerformanceMonitor monitor = PerformanceMonitor.GetInstance(signalGroupName);
                using (monitor.GetElement(PerformanceMonitor.MonitorElementType.ExtractSignalGroupValue, signalGroupName))
                {
                    signalGroupValue = captureResult.GetSignalGroupValue(signalGroupName);
                }

                // filter only when it's relevant
                this.signalGroupValueContainers[signalGroupName].Update(signalGroupValue, captureResult.SignalGroupNames.Count <= 1 && !(this.signalGroupValueContainers.Count > 1));
            }

            // With more than one container, the filtered output is rebuilt from all raw data on
            // every update.
            if (this.signalGroupValueContainers.Count > 1)
            {
                // only then filtering is required
                this.FilterResult();
            }
        }

        // filters the result for multiple sgcs --> only timestamps that are recorded for all sgcs are kept
        private void FilterResult()
        {
            // Timestamps within 1e-12 of each other count as the same step.
            double epsilon = 1e-12; // time parameter epsilon
            List<SignalGroupValueContainerHelper> helpers = new List<SignalGroupValueContainerHelper>();

            // resets all helpers to make sure that filtering is done on a clean way
            foreach (SignalGroupValueContainer signalGroupValueContainer in this.signalGroupValueContainers.Values)
            {
                // Cursors must start at 0 before matching, because each cursor only moves forward
                // during the scan.
                signalGroupValueContainer.Helper.Reset();
                helpers.Add(signalGroupValueContainer.Helper);
            }

            // get the index of the signalgroupvalue with the lowest level of timestamps
            int index = 0;
            // The group with the fewest timestamps drives the scan, since a common step cannot
            // outnumber it.
            int min = helpers[0].TimeStamps.Count;
            for (int i = 1; i < helpers.Count; i++)
            {
                if (helpers[i].TimeStamps.Count < min)
                {
                    index = i;
                    min = helpers[i].TimeStamps.Count;
                }
            }

            SignalGroupValueContainerHelper helper = helpers[index];
            IList<double> timeStamps = helper.TimeStamps;
            for (int index1 = 0; index1 < timeStamps.Count; index1++)
            {
                double currentTimeStamp = timeStamps[index1];
                int countFound = 0;

                // get all other timestamps that are within epsilon and have same value as base timestamp up to epsilon
                for (int i = 0; i < helpers.Count; i++)
                {
                    if (i != index)
                    {
                        SignalGroupValueContainerHelper temp = helpers[i];
                        IList<double> tempTimeStamps = temp.TimeStamps;
                        if (temp.CurrentIndex >= tempTimeStamps.Count)
                        {
                            // This break leaves the group loop, so groups after it are not counted
                            // and the step cannot match.
                            break;
                        }

                        // Timestamps are assumed ascending, so other cursors only advance and
                        // never move back.
                        while (temp.CurrentItem < currentTimeStamp - epsilon)
                        {
                            if (temp.CurrentIndex >= tempTimeStamps.Count - 1)
                            {
                                break;
                            }

                            temp.MoveNext();
                        }

                        // search the closest item
                        if (Math.Abs(temp.CurrentItem - currentTimeStamp) <= epsilon)
                        {
                            countFound++;
                        }
                    }
                }

                // Matched only when every other group had a timestamp within epsilon.
                if (countFound == helpers.Count - 1)
                {
                    // timestamp is in all timestamp items
                    for (int i = 0; i < helpers.Count; i++)
                    {
                        SignalGroupValueContainerHelper temp = helpers[i];
                        temp.Found();
                    }
                }

                helper.MoveNext();
            }

            // remove not required timestamps
            for (int i = 0; i < helpers.Count; i++)
            {
                // Samples after the last common step stay for a later capture, where they may
                // still match.
                helpers[i].RemoveNotRequieredItems();
            }
        }
    }
}
