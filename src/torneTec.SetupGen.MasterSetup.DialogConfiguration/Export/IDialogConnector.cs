/*
 * Declares the contract through which a dialog layer drives and observes a setup session. Events
 * report installation progress, finish, step text, session loading or its cancellation, successful
 * command-line parsing, abort blocking, shutdown waiting and reboot requests. Properties expose
 * release metadata, help and support locations, paths, product sets and user choices. Methods
 * start the process, write the gathered data back, query product sets and disk space, and check
 * preconditions.
 */
using System;
using System.Collections.Generic;
using torneTec.SetupGen.MasterSetup.Base.Enums;
using torneTec.SetupGen.MasterSetup.Base.Events;
using torneTec.SetupGen.MasterSetup.Core.Entities;

namespace torneTec.SetupGen.MasterSetup.DialogConfiguration.Export
{
    // ReSharper disable once InconsistentNaming
    public interface IDialogConnector
    {
        /// <summary>
        /// The ValueEventArgs events carry a value with the notification; the plain EventHandler
        /// events carry none.
        /// </summary>
        event EventHandler<ValueEventArgs> InstallationFinished;
        event EventHandler<ValueEventArgs> InstallationStepDescriptionChanged;
        event EventHandler InstallationWaitForShutdown;
        event EventHandler ContentChanged;
        event EventHandler SessionLoaded;
        event EventHandler SessionLoadedCancelled;
        event EventHandler CommandLineParsedSuccess;
        event EventHandler<ValueEventArgs> DisableAbort;
        event EventHandler UserWantsReboot;

        /// <summary>
        /// Gives the dialog its navigation elements in list order.
        /// </summary>
        List<DialogNavigationElement> NavigationConfiguration { get; }

        string ReleaseLabel { get; }
        string ReleaseMappingName { get; }
        string SelectionPageTitle { get; }    
        string ItemNameSingular { get; }
        string ItemNamePlural { get; }
        string DvdId { get; }
        List<string> BackupFolders { get; }
        string ReleaseUrl { get; }
        /// <summary>
        /// FinishState and RunMode are settable, so the dialog can both read and change the
        /// session's finish and run state.
        /// </summary>
        FinishStateEnum FinishState { get; set; }
        InstallStateEnum RunMode { get; set; }
        string LogPath { get; } 
        bool PreRelease { get; set; }

        bool UpdateSetup { get;  }

        bool RunSessionManagerDefault { get; set; }

        string Summary { get; }
        List<string> SetupsToBeActivated { get; }

        /// <summary>
        /// Settable, so a path entered in the dialog can be written back through this property.
        /// </summary>
        string GlobalInstallationPath { get; set; }
        string InstallationPathComment { get; }
        string ReleaseReferencePathComment { get; }
        IEnumerable<DsProductSet> ProductSets { get; }
        List<string> ReferencedReleases { get; }

        Uri ConfigurationImagePath { get; }
        Uri HelpImagePath { get; }
        Uri HelpPdfPath { get; }

        string SupportRequestUrl { get; }
        string ProductSupportCenterUrl { get; }
        string KnowledgeBaseUrl { get; }
        string UpdatesPatchesUrl { get; }
        string VersionCompatibilityInformationUrl { get; }
        string TrainingUrl { get; }
        
        List<string> InstanceableProductSets { get; }

        IEnumerable<DsProductSetInstance> GetProductSetDependency(string shortName); 
        /// <summary>
        /// Answers through the return value and passes a DsProductSet back through parentDetails.
        /// </summary>
        bool HasProductSetDependency(string shortName, out DsProductSet parentDetails);

        bool HasProductSetDependencyInstall(string name);

        DsProductSetInstance GetProductSetInstanceDetailsByUiIdent(string uiIdent);
         DsProductSetCollection GetProductSetDetailsSearchResult(string search); 


        void Start();
        /// <summary>
        /// Returns a bool so the caller can tell whether writing the dialog data back succeeded.
        /// </summary>
        bool SaveDataToCore();
        void InstallationAbort();
        /// <summary>
        /// Takes the new target directory and returns a bool for the outcome.
        /// </summary>
        bool PromoteNewTargetDirToCore(string path);

        bool RefreshProductSetMessages();  

        bool ShutdownAfterInstallation { get; set; }
        bool StartInstallationManager { get; set; }
        bool UseRecordedDataProductSetSelection { get; set; }
        bool UseRecordedDataRunIm { get; set; }
        bool RunPostInstall { get; set; }
        bool OnlyFixedTargetDirs { get; }

        bool CheckMaintenancePreconditions();
        bool CheckStartupPreconditions();

        /// <summary>
        /// installPath defaults to null, so callers may leave it out.
        /// </summary>
        List<DiskSpaceItem> GetDiskSpace(string installPath = null);

         bool ShowEmptyReferenceHint { get; set; }

        bool ShowAllways {  get; }
         bool InstallationStarted { get; }
         bool InstallationAborted { get; }

        bool StartUpCancled { get; set; }
         bool RebootSystemOnAppExit { get; }

        bool WelcomeDialogLeft { get; set; }
         List<DsEulaConfiguration> DsEulaConfigurationsDvdConfig { get; }
         bool ResetInvalidTargetDir();
       
         void SelectProductsByUnattendedData();

         /// <summary>
         /// For the given product sets, returns lists of strings keyed by string.
         /// </summary>
         Dictionary<string, List<string>> FindBlockedPathsBySelection(IEnumerable<DsProductSet> objProductSets);
        void UnselectAll();

        string FindNewerGrVersion();
        string FindOlderGrVersion();
    }
}
