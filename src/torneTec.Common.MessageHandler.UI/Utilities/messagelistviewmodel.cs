/*
 * Holds the shared filter and search state of the message lists, while derived view models do the
 * actual filtering, searching and column reporting through the abstract members. Changing a
 * severity or product flag notifies the view and then calls ApplyViewFilter straight away, and
 * hiding the filter panel resets the flags if any of them was narrowing the view. A search packs
 * the current text, case option and visible column flags into a SearchPattern, passes it to
 * ExecuteSearchCommand and publishes the hint that comes back. ProductFilterList offers the
 * product names to choose from and notes through HasChanged whether any selection was touched.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;

namespace torneTec.Common.MessageHandler.Utilities
{
    /// <summary>
    /// Base of the message list view models: the severity and product filter, the filter panel and
    /// the text search.
    /// </summary>
    internal abstract class MessageListViewModel : ViewModel
    {
        /// <summary>
        /// All three severity classes start shown, so a new list hides nothing until a flag is
        /// changed.
        /// </summary>
        private bool showErrors = true;
        private bool showWarnings = true;
        private bool showMessages = true;
        private bool showFilterPanel;
        private bool canChangeFilter;
        private bool filterProducts;
        private bool isScrollingFixed;
        private bool isProductFilterListOpen;
        private bool matchCase;
        /// <summary>
        /// Never null, because the setter turns null into empty, so the commands' SearchText.Length
        /// test cannot throw.
        /// </summary>
        private string searchText = string.Empty;
        private string searchHint;
        /// <summary>
        /// Stays null until a derived class sets it through the protected setter; this class only
        /// stores and announces it.
        /// </summary>
        private ProductFilterList productFilter;

        public bool ShowErrors
        {
            get { return showErrors; }
            set { SetFilter(ref showErrors, value, nameof(ShowErrors)); }
        }

        public bool ShowWarnings
        {
            get { return showWarnings; }
            set { SetFilter(ref showWarnings, value, nameof(ShowWarnings)); }
        }

        public bool ShowMessages
        {
            get { return showMessages; }
            set { SetFilter(ref showMessages, value, nameof(ShowMessages)); }
        }

        /// <summary>
        /// Whether only the products selected in <see cref="ProductFilter"/> are shown.
        /// </summary>
        public bool FilterProducts
        {
            get { return filterProducts; }
            set { SetFilter(ref filterProducts, value, nameof(FilterProducts)); }
        }

        /// <summary>
        /// Acts only on a real change, so setting a flag to its current value raises no event and
        /// does not refilter; the view is notified before ApplyViewFilter runs.
        /// </summary>
        private void SetFilter(ref bool field, bool value, string propertyName)
        {
            if (field != value)
            {
                field = value;
                OnPropertyChanged(propertyName);
                ApplyViewFilter();
            }
        }

        /// <summary>
        /// Shows all severities and products again; applies nothing, as callers do it when they load.
        /// </summary>
        protected void ClearViewFilter()
        {
            // Writes the fields directly rather than through the properties, so SetFilter does not
            // run ApplyViewFilter once for each flag that changes.
            showErrors = showWarnings = showMessages = true;
            filterProducts = false;
            OnPropertyChanged(nameof(ShowErrors));
            OnPropertyChanged(nameof(ShowWarnings));
            OnPropertyChanged(nameof(ShowMessages));
            OnPropertyChanged(nameof(FilterProducts));
        }

        public bool ShowFilterPanel
        {
            get { return showFilterPanel; }
            set
            {
                if (showFilterPanel != value)
                {
                    showFilterPanel = value;
                    OnPropertyChanged(nameof(ShowFilterPanel));
                    // A hidden panel must not leave messages hidden with no control to undo it.
                    if (!value && !(ShowErrors && ShowWarnings && ShowMessages && !FilterProducts))
                    {
                        // Example: with warnings hidden, closing the panel sets every flag back to
                        // true and filters the list once more, now showing everything.
                        ClearViewFilter();
                        ApplyViewFilter();
                    }
                }
            }
        }

        public bool CanChangeFilter
        {
            get { return canChangeFilter; }
            protected set
            {
                // Unlike the filter flags, this raises the change event even when the value is the
                // same.
                canChangeFilter = value;
                OnPropertyChanged(nameof(CanChangeFilter));
            }
        }

        /// <summary>
        /// Whether the user fixed the scroll position, so new messages do not scroll the list.
        /// </summary>
        public bool IsScrollingFixed
        {
            get { return isScrollingFixed; }
            set
            {
                isScrollingFixed = value;
                OnPropertyChanged(nameof(IsScrollingFixed));
            }
        }

        /// <summary>
        /// Unlike the other properties, setting this raises no PropertyChanged event.
        /// </summary>
        public bool HasProductFilter { get; protected set; }

        public ProductFilterList ProductFilter
        {
            get { return productFilter; }
            protected set
            {
                productFilter = value;
                OnPropertyChanged(nameof(ProductFilter));
            }
        }

        public bool IsProductFilterListOpen
        {
            get { return isProductFilterListOpen; }
            set
            {
                if (isProductFilterListOpen != value)
                {
                    // The field is set before the hook runs, so an override of
                    // OnProductFilterListOpened or OnProductFilterListClosed already reads the new
                    // value; the view is notified only after the hook returns.
                    isProductFilterListOpen = value;
                    if (value)
                    {
                        OnProductFilterListOpened();
                    }
                    else
                    {
                        OnProductFilterListClosed();
                    }
                    OnPropertyChanged(nameof(IsProductFilterListOpen));
                }
            }
        }

        /// <summary>
        /// Empty hooks for derived classes, called once for each real change of
        /// IsProductFilterListOpen.
        /// </summary>
        protected virtual void OnProductFilterListOpened()
        {
        }

        protected virtual void OnProductFilterListClosed()
        {
        }

        public string SearchText
        {
            get { return searchText; }
            set
            {
                searchText = value ?? string.Empty;
                OnPropertyChanged(nameof(SearchText));
            }
        }

        public bool MatchCase
        {
            get { return matchCase; }
            set
            {
                matchCase = value;
                OnPropertyChanged(nameof(MatchCase));
            }
        }

        /// <summary>
        /// Tells why the last search found nothing, or null.
        /// </summary>
        public string SearchHint
        {
            get { return searchHint; }
            private set
            {
                searchHint = value;
                OnPropertyChanged(nameof(SearchHint));
            }
        }

        /// <summary>
        /// Each read builds a new RelayCommand, enabled only while there is search text; its
        /// enabled state is refreshed through CommandManager.RequerySuggested.
        /// </summary>
        public ICommand SearchNextCommand => new RelayCommand(obj => Search(false), obj => SearchText.Length > 0);

        public ICommand SearchPreviousCommand => new RelayCommand(obj => Search(true), obj => SearchText.Length > 0);

        /// <summary>
        /// The pattern captures the state at call time, so a later change to SearchText or
        /// MatchCase affects only the next search; the hint is stored even when null, which clears
        /// an earlier hint after a plain hit.
        /// </summary>
        internal bool Search(bool searchBackwards)
        {
            bool found = ExecuteSearchCommand(new SearchPattern(SearchText, MatchCase, VisibleProperties), searchBackwards, out string hint);
            SearchHint = hint;
            return found;
        }

        /// <summary>
        /// ORs a column's flag into the mask only if the column is shown; for example, with
        /// ModuleName (2) and MessageText (8) visible the mask becomes 10, and SearchPattern then
        /// looks into those two properties only.
        /// </summary>
        protected static void AddVisibleProperty(ref int visibleProperties, ColumnConfiguration column, int property)
        {
            if (column.IsVisible)
            {
                visibleProperties |= property;
            }
        }

        /// <summary>
        /// A mask of MessageListProperties flags that the derived class builds from its visible
        /// columns, read anew for every search.
        /// </summary>
        protected abstract int VisibleProperties { get; }

        protected abstract bool ExecuteSearchCommand(SearchPattern pattern, bool searchBackwards, out string hint);

        /// <summary>
        /// Called after every real change of a filter flag and when closing the panel resets the
        /// flags.
        /// </summary>
        protected abstract void ApplyViewFilter();

        protected abstract void OnMessageCountsChanged();

        /// <summary>
        /// Whether a message of the severity passes the severity filter.
        /// </summary>
        internal static bool PassesSeverityFilter(Severity severity, bool showErrors, bool showWarnings, bool showMessages)
        {
            // Maps the severity to its class first, so Error, SevereError and SystemError all
            // follow showErrors, Warning follows showWarnings, and every other value follows
            // showMessages.
            switch (MessageHelper.GetSeverityClass(severity))
            {
                case Severity.Error:
                    return showErrors;
                case Severity.Warning:
                    return showWarnings;
                default:
                    return showMessages;
            }
        }
    }

    /// <summary>
    /// The products of a list to choose from for the product filter.
    /// </summary>
    internal class ProductFilterList
    {
        /// <summary>
        /// One selectable product; changing its selection marks the owning list as changed.
        /// </summary>
        internal class Item : ViewModel
        {
            private bool isSelected;

            internal Item(ProductFilterList owner, string productName, bool isSelected)
            {
                Owner = owner;
                ProductName = productName;
                this.isSelected = isSelected;
            }

            private ProductFilterList Owner { get; }

            public string ProductName { get; }

            public bool IsSelected
            {
                get { return isSelected; }
                set
                {
                    if (isSelected != value)
                    {
                        isSelected = value;
                        // HasChanged is set here and never reset, so it stays true even if a
                        // product is toggled back to its first state.
                        Owner.HasChanged = true;
                        OnPropertyChanged(nameof(IsSelected));
                    }
                }
            }
        }

        /// <summary>
        /// Without a filter yet all products are selected.
        /// </summary>
        internal ProductFilterList(IEnumerable<string> productNames, HashSet<string> filteredProducts)
        {
            // A null productNames gives an empty list; duplicate names become separate items, as
            // nothing removes them, and sorting ignores case in the current culture.
            Items = (productNames ?? Enumerable.Empty<string>()).OrderBy(p => p, StringComparer.CurrentCultureIgnoreCase)
                .Select(p => new Item(this, p, filteredProducts == null || filteredProducts.Contains(p))).ToList();
        }

        public IReadOnlyList<Item> Items { get; }

        internal bool HasChanged { get; private set; }

        /// <summary>
        /// Returns a new set on every call, built with the default string comparer, so duplicate
        /// names collapse to one entry.
        /// </summary>
        internal HashSet<string> GetSelectedProducts()
        {
            return new HashSet<string>(Items.Where(i => i.IsSelected).Select(i => i.ProductName));
        }
    }
}
