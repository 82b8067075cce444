/*
 * Holds the shared names for locating logs. LogDirectoryProvider first reads the environment
 * variable named here, then builds a path from ProgramData, the folder name and the guid. The
 * fallback path spells out that same path for a machine whose ProgramData is on C:.
 */
namespace torneTec.Common.Help.HelpAbsLayerHelper
{
   public class Constants
   {
      public const string DefaultLogDirectoryEnvironmentVariable = "DS_HELP_LOG_DIR";
      public const string FilenamePrefixPluginLogFile = @"DSH_P_HI_";
      public const string FileExtensionLog = @".log";

      public const string DefaultdSpaceFolderName = @"torneTec";
      public const string DefaultLogDirectoryFallback = @"C:\ProgramData\torneTec\38033EBA-3AB8-4483-B347-FFAF55D0B520";

      /// <summary>
      /// Must stay equal to the guid at the end of DefaultLogDirectoryFallback, or the two routes
      /// lead to different directories.
      /// </summary>
      internal const string DefaultHelpDeskAccessGlobalResourceGuid = "38033EBA-3AB8-4483-B347-FFAF55D0B520";
   }
}
