using torneTec.SetupGen.MasterSetup.Core.EntityAttributes;
#region Using directives

using torneTec.SetupGen.MasterSetup.Core.Interfaces;
using torneTec.SetupGen.MasterSetup.Main.Session;
using System;
using System.Collections.Generic;
using System.Reflection;

#endregion

namespace torneTec.SetupGen.MasterSetup.Base.LogSummary
{
  /// <summary>
  /// Definition of Common Methods and Properties concerning the Logging of DVD Entries.
  /// </summary>
  /// <remarks>
  /// This Class is a common Attempt of creating a Logging System where its not
  /// important how the Outcome-Type looks like.
  /// Usage of Reflection and Common functions provide the same indepence which Reflection offers.
  /// </remarks>
  internal class DvdConfigSummary
  {
    #region Private Properties

    /// <summary>
    /// Logs an error when the session is missing but still returns null, so callers fail with a
    /// null reference right after the log line.
    /// </summary>
    private IDsInstallSession LogInstallSession
    {
      get
      {
        if( MasterSetupSession.Instance.InstallSession == null )
        {
          Tornetec.SetupGen.Logging.Logger.Instance.LogErrorMessage( "Error in MasterSetupSession.Instance.InstallSession: Not initiated, closing setup." );
        }
        return MasterSetupSession.Instance.InstallSession;
      }
    }

    #endregion

    #region Public Properties

    /// <summary>
    /// Any Class which wants to get its LoggingInformation needs to proment its implementation
    /// with the aid of this Property which should describe how to retrieve and store the LogInformation
    /// </summary>
    public Dictionary<string, string> DvdLogDetails { get; set; }

    /// <summary>
    /// Property name to text for the target-system properties marked with LogInfo, built once in
    /// the constructor.
    /// </summary>
    public Dictionary<string, string> OsInfoLogDetails { get; set; }

    #endregion

    #region CTOR

    /// <summary>
    /// Default CTOR
    /// </summary>
    internal DvdConfigSummary()
    {
      // Both dictionaries are snapshots taken at construction; later changes to the configuration
      // or system information are not reflected in the summaries.
      DvdLogDetails = DictionaryFromType(LogInstallSession.DsReleaseDvd.DsReleaseDvDConfig);
      OsInfoLogDetails = DictionaryFromType(torneTec.SetupGen.MasterSetup.Core.Entities.DsTargetSystemInformations.Instance);
    }

    #endregion

    internal void LogDvdSummary()
    {

      Tornetec.SetupGen.Logging.Logger.Instance.LogInfoMessage("+++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++");
      Tornetec.SetupGen.Logging.Logger.Instance.LogInfoMessage("DVD Summary Information:");
      foreach( KeyValuePair<string, string> keyValuePair in DvdLogDetails )
      {
        // Values are never null here, since DictionaryFromType stores null properties as the text
        // "null"; the check only matters if the dictionary is replaced through the public setter.
        if( keyValuePair.Value != null )
        {
          Tornetec.SetupGen.Logging.Logger.Instance.LogInfoMessage( keyValuePair.Key + ": " + keyValuePair.Value );
        }
      }
      Tornetec.SetupGen.Logging.Logger.Instance.LogInfoMessage("+++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++");

    }

    internal void LogOsInfoSummary()
    {
      Tornetec.SetupGen.Logging.Logger.Instance.LogInfoMessage("+++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++");
      Tornetec.SetupGen.Logging.Logger.Instance.LogInfoMessage("Target System Summary Information:");
      foreach (KeyValuePair<string, string> keyValuePair in OsInfoLogDetails)
      {
        if (keyValuePair.Value != null)
        {
          Tornetec.SetupGen.Logging.Logger.Instance.LogInfoMessage(keyValuePair.Key + ": " + keyValuePair.Value);
        }
      }
      Tornetec.SetupGen.Logging.Logger.Instance.LogInfoMessage("+++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++");
    }

    #region Private Methods

    /// <summary>
    /// Collects every public property marked with LogInfo (inherited marks included) as name to
    /// ToString text. A null object gives an empty dictionary. Properties with index parameters
    /// would throw on GetValue.
    /// </summary>
    internal Dictionary<string, string> DictionaryFromType( Object atype )
    {
      if( atype == null ) return new Dictionary<string, string>();
      PropertyInfo[] arrayPropertyInfos = atype.GetType().GetProperties();
      Dictionary<string, string> retval = new Dictionary<string, string>();
      foreach( PropertyInfo propertyInfo in arrayPropertyInfos )
      {
        if( propertyInfo.IsDefined( typeof( LogInfo ), true ) )
        {
          Object someValue = propertyInfo.GetValue( atype, new object[] { } );
          if( someValue == null )
          {
            // Null values are kept as the word "null" so the property still appears in the
            // summary.
            someValue = "null";
          }
          retval.Add( propertyInfo.Name, someValue.ToString() );
        }

      }

      return retval;

    }
    #endregion

  }

}
