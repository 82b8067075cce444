// Stand-in for the FirstFloor.ModernUI windows, frames and tabs (not served here), on plain WPF:
// a content source is loaded as a XAML component and the IContent navigation events are raised.
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using FirstFloor.ModernUI.Presentation;
using FirstFloor.ModernUI.Windows;
using FirstFloor.ModernUI.Windows.Navigation;

[assembly: XmlnsDefinition("http://firstfloorsoftware.com/ModernUI", "FirstFloor.ModernUI.Windows.Controls")]
[assembly: XmlnsDefinition("http://firstfloorsoftware.com/ModernUI", "FirstFloor.ModernUI.Presentation")]

namespace FirstFloor.ModernUI
{
    public enum ProcessDpiAwareness
    {
        DpiUnaware,
        SystemDpiAware,
        PerMonitorDpiAware
    }

    /// <summary>
    /// GetDpiAwareness gives a fixed value in this stub, unlike ModernUI, which asks the operating
    /// system for the process's DPI awareness.
    /// </summary>
    public static class ModernUIHelper
    {
        /// <summary>WPF applications are system DPI aware.</summary>
        public static ProcessDpiAwareness GetDpiAwareness() => ProcessDpiAwareness.SystemDpiAware;
    }
}

namespace FirstFloor.ModernUI.Presentation
{
    /// <summary>
    /// Its properties raise no change notification here, unlike ModernUI's Link, which raises
    /// PropertyChanged when DisplayName or Source changes.
    /// </summary>
    public class Link
    {
        public string DisplayName { get; set; }

        public Uri Source { get; set; }
    }

    public class LinkCollection : ObservableCollection<Link>
    {
    }
}

namespace FirstFloor.ModernUI.Windows
{
    /// <summary>Content that takes part in the navigation of a frame.</summary>
    public interface IContent
    {
        void OnFragmentNavigation(FragmentNavigationEventArgs e);

        void OnNavigatedFrom(NavigationEventArgs e);

        void OnNavigatedTo(NavigationEventArgs e);

        void OnNavigatingFrom(NavigatingCancelEventArgs e);
    }

    /// <summary>The DPI of the window's monitor and of WPF.</summary>
    public class DpiInformation
    {
        /// <summary>
        /// Monitor DPI starts equal to WPF DPI and nothing here changes it, so ScaleX and ScaleY
        /// are 1 in this stub; ModernUI updates the monitor DPI when the window moves to a monitor
        /// with another DPI.
        /// </summary>
        internal DpiInformation(double wpfDpiX, double wpfDpiY)
        {
            WpfDpiX = wpfDpiX;
            WpfDpiY = wpfDpiY;
            MonitorDpiX = wpfDpiX;
            MonitorDpiY = wpfDpiY;
        }

        public double WpfDpiX { get; }

        public double WpfDpiY { get; }

        public double MonitorDpiX { get; }

        public double MonitorDpiY { get; }

        public double ScaleX => WpfDpiX / MonitorDpiX;

        public double ScaleY => WpfDpiY / MonitorDpiY;
    }
}

namespace FirstFloor.ModernUI.Windows.Navigation
{
    public class NavigationEventArgs : EventArgs
    {
        public Uri Source { get; set; }

        public object Content { get; set; }
    }

    public class NavigatingCancelEventArgs : EventArgs
    {
        public Uri Source { get; set; }

        public bool Cancel { get; set; }
    }

    public class FragmentNavigationEventArgs : EventArgs
    {
        public string Fragment { get; set; }
    }
}

namespace FirstFloor.ModernUI.Windows.Controls
{
    public class SourceEventArgs : EventArgs
    {
        public SourceEventArgs(Uri source)
        {
            Source = source;
        }

        public Uri Source { get; }
    }

    public class DpiAwareWindow : Window
    {
        /// <summary>
        /// Fixed at 96 DPI in this stub, unlike ModernUI's window, which reads the actual DPI once
        /// its presentation source exists.
        /// </summary>
        public DpiInformation DpiInformation { get; } = new DpiInformation(96, 96);
    }

    /// <summary>
    /// A window that shows its content source in a <see cref="ModernFrame"/> of its content. Its
    /// template: the grid "LayoutRoot" with the caption buttons Minimize, Restore and Maximize (in
    /// a grid) and Close, and the content.
    /// </summary>
    public class ModernWindow : DpiAwareWindow
    {
        private const string TemplateXaml = @"<ControlTemplate xmlns='http://schemas.microsoft.com/winfx/2006/xaml/presentation' xmlns:x='http://schemas.microsoft.com/winfx/2006/xaml'>
  <Border Background='{TemplateBinding Background}'>
    <Grid x:Name='LayoutRoot'>
      <Grid.RowDefinitions><RowDefinition Height='Auto' /><RowDefinition Height='*' /></Grid.RowDefinitions>
      <StackPanel Orientation='Horizontal' HorizontalAlignment='Right'>
        <Button x:Name='Minimize' Content='_' Command='{x:Static SystemCommands.MinimizeWindowCommand}' />
        <Grid>
          <Button x:Name='Restore' Content='[ ]' Command='{x:Static SystemCommands.RestoreWindowCommand}' />
          <Button x:Name='Maximize' Content='[]' Command='{x:Static SystemCommands.MaximizeWindowCommand}' Opacity='0' />
        </Grid>
        <Button x:Name='Close' Content='X' Command='{x:Static SystemCommands.CloseWindowCommand}' />
      </StackPanel>
      <ContentPresenter Grid.Row='1' />
    </Grid>
  </Border>
</ControlTemplate>";

        public ModernWindow()
        {
            Template = (ControlTemplate)XamlReader.Parse(TemplateXaml);
            CommandBindings.Add(new System.Windows.Input.CommandBinding(SystemCommands.MinimizeWindowCommand, (s, e) => SystemCommands.MinimizeWindow(this)));
            CommandBindings.Add(new System.Windows.Input.CommandBinding(SystemCommands.MaximizeWindowCommand, (s, e) => SystemCommands.MaximizeWindow(this)));
            CommandBindings.Add(new System.Windows.Input.CommandBinding(SystemCommands.RestoreWindowCommand, (s, e) => SystemCommands.RestoreWindow(this)));
            CommandBindings.Add(new System.Windows.Input.CommandBinding(SystemCommands.CloseWindowCommand, (s, e) => SystemCommands.CloseWindow(this)));
        }

        public static readonly DependencyProperty ContentSourceProperty = DependencyProperty.Register(nameof(ContentSource), typeof(Uri), typeof(ModernWindow));

        public Uri ContentSource
        {
            get => (Uri)GetValue(ContentSourceProperty);
            set => SetValue(ContentSourceProperty, value);
        }
    }

    /// <summary>
    /// Loads the XAML component that its source names ('\' read as '/'; the part after '#' is the
    /// fragment; a page that can't be loaded shows the error) and raises the IContent events of
    /// the old and the new content.
    /// </summary>
    public class ModernFrame : ContentControl
    {
        public static readonly DependencyProperty SourceProperty = DependencyProperty.Register(nameof(Source), typeof(Uri), typeof(ModernFrame), new PropertyMetadata(null, (d, e) => ((ModernFrame)d).Navigate((Uri)e.OldValue, (Uri)e.NewValue)));

        public Uri Source
        {
            get => (Uri)GetValue(SourceProperty);
            set => SetValue(SourceProperty, value);
        }

        private void Navigate(Uri oldSource, Uri newSource)
        {
            if (!IsLoaded)
            {
                // As a frame in a window's template, it navigates once it is shown.
                RoutedEventHandler loaded = null;
                loaded = (s, e) => { Loaded -= loaded; Navigate(null, Source); };
                Loaded += loaded;
                return;
            }

            var old = Content as IContent;
            if (old != null)
            {
                var cancel = new NavigatingCancelEventArgs { Source = newSource };
                old.OnNavigatingFrom(cancel);
                if (cancel.Cancel)
                {
                    SetCurrentValue(SourceProperty, oldSource);
                    return;
                }
            }

            string[] parts = (newSource?.OriginalString ?? string.Empty).Replace('\\', '/').Split(new[] { '#' }, 2);
            object content;
            try
            {
                content = newSource == null ? null : Application.LoadComponent(new Uri(parts[0], UriKind.Relative));
            }
            catch (Exception e) when (e is System.IO.IOException || e is XamlParseException)
            {
                // A page that can't be loaded shows why, as ModernUI's frame does.
                content = new TextBlock { Text = e.Message, TextWrapping = TextWrapping.Wrap };
            }

            var args = new NavigationEventArgs { Source = newSource, Content = content };
            old?.OnNavigatedFrom(args);
            Content = content;
            (content as IContent)?.OnNavigatedTo(args);
            if (parts.Length > 1)
            {
                (content as IContent)?.OnFragmentNavigation(new FragmentNavigationEventArgs { Fragment = parts[1] });
            }
        }
    }

    /// <summary>Its links and the frame that shows the selected one.</summary>
    public class ModernTab : ContentControl
    {
        public static readonly DependencyProperty SelectedSourceProperty = DependencyProperty.Register(nameof(SelectedSource), typeof(Uri), typeof(ModernTab), new PropertyMetadata(null, (d, e) => ((ModernTab)d).OnSelectedSourceChanged((Uri)e.NewValue)));

        private readonly ModernFrame frame = new ModernFrame();

        public ModernTab()
        {
            Content = frame;
        }

        public event EventHandler<SourceEventArgs> SelectedSourceChanged;

        /// <summary>
        /// Links are only kept here: no list or tab strip shows them and picking one sets no
        /// SelectedSource, unlike ModernUI's tab.
        /// </summary>
        public LinkCollection Links { get; } = new LinkCollection();

        public Uri SelectedSource
        {
            get => (Uri)GetValue(SelectedSourceProperty);
            set => SetValue(SelectedSourceProperty, value);
        }

        private void OnSelectedSourceChanged(Uri source)
        {
            frame.Source = source;
            SelectedSourceChanged?.Invoke(this, new SourceEventArgs(source));
        }
    }

    /// <summary>
    /// Empty in this stub, unlike ModernUI's menu, which shows link groups and their links.
    /// </summary>
    public class ModernMenu : Control
    {
    }

    /// <summary>
    /// A plain Button in this stub, without the icon that ModernUI's button draws.
    /// </summary>
    public class ModernButton : Button
    {
    }
}
