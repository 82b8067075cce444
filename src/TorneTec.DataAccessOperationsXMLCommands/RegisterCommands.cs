using torneTec.Common.Foundation.BasicDataStructures.SimpleInterpreter;
using torneTec.Common.Foundation.BasicDataStructureInterfaces;

namespace TorneTec.DataAccessOperationsXMLCommands
{
    /// <summary>
    /// Class <c>RegisterCommands</c> provides method to use data access operations in the XMLInterpreter context
    /// </summary>
    /// <remarks>
    /// <para>
    /// Provides a <see cref="Register(SimpleInterpreter, Functor{string, string})"/> methot to be used on startup for calling all the registryfunctions
    /// of the classes providing documented commands to be used in the <see cref="SimpleInterpreter"/>
    /// </para>
    /// </remarks>
    public static class RegisterCommands
    {
        /// <summary>
        /// Registers all XML-Commands to work in the XmlInterpreter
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
        /// <remarks>
        /// This function is performing the registry functions of all classes providing <see cref="DocumentedCommand"/>
        /// to be used in the <c>SimpleInterpreter</c> context
        /// </remarks>
        public static void Register(SimpleInterpreter sI, Functor<string, string> tNF)
        {
            // Every class offering documented commands must be registered here with the same
            // translation functor, otherwise its commands are unknown to the interpreter and their
            // names would not get the same translation.
            ApplicationData.Register(sI, tNF);
        }
    }
}
