/*
 * Puts a dialog's behaviour into delegates: building the body from default contents, applying the
 * body to get a problem description, and optionally hooking applicability notifications. Each
 * interface method passes the specification itself as the first argument, so the delegates can
 * reach its help information and other functors.
 */
using System.Windows.Forms;
using torneTec.Common.Foundation.BasicDataStructureInterfaces;
using torneTec.Common.Foundation.GUIInterfaces;

namespace torneTec.Common.Foundation.GUIDataStructures.DialogSpecification
{
    /// <summary>A dialog given by functors: its body control, applying it, its applicability and help.</summary>
    public class SimpleDialogSpecification : IDialogSpecification
    {
        readonly Functor<IDialogSpecification, IFunction<string, object>, Control> createBody;
        readonly Functor<IDialogSpecification, Control, IProblemDesc> apply;

        /// <summary>
        /// Adapts a body builder that takes no contents by wrapping it in one that discards the
        /// contents argument.
        /// </summary>
        public SimpleDialogSpecification(Functor<IDialogSpecification, Control> createBody, Functor<IDialogSpecification, Control, IProblemDesc> apply)
            : this((dS, contents) => createBody(dS), apply)
        {
        }

        public SimpleDialogSpecification(Functor<IDialogSpecification, IFunction<string, object>, Control> createBody, Functor<IDialogSpecification, Control, IProblemDesc> apply)
        {
            this.createBody = createBody;
            this.apply = apply;
        }

        public VoidFunctor<IDialogSpecification, Control, VoidFunctor<bool>> RegisterForApplicabilityChangedFunctor { get; set; }

        public VoidFunctor<IDialogSpecification, Control, VoidFunctor<bool>> UnregisterForApplicabilityChangedFunctor { get; set; }

        public Functor<Control, IFunction<string, object>> GetControlContentsFunctor { get; set; }

        public string HelpTopic { get; private set; }

        public string HelpContext { get; private set; }

        /// <summary>
        /// Both values are replaced together; nulls are stored as given.
        /// </summary>
        public void SetHelpInformation(string topic, string context)
        {
            HelpTopic = topic;
            HelpContext = context;
        }

        public Control CreateBody(IFunction<string, object> defaultContents)
        {
            // The default contents go straight to the stored builder; a builder from the
            // one-argument-builder constructor drops them.
            return createBody(this, defaultContents);
        }

        public IProblemDesc Apply(Control body)
        {
            return apply(this, body);
        }

        public void RegisterForApplicabilityChanged(Control body, VoidFunctor<bool> applicable)
        {
            // With no register functor set, registering does nothing and the applicability
            // callback is never called.
            RegisterForApplicabilityChangedFunctor?.Invoke(this, body, applicable);
        }

        public void UnregisterForApplicabilityChanged(Control body, VoidFunctor<bool> applicable)
        {
            UnregisterForApplicabilityChangedFunctor?.Invoke(this, body, applicable);
        }
    }
}
