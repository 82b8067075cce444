// Stand-in for Prism's region navigation (Prism.Regions), written from the callers in 043: a view
// is requested by its name (its MEF contract) into a region; the active view is asked to confirm.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using CommonServiceLocator;

namespace Prism.Regions
{
    public interface INavigationAware
    {
        bool IsNavigationTarget(NavigationContext navigationContext);

        void OnNavigatedTo(NavigationContext navigationContext);

        void OnNavigatedFrom(NavigationContext navigationContext);
    }

    public interface IConfirmNavigationRequest : INavigationAware
    {
        void ConfirmNavigationRequest(NavigationContext navigationContext, Action<bool> continuationCallback);
    }

    public interface IRegionMemberLifetime
    {
        bool KeepAlive { get; }
    }

    public class NavigationParameters : IEnumerable<KeyValuePair<string, object>>
    {
        private readonly List<KeyValuePair<string, object>> entries = new List<KeyValuePair<string, object>>();

        public object this[string key]
        {
            get { return this.entries.FirstOrDefault(entry => entry.Key == key).Value; }
        }

        public void Add(string key, object value)
        {
            this.entries.Add(new KeyValuePair<string, object>(key, value));
        }

        public IEnumerator<KeyValuePair<string, object>> GetEnumerator() => this.entries.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => this.GetEnumerator();
    }

    public class NavigationContext
    {
        public NavigationContext(IRegionNavigationService navigationService, Uri uri, NavigationParameters navigationParameters)
        {
            this.NavigationService = navigationService;
            this.Uri = uri;
            // The Uri's query string is not parsed into Parameters in this stub, unlike Prism,
            // which adds its pairs; candidate views below are also matched against the whole
            // OriginalString, query included.
            this.Parameters = navigationParameters ?? new NavigationParameters();
        }

        public IRegionNavigationService NavigationService { get; }

        public Uri Uri { get; }

        public NavigationParameters Parameters { get; }
    }

    public class NavigationResult
    {
        public NavigationResult(NavigationContext context, bool? result)
        {
            this.Context = context;
            this.Result = result;
        }

        public NavigationResult(NavigationContext context, Exception error)
        {
            this.Context = context;
            this.Error = error;
            this.Result = false;
        }

        public NavigationContext Context { get; }

        public bool? Result { get; }

        public Exception Error { get; }
    }

    public interface IRegionNavigationJournalEntry
    {
        Uri Uri { get; }

        NavigationParameters Parameters { get; }
    }

    public interface IRegionNavigationJournal
    {
        IRegionNavigationJournalEntry CurrentEntry { get; }
    }

    public interface IRegionNavigationService
    {
        IRegion Region { get; }

        IRegionNavigationJournal Journal { get; }

        void RequestNavigate(Uri target, Action<NavigationResult> navigationCallback, NavigationParameters navigationParameters);
    }

    internal class RegionNavigationJournalEntry : IRegionNavigationJournalEntry
    {
        public Uri Uri { get; set; }

        public NavigationParameters Parameters { get; set; }
    }

    internal class RegionNavigationJournal : IRegionNavigationJournal
    {
        public IRegionNavigationJournalEntry CurrentEntry { get; set; }
    }

    /// <summary>
    /// Navigates a region: the active view, then its DataContext, may refuse through
    /// IConfirmNavigationRequest; the target is a view of the region named like the request and
    /// willing (IsNavigationTarget), else the service locator's export of that name. The journal's
    /// current entry is the page shown until the navigation is done.
    /// </summary>
    public class RegionNavigationService : IRegionNavigationService
    {
        private readonly RegionNavigationJournal journal = new RegionNavigationJournal();

        public RegionNavigationService(IRegion region)
        {
            this.Region = region;
        }

        public IRegion Region { get; }

        public IRegionNavigationJournal Journal => this.journal;

        /// <summary>
        /// A null callback is tolerated in this stub, while Prism's RequestNavigate throws
        /// ArgumentNullException for it.
        /// </summary>
        public void RequestNavigate(Uri target, Action<NavigationResult> navigationCallback, NavigationParameters navigationParameters)
        {
            var context = new NavigationContext(this, target, navigationParameters);
            object current = this.Region.ActiveViews.FirstOrDefault();
            var confirmers = Participants(current).OfType<IConfirmNavigationRequest>().ToList();
            this.Confirm(confirmers, 0, context, current, navigationCallback);
        }

        private static IEnumerable<object> Participants(object view)
        {
            if (view != null)
            {
                yield return view;

                // A view's view model: its DataContext, read after the view itself has taken part.
                object dataContext = view.GetType().GetProperty("DataContext")?.GetValue(view);
                if (dataContext != null)
                {
                    yield return dataContext;
                }
            }
        }

        private void Confirm(List<IConfirmNavigationRequest> confirmers, int index, NavigationContext context, object current, Action<NavigationResult> navigationCallback)
        {
            if (index < confirmers.Count)
            {
                confirmers[index].ConfirmNavigationRequest(context, confirmed =>
                {
                    if (confirmed)
                    {
                        this.Confirm(confirmers, index + 1, context, current, navigationCallback);
                    }
                    else
                    {
                        navigationCallback?.Invoke(new NavigationResult(context, false));
                    }
                });
                return;
            }

            object view;
            try
            {
                // Only the type's short Name is compared in this stub, where Prism also accepts
                // the full type name.
                view = this.Region.Views.FirstOrDefault(candidate => candidate.GetType().Name == context.Uri.OriginalString
                    && Participants(candidate).OfType<INavigationAware>().All(aware => aware.IsNavigationTarget(context)))
                    ?? ServiceLocator.Current.GetInstance<object>(context.Uri.OriginalString);
            }
            catch (Exception ex)
            {
                navigationCallback?.Invoke(new NavigationResult(context, ex));
                return;
            }

            // IRegionMemberLifetime.KeepAlive is never read here, so a view that was left stays in
            // the region, unlike Prism, which removes a deactivated view whose KeepAlive is false.
            foreach (var aware in Participants(current).OfType<INavigationAware>().ToList())
            {
                aware.OnNavigatedFrom(context);
            }

            if (!this.Region.Views.Contains(view))
            {
                this.Region.Add(view);
            }

            this.Region.Activate(view);
            this.journal.CurrentEntry = new RegionNavigationJournalEntry { Uri = context.Uri, Parameters = context.Parameters };
            foreach (var aware in Participants(view).OfType<INavigationAware>())
            {
                aware.OnNavigatedTo(context);
            }

            navigationCallback?.Invoke(new NavigationResult(context, true));
        }
    }
}
