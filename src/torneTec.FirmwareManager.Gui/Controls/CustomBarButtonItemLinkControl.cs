using System.Windows.Input;
using DevExpress.Xpf.Bars;

namespace torneTec.FirmwareManager.Gui.Controls
{
    /// <summary>
    /// Wrapperklasse für die <see cref="BarButtonItemLinkControl"/>. Diese ist notwendig um auf die Events der beinhaltenden <see cref="Bar"/> des <see cref="Bars"/> Controls zugreifen zu können.
    /// </summary>
    public class CustomBarButtonItemLinkControl : BarButtonItemLinkControl
    {
        /// <summary>
        /// Initialisiert eine neue Instanz der <see cref="CustomBarButtonItemLinkControl"/> Klasse.
        /// </summary>
        /// <param name="link">Die zugrunde liegende <see cref="BarButtonItemLink"/>.</param>
        public CustomBarButtonItemLinkControl(BarButtonItemLink link)
            : base(link)
        {
            // The mouse handlers are attached in Loaded rather than here, so that the control is
            // already part of the bar when they hook in.
            this.Loaded += new System.Windows.RoutedEventHandler(this.CustomBarButtonItemLinkControl_Loaded);
        }

        /// <summary>
        /// Wird nach dem Laden des Controls im UI aufgerufen.
        /// </summary>
        private void CustomBarButtonItemLinkControl_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            // Loaded can fire again after the control is unloaded and reloaded. Each time it does,
            // these handlers are added once more.
            this.MouseEnter += this.MouseEnter_EventHandler;
            this.MouseLeave += this.MouseLeave_EventHandler;
        }

        /// <summary>
        /// Verarbeitet das MouseLeave-Event des BarButtonItemLink Controls.
        /// </summary>
        private void MouseLeave_EventHandler(object sender, MouseEventArgs e)
        {
            this.OnMouseLeave(e);
            // Leaving the item resets the mouse help context to 0.
            HelpManager.MouseHelpContextId = 0;
        }

        /// <summary>
        /// Verarbeitet das MouseEnter Event des BarButtonItemLink Controls.
        /// </summary>
        private void MouseEnter_EventHandler(object sender, MouseEventArgs e)
        {
            this.OnMouseEnter(e);
            // While the mouse is over this item, the context help follows the id that the provider
            // gives for ButtonItem.
            HelpManager.MouseHelpContextId = MouseContextIdProvider.GetMouseContextId(this.ButtonItem);
        }
    }
}
