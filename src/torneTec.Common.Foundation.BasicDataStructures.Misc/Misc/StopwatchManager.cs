/*
 * Builds a tree of StopwatchExtended timers. The constructor starts a root timer, StartSection
 * starts a child under the innermost open section and pushes it, and EndSection pops and stops it,
 * so calls must nest like brackets. A parent-to-children dictionary records the tree for the
 * recursive writers and the forest view. Named shared stopwatches separately accumulate time over
 * any number of disposable scopes, and Add grafts another manager's tree under the current
 * section.
 */
using System;
using System.Collections.Generic;
using System.Xml;

using torneTec.Common.Foundation.BasicDataStructureInterfaces;
using torneTec.Common.Foundation.BasicDataStructures.Containers;
using torneTec.Common.Foundation.BasicDataStructures.Forest;
using torneTec.Common.Foundation.BasicDataStructures.Enumerable;

namespace torneTec.Common.Foundation.BasicDataStructures.Misc
{
    /// <summary>
    /// Helper class to manage multiple <see cref="StopwatchExtended"/> objects.
    /// It provides some functions for dealing with hierarchical measurement data.
    /// </summary>
    public class StopwatchManager
    {

        /// <summary>
        /// Walks the tree depth first: each section is opened, its own timing is written, its
        /// children are written inside it, and then it is closed, so the XML nests Section elements
        /// like the measured sections.
        /// </summary>
        private static void WriteInformation(StopwatchManager sWM, StopwatchExtended sW,
            Functor<object,object> startSectionFunctor, VoidFunctor<object,object> endSectionFunctor,
            Functor<object,object> startTimingInfoFunctor, VoidFunctor<object,object> endTimingInfoFunctor,
            VoidFunctor<string,object> valueFunctor)
        {
            var sectionInfo = startSectionFunctor.Invoke(sW.Identifier);
            StopwatchExtended.WriteInformation(sW, startTimingInfoFunctor, endTimingInfoFunctor, valueFunctor);
            foreach (var child in sWM.children[sW])
            {
                WriteInformation(sWM, child, startSectionFunctor, endSectionFunctor, startTimingInfoFunctor, endTimingInfoFunctor, valueFunctor);
            }
            endSectionFunctor.Invoke(sW.Identifier, sectionInfo);
        }

        public static void WriteInformation(StopwatchManager sWM,
            Functor<object, object> startSectionFunctor, VoidFunctor<object, object> endSectionFunctor,
            Functor<object, object> startTimingInfoFunctor, VoidFunctor<object, object> endTimingInfoFunctor,
            VoidFunctor<string, object> valueFunctor)
        {
            var sW = sWM.topElement;
            WriteInformation(sWM, sW, startSectionFunctor, endSectionFunctor, startTimingInfoFunctor,
                endTimingInfoFunctor, valueFunctor);
        }

        public static void WriteInformationDefault(XmlWriter writer, StopwatchManager sWM)
        {
            WriteInformation(sWM, (section) =>
            {
                writer.WriteStartElement("Section");
                writer.WriteAttributeString("Name", section.ToString());
                return null;
            }, (section, info) =>
            {
                writer.WriteEndElement();
            }, (timer) =>
            {
                // Timing elements carry only the value attributes, because the name is already on
                // the enclosing Section element.
                writer.WriteStartElement("Timing");
                return null;
            }, (timer, info) =>
            {
                writer.WriteEndElement();
            }, (key, v) =>
            {
                writer.WriteAttributeString(key, v.ToString());
            });

        }


        public StopwatchManager(object identifier)
        {
            sharedStopwatches = new ExtendedDictionary<object, StopwatchExtended>();
            // For an unknown key, the default function given here builds a new StopwatchExtended
            // identified by that key.
            sharedStopwatches.SetDefaultFunction(name => new StopwatchExtended(name));
            sharedStopwatches.CacheCaculatedValue = true;

            children = new ExtendedDictionary<StopwatchExtended, IList<StopwatchExtended>>();
            // The default function supplies an empty list for timers that have no recorded
            // children.
            children.SetDefaultFunction(sW1 => new List<StopwatchExtended>());
            children.CacheCaculatedValue = true;

            stack = new Stack<StopwatchExtended>();

            topElement = new StopwatchExtended(identifier);
            stack.Push(topElement);
            // The root runs from construction until Close, which pops and stops it.
            topElement.Start();
        }

        public void StartSection(object identifier)
        {
            lock (lockObject)
            {
                // The innermost open section becomes the parent, and the new timer is linked to it
                // before being pushed and started.
                var sW0 = stack.Peek();
                var sW1 = new StopwatchExtended(identifier);
                children[sW0].Add(sW1);
                stack.Push(sW1);
                sW1.Start();
            }
        }

        public void EndSection()
        {
            lock (lockObject)
            {
                var sW = stack.Pop();
                sW.Stop();
            }
        }

        public void Close()
        {
            // Expected to run last, after every section has ended, so that the popped timer is the
            // root; unlike EndSection, it takes no lock.
            var sW = stack.Pop();
            sW.Stop();
        }

        private class SharedStopwatch : IDisposable
        {
            private StopwatchManager stopwatchManager;
            private StopwatchExtended stopwatch;

            public SharedStopwatch(StopwatchManager sWM, StopwatchExtended sW)
            {
                stopwatchManager = sWM;
                stopwatch = sW;
                sW.Start();
            }

            /// <summary>
            /// Stops the shared timer, so a using block around StartSharedStopwatch times exactly
            /// its body, and repeated scopes with one name add up on one timer.
            /// </summary>
            public void Dispose()
            {
                stopwatch.Stop();
            }
        }

        public IDisposable StartSharedStopwatch(object name)
        {
            StopwatchExtended sW = null;
            // Only the lookup is locked; the timer's Start and later Stop run outside the lock.
            lock (sharedStopwatches)
            {
                sW = sharedStopwatches[name];
            }
            return new SharedStopwatch(this, sW); 
        }

        public IEnumerable<StopwatchExtended> GetSharedStopwatches()
        {
            lock (sharedStopwatches)
            {
                // Returns a list built under the lock, so later additions do not change what the
                // caller enumerates.
                List<StopwatchExtended> retVal = new List<StopwatchExtended>();
                foreach (var sharedStopwatch in sharedStopwatches.Keys)
                    retVal.Add(sharedStopwatches[sharedStopwatch]);
                return retVal;
            }
        }

        public void Add(StopwatchManager sWM)
        {
            if (sWM == null)
                return;
            lock (lockObject)
            {
                // The other manager's root becomes a child of the current section, and its child
                // lists are then entered into this dictionary recursively so the writers can
                // descend into the grafted subtree.
                var sW0 = stack.Peek();
                var sW1 = sWM.topElement;
                children[sW0].Add(sW1);
                Add(sW1, sWM);
            }
        }

        private void Add(StopwatchExtended parent, StopwatchManager sWM)
        {
            var c = sWM.children[parent];
            children[parent] = c;
            foreach (var child in c)
                Add(child, sWM);
        }

        public IForest<StopwatchExtended> StopWatchForest
        {
            get
            {
                // The forest has the root as its only top node and asks the children dictionary
                // for each node's children.
                return new FunctorBasedForest<StopwatchExtended>(() => new OneValueEnumerable<StopwatchExtended>(topElement))
                    {
                        ChildNodesFunctor = children.Apply
                    };

            }
        }
        #region private

        private ExtendedDictionary<StopwatchExtended, IList<StopwatchExtended>> children;
        private StopwatchExtended topElement;
        private Stack<StopwatchExtended> stack;
        private object lockObject = new object();
        private ExtendedDictionary<object, StopwatchExtended> sharedStopwatches;
        #endregion
    }
}
