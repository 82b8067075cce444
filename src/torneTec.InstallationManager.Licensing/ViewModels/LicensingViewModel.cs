/*
 * Exports a MEF part that provides the licensing section's fixed title and its padlock icon,
 * converted from a GDI bitmap resource into a WPF image.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Media.Imaging;
using System.ComponentModel.Composition;
using torneTec.InstallationManager.Licensing.Properties;

namespace torneTec.InstallationManager.Licensing.ViewModels
{
  [Export]
  public class LicensingViewModel
  {
    public LicensingViewModel()
    {
    }


    public String Title
    {
      get
      {
        return "Licensing";
      }
    }

    public BitmapSource Image
    {
      get
      {
        // Each read creates a new GDI bitmap handle and a new BitmapSource.
        var bitmap = Resources.SecurityLock;
        var hBitmap = bitmap.GetHbitmap();
        try
        {
          BitmapSource bitmapSource = System.Windows.Interop.Imaging.CreateBitmapSourceFromHBitmap(
            hBitmap,
            IntPtr.Zero,
            System.Windows.Int32Rect.Empty,
            System.Windows.Media.Imaging.BitmapSizeOptions.FromEmptyOptions());
          return bitmapSource;
        }
        finally
        {
          // The finally block frees the GDI handle even when conversion throws, which keeps GDI
          // objects from accumulating on repeated reads.
          DeleteObject(hBitmap);
        }
      }
    }

    [DllImport("gdi32.dll")]
    private static extern bool DeleteObject(IntPtr hObject);
  }
}
