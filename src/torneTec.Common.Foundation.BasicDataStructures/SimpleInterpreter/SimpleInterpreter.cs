/*
 * Runs a small XML command language: Interpret walks from a node to an element, looks its command
 * up in a name-keyed table and calls it with the interpreter and the element. Each command then
 * reads its own attributes and interprets the children it wants. The attribute readers and the
 * ConvertTo helpers let commands read attributes with defaults and coerce interpreted results into
 * bools, strings, sequences or functors. DocumentedCommand pairs a command functor with its
 * description, arguments, roles and return information.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;
using System.Xml;
using torneTec.Common.Foundation.BasicDataStructureInterfaces;

namespace torneTec.Common.Foundation.BasicDataStructures.SimpleInterpreter
{
    /// <summary>
    /// Interprets XML commands by name: an element runs the command registered under its name
    /// (the element &lt;Call commandCaller="NAME" .../&gt; runs the command NAME), which reads its
    /// attributes and interprets its child elements as arguments, each named by its role
    /// attribute; a text node stands for its text.
    /// </summary>
    public class SimpleInterpreter
    {
        public const string RoleAttributeName = "role";
        public const string CallElementName = "Call";
        public const string CommandCallerAttributeName = "commandCaller";

        /// <summary>
        /// Keys use the default string comparer, which is ordinal and case-sensitive, so an element
        /// name must match the registered name exactly.
        /// </summary>
        private readonly Dictionary<string, Functor<SimpleInterpreter, XmlNode, object>> m_Commands =
            new Dictionary<string, Functor<SimpleInterpreter, XmlNode, object>>();

        /// <summary>Registers a command under a name; a name given again gets the new command.</summary>
        public void AddFullInterpreterFunctor(string name, Functor<SimpleInterpreter, XmlNode, object> f)
        {
            m_Commands[name] = f;
        }

        /// <summary>
        /// The functor is taken from the command at this moment, so a later SetFullCommandFunctor
        /// on the same command does not reach this entry; a command with no functor registers one
        /// that throws when it is run.
        /// </summary>
        public void AddInterpreterFunctor(string name, DocumentedCommand command)
        {
            AddFullInterpreterFunctor(name, command.GetFullCommandFunctor());
        }

        /// <summary>
        /// Text and CDATA nodes give their text and a document gives its root element's result,
        /// while null and other node kinds give null; only elements run a command, and an
        /// unregistered name throws.
        /// </summary>
        public object Interpret(XmlNode node)
        {
            if (node == null)
            {
                return null;
            }
            if (node.NodeType == XmlNodeType.Text || node.NodeType == XmlNodeType.CDATA)
            {
                return node.Value;
            }
            if (node.NodeType == XmlNodeType.Document)
            {
                return Interpret(((XmlDocument)node).DocumentElement);
            }
            if (node.NodeType != XmlNodeType.Element)
            {
                return null;
            }
            // For a Call element the command name comes from commandCaller; a Call without that
            // attribute leaves name null, and the error then shows the element's XML.
            var name = node.LocalName == CallElementName
                ? GetStringAttribute(node, CommandCallerAttributeName, null)
                : node.LocalName;
            Functor<SimpleInterpreter, XmlNode, object> f;
            if (name == null || !m_Commands.TryGetValue(name, out f))
            {
                throw new InvalidOperationException("Unknown interpreter command: " + (name ?? node.OuterXml));
            }
            return f(this, node);
        }

        public string GetRoleAttribute(XmlNode node)
        {
            return GetStringAttribute(node, RoleAttributeName, null);
        }

        public string GetStringAttribute(XmlNode node, string name, string defaultValue)
        {
            // A null node, a node without an attribute collection (such as a text node) or a
            // missing attribute all give the default.
            var a = node?.Attributes?[name];
            return a == null ? defaultValue : a.Value;
        }

        public bool GetBoolAttribute(XmlNode node, string name, bool defaultValue)
        {
            var s = GetStringAttribute(node, name, null);
            return s == null ? defaultValue : ConvertToBool(s);
        }

        /// <summary>
        /// A present attribute is parsed with the invariant culture, so text such as "1,000" throws
        /// instead of falling back to the default.
        /// </summary>
        public int GetIntAttribute(XmlNode node, string name, int defaultValue)
        {
            var s = GetStringAttribute(node, name, null);
            return s == null ? defaultValue : int.Parse(s, CultureInfo.InvariantCulture);
        }

        public long GetLongAttribute(XmlNode node, string name, long defaultValue)
        {
            var s = GetStringAttribute(node, name, null);
            return s == null ? defaultValue : long.Parse(s, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Accepts a bool, or a string that bool.Parse reads after trimming: " True " gives true,
        /// while "1" or any other type throws.
        /// </summary>
        public bool ConvertToBool(object v)
        {
            if (v is bool) return (bool)v;
            var s = v as string;
            if (s != null) return bool.Parse(s.Trim());
            throw new InvalidCastException("Not a boolean: " + v);
        }

        public string ConvertToString(object v)
        {
            return v == null ? null : Convert.ToString(v, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// A string is wrapped as one element rather than split into characters, and null becomes a
        /// one-element sequence holding null.
        /// </summary>
        public IEnumerable ConvertToIEnumerable(object v)
        {
            if (v == null || v is string) return new[] { v };
            return v as IEnumerable ?? new[] { v };
        }

        /// <summary>The elements of an interpreted value as T; null stays null.</summary>
        public IEnumerable<T> ConvertToIEnumerable<T>(XmlNode node, object v)
        {
            // The checks run in order. With T = string, "ab" is a T and gives one element; with T
            // = int, a List<object> {1, 2} is cast to 1, 2, and an element that is not an int
            // throws only when it is enumerated.
            if (v == null) return null;
            if (v is IEnumerable<T> e) return e;
            if (v is T t) return new[] { t };
            return ConvertToIEnumerable(v).Cast<T>();
        }

        /// <summary>An interpreted value as a functor giving R: a functor as it is, else a constant.</summary>
        public Functor<R> ConvertToFunctor<R>(XmlNode node, object v)
        {
            // A Func<R> is wrapped so that it is still called on every use, while a plain R is
            // captured once and returned each time; any other value throws with the node's XML in
            // the message.
            if (v == null) return null;
            if (v is Functor<R> f) return f;
            if (v is Func<R> g) return () => g();
            if (v is R r) return () => r;
            throw new InvalidCastException("Not a functor of " + typeof(R).Name + ": " + v + " (" + node?.OuterXml + ")");
        }
    }

    /// <summary>
    /// An interpreter command with its documentation: a description, the arguments and the
    /// returned value, and index words under which it is found.
    /// </summary>
    public class DocumentedCommand
    {
        private Functor<SimpleInterpreter, XmlNode, object> m_FullCommandFunctor;

        public DocumentedCommand(string description)
        {
            Description = description;
        }

        public string Description { get; }

        public string LongDescription { get; set; }

        public Type ReturnType { get; private set; }

        public string ReturnDocumentation { get; private set; }

        public object ReturnDefault { get; private set; }

        public IList<string> Indexes { get; } = new List<string>();

        public IList<Tuple<string, Type, string>> Arguments { get; } = new List<Tuple<string, Type, string>>();

        public void SetReturn<T>(string documentation, T defaultValue = default(T))
        {
            ReturnType = typeof(T);
            ReturnDocumentation = documentation;
            ReturnDefault = defaultValue;
        }

        public void AddIndex(params string[] indexes)
        {
            foreach (var i in indexes)
            {
                Indexes.Add(i);
            }
        }

        public void AddArgument<T>(string name, string documentation)
        {
            Arguments.Add(Tuple.Create(name, typeof(T), documentation));
        }

        /// <summary>The child elements (by role) the command reads.</summary>
        public IList<Tuple<string, Type, string>> Roles { get; } = new List<Tuple<string, Type, string>>();

        public void AddRole<T>(string role, string documentation)
        {
            Roles.Add(Tuple.Create(role, typeof(T), documentation));
        }

        public void SetFullCommandFunctor(Functor<SimpleInterpreter, XmlNode, object> f)
        {
            m_FullCommandFunctor = f;
        }

        public Functor<SimpleInterpreter, XmlNode, object> GetFullCommandFunctor()
        {
            // When no functor has been set, this returns a new functor that throws with the
            // description, so the missing implementation surfaces only when the command is
            // interpreted.
            return m_FullCommandFunctor ?? ((sI, node) =>
            {
                throw new InvalidOperationException("The command has no implementation: " + Description);
            });
        }
    }
}
