/*
 * Lowercase parameter-name constants whose names match Command's MasterHelpsetId, HelpsetId,
 * ExternalId, Anchor, Language and Release properties; as const values they are compiled into
 * callers.
 */
namespace torneTec.Common.Help.HelpAbsLayerHandler
{
    public class JaldeviaHelpProtocolParameterNames
    {
        public const string MasterHelpsetId = "masterhelpsetid";
        public const string HelpsetId = "helpsetid";
        public const string ExternalId = "externalid";
        public const string Anchor = "anchor";
        public const string Language = "language";
        public const string Release = "release";
    }
}
