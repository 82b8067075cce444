using System.Collections.Generic;

namespace torneTec.InterfaceDefinitions.PlatformManagement
{
    /// <summary>
    /// The work that the platform management asks a platform to do further (the DS1007's
    /// processor names before a rename or a download).
    /// </summary>
    public enum SubsequentWorkId
    {
        requestRename,
        requestDownload,
        stepsInSdfParsing,
        CreateSDF,
    }

    /// <summary>A platform that does work of its own at the steps of <see cref="SubsequentWorkId"/>.</summary>
    public interface IPlatformFurtherProcessing
    {
        /// <summary>Does the work of the step; false where the step may not go on.</summary>
        bool PlatformFurtherProcessing(SubsequentWorkId Id);
    }

    /// <summary>
    /// The host's editor of processor names (a feature of the feature manager under
    /// <see cref="PlatformManagementConstants.ProcessorNameEditingProvider"/>), which also asks the user.
    /// </summary>
    public interface IProcessorNameEditingProvider2 : torneTec.PlatformManagement.Foundation.Forests.IProcessorNameEditingProvider
    {
        /// <summary>True where a processor of the platforms has no name.</summary>
        bool ProcessorNamesEmpty(List<IPlatformObject> platforms);

        /// <summary>Lets the user edit the platforms' processor names (before a download where asked).</summary>
        void EditingProcessorNames(List<IPlatformObject> platforms, bool beforeDownload);
    }

    /// <summary>The commands of the hybrid platforms' menus.</summary>
    public enum PlatformCommandId
    {
        DownVerCodeAsDefaultApp = 200,
        DownParamAsDefaultApp,
        DownVerCodeToNew,
        DownParamToNew,
    }
}
