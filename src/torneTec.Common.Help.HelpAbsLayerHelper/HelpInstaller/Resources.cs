/*
 * Holds the fixed values shared by the help installer, its handler and the help files they work
 * with. It picks the connection address and binding for the platform, and it lists the marker
 * identifiers, the file extensions and the default release and version values. Both ends of a
 * connection must read the address and the binding from here so that the two match.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Channels;

namespace torneTec.Common.Help.HelpInstaller
{
   public class Resources
   {
      public const string HelpInstallerCommunicationUri = @"net.pipe://localhost/torneTec.HelpAbsLayer.HelpInstaller.svc/Communication";

      /// <summary>
      /// Mono's WCF has no duplex session over named pipes; there the installer and its handler
      /// use the same contract over TCP on this machine.
      /// </summary>
      private static bool UseTcp => Environment.OSVersion.Platform == PlatformID.Unix;
      /// <summary>
      /// On Unix the address is a loopback TCP address on port 12010. On any other platform it is
      /// the named pipe address above.
      /// </summary>
      public static string CommunicationUri => UseTcp ? "net.tcp://127.0.0.1:12010/torneTec.HelpAbsLayer.HelpInstaller.svc/Communication" : HelpInstallerCommunicationUri;
      /// <summary>
      /// Must be used together with CommunicationUri. A net.tcp address needs the TCP binding, and
      /// a net.pipe address needs the named pipe binding. The TCP binding has security turned off.
      /// </summary>
      public static Binding CreateCommunicationBinding() => UseTcp ? new NetTcpBinding(SecurityMode.None) : (Binding)new NetNamedPipeBinding();

      /// <summary>
      /// Fixed identifiers that every process using them must spell the same way. They are distinct
      /// from one another.
      /// </summary>
      public const string HelpInstallerHandlerRunningCookie = "B741D4F2-086D-4472-BC8E-6EF9781F47B3";
      public const string HelpInstallerHandlerStartInProgressCookie = "33B72A6A-FC4E-461C-8D9E-BEFB16587953";
      public const string HelpInstallerHandlerReceiveReadyCookie = "F970676E-E778-4AA0-B8CD-DB401EABAD52";
      public const string HelpInstallerHandlerGuiInitializationCookie = "CF4F1178-6EFA-422D-901F-6145C287D67C";

      public const string HelpInstallerHandlerProcessName = @"HelpInstallerHandler.exe";

      /// <summary>
      /// The same value as Constants.DefaultLogDirectoryFallback, so a change to one must be made
      /// to both.
      /// </summary>
      public const string DefaultLogDirectoryFallback = @"C:\ProgramData\torneTec\38033EBA-3AB8-4483-B347-FFAF55D0B520";

      public const string FileExtensionMasterHelpset = ".cobmz";
      public const string FileExtensionHelpset = ".cobz";
      public const string FileExtensionPdf = ".pdf";
      public const string FileExtensionChm = ".chm";
      public const string FileExtensionExternalId = ".externalid";
      public const string FileExtensionRelease = ".release";
      public const string FileExtensionVersion = ".version";
      public const string ReleaseVersionNotNamedValue = "N.N.";

      public const string VersionDirectoryName = "resources";
      public const string FileExtensionLanguage = ".language";

      public const string FilenameIgnoreVersion = "ignoreversion";

      public const string DefaultValueRelease = "RLS2017-B";
      /// <summary>
      /// MasterHelpsetVersion parses this as 2017.2.1 because it ignores the fourth part.
      /// </summary>
      public const string DefaultValueMasterHelpsetReleaseVersion = "2017.2.1.version";
      public const string LanguageValueEnglish = "en-us";
      public const string LanguageValueJapanese = "ja-jp";
      public const string LanguageMarkerHelpsetPathJapanese = "jpn";

      public const string DefaultHelpDeskAccessGlobalResourceGuid = "38033EBA-3AB8-4483-B347-FFAF55D0B520";

      public const string TornetecHelpProcessName = "torneTecHelp";

      public const string CobriliApiMasterHelpsetId = "torneTecHelp";
      public const string CobriliApiApplicationName = "torneTec Help";
      public const string CobriliApiApplicationPath = "torneTecHelp.exe";
      public const string CobriliApiParameterNameHelpsetId = "helpsetid";
      public const string CobriliApiParameterNameRelease = "Release";
      public const string CobriliApiParameterNameLanguage = "Language";
   }
}
