using System;
using System.Collections.Generic;
using System.Reflection;
using System.Xml;
using torneTec.Common.Foundation.BasicDataStructureInterfaces;
using torneTec.Common.Foundation.BasicDataStructures.SimpleInterpreter;
using torneTec.Common.Foundation.GUIInterfaces;

namespace torneTec.Common.Foundation.GUIDataStructures.GUISimpleInterpreter
{
    /// <summary>Documents a simple interpreter command: its short description.</summary>
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class SICmdShortDescriptionAttribute : Attribute
    {
        public SICmdShortDescriptionAttribute(string description) { Description = description; }

        public string Description { get; }
    }

    /// <summary>Documents an XML attribute a command reads.</summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public sealed class SICmdAttributeAttribute : Attribute
    {
        public SICmdAttributeAttribute(string name, Type type, string description, string longDescription = null)
        {
            Name = name; Type = type; Description = description; LongDescription = longDescription;
        }

        public string Name { get; }
        public Type Type { get; }
        public string Description { get; }
        public string LongDescription { get; }
    }

    /// <summary>Documents a child element (by its role) a command reads.</summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public sealed class SICmdRoleAttribute : Attribute
    {
        public SICmdRoleAttribute(string role, Type type, string description) { Role = role; Type = type; Description = description; }

        public string Role { get; }
        public Type Type { get; }
        public string Description { get; }
    }

    /// <summary>Documents what a command returns.</summary>
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class SICmdReturnAttribute : Attribute
    {
        public SICmdReturnAttribute(Type type, string description) { Type = type; Description = description; }

        public Type Type { get; }
        public string Description { get; }
    }

    /// <summary>The index words a command is found under.</summary>
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class SICmdIndexAttribute : Attribute
    {
        public SICmdIndexAttribute(params string[] indexes) { Indexes = indexes; }

        public string[] Indexes { get; }
    }

    /// <summary>
    /// Base of the simple interpreter commands of a GUI class S: registers its commands in the
    /// interpreter and reads the sender, the view controller event arguments and the menu of a
    /// call from the child elements of the call with the roles "Sender", "EventArgs" and "Menu".
    /// A call without a "Sender" child acts on <see cref="DefaultSender"/>.
    /// </summary>
    public abstract class SimpleInterpreterGUICommandsBase<S> where S : class
    {
        readonly List<string> registeredNames = new List<string>();

        protected SimpleInterpreterGUICommandsBase(string staticEnv, SimpleInterpreter sI)
        {
            StaticEnv = staticEnv;
            SimpleInterpreter = sI;
            RegisterInterpreterFunctorXmlNodeFunctor = (name, f) => { registeredNames.Add(name); sI.AddFullInterpreterFunctor(name, f); };
            RegisterInterpreterFunctorDocumentedCommandFunctor = (name, c) => { registeredNames.Add(name); sI.AddInterpreterFunctor(name, c); };
        }

        public string StaticEnv { get; }

        public SimpleInterpreter SimpleInterpreter { get; }

        /// <summary>The sender of calls that name none.</summary>
        public S DefaultSender { get; set; }

        /// <summary>The event arguments of calls that name none (the event that opened the menu).</summary>
        public ViewControllerEventArgs DefaultEventArgs { get; set; }

        /// <summary>The menu of calls that name none.</summary>
        public object DefaultMenu { get; set; }

        public VoidFunctor<string, Functor<SimpleInterpreter, XmlNode, object>> RegisterInterpreterFunctorXmlNodeFunctor { get; set; }

        public VoidFunctor<string, DocumentedCommand> RegisterInterpreterFunctorDocumentedCommandFunctor { get; set; }

        public IEnumerable<string> RegisteredNames { get { return registeredNames; } }

        /// <summary>Registers a command that calls the sender's method of that name with the menu, the dynamic environment and the event arguments.</summary>
        protected void AddCommand(string name, string methodName)
        {
            RegisterInterpreterFunctorXmlNodeFunctor(name, (sI, node) =>
            {
                S sender = GetSender(sI, node);
                if (sender == null)
                {
                    return null;
                }
                object menu = GetMenu(sI, node);
                MethodInfo m = sender.GetType().GetMethod(methodName);
                m.Invoke(sender, new object[] { menu, StaticEnv, GetEventArgs(sI, node) });
                return menu;
            });
        }

        /// <summary>Forgets the names registered so far (the interpreter keeps its commands).</summary>
        public void ClearAllCommands()
        {
            registeredNames.Clear();
        }

        /// <summary>The dynamic environment of a call: its attribute "dynEnv", else the static environment.</summary>
        public string GetDynEnv(SimpleInterpreter sI, XmlNode node)
        {
            return sI.GetStringAttribute(node, "dynEnv", StaticEnv);
        }

        public S GetSender(SimpleInterpreter sI, XmlNode node = null)
        {
            XmlNode n = RoleChild(sI, node, "Sender");
            return n != null ? sI.Interpret(n) as S : DefaultSender;
        }

        public ViewControllerEventArgs GetEventArgs(SimpleInterpreter sI, XmlNode node = null)
        {
            XmlNode n = RoleChild(sI, node, "EventArgs");
            return n != null ? sI.Interpret(n) as ViewControllerEventArgs : DefaultEventArgs;
        }

        public object GetMenu(SimpleInterpreter sI, XmlNode node)
        {
            XmlNode n = RoleChild(sI, node, "Menu");
            return n != null ? sI.Interpret(n) : DefaultMenu;
        }

        static XmlNode RoleChild(SimpleInterpreter sI, XmlNode node, string role)
        {
            if (node == null)
            {
                return null;
            }
            foreach (XmlNode c in node.ChildNodes)
            {
                if (c.NodeType == XmlNodeType.Element && sI.GetRoleAttribute(c) == role)
                {
                    return c;
                }
            }
            return null;
        }
    }
}
