/*
 * Checks small foundation helpers, one per test: reference-counted disposal, an event wrapper that
 * connects to its source only while handlers are attached, a manager that exposes each relevant
 * object once, including an unexpose from another thread, nested stopwatch sections and their XML
 * report, running a shell command, handle translation, scientific formatting and string
 * shortening. RecordingSteerer collects the errors that ProcessHelper reports, so the process
 * tests can check them.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Xml;
using torneTec.Common.Foundation.BasicDataStructureInterfaces;
using torneTec.Common.Foundation.BasicDataStructures.Misc;
using Xunit;

namespace torneTec.Tests.FoundationCore
{
    public class FoundationMiscTests
    {
        /// <summary>
        /// Answers the WorkingDirectory query with the system temporary folder and any other query
        /// with null; trace output is dropped and each error message is kept in Errors.
        /// </summary>
        private class RecordingSteerer : ISteerer
        {
            public readonly List<string> Errors = new List<string>();

            public object Query(string what, params object[] args)
            {
                return what == "WorkingDirectory" ? new DirectoryInfo(Path.GetTempPath()) : null;
            }

            public void Trace(string what, params object[] args)
            {
            }

            public void Error(string what, params object[] args)
            {
                Errors.Add(what);
            }
        }

        private class Holder
        {
            /// <summary>
            /// Left unassigned; the test works on the wrapper from its default value, reached
            /// through this field.
            /// </summary>
            public EventWrapper<object, EventArgs> Wrapper;
        }

        [Fact]
        public void DisposableBase_CountsReferencesAndDisposesOnce()
        {
            var d = new DisposableBase();
            var inner = new DisposableBase();
            int disposed = 0, innerDisposed = 0;
            d.DisposeEvent += (s, e) => disposed++;
            inner.DisposeEvent += (s, e) => innerDisposed++;
            d.RegisterDisposeOnDispose(inner);

            // A new object starts with a count of 1, so the first increment returns 2 and one
            // decrement brings it back to 1 without disposing.
            Assert.Equal(2, d.IncrementRefCounter());
            Assert.Equal(1, d.DecrementRefCounter());
            Assert.Equal(0, disposed);
            // Reaching 0 disposes the object, raises DisposeEvent once and also disposes the
            // object registered with RegisterDisposeOnDispose.
            d.DecrementRefCounter();
            Assert.Equal(1, disposed);
            Assert.Equal(1, innerDisposed);
        }

        [Fact]
        public void EventWrapper_ConnectsOnFirstHandlerAndDisconnectsOnLast()
        {
            var h = new Holder();
            var log = new List<string>();
            // The first functor runs when the first handler is attached, the second when the last
            // handler is removed.
            h.Wrapper.SetConnectFunctors(o => log.Add("connect"), o => log.Add("unconnect"));
            VoidFunctor<object, EventArgs> handler = (s, e) => log.Add("raised");
            h.Wrapper.Event += handler;
            h.Wrapper.RaiseEvent(this, EventArgs.Empty);
            h.Wrapper.Event -= handler;
            // Raised with no handler left, nothing is logged, so the log holds a single raised.
            h.Wrapper.RaiseEvent(this, EventArgs.Empty);
            Assert.Equal(new[] { "connect", "raised", "unconnect" }, log);
        }

        [Fact]
        public void ExposedObjectsManager_ExposesRelevantObjectsOnce()
        {
            var log = new List<string>();
            var m = new ExposedObjectsManager<string>
            {
                IsRelevantFunctor = s => s != "skip",
                ExposeFunctor = s => log.Add("+" + s),
                UnExposeFunctor = s => log.Add("-" + s)
            };
            // The duplicate a is exposed once, and IsRelevantFunctor keeps skip from being
            // exposed.
            m.Expose(new[] { "a", "a", "skip", "b" });
            m.UnExpose("a");
            // The second unexpose of a changes nothing, and UnExposeAll then unexposes only b.
            m.UnExpose("a");
            m.UnExposeAll();
            Assert.Equal(new[] { "+a", "+b", "-a", "-b" }, log);
        }

        [Fact]
        public void ExposedObjectsManager_UnExposeOnAnotherThreadWhileExposing_UnexposesAfterTheExpose()
        {
            var log = new List<string>();
            var exposing = new ManualResetEventSlim();
            var release = new ManualResetEventSlim();
            var m = new ExposedObjectsManager<string>
            {
                ExposeFunctor = s => { exposing.Set(); release.Wait(5000); lock (log) log.Add("+" + s); },
                UnExposeFunctor = s => { lock (log) log.Add("-" + s); }
            };
            Task expose = Task.Run(() => m.Expose("a"));
            // Waits until the expose is inside its functor, which stays blocked there until
            // release is set.
            exposing.Wait(5000);
            Task unexpose = Task.Run(() => m.UnExpose("a"));
            // Gives the unexpose half a second to run while the expose is still blocked; the log
            // must still read +a before -a, so the unexpose cannot act ahead of the unfinished
            // expose.
            unexpose.Wait(500);
            release.Set();
            Task.WaitAll(expose, unexpose);
            Assert.Equal(new[] { "+a", "-a" }, log);
        }

        [Fact]
        public void StopwatchManager_NestsSectionsInItsReport()
        {
            var sWM = new StopwatchManager("top");
            sWM.StartSection("a");
            sWM.StartSection("b");
            sWM.EndSection();
            sWM.EndSection();
            sWM.StartSection("c");
            sWM.EndSection();
            // Close ends the top section before the report is written.
            sWM.Close();

            var sb = new StringBuilder();
            using (var w = XmlWriter.Create(sb))
            {
                StopwatchManager.WriteInformationDefault(w, sWM);
            }
            var doc = new XmlDocument();
            doc.LoadXml(sb.ToString());
            // a and c are the top section's children; b, opened inside a, is nested under a with
            // one measurement.
            var names = doc.SelectNodes("/Section/Section").Cast<XmlElement>().Select(e => e.GetAttribute("Name"));
            Assert.Equal(new[] { "a", "c" }, names);
            Assert.NotNull(doc.SelectSingleNode("/Section/Section[@Name='a']/Section[@Name='b']/Timing[@NumberOfMeasurements='1']"));
            var forest = sWM.StopWatchForest;
            Assert.Equal("top", forest.TopNodes.Single().Identifier);
            Assert.Equal(new object[] { "a", "c" }, forest.Children(forest.TopNodes.Single()).Select(s => s.Identifier));
        }

        [Fact]
        public void ProcessHelper_ReturnsExitCodeAndOutputs()
        {
            var steerer = new RecordingSteerer();
            // The result holds the exit code, standard output and standard error as First, Second
            // and Third; the last argument accepts exit code 3, so no error is reported.
            var r = ProcessHelper.ExecuteCommand(steerer, "/bin/sh", "-c \"echo out; echo err 1>&2; exit 3\"", rc => rc == 3);
            Assert.Equal(3, r.First);
            Assert.Equal("out", r.Second.Trim());
            Assert.Equal("err", r.Third.Trim());
            Assert.Empty(steerer.Errors);
        }

        [Fact]
        public void ProcessHelper_ReportsAFailingCommandAndRefusesAMissingOne()
        {
            var steerer = new RecordingSteerer();
            // Without an acceptance check, the nonzero exit code 2 is reported to the steerer as
            // an error.
            var r = ProcessHelper.ExecuteCommand(steerer, "/bin/sh", "-c \"exit 2\"");
            Assert.Equal(2, r.First);
            Assert.Equal(new[] { "Command encountered a problem" }, steerer.Errors);
            // An executable that cannot be started throws a plain Exception instead of returning a
            // result.
            var e = Assert.Throws<Exception>(() => ProcessHelper.ExecuteCommand(steerer, "/no/such/command", null));
            Assert.StartsWith("Could not start command", e.Message);
        }

        [Fact]
        public void IntHandleTranslator_GivesOneHandleAnObject()
        {
            var tr = new IntHandleTranslator<string>();
            // Handles start at 1, and an object already seen gets its earlier handle back.
            Assert.Equal(1, tr.GetHandle("a"));
            Assert.Equal(2, tr.GetHandle("b"));
            Assert.Equal(1, tr.GetHandle("a"));
            Assert.Equal("b", tr.GetObject(2));
            // A handle that was never issued throws KeyNotFoundException.
            Assert.Throws<KeyNotFoundException>(() => tr.GetObject(3));
        }

        [Fact]
        public void ScientificFormatProvider_UsesExponentsOfThreeOutsideTheUnchangedDigits()
        {
            var p = new ScientificFormatProvider(CultureInfo.InvariantCulture);
            // 12345 is written as 12.35 times 10^3 with an exponent that is a multiple of three,
            // while 12.345 gets two decimals and no exponent.
            Assert.Equal("12.35E+03", string.Format(p, "{0:S00}", 12345.0));
            Assert.Equal("12.35", string.Format(p, "{0:S00}", 12.345));
        }

        [Fact]
        public void StringHelper_LimitsLongStringsOnly()
        {
            // The first 3 and last 2 of the 10 characters are kept around an ellipsis; with only 3
            // given, a 6-character string comes back unchanged.
            Assert.Equal("abc...ij", "abcdefghij".LimitLength(3, 2));
            Assert.Equal("abcdef", "abcdef".LimitLength(3));
        }
    }
}
