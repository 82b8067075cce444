using torneTec.Common.MessageHandler.ComAdapter;
using torneTec.Common.MessageHandler.Utilities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using IConfigurationReader = torneTec.Common.Configuration.IReadSettings;
using IConfigurationWriter = torneTec.Common.Configuration.IWriteSettings;
using WindowHandle = System.IntPtr;

namespace torneTec.Common.MessageHandler.BrowserDialog
{
  // Specifies all public members of message browser dialogs as visible to COM.
  [ComVisible(true)]
  [ClassInterface(ClassInterfaceType.None)]
  [ComDefaultInterface(typeof(IMhMessageBrowserDialog))]
  public sealed class MessageBrowserDialog : IMessageBrowserDialog, IMhMessageBrowserDialog
  {
    /// <summary>
    /// There is no class interface, so COM clients reach this class only through
    /// IMhMessageBrowserDialog.
    /// </summary>
    private readonly MessageBrowserDialogWindow window;
    private readonly MessageBrowserDialogViewModel viewModel;
    /// <summary>
    /// After a show, only the settings of that mode are kept and the other is null. ReadSettings
    /// fills both.
    /// </summary>
    private ModalMessageBrowserDialogSettings modalSettings;
    private NonmodalMessageBrowserDialogSettings nonmodalSettings;
    /// <summary>
    /// Keyed by the cookie that AdviseClosedEvent returns.
    /// </summary>
    private readonly Dictionary<int, IMhMessageBrowserDialogClosedEvent>
      closedEventSinks = new Dictionary<int, IMhMessageBrowserDialogClosedEvent>();


    internal MessageBrowserDialog(ManageMessageDialogService service)
    {
      Caption = service.DefaultCaption;
      TopMost = false;
      viewModel = new MessageBrowserDialogViewModel(service);
      window = new MessageBrowserDialogWindow(service, viewModel);
      window.Closed += (o, args) => { OnClosed(); };
      viewModel.CloseDialog = () => { window.Close(); };
    }


    private void OnClosed()
    {
      Action<IMessageBrowserDialog> closedHandler = Closed;
      if (closedHandler != null)
        closedHandler(this);

      // The snapshot lets a sink unadvise from inside DialogClosed without breaking the
      // enumeration.
      foreach (IMhMessageBrowserDialogClosedEvent eventSink
        in closedEventSinks.Values.ToArray())
      {
        eventSink.DialogClosed(this);
      }
    }
    /// <summary>
    /// Applies the <see cref="modalSettings"/> or the default
    /// <see cref="ModalMessageBrowserDialogSettings"/>, if any, to the control.
    /// </summary>
    private void ApplyModalSettings()
    {
      // Stored settings win over the service default. A null Width or Height keeps the XAML size
      // of 800 x 500.
      ModalMessageBrowserDialogSettings settings = modalSettings
        ?? viewModel.MessageDialogService.DefaultModalMessageBrowserDialogSettings;
      if (settings != null)
      {
        if (settings.Width != null)
          window.Width = settings.Width.Value;
        if (settings.Height != null)
          window.Height = settings.Height.Value;

        window.MessageBrowser.SetSettings(settings.Browser);
      }
    }


    /// <summary>
    /// Applies the <see cref="nonmodalSettings"/> or the default
    /// <see cref="NonmodalMessageBrowserDialogSettings"/>, if any, to the control.
    /// </summary>
    private void ApplyNonmodalSettings()
    {
      NonmodalMessageBrowserDialogSettings settings = nonmodalSettings
        ?? viewModel.MessageDialogService.DefaultNonmodalMessageBrowserDialogSettings;
      if (settings != null)
      {
        if (settings.Width != null)
          window.Width = settings.Width.Value;
        if (settings.Height != null)
          window.Height = settings.Height.Value;

        // The position is used only when both coordinates are stored. Otherwise the window centers
        // on its owner.
        if (settings.Left != null && settings.Top != null)
        {
          double left = settings.Left.Value;
          double top = settings.Top.Value;

          // Consider the dialog not to be visible enough when less than 100 dip
          // of it lie to the right of the virtual screen's left edge.
          if (left + window.Width
            < SystemParameters.VirtualScreenLeft + 100.0)
          {
            left = SystemParameters.VirtualScreenLeft;
          }
          // Same test for the right edge: if less than 100 dip of the dialog lie
          // to the left of the virtual screen's right edge, align the dialog
          // with that edge.
          else if (left > SystemParameters.VirtualScreenLeft
            + SystemParameters.VirtualScreenWidth - 100.0)
          {
            // Example: with a virtual screen 0..1920 wide and an 800 dip window, a left of -750
            // leaves 50 dip visible and becomes 0, while a left of 1850 (past 1820) becomes 1120.
            left = SystemParameters.VirtualScreenLeft
              + SystemParameters.VirtualScreenWidth - window.Width;
          }
          // Top off the screen?
          if (top + window.Height < SystemParameters.VirtualScreenTop + 100.0)
            top = SystemParameters.VirtualScreenTop;
          // Bottom off the screen?
          // If less than 100 dip of the dialog lie above the bottom edge of the
          // virtual screen, align the dialog with that edge.
          else if (top > SystemParameters.VirtualScreenTop
            + SystemParameters.VirtualScreenHeight - 100.0)
          {
            top = SystemParameters.VirtualScreenTop
              + SystemParameters.VirtualScreenHeight - window.Height;
          }

          // Without Manual, the CenterOwner startup location from the XAML would override Left and
          // Top.
          window.WindowStartupLocation = WindowStartupLocation.Manual;
          window.Left = left;
          window.Top = top;
        }

        window.MessageBrowser.SetSettings(settings.Browser);
      }
    }


    /// <summary>
    /// Gets the dialog's modal settings from the control.
    /// </summary>
    private void GetModalSettings()
    {
      // This runs after ShowDialog returns, so it records the final size of the closed window.
      ModalMessageBrowserDialogSettings settings = new ModalMessageBrowserDialogSettings
      { Width = window.ActualWidth, Height = window.ActualHeight };
      window.MessageBrowser.GetSettings(settings.Browser);

      modalSettings = settings;
      nonmodalSettings = null;

      // The service gets its own copy, so later changes to this dialog's settings do not alter the
      // default.
      viewModel.MessageDialogService.DefaultModalMessageBrowserDialogSettings = settings.Copy();
    }


    /// <summary>
    /// Gets the dialog's nonmodal settings from the control.
    /// </summary>
    private void GetNonmodalSettings(object sender, EventArgs args)
    {
      // This is a Closed handler, because a nonmodal Show returns before the user moves or resizes
      // the window.
      NonmodalMessageBrowserDialogSettings settings = new NonmodalMessageBrowserDialogSettings
      {
        Width = window.ActualWidth,
        Height = window.ActualHeight,
        Left = window.Left,
        Top = window.Top
      };
      window.MessageBrowser.GetSettings(settings.Browser);

      modalSettings = null;
      nonmodalSettings = settings;

      viewModel.MessageDialogService.DefaultNonmodalMessageBrowserDialogSettings = settings.Copy();
    }


    public void ShowModal(WindowHandle owner)
    {
      // Dialogs are reusable. Therefore, ensure to apply no nonmodal settings.
      nonmodalSettings = null;

      // In Silent mode the window is closed unshown and no modal settings are kept.
      if (viewModel.MustSuppressModalDialog())
      {
        window.Close();
        modalSettings = null;
        return;
      }

      viewModel.OnShowing(true);
      window.Topmost = TopMost;
      window.WindowStyle = WindowStyle.SingleBorderWindow;
      window.Title = Caption;
      DialogHelper.SetOwner(window, owner, viewModel.Trace);
      ApplyModalSettings();
      window.ShowDialog();
      GetModalSettings();
    }


    public void Show(WindowHandle owner)
    {
      // Dialogs are reusable. Therefore, ensure to apply no modal settings.
      modalSettings = null;
      viewModel.OnShowing(false);
      window.Topmost = TopMost;
      window.WindowStyle = WindowStyle.ToolWindow;
      window.Title = Caption;
      // A zero handle leaves the nonmodal dialog without an owner.
      if (owner != WindowHandle.Zero)
        DialogHelper.SetOwner(window, owner, viewModel.Trace);
      ApplyNonmodalSettings();
      window.Closed += GetNonmodalSettings;
      window.Show();
    }


    void IMhMessageBrowserDialog.ShowModal(int owner)
    {
      // COM passes the window handle as an int, which is widened to IntPtr here.
      ShowModal(new IntPtr(owner));
    }


    void IMhMessageBrowserDialog.Show(int owner)
    {
      Show(new IntPtr(owner));
    }


    public void Close()
    {
      window.Close();
    }


    public void ReadSettings(IConfigurationReader reader, string section)
    {
      // This replaces both modes' settings. WriteSettings later saves only the ones still non-null
      // after a show.
      modalSettings = new ModalMessageBrowserDialogSettings();
      modalSettings.Read(reader, section);
      nonmodalSettings = new NonmodalMessageBrowserDialogSettings();
      nonmodalSettings.Read(reader, section);
    }


    public void WriteSettings(IConfigurationWriter writer, string section)
    {
      if (modalSettings != null)
        modalSettings.Save(writer, section);

      if (nonmodalSettings != null)
        nonmodalSettings.Save(writer, section);
    }


    int IMhMessageBrowserDialog.AdviseClosedEvent(
      IMhMessageBrowserDialogClosedEvent eventSink)
    {
      if (eventSink == null)
        throw new ArgumentNullException("eventSink");

      // The counter is static, so cookies are unique across all dialogs in the process. It starts
      // at 1 and Increment returns the new value, so the first cookie is 2.
      int cookie = Interlocked.Increment(ref nextEventCookie);
      closedEventSinks.Add(cookie, eventSink);
      return cookie;
    }


    void IMhMessageBrowserDialog.UnadviseClosedEvent(int cookie)
    {
      // An unknown cookie is ignored.
      closedEventSinks.Remove(cookie);
    }


    public string Caption { get; set; }


    public IMessageBrowser MessageBrowser
    {
      get { return window.MessageBrowser; }
    }


    IMhMessageBrowser IMhMessageBrowserDialog.MessageBrowser
    {
      get { return window.MessageBrowser; }
    }


    public bool IsHelpAvailable
    {
      get { return viewModel.IsHelpAvailable; }
      set { viewModel.IsHelpAvailable = value; }
    }


    public bool ShowCloseButton
    {
      get { return viewModel.ShowCloseButton; }
      set { viewModel.ShowCloseButton = value; }
    }


    /// <summary>
    /// This is applied to the window only at the next Show or ShowModal.
    /// </summary>
    public bool TopMost { get; set; }


    public event Action<IMessageBrowserDialog> Closed;
    private static int nextEventCookie = 1;
  }
}
