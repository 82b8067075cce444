/*
 * Context help built on an attached HelpId string and a bubbling ContextHelp routed event that
 * carries the help handler of a ManageMessageDialogService. OpenHitTestHelp raises the event on
 * the element under the mouse. Popups, menu items, buttons, toggle buttons and combo boxes have
 * class handlers that call the handler with their HelpId and mark the event handled. As the event
 * bubbles, the innermost of these controls that has an id answers it. OpenHelp calls the handler
 * directly with a given context, and other elements can join through AddContextHelpHandler.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Media3D;

namespace torneTec.Common.MessageHandler.Utilities
{
    internal static class Help
    {
        public delegate void ContextHelpEventHandler(object sender, ContextHelpEventArgs args);
        public static readonly DependencyProperty HelpIdProperty =
            DependencyProperty.RegisterAttached("HelpId", typeof(string), typeof(Help));
        public static RoutedEvent ContextHelpEvent;

        internal class ContextHelpEventArgs : RoutedEventArgs
        {
            internal OpenHelpHandler HelpHandler { get; }

            internal ContextHelpEventArgs(OpenHelpHandler helpHandler)
                : base(ContextHelpEvent)
            {
                HelpHandler = helpHandler;
            }
        }

        /// <summary>
        /// The class handlers are registered without handledEventsToo, so once one marks the event
        /// handled, the handlers of ancestor controls are skipped.
        /// </summary>
        static Help()
        {
            ContextHelpEvent = EventManager.RegisterRoutedEvent("ContextHelp", RoutingStrategy.Bubble,
                typeof(ContextHelpEventHandler), typeof(Help));
            EventManager.RegisterClassHandler(typeof(Popup), ContextHelpEvent,
                new ContextHelpEventHandler(OnPopupContextHelpEvent));
            EventManager.RegisterClassHandler(typeof(MenuItem), ContextHelpEvent,
                new ContextHelpEventHandler(OnDependencyObjectContextHelpEvent));
            EventManager.RegisterClassHandler(typeof(Button), ContextHelpEvent,
                new ContextHelpEventHandler(OnDependencyObjectContextHelpEvent));
            EventManager.RegisterClassHandler(typeof(ToggleButton), ContextHelpEvent,
                new ContextHelpEventHandler(OnDependencyObjectContextHelpEvent));
            EventManager.RegisterClassHandler(typeof(ComboBox), ContextHelpEvent,
                new ContextHelpEventHandler(OnDependencyObjectContextHelpEvent));
        }

        internal static bool OpenHitTestHelp(this ManageMessageDialogService service)
        {
            var helpHandler = service?.HelpHandler;
            if (helpHandler != null)
            {
                // Updates DirectlyOver from the current pointer position, so the hit element is
                // current even if the mouse has not moved.
                Mouse.Synchronize();
                var o = Mouse.DirectlyOver as DependencyObject;
                // Walks up until the first object that can raise routed events. Only that object
                // raises the event, and the bubbling route covers its ancestors. The result is
                // true only if some handler marked the event handled.
                while (o != null)
                {
                    if (o is UIElement uiElement)
                    {
                        var args = new ContextHelpEventArgs(helpHandler);
                        uiElement.RaiseEvent(args);
                        return args.Handled;
                    }
                    if (o is ContentElement contentElement)
                    {
                        var args = new ContextHelpEventArgs(helpHandler);
                        contentElement.RaiseEvent(args);
                        return args.Handled;
                    }
                    // VisualTreeHelper.GetParent accepts only Visual or Visual3D, so any other
                    // object climbs the logical tree instead.
                    if (o is Visual || o is Visual3D)
                    {
                        o = VisualTreeHelper.GetParent(o);
                    }
                    else
                    {
                        o = LogicalTreeHelper.GetParent(o);
                    }
                }
            }
            return false;
        }

        internal static bool OpenHelp(this ManageMessageDialogService service, string context)
        {
            var helpHandler = service?.HelpHandler;
            // A null or empty context returns false without calling the handler.
            if (helpHandler != null && !string.IsNullOrEmpty(context))
            {
                helpHandler(context);
                return true;
            }
            return false;
        }

        /// <summary>
        /// A popup without its own id passes the same args to its PlacementTarget, so that control
        /// or its ancestors can answer. If they do, Handled is already true when the original route
        /// continues.
        /// </summary>
        private static void OnPopupContextHelpEvent(object sender, ContextHelpEventArgs args)
        {
            if (sender is Popup control)
            {
                var context = GetHelpId(control);
                if (!string.IsNullOrEmpty(context))
                {
                    args.HelpHandler(context);
                    args.Handled = true;
                }
                else
                {
                    control.PlacementTarget?.RaiseEvent(args);
                }
            }
        }

        private static void OnDependencyObjectContextHelpEvent(object sender, ContextHelpEventArgs args)
        {
            // A sender that is not a DependencyObject gives null, and nothing happens.
            var context = GetHelpId(sender as DependencyObject);
            if (!string.IsNullOrEmpty(context))
            {
                args.HelpHandler(context);
                args.Handled = true;
            }
        }

        internal static void SetHelpId(this DependencyObject d, string value)
        {
            d.SetValue(HelpIdProperty, value);
        }

        internal static string GetHelpId(this DependencyObject d)
        {
            return (string)d?.GetValue(HelpIdProperty);
        }

        /// <summary>
        /// Only a UIElement can take the handler. Any other object is ignored.
        /// </summary>
        public static void AddContextHelpHandler(DependencyObject d, ContextHelpEventHandler handler)
        {
            (d as UIElement)?.AddHandler(ContextHelpEvent, handler);
        }

        public static void RemoveContextHelpHandler(DependencyObject d, ContextHelpEventHandler handler)
        {
            (d as UIElement)?.RemoveHandler(ContextHelpEvent, handler);
        }
    }
}
