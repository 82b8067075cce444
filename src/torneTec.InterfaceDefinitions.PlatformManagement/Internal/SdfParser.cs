using System.Collections.Generic;

namespace torneTec.InterfaceDefinitions.PlatformManagement.Internal
{
    /// <summary>
    /// The kind of system that an SDF file describes.
    /// </summary>
    public enum SystemType
    {
        SingleProcessor,
        MultiProcessor,
        Multicore
    }

    /// <summary>
    /// One real-time processor's application in an SDF file.
    /// </summary>
    public interface IRtpInfo
    {
        /// <summary>The processor name that the application is meant for.</summary>
        string Name { get; }

        bool Enabled { get; }

        int ServiceId { get; }

        /// <summary>The value of the PlatformType the application is built for.</summary>
        int PlatformType { get; }

        /// <summary>The full path of the application file.</summary>
        string TargetPath { get; }

        string ApplicationID { get; }
    }

    /// <summary>
    /// What an SDF file names: the application file for the platform and, for a system of
    /// several processors, each processor's application.
    /// </summary>
    public interface ISdfParseResult2
    {
        string TargetPath { get; }

        SystemType SystemType { get; }

        IEnumerable<IRtpInfo> RtpInfos { get; }
    }

    /// <summary>
    /// Reads whole SDF files (the feature "SdfParserProvider").
    /// </summary>
    public interface ISdfParser2
    {
        ISdfParseResult2 ParseCompleteFile(string sdfPath);
    }
}
