// Stand-in for Prism's regions (Prism.Regions), written from the callers in 043, 045, 059 and the shell.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using CommonServiceLocator;

namespace Prism.Regions
{
    /// <summary>
    /// The views of a region.
    /// </summary>
    public interface IViewsCollection : IEnumerable<object>
    {
        bool Contains(object value);
    }

    /// <summary>
    /// A named place of the shell that shows views: a region on a TabControl (any Selector)
    /// shows its views as tabs, the selected one active; on a ContentControl the active view.
    /// </summary>
    public interface IRegion
    {
        string Name { get; }

        IViewsCollection Views { get; }

        IViewsCollection ActiveViews { get; }

        IRegionNavigationService NavigationService { get; }

        void Add(object view);

        void Activate(object view);
    }

    public interface IRegionCollection : IEnumerable<IRegion>
    {
        IRegion this[string regionName] { get; }

        bool ContainsRegionWithName(string regionName);

        void Add(IRegion region);
    }

    public interface IRegionManager
    {
        IRegionCollection Regions { get; }

        IRegionManager RegisterViewWithRegion(string regionName, Type viewType);

        void RequestNavigate(string regionName, string source, Action<NavigationResult> navigationCallback, NavigationParameters navigationParameters);
    }

    /// <summary>
    /// These collections raise no change notifications, unlike Prism's IViewsCollection, which
    /// implements INotifyCollectionChanged.
    /// </summary>
    internal class ViewsCollection : IViewsCollection
    {
        private readonly Func<IEnumerable<object>> items;

        public ViewsCollection(Func<IEnumerable<object>> items)
        {
            this.items = items;
        }

        public bool Contains(object value) => this.items().Contains(value);

        public IEnumerator<object> GetEnumerator() => this.items().GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => this.GetEnumerator();
    }

    /// <summary>
    /// A region held by a control.
    /// </summary>
    public class Region : IRegion
    {
        private readonly List<object> views = new List<object>();

        private readonly DependencyObject host;

        private object activeView;

        public Region(string name, DependencyObject host)
        {
            this.Name = name;
            this.host = host;
            this.NavigationService = new RegionNavigationService(this);
            this.Views = new ViewsCollection(() => this.views.ToList());
            // A host that is an ItemsControl but not a Selector never gets activeView from Add, so
            // its ActiveViews stays empty until Activate, whereas Prism treats every view of such
            // a region as active.
            this.ActiveViews = new ViewsCollection(() => this.host is System.Windows.Controls.Primitives.Selector selector
                ? (selector.SelectedItem == null ? new object[0] : new[] { selector.SelectedItem })
                : (this.activeView == null ? new object[0] : new[] { this.activeView }));
        }

        public string Name { get; }

        public IViewsCollection Views { get; }

        public IViewsCollection ActiveViews { get; }

        public IRegionNavigationService NavigationService { get; }

        /// <summary>
        /// The same view can be added twice here, unlike Prism, which throws
        /// InvalidOperationException for a view already in the region.
        /// </summary>
        public void Add(object view)
        {
            this.views.Add(view);
            if (this.host is ItemsControl items)
            {
                items.Items.Add(view);
                if (items is System.Windows.Controls.Primitives.Selector selector && selector.SelectedItem == null)
                {
                    selector.SelectedItem = view;
                }
            }
            else if (this.activeView == null)
            {
                this.Activate(view);
            }
        }

        /// <summary>
        /// Any view is accepted here, even one never added, unlike Prism, which throws
        /// ArgumentException for a view the region does not contain.
        /// </summary>
        public void Activate(object view)
        {
            this.activeView = view;
            if (this.host is System.Windows.Controls.Primitives.Selector selector)
            {
                selector.SelectedItem = view;
            }
            else if (this.host is ContentControl content)
            {
                content.Content = view;
            }
        }
    }

    internal class RegionCollection : IRegionCollection
    {
        private readonly Dictionary<string, IRegion> regions = new Dictionary<string, IRegion>();

        private readonly RegionManager manager;

        public RegionCollection(RegionManager manager)
        {
            this.manager = manager;
        }

        public IRegion this[string regionName] => this.regions.TryGetValue(regionName, out IRegion region)
            ? region
            : throw new KeyNotFoundException($"The region manager does not contain the region '{regionName}'.");

        public bool ContainsRegionWithName(string regionName) => this.regions.ContainsKey(regionName);

        public void Add(IRegion region)
        {
            this.regions.Add(region.Name, region);
            this.manager.FillRegion(region);
        }

        public IEnumerator<IRegion> GetEnumerator() => this.regions.Values.ToList().GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => this.GetEnumerator();
    }

    /// <summary>
    /// Keeps the regions of the shell and the views registered with them. A control gets a
    /// region by the attached property RegionName once it finds a region manager: the one set on
    /// it or an ancestor with SetRegionManager. Views registered by type are resolved through the
    /// service locator when their region exists.
    /// </summary>
    public class RegionManager : IRegionManager
    {
        public static readonly DependencyProperty RegionNameProperty = DependencyProperty.RegisterAttached(
            "RegionName", typeof(string), typeof(RegionManager), new PropertyMetadata(null, OnRegionNameChanged));

        public static readonly DependencyProperty RegionManagerProperty = DependencyProperty.RegisterAttached(
            "RegionManager", typeof(IRegionManager), typeof(RegionManager), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.Inherits));

        private readonly Dictionary<string, List<Type>> registeredViews = new Dictionary<string, List<Type>>();

        public RegionManager()
        {
            this.Regions = new RegionCollection(this);
        }

        public IRegionCollection Regions { get; }

        public static string GetRegionName(DependencyObject element) => (string)element.GetValue(RegionNameProperty);

        public static void SetRegionName(DependencyObject element, string value) => element.SetValue(RegionNameProperty, value);

        public static IRegionManager GetRegionManager(DependencyObject element) => (IRegionManager)element.GetValue(RegionManagerProperty);

        public static void SetRegionManager(DependencyObject element, IRegionManager value) => element.SetValue(RegionManagerProperty, value);

        public IRegionManager RegisterViewWithRegion(string regionName, Type viewType)
        {
            if (!this.registeredViews.TryGetValue(regionName, out List<Type> types))
            {
                this.registeredViews.Add(regionName, types = new List<Type>());
            }

            types.Add(viewType);
            if (this.Regions.ContainsRegionWithName(regionName))
            {
                this.Regions[regionName].Add(ServiceLocator.Current.GetInstance(viewType));
            }

            return this;
        }

        public void RequestNavigate(string regionName, string source, Action<NavigationResult> navigationCallback, NavigationParameters navigationParameters)
        {
            if (this.Regions.ContainsRegionWithName(regionName))
            {
                this.Regions[regionName].NavigationService.RequestNavigate(new Uri(source, UriKind.RelativeOrAbsolute), navigationCallback, navigationParameters);
            }
            else
            {
                var context = new NavigationContext(null, new Uri(source, UriKind.RelativeOrAbsolute), navigationParameters);
                navigationCallback?.Invoke(new NavigationResult(context, new KeyNotFoundException($"The region manager does not contain the region '{regionName}'.")));
            }
        }

        internal void FillRegion(IRegion region)
        {
            if (this.registeredViews.TryGetValue(region.Name, out List<Type> types))
            {
                foreach (Type type in types)
                {
                    region.Add(ServiceLocator.Current.GetInstance(type));
                }
            }
        }

        private static void OnRegionNameChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (!TryCreateRegion(d) && d is FrameworkElement element)
            {
                RoutedEventHandler loaded = null;
                loaded = (sender, args) =>
                {
                    element.Loaded -= loaded;
                    TryCreateRegion(element);
                };
                element.Loaded += loaded;
            }
        }

        private static bool TryCreateRegion(DependencyObject d)
        {
            string name = GetRegionName(d);
            IRegionManager manager = GetRegionManager(d);
            if (name == null || manager == null)
            {
                return false;
            }

            if (!manager.Regions.ContainsRegionWithName(name))
            {
                // A region is built on any host here; Prism picks a region adapter by control type
                // and throws when none is mapped.
                manager.Regions.Add(new Region(name, d));
            }

            return true;
        }
    }
}
