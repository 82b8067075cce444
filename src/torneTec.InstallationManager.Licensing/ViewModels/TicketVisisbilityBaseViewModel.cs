using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using Prism.Commands;
using torneTec.InstallationManager.ViewModels;

namespace torneTec.InstallationManager.Licensing.ViewModels
{
    /// <summary>
    ///     Base class for view models to specify the visibility of elements in some user interface.
    /// </summary>
    public abstract class TicketVisisbilityBaseViewModel : INotifyPropertyChanged
    {
        /// <summary>
        ///     List of properties represented by this ViewModel.
        /// </summary>
        public List<BoolPropertyViewModel> PropertyItems { get; } = new List<BoolPropertyViewModel>();

        /// <summary>
        ///     Constructs a new instance.
        ///     This is protected and can only called from subclasses.
        /// </summary>
        protected TicketVisisbilityBaseViewModel()
        {
            // Items are added to PropertyItems in this order, which differs from the property
            // declaration order. Every column starts as visible. This constructor finishes before
            // any subclass constructor body, so a subclass can load saved values into all items.
            LicenseName = new BoolPropertyViewModel(nameof(LicenseName), true, "License Name");
            PropertyItems.Add(LicenseName);

            // Id and Identification are both ticket-related ids. The labels keep them apart: Id is
            // "License ID" and Identification is "Ticket Id".
            Id = new BoolPropertyViewModel("Id", true, "License ID");
            PropertyItems.Add(Id);

            SupportedLicenseTransfer = new BoolPropertyViewModel(nameof(SupportedLicenseTransfer), true, "Supported Action");
            PropertyItems.Add(SupportedLicenseTransfer);

            LicenseState = new BoolPropertyViewModel(nameof(LicenseState), true, "License State");
            PropertyItems.Add(LicenseState);

            ConfirmationState = new BoolPropertyViewModel(nameof(ConfirmationState), true, "Confirmation State");
            PropertyItems.Add(ConfirmationState);

            CurrentContainer = new BoolPropertyViewModel(nameof(CurrentContainer), true, "Current CmContainer");
            PropertyItems.Add(CurrentContainer);

            RecentContainer = new BoolPropertyViewModel(nameof(RecentContainer), true, "Previous CmContainer");
            PropertyItems.Add(RecentContainer);

            SupportedTargetContainerTypeNames = new BoolPropertyViewModel(nameof(SupportedTargetContainerTypeNames), true, "Supported CmContainerTypes");
            PropertyItems.Add(SupportedTargetContainerTypeNames);

            Identification = new BoolPropertyViewModel("Identification", true, "Ticket Id");
            PropertyItems.Add(Identification);

            Accessibility = new BoolPropertyViewModel(nameof(Accessibility), true, "Accessibility");
            PropertyItems.Add(Accessibility);

            LicenseQuantity = new BoolPropertyViewModel(nameof(LicenseQuantity), true, "License Quantity");
            PropertyItems.Add(LicenseQuantity);

            MaintenancePeriodEnd = new BoolPropertyViewModel(nameof(MaintenancePeriodEnd), true, "Maintenance End");
            PropertyItems.Add(MaintenancePeriodEnd);

            ProductCode = new BoolPropertyViewModel(nameof(ProductCode), true, "Product Code");
            PropertyItems.Add(ProductCode);

            LingerTime = new BoolPropertyViewModel(nameof(LingerTime), true, "Linger Time");
            PropertyItems.Add(LingerTime);

            ExpirationDate = new BoolPropertyViewModel(nameof(ExpirationDate), true, "Expiration Date");
            PropertyItems.Add(ExpirationDate);

            UsagePeriod = new BoolPropertyViewModel(nameof(UsagePeriod), true, "Usage Period");
            PropertyItems.Add(UsagePeriod);

            RequiredWibuKeyId = new BoolPropertyViewModel(nameof(RequiredWibuKeyId), true, "Required WibuKey ID");
            PropertyItems.Add(RequiredWibuKeyId);

            CustomInfo = new BoolPropertyViewModel(nameof(CustomInfo), true, "Additional Info");
            PropertyItems.Add(CustomInfo);

            // There is no CanExecute, so the command is always enabled, matching
            // SupportsResetCommand. The call goes to the subclass override.
            ResetCommand = new DelegateCommand(Reset);
        }

        /// <summary>
        ///     LicenseName visibility.
        /// </summary>
        public BoolPropertyViewModel LicenseName { get; }

        /// <summary>
        ///     Id visibility.
        /// </summary>
        public BoolPropertyViewModel Id { get; }

        /// <summary>
        ///     SupportedLicenseTransfer visibility.
        /// </summary>
        public BoolPropertyViewModel SupportedLicenseTransfer { get; }

        /// <summary>
        ///     LicenseState visibility.
        /// </summary>
        public BoolPropertyViewModel LicenseState { get; }

        /// <summary>
        ///     MaintenancePeriodEnd visibility.
        /// </summary>
        public BoolPropertyViewModel MaintenancePeriodEnd { get; }

        /// <summary>
        ///     ConfirmationState visibility.
        /// </summary>
        public BoolPropertyViewModel ConfirmationState { get; }

        /// <summary>
        ///     CurrentContainer visibility.
        /// </summary>
        public BoolPropertyViewModel CurrentContainer { get; }

        /// <summary>
        ///     RecentContainer visibility.
        /// </summary>
        public BoolPropertyViewModel RecentContainer { get; }

        /// <summary>
        ///     SupportedTargetContainerTypeNames visibility.
        /// </summary>
        public BoolPropertyViewModel SupportedTargetContainerTypeNames { get; }

        /// <summary>
        ///     Accessibility visibility.
        /// </summary>
        public BoolPropertyViewModel Accessibility { get; }

        /// <summary>
        ///     LicenseQuantity visibility.
        /// </summary>
        public BoolPropertyViewModel LicenseQuantity { get; }

        /// <summary>
        ///     UsagePeriod visibility.
        /// </summary>
        public BoolPropertyViewModel UsagePeriod { get; }

        /// <summary>
        ///     ExpirationDate visibility.
        /// </summary>
        public BoolPropertyViewModel ExpirationDate { get; }

        /// <summary>
        ///     RequiredWibuKeyId visibility.
        /// </summary>
        public BoolPropertyViewModel RequiredWibuKeyId { get; }

        /// <summary>
        ///     Identification visibility.
        /// </summary>
        public BoolPropertyViewModel Identification { get; }

        /// <summary>
        ///     CustomInfo visibility.
        /// </summary>
        public BoolPropertyViewModel CustomInfo { get; }

        /// <summary>
        ///     ProductCode visibility.
        /// </summary>
        public BoolPropertyViewModel ProductCode { get; }

        /// <summary>
        ///     LingerTime visibility.
        /// </summary>
        public BoolPropertyViewModel LingerTime { get; }

        /// <summary>
        ///     Command to reset all properties back to their default values.
        /// </summary>
        public ICommand ResetCommand { get; }

        /// <summary>
        ///     Indicates whether this ViewModel supports to reset all property values back to their defaults.
        /// </summary>
        public bool SupportsResetCommand => true;

        /// <summary>
        ///     Resets all properties in this ViewModel back to the their default values.
        /// </summary>
        protected abstract void Reset();

        #region INotifyPropertyChanged

        /// <summary>
        ///     Raised when a property was changed.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        ///     Raises the property changed event.
        /// </summary>
        /// <param name="propertyName">The name of the changed property.</param>
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            // The null-conditional reads the delegate once, so raising with no subscribers is a
            // no-op. An unsubscribe between check and call cannot cause a null reference.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion INotifyPropertyChanged

    }
}
