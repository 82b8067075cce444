/*
 * Keeps one shared list of local WibuKey dongles, refreshed by Collect through the background
 * launcher. CollectDoWork queries WibuBox.GetLocalDongles and wraps the list in a one-slot array.
 * CollectCompleted then replaces the contents of Items with that list and raises PropertyChanged
 * with an empty name.
 */
using static torneTec.InstallationManager.Core.Utils.ExtensionMethods;
using torneTec.SessionManager;
using torneTec.SessionManager.Licensing;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace torneTec.InstallationManager.Licensing.Models
{
  internal class WibuBoxes : INotifyPropertyChanged
  {
    private static WibuBoxes instance;

    /// <summary>
    /// Items keeps exposing this same collection instance. A refresh clears and refills it instead
    /// of swapping it, so anyone holding the reference sees the new contents.
    /// </summary>
    private readonly ObservableCollection<WibuBox> items = new();

    private WibuBoxes()
    {
    }

    internal static WibuBoxes Instance
    {
      get
      {
        // Created lazily on first access, with no locking.
        instance ??= new WibuBoxes();
        return instance;
      }
    }

    internal ObservableCollection<WibuBox> Items
    {
      get { return items; }
    }

    public event PropertyChangedEventHandler PropertyChanged;

    /// <summary>
    /// If DoWork failed, Result is not the one-slot array and nothing changes. A slot that does not
    /// hold a List&lt;WibuBox&gt; leaves items as they are but still raises PropertyChanged.
    /// </summary>
    private void CollectCompleted(object sender, RunWorkerCompletedEventArgs args)
    {
      try
      {
        if (args.Result is object[] parameters &&
            parameters.Length == 1)
        {
          if (parameters[0] is List<WibuBox> invidivualWibuBoxes)
          {
            items.Clear();
            items.AddRange(invidivualWibuBoxes);
          }

          // Under INotifyPropertyChanged, an empty property name signals that all properties of
          // the object may have changed.
          OnPropertyChanged(string.Empty);
        }
      }
      catch (Exception ex)
      {
        SessionManagerLogging.WriteExceptionLogEntry(GetType(), true, ex);
      }
    }

    /// <summary>
    /// Ignores args.Argument, since Collect passes null.
    /// </summary>
    private void CollectDoWork(object sender, DoWorkEventArgs args)
    {
      try
      {
        object[] results = new object[1];
        results[0] = WibuBox.GetLocalDongles(false, true);
        args.Result = results;
      }
      catch (Exception ex)
      {
        SessionManagerLogging.WriteExceptionLogEntry(GetType(), true, ex);
      }
    }

    protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
    {
      PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }

    internal void Collect()
    {
      SessionManagerLogging.WriteInfoLogEntry(GetType(), "Start. (Further actions will be performed in a separate thread.)");
      torneTec.InstallationManager.Licensing.Misc.BackgroundOperationLauncher.Instance.StartOperation("Collecting WibuKey dongle information...", true, true, CollectDoWork, null, CollectCompleted, null);
      SessionManagerLogging.WriteInfoLogEntry(GetType(), "End.");
    }
  }
}
