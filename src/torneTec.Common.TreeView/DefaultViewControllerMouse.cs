/*
 * A mouse controller that adds nothing to DefaultViewController and keeps all of its behavior.
 */
using System.Windows.Forms;

using torneTec.Common.Foundation.GUIInterfaces;
using torneTec.Common.Foundation.GUIDataStructures.ViewController;
using torneTec.Common.Foundation.BasicDataStructureInterfaces;
namespace torneTec.Common.TreeView
{
   public class DefaultViewControllerMouse : DefaultViewController
   {
   }
}
