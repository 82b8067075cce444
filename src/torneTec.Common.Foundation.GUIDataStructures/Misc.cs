/*
 * Misc.cs gathers small WinForms helpers that share no state with one another.
 * AdditionalControlData keeps a name-to-value dictionary per control; named methods are stored in
 * that same dictionary and called back through CallMethod. HelpRequest passes the WM_HELP window
 * message to a handler and reports whether the handler took it. DropOnDescription records where a
 * drop lands, plus extra values by name. DialogHelper builds a modal form from a dialog
 * specification, and ITypes registers the image type once.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using torneTec.Common.Foundation.BasicDataStructureInterfaces;
using torneTec.Common.Foundation.FundamentalTypes;
using torneTec.Common.Foundation.GUIInterfaces;

namespace torneTec.Common.Foundation.GUIDataStructures.Misc
{
    /// <summary>
    /// Data and methods attached to a control by name: a view keeps, for instance, its column
    /// filters under "IndependentColumnFilters"; a control factory adds methods such as "SetText".
    /// </summary>
    public static class AdditionalControlData
    {
        /// <summary>
        /// ConditionalWeakTable does not keep a control alive, so a control's dictionary goes away
        /// with the control and never has to be removed by hand.
        /// </summary>
        static readonly ConditionalWeakTable<Control, Dictionary<string, object>> data = new ConditionalWeakTable<Control, Dictionary<string, object>>();

        static Dictionary<string, object> Of(Control c)
        {
            // GetOrCreateValue creates an empty dictionary on first use, so even a read on a new
            // control leaves an empty entry for it.
            return data.GetOrCreateValue(c);
        }

        public static void SetAdditionalData(this Control ctrl, string name, object value)
        {
            Of(ctrl)[name] = value;
        }

        public static object GetAdditionalData(this Control ctrl, string name)
        {
            object v;
            // A null control and an unknown name both give null, so a stored null cannot be told
            // apart from a missing entry.
            return ctrl != null && Of(ctrl).TryGetValue(name, out v) ? v : null;
        }

        public static void AddMethod(Control ctrl, string name, Functor<Control, IFunction<string, object>, object> method)
        {
            // The "Method:" prefix keeps methods apart from data of the same name: AddMethod(c,
            // "SetText", f) stores f under "Method:SetText", and GetAdditionalData(c, "SetText")
            // does not see it.
            Of(ctrl)["Method:" + name] = method;
        }

        /// <summary>Calls a method added under the name with the arguments; throws when there is none.</summary>
        public static object CallMethod(this Control ctrl, string name, IFunction<string, object> args)
        {
            // The "as" cast treats a value of any other type under that key the same as no method,
            // so that case also throws below.
            var m = GetAdditionalData(ctrl, "Method:" + name) as Functor<Control, IFunction<string, object>, object>;
            if (m == null)
            {
                throw new InvalidOperationException("The control has no method " + name);
            }
            return m(ctrl, args);
        }
    }

    /// <summary>WM_HELP, which the window system sends for F1: the handler of a control gets it as a help request.</summary>
    public static class HelpRequest
    {
        const int WM_HELP = 0x0053;

        public static void RegisterHelpRequestEventHandler(Control ctrl, HelpEventHandler handler)
        {
            ctrl.HelpRequested += handler;
        }

        /// <summary>Hands a help message (WM_HELP) to the handler; true when it handled it. The F1 key itself is no help message.</summary>
        public static bool WndProcHandleHelpMessage(Control ctrl, ref Message m, HelpEventHandler handler)
        {
            if (handler == null)
            {
                return false;
            }
            if (m.Msg != WM_HELP)
            {
                return false;
            }
            // The event gets the current mouse position, read when the message is handled.
            var eA = new HelpEventArgs(Control.MousePosition);
            handler(ctrl, eA);
            if (eA.Handled)
            {
                // Result is set only when the handler marks the request handled; a false return
                // means the message is still unhandled.
                m.Result = (IntPtr)1;
            }
            return eA.Handled;
        }
    }

    /// <summary>Where a drop lands: the value dropped on, left/right and above/below, and additional values by name.</summary>
    public class DropOnDescription<T> : IDropOnDescription<T>
    {
        readonly Dictionary<string, object> additional = new Dictionary<string, object>();

        public T DropOnValue { get; private set; }

        public Bool3 HasLeft { get; private set; }

        public Bool3 HasUp { get; private set; }

        public bool HasDropOnValue { get; private set; }

        public void SetDropOnValue(T value, Bool3 hasLeft, Bool3 hasUp)
        {
            DropOnValue = value;
            HasLeft = hasLeft;
            HasUp = hasUp;
            // This flag is what marks a value as set, so a value that equals default(T) still
            // counts as a drop target.
            HasDropOnValue = true;
        }

        public void SetAdditionalValue(string name, object value)
        {
            additional[name] = value;
        }

        public object GetAdditionalValue(string name)
        {
            object v;
            return additional.TryGetValue(name, out v) ? v : null;
        }

        public bool HasDropOn(ref T value)
        {
            // Callers that only want the value get both directions as Unknown.
            Bool3 hasLeft = Bool3.Unknown, hasUp = Bool3.Unknown;
            return HasDropOn(ref value, ref hasLeft, ref hasUp);
        }

        public bool HasDropOn(ref T value, ref Bool3 hasLeft, ref Bool3 hasUp)
        {
            if (!HasDropOnValue)
            {
                return false;
            }
            value = DropOnValue;
            hasLeft = HasLeft;
            hasUp = HasUp;
            return true;
        }

        public bool HasAdditionalValue<R>(string name, ref R value)
        {
            object v;
            // A stored null fails the "is R" test, so it counts as absent, and value keeps what
            // the caller passed in.
            if (additional.TryGetValue(name, out v) && v is R)
            {
                value = (R)v;
                return true;
            }
            return false;
        }
    }
}

namespace torneTec.Common.Foundation.GUIDataStructures.Misc
{
    /// <summary>Builds the modal form of a dialog specification: its body, OK (applies; kept open on failure) and Cancel.</summary>
    public static class DialogHelper
    {
        public static Form CreateModalDialog(IDialogSpecification dS)
        {
            // The body is created with no default contents, and its Name becomes the window
            // caption.
            Control body = dS.CreateBody(null);
            var form = new Form
            {
                Text = body.Name,
                FormBorderStyle = FormBorderStyle.FixedDialog,
                StartPosition = FormStartPosition.CenterParent,
                MinimizeBox = false,
                MaximizeBox = false,
                ShowInTaskbar = false,
                AutoSize = true,
                AutoSizeMode = AutoSizeMode.GrowAndShrink,
            };
            var layout = new TableLayoutPanel { AutoSize = true, ColumnCount = 1, Dock = DockStyle.Fill, Padding = new Padding(8) };
            var buttons = new FlowLayoutPanel { AutoSize = true, FlowDirection = FlowDirection.RightToLeft, Dock = DockStyle.Fill };
            // Cancel carries DialogResult.Cancel, so clicking it closes the form on its own. OK
            // carries none, so the form closes only after Apply succeeds.
            var cancel = new Button { Text = "Cancel".LocalizeDefault("DialogHelper"), DialogResult = DialogResult.Cancel };
            var ok = new Button { Text = "OK".LocalizeDefault("DialogHelper") };
            // With right-to-left flow, the first button added (Cancel) ends up rightmost, with OK
            // to its left.
            buttons.Controls.Add(cancel);
            buttons.Controls.Add(ok);
            layout.Controls.Add(body);
            layout.Controls.Add(buttons);
            form.Controls.Add(layout);
            form.AcceptButton = ok;
            form.CancelButton = cancel;
            // The same delegate instance is passed to both register and unregister, so that
            // unregistering on close matches the registration.
            VoidFunctor<bool> applicable = b => ok.Enabled = b;
            dS.RegisterForApplicabilityChanged(body, applicable);
            ok.Click += (s, e) =>
            {
                IProblemDesc p = dS.Apply(body);
                // A null problem description counts as success. On failure the form stays open and
                // its DialogResult stays unchanged.
                if (p == null || p.Success)
                {
                    form.DialogResult = DialogResult.OK;
                    form.Close();
                }
            };
            form.FormClosed += (s, e) => dS.UnregisterForApplicabilityChanged(body, applicable);
            return form;
        }
    }
}

namespace torneTec.Common.Foundation.GUIDataStructures.Misc
{
    /// <summary>The ITypes of the GUI values.</summary>
    public static class ITypes
    {
        /// <summary>Registers the image type where the standard types have not.</summary>
        public static void Register()
        {
            // Only the first call registers the type; later calls, or an image type already set by
            // the standard types, leave it as it is.
            if (ITypeServicePoint.imageType == null)
            {
                ITypeServicePoint.imageType = new torneTec.Common.Foundation.BasicDataStructures.ITypeImpl.SimpleType(typeof(System.Drawing.Image));
                ITypeServicePoint.SetTypeForName("image", ITypeServicePoint.imageType);
            }
        }
    }
}
