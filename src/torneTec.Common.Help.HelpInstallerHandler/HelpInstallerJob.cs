using System;
using System.IO;
using static torneTec.Common.Help.HelpInstallerHandler.Helper.Enums;

namespace torneTec.Common.Help.HelpInstallerHandler
{
    /// <summary>
    /// Immutable record of one queued install job, as kept in memory and in the XML job file.
    /// </summary>
    public class HelpInstallerJob
    {
        public HelpInstallerJob(JobState state, DateTime added, string jobId, string filepath, string[] arguments)
        {
            State = state;
            Added = added;
            JobId = jobId;
            // Null becomes empty so Filename and the XML File attribute always get a string.
            Filepath = filepath ?? string.Empty;
            // Stored as given, not copied; WriteJobFile reads Length, so a null array fails there.
            Arguments = arguments;
        }

        /// <summary>
        ///     Gets the state of the job
        /// </summary>
        public JobState State { get; }

        /// <summary>
        ///     Gets the date the job was added
        /// </summary>
        public DateTime Added { get; }

        /// <summary>
        ///     Gets the ID of the job
        /// </summary>
        public string JobId { get; }

        /// <summary>
        ///     Gets the full path to the HelpInstaller file.
        /// </summary>
        public string Filepath { get; }

        /// <summary>
        ///     Gets the name of the HelpInstaller file.
        /// </summary>
        public string Filename => Path.GetFileName(Filepath) ?? string.Empty;

        /// <summary>
        ///     Gets the arguments for the HelpInstaller
        /// </summary>
        public string[] Arguments { get; }
    }
}
