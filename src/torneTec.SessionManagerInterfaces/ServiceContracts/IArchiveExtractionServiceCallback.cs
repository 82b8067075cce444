/*
 * Declares the calls that the extraction host makes back to its client. All three are one-way, so
 * the host never waits for the client to handle them.
 */
using System.ServiceModel;

namespace torneTec.SessionManagerInterfaces.ServiceContracts
{
    /// <summary>
    /// The client side of <see cref="IArchiveExtractionService"/>.
    /// </summary>
    public interface IArchiveExtractionServiceCallback
    {
        [OperationContract(IsOneWay = true)]
        void OnProgressChanged(double percentageProgress);

        [OperationContract(IsOneWay = true)]
        void OnErrorOccurred(string errorSummary, string errorDetails);

        /// <summary>
        /// Like OnErrorOccurred, this reports a summary and details, together with the overall
        /// success flag.
        /// </summary>
        [OperationContract(IsOneWay = true)]
        void OnOperationCompleted(bool success, string resultSummary, string resultDetails);
    }
}
