/*
 * Shows, in a dialog window, the clients connected to each processing unit of a hardware node. The
 * data is a success flag plus a map from processing-unit name to a list of clients, each a list of
 * key/value pairs. PrepareConnectedClients flattens this into ConnectedClientInfo rows, from the
 * constructor's data at first and from the fetch callback on Refresh. SetView must be called with
 * the window to bind Cancel, Help and Refresh. After the first render the window moves to the
 * origin if it is partly off-screen, and the grid is grouped by processing unit.
 */
using torneTec.PlatformManagement.BasicControls.Views;
using torneTec.PlatformManagement.Foundation;
using torneTec.InterfaceDefinitions.PlatformManagement;
using torneTec.InterfaceDefinitions.PlatformManagement.PlatformInterfaces;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;

namespace torneTec.PlatformManagement.BasicControls.ViewModels
{
  using System.Linq;
  using System.Windows.Forms;

  /// <summary>
  /// Immutable row for one connected client; keys missing from the source data leave empty strings.
  /// </summary>
  public class ConnectedClientInfo
  {
    public ConnectedClientInfo(string processingUnitName, string hostName, string ipAddress, string userName, string processName, string connectionTime)
    {
      this.ProcessingUnitName = processingUnitName;
      this.HostName = hostName;
      this.IpAddress = ipAddress;
      this.UserName = userName;
      this.ProcessName = processName;
      this.ConnectionTime = connectionTime;
    }

    public string ProcessingUnitName { get; private set; }

    public string HostName { get; private set; }

    public string IpAddress { get; private set; }

    public string UserName { get; private set; }

    public string ProcessName { get; private set; }

    public string ConnectionTime { get; private set; }
  }

  public class ConnectedClientOverviewViewModel : ViewModelBase
  {
    /// <summary>
    /// Host help callback taking a string, a help ID and the owner window handle.
    /// </summary>
    private Func<string, int, IntPtr, bool> _helpHandler;
    private IHardwareNode _hardwareNode = null;
    /// <summary>
    /// Fetch callback used on Refresh to reload the client map for _hardwareNode.
    /// </summary>
    private Func<IHardwareNode, Tuple<bool, IDictionary<string, IList<IList<KeyValuePair<string, string>>>>>> _func;
    private IntPtr _handle = IntPtr.Zero;
    /// <summary>
    /// Initial data, used only for the first build in the constructor.
    /// </summary>
    private Tuple<bool, IDictionary<string, IList<IList<KeyValuePair<string, string>>>>> _infosToShow = null;


    public ConnectedClientOverviewViewModel
      (
        Func<string, int, IntPtr, bool> helpHandler,
        IHardwareNode hardwareNode,
        Func<IHardwareNode, Tuple<bool, IDictionary<string, IList<IList<KeyValuePair<string, string>>>>>> func,
        Tuple<bool, IDictionary<string, IList<IList<KeyValuePair<string, string>>>>> infosToShow
      )
    {
      this._helpHandler = helpHandler;
      this._hardwareNode = hardwareNode;
      this._func = func;
      this._infosToShow = infosToShow;

      this.PrepareConnectedClients(false);
    }

    private void PrepareConnectedClients(bool isFromRefresh)
    {
      ObservableCollection<ConnectedClientInfo> clients = new ObservableCollection<ConnectedClientInfo>();
      Tuple<bool, IDictionary<string, IList<IList<KeyValuePair<string, string>>>>> tmpResult;

      // if called from refresh
      if (isFromRefresh)
      {
        // Refresh queries the node again; the constructor reuses the data it was given.
        tmpResult = _func(_hardwareNode);
      }
      else
      {
        tmpResult = _infosToShow;
      }

      // A false flag or a null map yields an empty list, which still replaces ConnectedClients.
      if (tmpResult.Item1 && (tmpResult.Item2 != null))
      {
        foreach (string puName in tmpResult.Item2.Keys)
        {
          IList<IList<KeyValuePair<string, string>>> temp = null;

          if (tmpResult.Item2.TryGetValue(puName, out temp))
          {
            // Each inner list is one client; e.g. a unit "PU1" with two lists produces two rows,
            // both labeled PU1.
            foreach (IList<KeyValuePair<string, string>> infos in temp)
            {
              // hostname, ip address, [user name], [process name], [connection time]
              string hostName = string.Empty;
              string ipAddress = string.Empty;
              string userName = string.Empty;
              string processName = string.Empty;
              string connectionTime = string.Empty;

              // Unknown keys are ignored, and for a repeated key the last value wins.
              foreach (KeyValuePair<string, string> info in infos)
              {
                switch (info.Key)
                {
                  case "Host Name":
                    hostName = info.Value;
                    break;
                  case "IP Address":
                    ipAddress = info.Value;
                    break;
                  case "User Name":
                    userName = info.Value;
                    break;
                  case "Process Name":
                    processName = info.Value;
                    break;
                  case "Connection Time":
                    connectionTime = info.Value;
                    break;
                }
              }
              clients.Add(new ConnectedClientInfo(puName, hostName, ipAddress, userName, processName, connectionTime));
            }
          }
        }
      }
      // The collection is replaced, not updated in place, and this property raises no change
      // notification itself.
      this.ConnectedClients = clients;
    }

    public ObservableCollection<ConnectedClientInfo> ConnectedClients { get; private set; }

    public IntPtr Handle
    {
      get
      {
        return this._handle;
      }

      set
      {
        this._handle = value;
      }
    }

    /// <summary>
    /// Subscribes to ContentRendered so placement and grouping happen after the window is first
    /// drawn.
    /// </summary>
    public override void SetView(FrameworkElement view)
    {
      base.SetView(view);

      (view as Window).ContentRendered += new System.EventHandler(this.ConnectedClientOverviewViewModel_ContentRendered);
      CommandBinding cmdBinding3 = new CommandBinding(AppCommands.Cancel, CloseExecuted, closeCanExecute);
      view.CommandBindings.Add(cmdBinding3);

      CommandBinding cmdBinding4 = new CommandBinding(AppCommands.Help, this.Help_Executed, this.Help_CanExecute);
      view.CommandBindings.Add(cmdBinding4);

      CommandBinding cmdBinding5 = new CommandBinding(AppCommands.Refresh, RefreshExecuted, refreshCanExecute);
      view.CommandBindings.Add(cmdBinding5);
    }

    private void ConnectedClientOverviewViewModel_ContentRendered(object sender, System.EventArgs e)
    {
      Window view = this.View as Window;
      // Checks the top-left and bottom-right pixels; if either lies outside every screen, the
      // window moves to 0,0. E.g. Left 1900 and Width 200 on one 1920-wide screen put the right
      // edge at 2099, outside, so it moves.
      if (!IsPointInVisibleDisplay((int)view.Left, (int)view.Top) || !IsPointInVisibleDisplay((int)(view.Left + view.Width - 1), (int)(view.Top + view.Height - 1)))
      {
        view.Top = 0;
        view.Left = 0;
      }

      GroupByProcessingUnit(sender);
    }

    private void GroupByProcessingUnit(object sender)
    {
      // Groups rows by ProcessingUnitName through the default collection view of the grid's items
      // source; the sender must be the ConnectedClientOverviewWindow.
      CollectionViewSource.GetDefaultView((sender as ConnectedClientOverviewWindow).MyDataGrid.ItemsSource).GroupDescriptions.Add(new PropertyGroupDescription("ProcessingUnitName"));

      (this.View as Window).UpdateLayout();
    }

    private static bool IsPointInVisibleDisplay(int x, int y)
    {
      // A point counts as visible when any screen's full bounds, not only its working area,
      // contain it.
      return Screen.AllScreens.Any(screen => screen.Bounds.Contains(x, y));
    }

    private void Help_CanExecute(object sender, CanExecuteRoutedEventArgs e)
    {
      e.CanExecute = true;
      e.Handled = true;
    }

    private void Help_Executed(object sender, ExecutedRoutedEventArgs e)
    {
      this.DisplayHelp();
      e.Handled = true;
    }

    private bool DisplayHelp()
    {
      // Returns false when no callback is set; otherwise returns what the callback reports.
      return this._helpHandler != null && this._helpHandler(string.Empty, (int)PlatformManagementHelpIDs.IDS_HELP_CLIENTOVERVIEW_DIALOG, this.Handle);
    }

    private void closeCanExecute(object sender, CanExecuteRoutedEventArgs e)
    {
      e.CanExecute = true;
      e.Handled = true;
    }

    /// <summary>
    /// Cancel sets DialogResult to true, so the ShowDialog caller receives true.
    /// </summary>
    private void CloseExecuted(object sender, ExecutedRoutedEventArgs e)
    {
      (this.View as Window).DialogResult = true;
      (this.View as Window).Close();
    }

    private void refreshCanExecute(object sender, CanExecuteRoutedEventArgs e)
    {
      e.CanExecute = true;
      e.Handled = true;
    }

    private void RefreshExecuted(object sender, ExecutedRoutedEventArgs e)
    {
      this.PrepareConnectedClients(true);
      // Only the base SetView runs again, so this class's command bindings and ContentRendered
      // handler are not added a second time.
      base.SetView(this.View);
      GroupByProcessingUnit(sender);
    }

  }
}
