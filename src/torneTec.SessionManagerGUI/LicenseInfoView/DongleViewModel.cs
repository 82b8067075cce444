/*
 * Wraps each dongle known to the session manager as a display row with labelled text and an icon,
 * kept in one static collection shared by every view. Refresh asks the server to reload dongle and
 * license information, then rebuilds the collection from server.Dongles. IsAnyDongleConnected only
 * reports whether that collection has rows, so it reflects the last Refresh, not the hardware at
 * the moment of the call.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Media.Imaging;
using torneTec.SessionManagerInterfaces;
using torneTec.SessionManagerGUI.Properties;
using torneTec.SessionManagerGUI.UserMessages;

namespace torneTec.SessionManagerGUI.LicenseInfoView
{
  public class DongleViewModel
  {
    public static ObservableCollection<DongleViewModel> Table
    {
      get { return table; }
    }

    private SessionManager.Dongle dongle = null;

    private BitmapSource image;

    /// <summary>
    /// Private, so rows are only created by Refresh.
    /// </summary>
    private DongleViewModel(SessionManager.Dongle dongle)
    {
      this.dongle = dongle;
    }

    public string LicenseId
    {
      get
      {
        return "LicenseID: " + dongle.LicenseIdentificationNumber;
      }
    }

    public string DongleType
    {
      get
      {
        if (dongle.IsCodeMeterDongle)
        {
          return "Technology: CodeMeter";
        }
        else
        {
          return "Technology: WibuKey";
        }
      }
    }

    public string SerialNumber
    {
      get
      {
        // For example, SerialHigh 3 and SerialLow 1234 give "Serial: 3-1234".
        return "Serial: " + dongle.SerialHigh + "-" + dongle.SerialLow;
      }
    }

    public BitmapSource Image
    {
      get
      {
        // Built on first access and cached per row. The bitmap is chosen by IsCodeMeterDongle, the
        // same test DongleType uses.
        if (image == null)
        {
          if (dongle.IsCodeMeterDongle)
          {
            image = System.Windows.Interop.Imaging.CreateBitmapSourceFromHBitmap(
              Resources.cmstick.GetHbitmap(),
              IntPtr.Zero,
              Int32Rect.Empty,
              BitmapSizeOptions.FromEmptyOptions());
          }
          else
          {
            image = System.Windows.Interop.Imaging.CreateBitmapSourceFromHBitmap(
              Resources.wibu_box_u.GetHbitmap(),
              IntPtr.Zero,
              Int32Rect.Empty,
              BitmapSizeOptions.FromEmptyOptions());
          }
        }
        return image;
      }
    }

    public bool UsedByInstallationSet { get; private set; }

    private static ObservableCollection<DongleViewModel> table = new ObservableCollection<DongleViewModel>();

    internal static void Refresh()
    {
      SessionManager.InstallationSetServer server = ApplicationState.Instance.SessionManager;
      server.RefreshDongleInformation();
      server.RefreshLicenseInformation();

      // Clears before re-adding, so repeated calls do not duplicate rows. Every row created here
      // gets UsedByInstallationSet set to true.
      Table.Clear();
      foreach (SessionManager.Dongle dongle in server.Dongles)
      {
        DongleViewModel element = new DongleViewModel(dongle);
        element.UsedByInstallationSet = true;
        Table.Add(element);
      }
    }

    public static bool IsAnyDongleConnected
    {
      get
      {
        return Table.Count > 0;
      }
    }
  }
}
