using System;
using System.Collections.Generic;
using TorneTec.DataAccessOperations;
using TorneTec.Hbc.Data;
using torneTec.Common.Foundation.BasicDataStructureInterfaces;
using System.Xml;
using torneTec.Common.Foundation.BasicDataStructures.SimpleInterpreter;


namespace TorneTec.DataAccessOperationsXMLCommands
{
    /// <summary>
    /// class <c>ApplicationData</c> 
    /// provides functionality to interpret <c>XmlNode</c> functionality to use the functor
    /// <see cref="TorneTec.DataAccessOperations.ApplicationData.Copy(Access, IEnumerable{IObjectBase}, int, out ICollection{ICollection{IObjectBase}})">
    /// <c>Copy</c></see> in the <c>SimpleInterpreter</c> context
    /// </summary>
    /// <remarks>
    /// <para>
    /// Provides a method which has to used at the startup for the registration of the functor 
    /// <see cref="TorneTec.DataAccessOperations.ApplicationData.Copy(Access, IEnumerable{IObjectBase}, int, out ICollection{ICollection{IObjectBase}})">
    /// <c>Copy</c></see> the concrete functor name to interpret is the parameter of <c>Register</c>
    /// </para>
    /// <para>
    /// <see cref="GetCopyFunctorDocumentedCommand"/> returns a <see cref="DocumentedCommand"/>
    /// for calling the functor <c>Copy</c>
    /// </para>
    /// </remarks>
    public static class ApplicationData
    {
        /// <summary>
        /// Registers the <see cref="TorneTec.DataAccessOperations.ApplicationData.Copy(Access, IEnumerable{IObjectBase}, int, out ICollection{ICollection{IObjectBase}})">
        /// <c>Copy</c></see> functor 
        /// in the <see cref="SimpleInterpreter"/>
        /// </summary>
        /// <param name="sI">
        /// Interpreter for defining the domain functionality for the application.
        /// </param>
        /// <param name="tNF">
        /// Functor that can be used to translate names (for example by adding the
        /// ClassName of the HSP-Model. If the HSP-Model is called with a factory
        /// the method <see cref="TorneTec.Hbc.Base.Factory.FactoryTranslateName.TranslateName(string)"/>
        /// can be used.
        /// </param>
        public static void Register(SimpleInterpreter sI, Functor<string, string> tNF)
        {
            // create a functor command
            sI.AddInterpreterFunctor(tNF("GetCopyFunctor"), GetCopyFunctorDocumentedCommand());
        }

        /// <summary>
        /// Deliveres a <see cref="DocumentedCommand"/>
        /// for calling the functor
        /// <see cref="TorneTec.DataAccessOperations.ApplicationData.Copy(Access, IEnumerable{IObjectBase}, int, out ICollection{ICollection{IObjectBase}})">
        /// <c>Copy</c></see>
        /// </summary>
        /// <returns>
        /// <para>
        /// The <c>DocumentedCommand</c> has following characteristics
        /// </para>
        /// <para>
        /// Return
        /// as set in this method there are the following returns
        /// <list type="bullet">
        /// <item>
        /// <description>
        /// Functor that can be used to copy <c>IObjectBase</c> instances.
        /// </description>
        /// </item>
        /// </list>
        /// </para>
        /// <para>
        /// Index
        /// as set there is following index
        /// <list type="bullet">
        /// <item>
        /// <description>
        /// Copy - "Copy"
        /// </description>
        /// </item>
        /// </list>
        /// </para>
        /// <para>
        /// Command workflow
        /// as set in this method there is following workflow, the result of the chain is a functor calling <see cref="TorneTec.DataAccessOperations.ApplicationData.Copy(Access, IEnumerable{IObjectBase}, int, out ICollection{ICollection{IObjectBase}})">
        /// <c>Copy</c></see>
        /// <list type="number">
        /// <item>
        /// <description>
        ///  the child nodes are translated as documented in the general help of the <c>SimpleInterpreter</c>
        /// </description>
        /// </item>
        /// <item>
        /// <description>
        /// the role attribute of the child nodes are intpreted
        /// </description>
        /// </item>
        /// </list>
        /// </para>
        /// </returns>
        public static DocumentedCommand GetCopyFunctorDocumentedCommand()
        {
            DocumentedCommand result = new DocumentedCommand("Gets the copy functor for IObjectBase elements");
            // The declared return type must match the functor built below, including the out
            // parameter placed first, or the documentation will describe a signature callers
            // cannot use; no default is given, hence null.
            result.SetReturn<FunctorO<ICollection<ICollection<IObjectBase>>, Access, IEnumerable<IObjectBase>, int, IResult>>("Functor that can be used to copy IObjectBase instances", null);
            // The index lets the command be found under "Copy" in the interpreter's help,
            // independent of the translated name it is registered under.
            result.AddIndex("Copy");

            // Runs each time the command element is interpreted, so child nodes are processed
            // again on every use rather than once at registration.
            result.SetFullCommandFunctor((SimpleInterpreter sI, XmlNode node) =>
            {
                // intpret the child nodes
                foreach (XmlNode item in node.ChildNodes)
                {
                    // Each child is interpreted before its role attribute is read, and results are
                    // not collected, so children only matter for their side effects on the
                    // interpreter; an element with no children still yields the functor.
                    sI.Interpret(item);
                    // interpret attributes
                    sI.GetRoleAttribute(item);
                }
                // The returned functor captures no state from the node, so every call forwards its
                // access, entities and quantity unchanged to Copy and returns that call's result.
                return new FunctorO<ICollection<ICollection<IObjectBase>>, Access, IEnumerable<IObjectBase>, int, IResult>(
                    (out ICollection<ICollection<IObjectBase>> generatedTopEntites, Access acc, IEnumerable<IObjectBase> entities, int quantity) =>
                        TorneTec.DataAccessOperations.ApplicationData.Copy(acc, entities, quantity, out generatedTopEntites));
            });

            // The command is built afresh on each call, so registering twice creates two
            // independent command objects.
            return result;
        }
    }
}
