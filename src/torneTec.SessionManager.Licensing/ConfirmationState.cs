/*
 * Internal confirmation states valued 0 to 7; Required (4) and ConfirmationRequired (5) are
 * distinct values.
 */
namespace torneTec.SessionManager.Licensing
{
    internal enum ConfirmationState
    {
        None = 0,
        Unconfirmed = 1,
        Confirmed = 2,
        NotFound = 3,
        Required = 4,
        ConfirmationRequired = 5,
        ContainerLocked = 6,
        UpdateFileDeliveredButPossiblyNotAppliedToContainer = 7,
    }
}
