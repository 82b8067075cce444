/*
 * Sort-description helpers for collection views. ConfigureSorting rebuilds a
 * SortDescriptionCollection so that the grouping property always sorts first, followed by at most
 * one other property. It reads earlier directions through GetSortDescription and flips them with
 * GetToggledDirection when toggling is allowed. Errors are logged and not rethrown.
 */
using System;
using System.ComponentModel;
using torneTec.SessionManager;

namespace torneTec.InstallationManager.Types
{
    public static class ExtensionMethods
    {
        #region Public Methods

        /// <summary>
        /// Ascending becomes Descending, and any other direction becomes Ascending.
        /// </summary>
        public static ListSortDirection GetToggledDirection(this SortDescription value)
        {
            if (value.Direction == ListSortDirection.Ascending)
            {
                return ListSortDirection.Descending;
            }
            else
            {
                return ListSortDirection.Ascending;
            }
        }

        public static void ConfigureSorting(this SortDescriptionCollection value, string sortingProperty, bool allowToggle, string currentSortingProperty, string currentGroupingProperty)
        {
            try
            {
                // Snapshot the entries before clearing, since the earlier directions must still be
                // read after value is emptied.
                SortDescriptionCollection copy = new SortDescriptionCollection();

                foreach (SortDescription current in value)
                {
                    copy.Add(current);
                }

                value.Clear();

                SortDescription? groupSortDescription = copy.GetSortDescription(currentGroupingProperty);

                if (groupSortDescription.HasValue)
                {
                    // Choosing the grouping column again flips its direction; otherwise the
                    // earlier grouping direction is kept as is.
                    if (allowToggle && sortingProperty == currentGroupingProperty)
                    {
                        groupSortDescription = new SortDescription(currentGroupingProperty, groupSortDescription.Value.GetToggledDirection());
                    }

                    value.Add(groupSortDescription.Value);
                }
                else
                {
                    // A grouping property with no earlier entry starts ascending.
                    value.Add(new SortDescription(currentGroupingProperty, ListSortDirection.Ascending));
                }

                // Example: grouped by Name, with Date previously descending; choosing Date with
                // toggling gives Name in its old direction, then Date ascending.
                if (sortingProperty != currentGroupingProperty)
                {
                    SortDescription? sortDescription = copy.GetSortDescription(sortingProperty);

                    if (sortDescription.HasValue)
                    {
                        if (allowToggle)
                        {
                            sortDescription = new SortDescription(sortingProperty, sortDescription.Value.GetToggledDirection());
                        }

                        value.Add(sortDescription.Value);
                    }
                    else
                    {
                        value.Add(new SortDescription(sortingProperty, ListSortDirection.Ascending));
                    }
                }
                else
                {
                    // When the grouping column itself was chosen, the earlier secondary sort on
                    // currentSortingProperty is carried over unchanged, or dropped if it was
                    // absent.
                    SortDescription? sortDescription = copy.GetSortDescription(currentSortingProperty);

                    if (sortDescription.HasValue)
                    {
                        value.Add(sortDescription.Value);
                    }
                }
            }
            catch (Exception e)
            {
                // Exceptions are logged and swallowed, so value keeps only the entries added
                // before the failure.
                SessionManagerLogging.WriteExceptionLogEntry(typeof(ExtensionMethods), true, e, "ConfigureSorting");
            }
        }

        /// <summary>
        /// Returns the first entry whose property name matches by ordinal string equality, or null
        /// when none does.
        /// </summary>
        public static SortDescription? GetSortDescription(this SortDescriptionCollection value, string propertyName)
        {
            foreach (SortDescription current in value)
            {
                if (current.PropertyName == propertyName)
                {
                    return current;
                }
            }
            return null;
        }

        #endregion
    }
}
