/*
 * Selectable tree node with change notification; IsSelected is nullable, which allows a third,
 * undetermined state.
 */
using System;
using System.ComponentModel;

namespace torneTec.SupportManager.Interfaces
{
    public interface ISelectable : INotifyPropertyChanged
    {
        #region Public Properties

        bool? IsSelected { get; set; }
        String DisplayName { get; }

        #endregion
    }
}
