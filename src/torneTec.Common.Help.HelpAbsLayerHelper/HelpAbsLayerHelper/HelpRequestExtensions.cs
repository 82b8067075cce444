/*
 * Helpers that answer questions about a HelpRequest.
 */
namespace torneTec.Common.Help.HelpAbsLayerHelper
{
   public static class HelpRequestExtensions
   {
      public static bool UsingAnchor(this HelpRequest helpRequest)
      {
         // A null or empty Anchor counts as no anchor, and a whitespace-only anchor counts as one.
         return !string.IsNullOrEmpty(helpRequest.Anchor);
      }
   }
}
