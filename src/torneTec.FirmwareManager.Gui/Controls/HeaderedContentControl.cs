using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;

namespace torneTec.FirmwareManager.Gui.Controls
{
    /// <summary>
    /// Wrapperklasse um die Header Funktionalität als auch die Funktionalität zu haben ob der Content focussiert ist.
    /// </summary>
    public sealed class HeaderedContentControl : ContentControl
    {
        /// <summary>
        /// Header can hold any object. HasHeader is true whenever it is not null.
        /// </summary>
        public static readonly DependencyProperty HeaderProperty = DependencyProperty.Register(
            "Header", typeof(object), typeof(HeaderedContentControl), new PropertyMetadata());

        public static readonly DependencyProperty HeaderTemplateProperty = DependencyProperty.Register(
            "HeaderTemplate", typeof(ControlTemplate), typeof(HeaderedContentControl), new PropertyMetadata());

        /// <summary>
        /// This is a separate property owned by HeaderedContentControl, not the IsContentFocused
        /// attached property of DependencyObjectExtension. Its empty metadata gives the bool
        /// default, false.
        /// </summary>
        public static readonly DependencyProperty IsContentFocusedProperty = DependencyProperty.Register(
            "IsContentFocused", typeof(bool), typeof(HeaderedContentControl), new PropertyMetadata());

        /// <summary>
        /// Initialisiert eine neue Instanz von <see cref="HeaderedContentControl"/>.
        /// </summary>
        public HeaderedContentControl()
        {
            // Each instance starts with its own ContentControl as header, so HasHeader is true
            // until a caller sets Header to null.
            this.Header = new ContentControl();
            // The template is read from that freshly created header and becomes HeaderTemplate. It
            // can be replaced later without affecting Header.
            this.HeaderTemplate = (this.Header as ContentControl).Template;
        }

        /// <summary>
        /// Liest oder setzt den Kopfbereich.
        /// </summary>
        [Bindable(true)]
        public object Header
        {
            get { return GetValue(HeaderProperty); }
            set { SetValue(HeaderProperty, value); }
        }

        /// <summary>
        /// <see cref="ControlTemplate"/>, welches zur Gestaltung des Kopfbereichs verwendet 
        /// wird.
        /// </summary>
        [Bindable(true)]
        public ControlTemplate HeaderTemplate
        {
            get { return (ControlTemplate)GetValue(HeaderTemplateProperty); }
            set { SetValue(HeaderTemplateProperty, value); }
        }

        /// <summary>
        /// Ruft einen Wert ab, der bestimmt, ob das derzeitige <see cref="HeaderedContentControl"/>-Objekt einen Kopfbereich besitzt oder nicht.
        /// </summary>
        [Bindable(false)]
        [Browsable(false)]
        public bool HasHeader => this.Header != null;

        [Bindable(true)]
        public bool IsContentFocused
        {
            get
            {
                // The unboxing cast is valid because the property was registered as bool.
                return (bool)this.GetValue(IsContentFocusedProperty);
            }
            set
            {
                this.SetValue(IsContentFocusedProperty, value);
            }
        }
    }
}
