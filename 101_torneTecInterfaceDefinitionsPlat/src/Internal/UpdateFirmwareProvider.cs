using System;

namespace torneTec.InterfaceDefinitions.PlatformManagement.Internal
{
    /// <summary>
    /// The progress of a firmware operation: the total progress, the progress of the current step
    /// (percent, -1 without one) and its description.
    /// </summary>
    public class FirmwareProgressedEventArgs : EventArgs
    {
        public FirmwareProgressedEventArgs(int totalProgress, int subProgress, string description)
        {
            this.TotalProgress = totalProgress;
            this.SubProgress = subProgress;
            this.Description = description;
        }

        public int TotalProgress { get; private set; }

        public int SubProgress { get; private set; }

        public string Description { get; private set; }
    }

    /// <summary>
    /// The firmware update (feature UpdateFirmwareProvider2) with its view for a host window: its
    /// current archive and the progress of its operations.
    /// </summary>
    public interface IUpdateFirmwareProvider2 : IUpdateFirmwareProvider
    {
        /// <summary>The provider's view (a WPF control) that a host shows.</summary>
        object Control { get; }

        string CurrentArchiveName { get; }

        event EventHandler CurrentArchiveChanged;

        event EventHandler FirmwareOperationStarted;

        event EventHandler FirmwareOperationFinished;

        event EventHandler<FirmwareProgressedEventArgs> FirmwareOperationProgressed;
    }

    /// <summary>
    /// A firmware update whose archive a host chooses.
    /// </summary>
    public interface IUpdateFirmwareProvider3 : IUpdateFirmwareProvider2
    {
        void SetCurrentArchive(string file);
    }
}
