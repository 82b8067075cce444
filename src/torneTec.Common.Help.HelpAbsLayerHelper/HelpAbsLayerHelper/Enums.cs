/*
 * Several enum members are aliases with the same value as an earlier member. When a name such as
 * HxS or COBRILI is parsed, it becomes the same value as ChmViewer or HtmlViewer.
 */
namespace torneTec.Common.Help.HelpAbsLayerHelper
{
  public class Enums
  {
    public enum InternalHelpDeskType
    {
      ChmViewer,
      HtmlViewer,
      OnlineViewer,
      /// <summary>
      /// Aliases share the underlying number, so ToString on such a value may give either name.
      /// </summary>
      CHM = ChmViewer,
      HxS = ChmViewer,
      HTML = HtmlViewer,
      HtmlHelp = HtmlViewer,
      COBRILI = HtmlViewer,
      ONLINE = OnlineViewer
    }

    public enum HelpDeskLoationRetrieverKind
    {
      ProgramData,
      CommonFilesX86,
      Registry,
    }

    public enum HelpAbsLayerComponent
    {
      Sender,
      Receiver,
      Handler,
      Viewer,
      HelpInstaller,
      HelpInstallerHandler,
      Viewers = Viewer,
    }
  }
}
