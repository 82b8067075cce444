/*
 * Checks an XML interpreter that runs each element through the command registered under its name.
 * A documented Sum command adds its start attribute to its children's results, and Number parses
 * its text. A nested document must evaluate to 10, and an unknown element must throw with its name
 * in the message.
 */
using System;
using System.Xml;
using torneTec.Common.Foundation.BasicDataStructures.SimpleInterpreter;
using Xunit;

namespace torneTec.Tests.FoundationCore
{
    public class FoundationSimpleInterpreterTests
    {
        private static SimpleInterpreter CreateInterpreter()
        {
            var sI = new SimpleInterpreter();
            var sum = new DocumentedCommand("Adds its start attribute and its arguments");
            sum.SetReturn<int>("The sum");
            sum.AddIndex("Math");
            sum.SetFullCommandFunctor((i, node) =>
            {
                // A missing start attribute counts as 0.
                int s = i.GetIntAttribute(node, "start", 0);
                foreach (XmlNode child in node.ChildNodes)
                {
                    // Each child is interpreted before its role is checked, so an ignored child
                    // still runs and must name a known command.
                    var arg = i.Interpret(child);
                    if (i.GetRoleAttribute(child) != "ignored")
                    {
                        s += Convert.ToInt32(arg);
                    }
                }
                return s;
            });
            sI.AddInterpreterFunctor("Sum", sum);
            sI.AddFullInterpreterFunctor("Number", (i, node) => int.Parse(node.InnerText));
            return sI;
        }

        [Fact]
        public void SimpleInterpreter_RunsANestedXmlCommand()
        {
            var sI = CreateInterpreter();
            var doc = new XmlDocument();
            doc.LoadXml("<Sum start='1'><Number>2</Number><Sum><Number>3</Number><Number role='ignored'>100</Number></Sum><Call commandCaller='Number'>4</Call></Sum>");
            // Start gives 1, plus 2, plus the inner Sum's 3 (its 100 has role ignored), plus 4
            // from the Call element that names Number through commandCaller, for 10 in all.
            Assert.Equal(10, sI.Interpret(doc.DocumentElement));
        }

        [Fact]
        public void SimpleInterpreter_RefusesAnUnknownCommand()
        {
            var doc = new XmlDocument();
            doc.LoadXml("<Sum><Product/></Sum>");
            var e = Assert.Throws<InvalidOperationException>(() => CreateInterpreter().Interpret(doc.DocumentElement));
            Assert.Contains("Product", e.Message);
        }
    }
}
