using System;

namespace torneTec.InterfaceDefinitions.PlatformManagement.ClibAccess
{
    /// <summary>
    /// What a board loader reports while it loads: the real-time application's own steps or the
    /// loader's (slave) activity.
    /// </summary>
    public enum LoaderReason
    {
        ELR_RTAPACTIVITY,
        ELR_SLRMANACTIVITY
    }

    public class PNGLoaderEventArgs : EventArgs
    {
        public PNGLoaderEventArgs(LoaderReason reason, int progress, int totalSteps, string description)
        {
            Reason = reason;
            Progress = progress;
            TotalSteps = totalSteps;
            Description = description;
        }

        public LoaderReason Reason { get; }

        public int Progress { get; }

        public int TotalSteps { get; }

        public string Description { get; }
    }

    /// <summary>
    /// The loader of one board type: loads real-time applications onto the board of its index,
    /// to RAM or to flash. The object factory creates it by its class name (ObjectFactoryTypeNames)
    /// with the board index.
    /// </summary>
    public interface IPNGLoader
    {
        /// <summary>Takes the board's Clib access; false where the board can't be reached.</summary>
        bool InitLoader(Func<IClibAccess> clibAccessGetter);

        /// <summary>Whether a loaded application starts at once (set before LoadApplication).</summary>
        bool StartAfterLoad { get; set; }

        /// <summary>Loads the application, to flash where toFlash is set; throws ClibAccessException where the board refuses it.</summary>
        bool LoadApplication(string applicationFullPath, bool toFlash);

        /// <summary>Starts the board's hardware check loop (the board is ready for a load).</summary>
        bool StartHardwareCheckLoop();

        /// <summary>Clears the board's flash memory (the flash application, and what the areas name: "FlightRecorder", "NonVolatileData").</summary>
        bool ClearFlash(params string[] areas);
    }

    /// <summary>
    /// A loader that reports its progress.
    /// </summary>
    public interface IPNGLoaderProgress
    {
        event EventHandler<PNGLoaderEventArgs> Progressed;
    }
}
