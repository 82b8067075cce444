using torneTec.Common;
using torneTec.InterfaceDefinitions.PlatformManagement;
using torneTec.InterfaceDefinitions.PlatformManagement.Assignment;
using PlatformInterfaces = torneTec.InterfaceDefinitions.PlatformManagement.PlatformInterfaces;
using torneTec.PlatformManagement.Automation;
using torneTec.PlatformManagement.Foundation;
using torneTec.PlatformManagement.PlatformObjects;
using torneTec.PlatformManagement.Platforms;
using torneTec.PlatformManagement.Platforms.Automation;
using torneTec.PlatformManagement.Platforms.Messages;
using System;
using System.Collections.Generic;
using System.Linq;

namespace torneTec.PlatformManagement.PlatformSeekers
{
  /// <summary>
  /// This class provides an implementation of basic platform driver functionality.
  /// </summary>
  /// <remarks>This class provides access to all platforms of the specific type.</remarks>
  public class XILAPISeeker : BasePlatformSeeker
  {
    #region constructors

    /// <summary>
    /// Initializes a new instance.
    /// </summary>
    public XILAPISeeker(PlatformType platformType, string typeDescription, IPlatformObjectManager pom, String name)
      : base(platformType, typeDescription, pom, name)
    {
    }

    #endregion

    #region IPlatformSeeker Override 

    /// <summary>
    /// Gets the driver type of this seeker.
    /// </summary>
    public override int DriverType
    {
      get
      {
        return 0;
      }
    }

    /// <summary>
    /// Gets a value indicating whether platforms of this seeker can be registered.
    /// </summary>
    public override bool IsRegisterable
    {
      get
      {
        return true;
      }
    }

    /// <summary>
    /// Creates a new platform on the basis of the register information, caches the new instance and returns it.
    /// </summary>
    public override IEnumerable<IPlatformObject> RegisterPlatforms(IEnumerable<IPlatformRegisterInfo> platformRegInfos)
    {
      List<IPlatformObject> startedPlatforms = null;
      foreach (IPlatformRegisterInfo platformInfo in platformRegInfos)
      {
        // One null or empty entry aborts the whole batch, so platforms created earlier in this
        // loop are neither returned nor announced through FirePlatformRegistered.
        if (platformInfo == null || platformInfo.Configuration.Count == 0)
        {
          IDS_NO_XIL_API_SELECTED nonAsync = new IDS_NO_XIL_API_SELECTED(); ;
          MessageWrapper.SubmitAndForget(nonAsync);
          return null;
        }

        // The name is assigned here, before the serial number is built, because the serial number
        // embeds it.
        platformInfo.Name = PlatformObjectManager.PlatformNameServer.CreatePlatformName(
          PlatformObjectManager.PlatformNameServer.GetDefaultName(this.ProvidedPlatformType));
        // The four configuration keys must be present. CreateRegisterInfoForAssignment fills
        // exactly these four keys. Example result: "Name [Vendor Product 2.0 (XIL API version
        // 2.1)]".
        platformInfo.SerialNumber = String.Format("{0} [{1} {2} {3} (XIL API version {4})]",
          platformInfo.Name,
          platformInfo.Configuration["VendorName"],
          platformInfo.Configuration["ProductName"],
          platformInfo.Configuration["ProductVersion"],
          platformInfo.Configuration["XILVersion"]);

        // CreatePlatformObject can return null. Such entries are skipped rather than failing the
        // batch.
        IPlatformObject newPlatform = this.CreatePlatformObject(platformInfo);
        if (newPlatform != null)
        {
          if (startedPlatforms == null)
          {
            startedPlatforms = new List<IPlatformObject>();
          }
          startedPlatforms.Add(newPlatform);
        }
      }

      // The event is raised even when no platform was created, in which case the list is still
      // null.
      FirePlatformRegistered(startedPlatforms);

      // Null means either invalid input or that nothing was created. A non-empty list is never
      // returned empty.
      return startedPlatforms;
    }

    /// <summary>
    /// This method is not supported by this driver.
    /// </summary>
    public override void ResetDeviceDriver(InterfaceConnectionType connectionType)
    {
    }

    /// <summary>
    /// Method with default implementation used to activate platform based the specified register information for each platform.
    /// </summary>
    /// <remarks>This method is an optional part of the default implementation of the IPlatformSeeker interface. If not overridden it returns a NotSupportedException exception.</remarks>
    protected override IPlatformObject ActivatePlatformInternal(IPlatformRegisterInfo platformInfo)
    {
      return this.CreatePlatformObject(platformInfo);
    }

    /// <summary>
    /// Method to apply a platform assignment to the specified platform with default implementation
    /// </summary>
    /// <remarks>This method is an optional part of the default implementation of the IPlatformSeeker interface. If not overridden it returns a NotSupportedException exception.</remarks>
    protected override IPlatformObject ApplyPlatformAssignment(IAssignmentInfo oldAssignmentInfo, IPlatformObject platformArg)
    {
      XILAPIPlatform platform = null;
      IPlatformAssignment2 platformAssignment = platformArg as IPlatformAssignment2;
      if (platformAssignment != null)
      {
        IAssignmentInfo assignmentInfo = platformAssignment.AssignmentInfo;
        if (assignmentInfo != null)
        {
          // Both extractions return null when any required assignment property is missing.
          torneTec.Common.XILAPIInterfaces.Interfaces.Model.IAPIInfo apiInfo = ExtractApiInfo(assignmentInfo);
          torneTec.Common.XILAPIInterfaces.Interfaces.Model.IAPIConfigurationInfo apiConfigurationInfo = ExtractApiConfiguration(assignmentInfo);
          if (assignmentInfo.Mode == AssignmentMode.Automatic)
          {
            // Matching compares the textual form of the API info, so two platforms match only when
            // their ToString results are equal. A null apiInfo matches nothing.
            IEnumerable<IPlatformObject> startedSeekerPlatforms = PlatformObjectManager.GetPlatformObjects(PlatformObjectType.Physical,
              (platformObject) => (platformObject as XILAPIPlatform) is var platformXilApi && 
              platformXilApi != null &&
              apiInfo != null &&
              AssignmentHelper.IsAssignablePlatform(platformObject, this.FeatureManager) &&
              platformXilApi.XILAPIAccess.ApiInfo.ToString().Equals(apiInfo.ToString())
            );

            // When no started platform fits, a new one is registered from the extracted API info,
            // and the first platform created is used.
            if (!startedSeekerPlatforms.Any())
            {
              XILMAPortRegisterInfo regInfo = new XILMAPortRegisterInfo()
              {
                ApiInfo = apiInfo,
              };

              IEnumerable<IPlatformObject> platforms = this.RegisterPlatforms(new XILMAPortRegisterInfo[] { regInfo });
              if (platforms != null)
              {
                platform = platforms.FirstOrDefault() as XILAPIPlatform;
              }
            }
            else
            {
              platform = startedSeekerPlatforms.FirstOrDefault() as XILAPIPlatform;
            }
          }
          else if (assignmentInfo.Mode == AssignmentMode.Preselected)
          {
            // Preselected assignment is rejected outright. Callers must use Automatic or Explicit
            // mode.
            throw new NotSupportedException();
          }
          else if (assignmentInfo.Mode == AssignmentMode.Explicit)
          {
            // Explicit mode does not compare API info. It takes the first assignable XIL API
            // platform, and only requires that apiInfo was extractable.
            IEnumerable<IPlatformObject> platformCandidates = PlatformObjectManager.GetPlatformObjects(
              PlatformObjectType.Physical,
              (platformObject) => platformObject as XILAPIPlatform is var platformXilApi &&
              platformXilApi != null &&
              apiInfo != null &&
              AssignmentHelper.IsAssignablePlatform(platformObject, this.FeatureManager)
            );

            platform = platformCandidates.FirstOrDefault() as XILAPIPlatform;
          }

          // The assigned platform is kept only if the experiment can take its variable description
          // file type. Otherwise a message is posted, but the platform is still returned.
          var variableDescriptionFile = platformArg as torneTec.Common.XILAPIInterfaces.Interfaces.ExperimentAdapter.IXILAPIExperimentAdapter;
          if (platform != null)
          {
            if (variableDescriptionFile != null && (variableDescriptionFile.CheckActiveVariableDescriptionFileExtension(platform.XILAPIAccess.ApiInfo.FileExtension)))
            {
              platformAssignment.SetAssignedPlatform(platform);
            }
            else
            {
              var submitAndForget = new IDS_ASSIGNMENT_FAILD_WRONG_EXTENSION_VARIABLE_DESCRIPTION(platformArg.PoDisplayName, platform.PoDisplayName, platform.XILAPIAccess.ApiInfo.FileExtension);
              MessageWrapper.SubmitAndForget(submitAndForget);
            }

          }
        }
      }

      return platform;
    }

    /// <remarks>This method is an optional part of the default implementation of the IPlatformSeeker interface. If not overridden it returns a NotSupportedException exception.</remarks>
    protected override IEqualityComparer<IPlatformRegisterInfo> CreateRegisterInfoComparer(AssignmentMode mode)
    {
      // The same comparer is used for every assignment mode.
      return new XILPlatformRegisterInfoComparer();
    }

    /// <remarks>This method is an optional part of the default implementation of the IPlatformSeeker interface. If not overridden it returns a NotSupportedException exception.</remarks>
    protected override IPlatformRegisterInfo CreateRegisterInfoForAssignment(IAssignmentInfo assignment)
    {
      IPlatformRegisterInfo platformInfo = null;

      platformInfo = new PlatformRegisterInfo();
      platformInfo.PlatformType = this.ProvidedPlatformType.ToString();

      torneTec.Common.XILAPIInterfaces.Interfaces.Model.IAPIInfo apiInfo = ExtractApiInfo(assignment);
      // The configuration is filled only when the assignment carries all four XIL API
      // properties. Otherwise it stays empty.
      if (apiInfo != null)
      {
        platformInfo.Configuration["VendorName"] = apiInfo.MAPortIdentifier.VendorName;
        platformInfo.Configuration["ProductName"] = apiInfo.MAPortIdentifier.ProductName;
        platformInfo.Configuration["ProductVersion"] = apiInfo.MAPortIdentifier.ProductVersion;
        platformInfo.Configuration["XILVersion"] = apiInfo.MAPortIdentifier.Version;
      }

      return platformInfo;
    }

    /// <summary>
    /// Helper method to convert the IPlatformRegister information to the equivalent IPlatformCreationInfo structure with default implementation.
    /// </summary>
    /// <remarks>This method is an optional part of the default implementation of the IPlatformSeeker interface. If not overridden it returns a NotSupportedException exception.</remarks>
    protected override PlatformInterfaces.IPlatformCreationInfo GetPlatformCreationInfo(IPlatformRegisterInfo regInfo)
    {
      torneTec.PlatformManagement.Foundation.PlatformCreationInfo creationData = new torneTec.PlatformManagement.Foundation.PlatformCreationInfo();
      // Each configuration entry is copied one to one, so creation data keys match the register
      // keys.
      foreach (string ckey in regInfo.Configuration.Keys)
      {
        creationData.CreationInfo[ckey] = regInfo.Configuration[ckey];
      }

      return creationData;
    }

    /// <summary>
    /// Method with default implementation used to register an platform based the specified register information for each platform.
    /// </summary>
    /// <remarks>
    /// This method is an optional part of the default implementation of the IPlatformSeeker interface. If not overridden it returns the same register info they are passed.
    /// 
    /// This method enables the derived platform seeker classes also to alter given register information or create new register info for this class.
    /// The passed platformRegInfo collection and the returned collection are same if this class doesn't override such method
    /// </remarks>
    /// <param name="platformRegInfo">a collection of IPlatformRegisterInfo</param>
    /// <returns>
    /// a collection of IPlatformRegisterInfo
    /// </returns>
    protected override IEnumerable<IPlatformRegisterInfo> RegisterPlatformsInternal(IEnumerable<IPlatformRegisterInfo> platformRegInfo)
    {
      return platformRegInfo;
    }

    /// <summary>
    /// Seek for available platforms of this type.
    /// </summary>
    /// <remarks>
    /// This method is an optional part of the default implementation of the IPlatformSeeker interface. If not overridden it returns false for each connection type.
    /// </remarks>
    /// <returns>
    /// true if seach was successful else false. Example: returns false if a corresponding driver for this connection type is not installed
    /// </returns>
    protected override bool SeekAvailablePlatforms(IEnumerable<InterfaceConnectionType> connectionTypes)
    {
      return true;
    }

    /// <summary>
    /// Method with default implementation used to seek for recent platforms
    /// </summary>
    /// <remarks>
    /// This method is an optional part of the default implementation of the IPlatformSeeker interface. If not overridden it simply returns true.
    /// 
    /// Default implementation: get platform register information for already started platforms, so the process of seek for recent platforms normally should be independent of connection type. Most of the time connection type is more like a filter, which connection type should be scanned for recent platforms.
    /// </remarks>
    protected override bool SeekRecentPlatforms(IEnumerable<InterfaceConnectionType> connectionTypes)
    {
      var recentPlatform = this.PlatformObjectManager.PlatformRegisterInfoServer.RecentHardware.GetItems(new PlatformType[] { this.ProvidedPlatformType }, false);
      foreach (IPlatformRegisterInfo platformRegisterInfo in recentPlatform)
      {
        // Only active recent entries are recreated, and only if no physical platform with the same
        // name already exists. This avoids duplicates across repeated seeks.
        if (platformRegisterInfo.Active)
        {
          IPlatformObject platformObj = this.PlatformObjectManager.FindPlatform(PlatformObjectType.Physical, (platformArg) => platformArg.PoName == platformRegisterInfo.Name);
          if (platformObj == null)
          {
            CreatePlatformObject(platformRegisterInfo);
          }
        }
      }

      return true;
    }

    #endregion

    #region private 

    /// <summary>
    /// Create and register XIL API platform
    /// </summary>
    /// <param name="regInfo">The register informations</param>
    /// <returns>The found or created platform</returns>
    private IPlatformObject CreatePlatformObject(IPlatformRegisterInfo regInfo)
    {
      // convert the register info to creation data and create a named platform
      PlatformInterfaces.IPlatformCreationInfo creationData = GetPlatformCreationInfo(regInfo);

      //check if the platform is alreay present
      torneTec.InterfaceDefinitions.PlatformManagement.Internal.IPlatformObjectAccessInternal poa = this.PlatformObjectManager as torneTec.InterfaceDefinitions.PlatformManagement.Internal.IPlatformObjectAccessInternal;
      // Assumes the manager implements the internal access interface. Otherwise poa is null and
      // this throws.
      IPlatformObject platform = poa.CreateNamedPlatform(this.ProvidedPlatformType, creationData, regInfo.Name);

      // register the info
      if (platform != null)
      {
        // The register info is stored only after successful creation, so failed creations leave no
        // recent entry.
        this.RegisterInfoServer.AddRegisterInfo(new IPlatformRegisterInfo[] { regInfo });
      }

      return platform;
    }

    /// <summary>
    /// Extracts the XIL API configuration information from the assignment information.
    /// </summary>
    /// <param name="assignmentInfo">Assigment information used to build up extract the configuration information.</param>
    /// <returns>The XIL API configuration information or null.</returns>
    private torneTec.Common.XILAPIInterfaces.Interfaces.Model.IAPIConfigurationInfo ExtractApiConfiguration(IAssignmentInfo assignmentInfo)
    {
      // A value of any other type is treated the same as a missing value.
      string configuration = ExtractAssigmentProperty(assignmentInfo, "ConfigurationFilePath") as string;
      if (configuration == null)
      {
        return null;
      }
      return new Common.XILAPIAccess.Wrapper.ApiConfigurationInfo(configuration, null);
    }

    /// <summary>
    /// Extracts the XIL API information from the assignment information.
    /// </summary>
    /// <param name="assignmentInfo">Assigment information used to build up extract the XIL API information.</param>
    /// <returns>The XIL API information or null.</returns>
    private torneTec.Common.XILAPIInterfaces.Interfaces.Model.IAPIInfo ExtractApiInfo(IAssignmentInfo assignmentInfo)
    {
      string XILAPIProductName = ExtractAssigmentProperty(assignmentInfo, "XILAPIProductName") as string;
      string XILAPIProductVersion = ExtractAssigmentProperty(assignmentInfo, "XILAPIProductVersion") as string;
      string XILAPIVendorName = ExtractAssigmentProperty(assignmentInfo, "XILAPIVendorName") as string;
      string XILAPIVersion = ExtractAssigmentProperty(assignmentInfo, "XILAPIVersion") as string;

      // All four values are required. If any is absent, the result is null instead of a partial
      // identifier.
      if (XILAPIProductName != null && XILAPIProductVersion != null && XILAPIVendorName != null && XILAPIVersion != null)
      {
        return Common.XILAPIAccess.Wrapper.ApiInfo.GetInstance(new torneTec.Common.XILAPIAccess.Wrapper.MAPortIdentifier(
          XILAPIVendorName,
          XILAPIProductName,
          XILAPIProductVersion,
          XILAPIVersion)
       );
      }

      return null;
    }

    /// <summary>
    /// Extract the assignment properties from the assignment information.
    /// </summary>
    /// <param name="assignmentInfo">The assignment information</param>
    /// <param name="name">The name for the assignment property</param>
    /// <returns>The assignment property.</returns>
    private object ExtractAssigmentProperty(IAssignmentInfo assignmentInfo, string name)
    {
      // If several properties share a name, only the first one counts.
      IAssignmentProperty property = assignmentInfo.FirstOrDefault(propertyTemp => propertyTemp.Name == name);
      if (property != null)
      {
        return property.Value;
      }
      return null;
    }
    #endregion
  }
}
