//**********************************************************************************
// MultiSelectorHelper.cs
//----------------------------------------------------------------------------------
// Because MultiSelect.SelectedItems is read-only
// it is required to exchange the items manually. This class
// helps off by providing the necessary interface.
// It works together with a corresponding helper class on the View side.
//**********************************************************************************

using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace torneTec.PlatformManagement.BasicControls.Utils
{
    /// <summary>
    /// Help class (e.g. used in ViewportSelectSwitchViewModel) which makes the
    /// access to the SelectedItems property of the MultiSelector.
    /// </summary>
    public class MultiSelectorHelper<T>
    {
        /// <summary>
        /// Kept as Control because ListBox does not derive from MultiSelector. Both expose
        /// SelectedItems without a common interface, hence the two constructors and the lookup by
        /// name.
        /// </summary>
        private Control _control;

        //---------
        // Public
        //---------

        /// <summary>
        /// The constructor for a MultiSelector.
        /// </summary>
        public MultiSelectorHelper(MultiSelector control)
        {
            _control = control;
        }

        public MultiSelectorHelper(ListBox control)
        {
            _control = control;
        }

        //---------
        // Private
        //---------

        /// <summary>
        /// To access a property without to known the type of the object.
        /// This means it works for arbitrary objects.
        /// </summary>
        public static object GetProperty(object obj, string propertyName)
        {
            // Returns null when the object has no public property of that name.
            object value = null;

            PropertyInfo propertyInfo = obj.GetType().GetProperty(propertyName);

            if (propertyInfo != null)
            {
                value = propertyInfo.GetValue(obj, null);
            }

            return value;
        }

        private IList GetSelectedItems()
        {
            if (_control != null)
            {
                // Looked up on every call rather than cached, so the control's current collection
                // is always used.
                IList selectedItems = GetProperty(_control, "SelectedItems") as IList;
                if (selectedItems != null)
                {
                    return selectedItems;
                }
            }

            // The fallback list is new and not tied to any control. Add, Remove and Clear then
            // change nothing visible, and SelectedItems is empty.
            return new List<T>();
        }

        //----------------------------------------------------
        // Implementation of access interface for a MultiSelector
        //----------------------------------------------------

        public int Add(T value)
        {
            // Returns the index that the underlying IList reports for the added item.
            return GetSelectedItems().Add(value);
        }

        public void Clear()
        {
            GetSelectedItems().Clear();
        }

        public bool Contains(T value)
        {
            return GetSelectedItems().Contains(value);
        }

        public int IndexOf(T value)
        {
            return GetSelectedItems().IndexOf(value);
        }

        public void Insert(int index, T value)
        {
            GetSelectedItems().Insert(index, value);
        }

        public void Remove(T value)
        {
            GetSelectedItems().Remove(value);
        }

        public void RemoveAt(int index)
        {
            GetSelectedItems().RemoveAt(index);
        }

        /// <summary>
        /// Returns the casted version of the items stored in SelectedItems.
        /// </summary>
        public IEnumerable<T> SelectedItems
        {
            get 
            {
                // Lazy cast: an item that is not a T throws InvalidCastException only when the
                // sequence is enumerated.
                return GetSelectedItems().Cast<T>();
            }
        }

        public void SelectAll()
        {
            // For any other control type this does nothing.
            if (_control is MultiSelector)
            {
                (_control as MultiSelector).SelectAll();
            }
            else if (_control is ListBox)
            {
                (_control as ListBox).SelectAll();
            }
        }

        public void UnselectAll()
        {
            if (_control is MultiSelector)
            {
                (_control as MultiSelector).UnselectAll();
            }
            else if (_control is ListBox)
            {
                (_control as ListBox).UnselectAll();
            }
        }
    }
}
