/*
 * Supplies a fixed set of 22 named boolean switches, one per ticket or license field, each with a
 * label shown to the user. Every switch is both exposed as its own property for direct binding and
 * collected into PropertyItems for list display. Subclasses decide what a reset means; the base
 * only wires ResetCommand to it and offers a notification helper.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using torneTec.InstallationManager.Licensing.Misc;
using torneTec.InstallationManager.ViewModels;
using torneTec.SessionManager;
using Prism.Commands;

namespace torneTec.InstallationManager.Licensing.ViewModels
{
  /// <summary>
  /// Subclasses must implement Reset, which is the only work ResetCommand performs.
  /// </summary>
  public abstract class LicenseVisisbilityBaseViewModel : INotifyPropertyChanged
  {
    /// <summary>
    /// Holds the same instances as the individual properties, in the order the constructor adds
    /// them, which differs from the order the properties are declared in.
    /// </summary>
    public List<BoolPropertyViewModel> PropertyItems { get; } = new List<BoolPropertyViewModel>();

    protected LicenseVisisbilityBaseViewModel()
    {
      // Each switch gets its field name, the same true argument and a display label; the first
      // argument matches the property name it is stored under.
      this.LicenseName = new BoolPropertyViewModel("LicenseName", true, "License Name");
      this.PropertyItems.Add(LicenseName);

      this.Id = new BoolPropertyViewModel("Id", true, "License ID");
      this.PropertyItems.Add(Id);

      this.Type = new BoolPropertyViewModel("Type", true, "License Type");
      this.PropertyItems.Add(Type);

      this.Location = new BoolPropertyViewModel("Location", true, "Location");
      this.PropertyItems.Add(Location);

      this.BorrowType = new BoolPropertyViewModel("BorrowType", true, "Borrowing");
      this.PropertyItems.Add(BorrowType);

      this.BorrowExpirationTime = new BoolPropertyViewModel("BorrowExpirationTime", true, "Borrow Expiration Date");
      this.PropertyItems.Add(BorrowExpirationTime);

      this.BorrowSourceCmContainer = new BoolPropertyViewModel("BorrowSourceCmContainer", true, "Borrow Source");
      this.PropertyItems.Add(BorrowSourceCmContainer);

      this.Accessibility = new BoolPropertyViewModel("Accessibility", true, "Accessibility");
      this.PropertyItems.Add(Accessibility);

      this.LicenseQuantity = new BoolPropertyViewModel("LicenseQuantity", true, "License Quantity");
      this.PropertyItems.Add(LicenseQuantity);

      this.MaintenancePeriodEnd = new BoolPropertyViewModel("MaintenancePeriodEnd", true, "Maintenance End");
      this.PropertyItems.Add(MaintenancePeriodEnd);

      // The container entries are added after the usage and borrow entries in the list, although
      // declared among the first properties.
      this.CmContainer = new BoolPropertyViewModel("CmContainer", true, "CmContainer");
      this.PropertyItems.Add(CmContainer);

      this.CmContainerName = new BoolPropertyViewModel("CmContainerName", true, "CmContainer Name");
      this.PropertyItems.Add(CmContainerName);

      this.CmContainerType = new BoolPropertyViewModel("CmContainerType", true, "CmContainer Type");
      this.PropertyItems.Add(CmContainerType);

      this.ProductCode = new BoolPropertyViewModel("ProductCode", true, "Product Code");
      this.PropertyItems.Add(ProductCode);

      this.LingerTime = new BoolPropertyViewModel("LingerTime", true, "Linger Time");
      this.PropertyItems.Add(LingerTime);

      this.ServerAddress = new BoolPropertyViewModel("ServerAddress", true, "Server Address");
      this.PropertyItems.Add(ServerAddress);

      this.ServerName = new BoolPropertyViewModel("ServerName", true, "Server Name");
      this.PropertyItems.Add(ServerName);

      this.TicketIdentification = new BoolPropertyViewModel("TicketIdentification", true, "Ticket Id");
      this.PropertyItems.Add(TicketIdentification);

      this.ExpirationTime = new BoolPropertyViewModel("ExpirationTime", true, "Expiration Date");
      this.PropertyItems.Add(ExpirationTime);

      this.UsagePeriod = new BoolPropertyViewModel("UsagePeriod", true, "Usage Period");
      this.PropertyItems.Add(UsagePeriod);

      this.UsagePeriodStart = new BoolPropertyViewModel("UsagePeriodStart", true, "Usage Period Start");
      this.PropertyItems.Add(UsagePeriodStart);

      this.UsagePeriodEnd = new BoolPropertyViewModel("UsagePeriodEnd", true, "Usage Period End");
      this.PropertyItems.Add(UsagePeriodEnd);

      // Reset is virtual dispatch from the constructor's command wiring only; it is not called
      // during construction.
      this.ResetCommand = new DelegateCommand(Reset);
      
    }

    protected abstract void Reset();

    #region Filter items for available Licenses/Tickets
    /// <summary>
    /// These getters are set once in the constructor, so bindings never need a change notification
    /// for them.
    /// </summary>
    public BoolPropertyViewModel LicenseName { get; }

    public BoolPropertyViewModel Id { get; }

    public BoolPropertyViewModel Type { get; }

    public BoolPropertyViewModel CmContainer { get; }

    public BoolPropertyViewModel CmContainerName { get; }

    public BoolPropertyViewModel Location { get; }

    public BoolPropertyViewModel BorrowType { get; }

    public BoolPropertyViewModel BorrowExpirationTime { get; }

    public BoolPropertyViewModel BorrowSourceCmContainer { get; }

    public BoolPropertyViewModel CmContainerType { get; }
    public BoolPropertyViewModel LicenseQuantity { get; }

    public BoolPropertyViewModel MaintenancePeriodEnd { get; }
    
    public BoolPropertyViewModel UsagePeriodStart { get; }

    public BoolPropertyViewModel UsagePeriodEnd { get; }

    public BoolPropertyViewModel UsagePeriod { get; }

    public BoolPropertyViewModel ExpirationTime { get; }

    public BoolPropertyViewModel ServerAddress { get; }

    public BoolPropertyViewModel ServerName { get; }

    public BoolPropertyViewModel Accessibility { get; }

    public BoolPropertyViewModel TicketIdentification { get; }

    public BoolPropertyViewModel ProductCode { get; }

    public BoolPropertyViewModel LingerTime { get; }
    #endregion
    public ICommand ResetCommand { get; }
    /// <summary>
    /// Always true, and it does not depend on the state of ResetCommand.
    /// </summary>
    public bool SupportsResetCommand => true;



    public event PropertyChangedEventHandler PropertyChanged;

    /// <summary>
    /// Raises nothing unless a subclass calls it, because no property in the base changes after
    /// construction.
    /// </summary>
    protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
    {
      if (PropertyChanged != null)
      {
        PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
      }
    }
  }
}
