using System.ServiceModel;

namespace torneTec.SessionManagerInterfaces.ServiceContracts
{
    /// <summary>
    /// The service that extracts the encrypted archives of one installation set in a host process;
    /// progress and result come back through <see cref="IArchiveExtractionServiceCallback"/>.
    /// </summary>
    [ServiceContract(SessionMode = SessionMode.Required, CallbackContract = typeof(IArchiveExtractionServiceCallback))]
    public interface IArchiveExtractionService
    {
        [OperationContract(IsOneWay = true)]
        void Extract(bool force, string installationRootPath);
    }
}
