using torneTec.PlatformManagement.Foundation.Utils;
using System;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Interop;

namespace torneTec.PlatformManagement.BasicControls.ViewModels
{
  /// <summary>
  /// Base class for <see cref="INotifyPropertyChanged"/>.
  /// </summary>
  /// <remarks>Enables WPF/.NET to handle binding.</remarks>
  public abstract class ViewModelBase : DisposableClass, INotifyPropertyChanged
  {
    private FrameworkElement _view;

    /// <summary>
    /// Constructor.
    /// </summary>
    public ViewModelBase()
    {
      // Null equals the initial null field value, so this raises no PropertyChanged.
      View = null;
    }

    /// <summary>
    /// Gets the view.
    /// </summary>
    public FrameworkElement View
    {
      get
      {
        return _view;
      }
      private set
      {
        SetProperty(ref _view, value);
      }
    }

    /// <summary>
    /// Sets the view.
    /// </summary>
    /// <param name="view">The view.</param>
    public virtual void SetView(FrameworkElement view)
    {
      // The old view is detached first, so it no longer raises Loaded into this model or binds to
      // it. A null argument only detaches, which Dispose relies on.
      if (null != View)
      {
        View.Loaded -= View_Loaded;
        View.DataContext = null;
        View = null;
      }

      if (null != view)
      {
        View = view;
        View.Loaded += View_Loaded;
        View.DataContext = this;
      }
    }

    /// <summary>
    /// Handles the Loaded event of the View control.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
    private void View_Loaded(object sender, RoutedEventArgs e)
    {
      // A hook is added on every Loaded. WM_HELP is marked handled and answered with 1, which
      // suppresses the window's default processing of that message.
      HwndSource hwndSource = PresentationSource.FromVisual(_view) as HwndSource;
      hwndSource?.AddHook((IntPtr hwnd, int msg, IntPtr param, IntPtr lParam, ref bool handled) =>
      {
        if (msg == WM_HELP)
        {
          handled = true;
          return new IntPtr(1);
        }

        return IntPtr.Zero;
      });
    }

#pragma warning disable 67
    /// <summary>
    /// Occurs when a property value changes.
    /// </summary>
    public event PropertyChangedEventHandler PropertyChanged;
#pragma warning restore 67

    /// <summary>
    /// Called when [property changed].
    /// </summary>
    /// <param name="propertyName">Name of the property.</param>
    protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
    {
      // Raise PropertyChanged event.
      if (PropertyChanged != null)
      {
        PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
      }
    }

    /// <summary>
    /// Sets the property.
    /// </summary>
    /// <param name="storage">The storage.</param>
    /// <param name="value">The value.</param>
    /// <param name="propertyName">Name of the property.</param>
    /// <returns>true if <paramref name="value"/> is different from <paramref name="storage"/>; otherwise false.</returns>
    protected bool SetProperty<T>(ref T storage, T value, [CallerMemberName] string propertyName = null)
    {
      // Object.Equals accepts null on either side. Equal values store nothing and raise no event.
      if (Object.Equals(storage, value))
      {
        return false;
      }

      storage = value;
      // Raise PropertyChanged Event
      this.OnPropertyChanged(propertyName);

      return true;
    }

    /// <summary>
    /// Dispose managed resources.
    /// </summary>
    /// <param name="disposing"><c>True</c> to dispose managed resources.</param>
    protected override void Dispose(bool disposing)
    {
      // Detaches the view before the base class finishes disposal.
      SetView(null);

      base.Dispose(disposing);
    }

    /// <summary>
    /// Windows message WM_HELP to be intercepted.
    /// </summary>
    internal const uint WM_HELP = 83;
  }
}
