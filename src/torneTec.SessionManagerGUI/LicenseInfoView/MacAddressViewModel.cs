/*
 * Lists the machine's network interfaces, with name, description and physical address, in a static
 * collection for display. ReadToCache empties and refills it. If enumerating the interfaces
 * throws, it logs the exception, adds one placeholder row whose properties all read "--", and
 * returns false. Clear empties the collection without reloading.
 */
using System;
using System.Collections.ObjectModel;
using System.Net.NetworkInformation;
using torneTec.SessionManagerGUI.UserMessages;

namespace torneTec.SessionManagerGUI.LicenseInfoView
{
  public class MacAddressViewModel
  {
    private NetworkInterface networkInterface = null;

    private MacAddressViewModel(NetworkInterface networkInterface)
    {
      this.networkInterface = networkInterface;
    }

    public string Description
    {
      get
      {
        // The null check exists for the placeholder row that ReadToCache adds after a failure. The
        // two properties below use the same check.
        if (networkInterface == null)
        {
          return "--";
        }
        return networkInterface.Description;
      }
    }

    public string Name
    {
      get
      {
        if (networkInterface == null)
        {
          return "--";
        }
        return networkInterface.Name;
      }
    }
    public string PhysicalAddress
    {
      get
      {
        if (networkInterface == null)
        {
          return "--";
        }
        // PhysicalAddress.ToString gives the address bytes as hex digits without separators.
        return networkInterface.GetPhysicalAddress().ToString();
      }
    }
    public static ObservableCollection<MacAddressViewModel> Table
    {
      get { return table; }
    }

    private static ObservableCollection<MacAddressViewModel> table = new ObservableCollection<MacAddressViewModel>();

    public static void Clear()
    {
      table.Clear();
    }

    internal static bool ReadToCache()
    {
      bool retVal = true;
      // Cleared first, so each call shows only the current interfaces.
      table.Clear();
      try
      {
        NetworkInterface[] networkInterfaces = NetworkInterface.GetAllNetworkInterfaces();
        foreach (NetworkInterface networkInterface in networkInterfaces)
        {
          MacAddressViewModel macAddressViewModel = new MacAddressViewModel(networkInterface);
          table.Add(macAddressViewModel);
        }
      }
      catch (Exception ex)
      {
        retVal = false;
        UserMessages.MessageHandler.Instance.WriteExceptionToLog(
          "Failed reading the network interfaces.",
          ex, true);

        // A null interface makes every property return "--", so the view shows one row marking the
        // failure instead of an empty list.
        MacAddressViewModel macAddressViewModel = new MacAddressViewModel(null);
        table.Add(macAddressViewModel);
      }
      return retVal;
    }
  }
}
