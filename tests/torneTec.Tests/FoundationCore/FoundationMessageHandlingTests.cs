/*
 * Checks message handling that routes Info calls through functors the caller installs. The first
 * test sets context create and close functors plus an info functor, initializes the factory, then
 * pushes and pops contexts and expects each message to carry the innermost open context. The
 * second expects that, of two info functors, the one set last wins.
 */
using System.Collections.Generic;
using System.Linq;
using torneTec.Common.Foundation.BasicDataStructureInterfaces;
using torneTec.Common.Foundation.BasicDataStructures.MessageHandling;
using torneTec.Common.Foundation.FundamentalTypes;
using Xunit;

namespace torneTec.Tests.FoundationCore
{
    public class FoundationMessageHandlingTests
    {
        private class Context : IMessageContext
        {
            public string Name;
        }

        [Fact]
        public void SimpleNamespacedMessageHandling_RoutesInfoWithTheCurrentContext()
        {
            var handling = new SimpleNamespacedMessageHandling();
            var closed = new List<string>();
            // The creating functor names each context after its label, and the closing functor
            // records that name, so the closed list shows the order in which contexts end.
            handling.SetDefaultContextFunctors("FoundationCore.Tests.MessageContexts",
                (ns, label, args, parent) => new Context { Name = label },
                (ns, label, args, c) => closed.Add(((Context)c).Name));
            var infos = new List<string>();
            handling.SetInfoFunctor((ns, label, args, c) =>
                infos.Add(ns + "." + label + "(" + string.Join(",", args.Select(a => a.First + "=" + a.Second)) + ")@" + ((c as Context)?.Name ?? "-")));
            // Initialization follows all functor setup and precedes the factory handing out an
            // instance.
            handling.InitializeMessageHandlingFactory();

            var mH = MessageHandlingFactory.GetMessageHandlingInstance("Tree");
            mH.CreateContext("outer");
            mH.PushContext("inner", new Context { Name = "inner" });
            mH.Info("Shown", mH.Arg("Count", 2));
            mH.PopContext("inner");
            mH.Info("Hidden");
            mH.PopContext("outer");
            mH.Info("Done");

            // Shown is logged while inner is on top and Hidden after inner is popped, so outer is
            // current. Done is logged after both are gone, so no Context is found and "-" is
            // printed. Arg pairs Count with 2, giving Count=2.
            Assert.Equal(new[] { "Tree.Shown(Count=2)@inner", "Tree.Hidden()@outer", "Tree.Done()@-" }, infos);
            // Popping runs the closing functor for the explicitly pushed context as well as for
            // the one CreateContext built.
            Assert.Equal(new[] { "inner", "outer" }, closed);
        }

        [Fact]
        public void SimpleNamespacedMessageHandling_PrefersTheLastInfoFunctorSet()
        {
            var handling = new SimpleNamespacedMessageHandling();
            var infos = new List<string>();
            handling.SetInfoFunctor((ns, label, args, c) => infos.Add("with context"));
            // The three-argument functor is set after the context-taking one and replaces it, so
            // only the label is recorded.
            handling.SetInfoFunctor((ns, label, args) => infos.Add(label));
            handling.CreateMessageHandling("NS").Info("plain");
            Assert.Equal(new[] { "plain" }, infos);
        }
    }
}
