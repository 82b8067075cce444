using System.Windows.Forms;
using torneTec.Common.HelpAccess;

namespace torneTec.Visualization.PropertyGrid
{
    /// <summary>
    /// The property grid that a host registers in its service provider; the platforms show their
    /// properties in it.
    /// </summary>
    [System.Runtime.InteropServices.Guid("0EB47A04-8522-4934-BB5A-47587E2CE550")]
    public interface IXGrid
    {
    }

    /// <summary>
    /// The host's property grid: a Windows Forms property grid whose F1 asks for the help topic
    /// of the selected object (<see cref="IHelpIDSupporter"/>).
    /// </summary>
    public class XGrid : System.Windows.Forms.PropertyGrid, IXGrid
    {
        public event HelpRequestEventHandler HelpRequest;

        /// <summary>
        /// Shows or hides the tool bar above the grid.
        /// </summary>
        public bool HeaderVisible
        {
            get { return this.ToolbarVisible; }
            set { this.ToolbarVisible = value; }
        }

        protected override void OnHelpRequested(HelpEventArgs hevent)
        {
            IHelpIDSupporter supporter = this.SelectedObject as IHelpIDSupporter;
            if (supporter != null && this.HelpRequest != null)
            {
                this.HelpRequest(this, new HelpRequestEventArgs(supporter.HelpID));
                hevent.Handled = true;
            }
            base.OnHelpRequested(hevent);
        }
    }
}
