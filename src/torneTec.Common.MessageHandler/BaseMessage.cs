using System;
using System.Collections.Generic;

namespace torneTec.Common.MessageHandler
{
    /// <summary>
    /// BaseMessage class.
    /// </summary>
    public class BaseMessage
    {
        /// <summary>
        /// Both lists are created lazily on first access of Parameters or Children, so messages
        /// without parameters or children allocate nothing.
        /// </summary>
        private List<IParameterListItem> parameters;
        private List<BaseMessage> children;

        /// <summary>
        ///  Constructor. Displays only an OK button by default.
        /// </summary>
        /// <param name="severity">The (initial) severity of the message.</param>
        public BaseMessage(Severity severity = Severity.Error)
            : this(-1, severity, DialogFormat.OK)
        {
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="messageCode">Unique message code.</param>
        /// <param name="severity">Error category.</param>
        /// <param name="dialogFormat">Dialog style.</param>
        /// <param name="parameterList">Error parameter list.</param>
        public BaseMessage(int messageCode, Severity severity = Severity.Error, DialogFormat dialogFormat = DialogFormat.OK, params IParameterListItem[] parameterList)
        {
            // Defaults: empty module name and -1 module numbers mark values the caller has not
            // set; the parameterless constructor also uses -1 as message code.
            ModuleName = string.Empty;

            MainModuleNumber = -1;
            SubModuleNumber = -1;
            MessageCode = messageCode;

            Severity = severity;
            DialogFormat = dialogFormat;

            // An explicit null array is skipped here instead of reaching AddParameters, which
            // would throw on null; null items inside the array are dropped there.
            if (parameterList != null)
            {
                AddParameters(parameterList);
            }
        }
        
        /// <summary>
        /// Gets or sets the module name of the message.
        /// </summary>
        public string ModuleName { get; set; }

        /// <summary>
        /// Gets or sets the message code of the message.
        /// </summary>
        public int MessageCode { get; set; }

        /// <summary>
        /// Gets or sets the severity of the message box.
        /// </summary>
        public Severity Severity { get; set; }

        /// <summary>
        /// Gets or sets the dialog format of the message box.
        /// </summary>
        public DialogFormat DialogFormat { get; set; }

        /// <summary>
        /// Gets the message parameters list.
        /// </summary>
        public IList<IParameterListItem> Parameters
        {
            get
            {
                // Reading Parameters creates the list, so HasParameters must test the field rather
                // than this property to avoid allocating.
                return parameters ?? (parameters = new List<IParameterListItem>());
            }
        }

        /// <summary>
        /// Gets or sets the Sub module number.
        /// </summary>
        public int SubModuleNumber { get; set; }

        /// <summary>
        /// Gest or sets the Main module number.
        /// </summary>
        public int MainModuleNumber { get; set; }

        /// <summary>
        /// Returns true if message has parameters.
        /// </summary>
        public bool HasParameters
        {
            // Checks the field so a query never forces the list into existence; false both when
            // never created and when empty.
            get { return parameters != null && parameters.Count > 0; }
        }

        /// <summary>
        /// Adds a single parameter to the Parameters list.
        /// </summary>
        /// <param name="parameter">The parameter as <see cref="IParameterListItem"/>.</param>
        public void AddParameter(IParameterListItem parameter)
        {
            // A null item is rejected only in this overload; the object overloads accept a null
            // value and wrap it in a new item.
            if (parameter == null)
            {
                throw new ArgumentNullException("parameter");
            }

            Parameters.Add(parameter);
        }

        /// <summary>
        /// Adds a single parameter to the Parameters list.
        /// </summary>
        /// <param name="value">Value of the parameter item.</param>
        public void AddParameter(object value)
        {
            Parameters.Add(new ParameterListItem(value));
        }

        /// <summary>
        /// Adds a single parameter to the Parameters list.
        /// </summary>
        /// <param name="value">Value of the parameter item.</param>
        /// <param name="linkInfo">Link information of the parameter item.</param>
        public void AddParameter(object value, string linkInfo)
        {
            Parameters.Add(new ParameterListItem(value, linkInfo));
        }

        /// <summary>
        /// Adds a set of parameters to the <see cref="Parameters"/> list.
        /// </summary>
        /// <param name="parameterList">Parameters as a array of <see cref="IParameterListItem"/>.</param>
        public void AddParameters(IEnumerable<IParameterListItem> parameterList)
        {
            if (parameterList == null)
            {
                throw new ArgumentNullException("parameterList");
            }

            // Null entries are silently skipped rather than rejected, unlike AddParameter; an
            // empty sequence adds nothing.
            foreach (var item in parameterList)
            {
                if (item != null)
                {
                    Parameters.Add(item);
                }
            }
        }

        /// <summary>
        /// Gets the list of child message items.
        /// </summary>
        public IList<BaseMessage> Children
        {
            get
            {
                // Same lazy creation as Parameters; HasChildren reads the field for the same
                // reason.
                return children ?? (children = new List<BaseMessage>());
            }
        }

        /// <summary>
        /// Returns true if the message has child messages.
        /// </summary>
        public bool HasChildren
        {
            get { return children != null && children.Count > 0; }
        }

        /// <summary>
        /// Adds a single child messages.
        /// </summary>
        /// <param name="childMessage">A single child message.</param>
        public void AddChild(BaseMessage childMessage)
        {
            if (childMessage == null)
            {
                throw new ArgumentNullException("childMessage");
            }

            // No check for duplicates or cycles: the same instance can be added twice or as its
            // own descendant.
            Children.Add(childMessage);
        }

        /// <summary>
        /// Adds a set of child messages to the <see cref="Children"/> list.
        /// </summary>
        /// <param name="childMessages">Child messages as a array of <see cref="BaseMessage"/>.</param>
        public void AddChildren(IEnumerable<BaseMessage> childMessages)
        {
            if (childMessages == null)
            {
                throw new ArgumentNullException("childMessages");
            }

            // Null children are skipped without error, matching AddParameters.
            foreach (var item in childMessages)
            {
                if (item != null)
                {
                    Children.Add(item);
                }
            }
        }
    }
}
