/*
 * Support-data contract: Initialize receives the relevant session manager, the properties expose
 * user details, selectable information groups and additional file names, and SaveInformation takes
 * a target file path.
 */
using System.Collections.Generic;
using torneTec.SessionManagerInterfaces;
using torneTec.SupportManager.Interfaces;

namespace torneTec.SupportManager
{
    public interface ISupportManager
    {
        void Initialize(ISessionManager relevantSessionManager);

        IUserInformation UserInformation { get; }
        IEnumerable<ISupportInformationGroup> InformationGroups { get; }
        IList<string> AdditionalFiles { get; }

        string ProductVersion { get; set; }

        void SaveInformation(string informationFilePath);
    }
}
