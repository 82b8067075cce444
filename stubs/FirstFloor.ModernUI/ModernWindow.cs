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

    public static class ModernUIHelper
    {
        /// <summary>WPF applications are system DPI aware.</summary>
        public static ProcessDpiAwareness GetDpiAwareness() => ProcessDpiAwareness.SystemDpiAware;
    }
}

namespace FirstFloor.ModernUI.Presentation
{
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
        public DpiInformation DpiInformation { get; } = new DpiInformation(96, 96);
    }

    /// <summary>A window that shows its content source in a <see cref="ModernFrame"/> of its content.</summary>
    public class ModernWindow : DpiAwareWindow
    {
        public static readonly DependencyProperty ContentSourceProperty = DependencyProperty.Register(nameof(ContentSource), typeof(Uri), typeof(ModernWindow));

        public Uri ContentSource
        {
            get => (Uri)GetValue(ContentSourceProperty);
            set => SetValue(ContentSourceProperty, value);
        }
    }

    /// <summary>
    /// Loads the XAML component that its source names ('\' read as '/'; the part after '#' is the
    /// fragment) and raises the IContent events of the old and the new content.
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
            object content = newSource == null ? null : Application.LoadComponent(new Uri(parts[0], UriKind.Relative));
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

    public class ModernMenu : Control
    {
    }

    public class ModernButton : Button
    {
    }
}
