/*
 * Constants shared by the processes that talk over loopback sockets: buffer size, timeouts, log
 * texts, the message delimiter, the port file name, default ports, the text encoding, names for
 * system-wide mutexes and events, executable and process names, environment variable names and
 * path segments. Of these, the shown code uses TimeoutSend, TimeoutPortRead, CommonEncoding,
 * PortFilename, EventGuidPortFileWritten and DefaultPortNumberReceiverToHandler.
 */
using System.Text;

namespace torneTec.Common.Help.HelpAbsLayerHelper.Communication
{
	public class CommunicationSettings
	{
		/// <summary>
		/// StateObject declares its own BufferSize, so changing this value does not resize its
		/// buffer.
		/// </summary>
		public const int StateObjectBufferSize = 4096;

		/// <summary>
		/// TimeoutSend and TimeoutPortRead reach WaitOne(int), so they are milliseconds: 2000 is
		/// two seconds.
		/// </summary>
		public const int TimeoutSend = 2000;
		public const int TimeoutViewerIdle = 30000;
		public const int TimeoutHandlerIdle = 300000;
		public const int TimeoutHandlerStart = 10000;
		public const int TimeoutHandlerReceiveReady = 20000;
		public const int TimeoutViewerStartIdle = 600000;
		public const int TimerViewerKeepAlive = 5000;
		public const int TimeoutPortRead = 5000;

		public const string MessageHandlerListening = "Handler listening to Receiver connections...";
		public const string MessageViewerListening = "Viewer listening to Handler connections...";
		/// <summary>
		/// The socket classes use their own "&lt;EOF&gt;" literals, so changing this constant does
		/// not change their framing.
		/// </summary>
		public const string MessageEndDelimiter = "<EOF>";

		public const string PortFilename = "torneTecHelp.port";
		public const string FilenameExtensionHelpMapping = "*.hmap";

		/// <summary>
		/// PortFileReader and PortProvider fall back to the 11000 value when no port can be found.
		/// </summary>
		public const int DefaultPortNumberReceiverToHandler = 11000;
		public const int DefaultPortNumberHandlerToViewer = 12000;

		/// <summary>
		/// A mutable static field rather than a constant: reassigning it changes the encoding of
		/// every encoder, decoder and socket class at once, and both ends must then agree.
		/// </summary>
		public static Encoding CommonEncoding = Encoding.UTF8;

		/// <summary>
		/// Processes share a system-wide mutex or event only when they pass equal name strings.
		/// </summary>
		public const string MutexIdHandlerSingleInstance = "Global/{3175ED88-A9B2-482D-861A-880AAE376F52}";
		public const string EventGuidHandlerStart = "{8B2F099A-42E1-486F-A3A8-9FA8BD3F9C9A}";
		public const string EventGuidHandlerReceiveReady = "{655BCCE8-2C37-493D-A42E-54DD47C4F189}";
		public const string EventGuidPortFileWritten = "{0C385050-0152-46DC-B825-59FA7023B804}";
		public const string EventGuidViewerReceiveReady = "{D9F22649-31AF-4F8A-ACBF-65C98146B2B7}";

		public const string MutexReceiverToHandler = "{E2976E9F-2550-46E8-88FC-2767FF93CBB3}";

		public const string FilenameHelpAbsLayerHandler = "HelpAbsLayerHandler.exe";
		public const string FilenameHelpAbsLayerReceiver = "HelpAbsLayerReceiver.exe";
		public const string FilenameHelpAbsLayerViewer = "HelpAbsLayerViewers.exe";

		public const string ProcessNameViewer = "HelpAbsLayerViewers";

		public const string EnvVarTestModeHandler = "DS_HAL_ENABLE_TESTMODE_HANDLER";
		public const string EnvVarLoggingReceiver = "DS_HAL_TRACELOGFILEPATH_RECEIVER";
		public const string EnvVarLoggingHandler = "DS_HAL_TRACELOGFILEPATH_HANDLER";
		public const string EnvVarLoggingViewer = "DS_HAL_TRACELOGFILEPATH_VIEWERS";
		public const string EnvVarLoggingSender = "DS_HAL_TRACELOGFILEPATH_SENDER";
		public const string EnvVarProcessAttachSender = "DS_HAL_ENABLE_PROCCESS_ATTACH_SENDER";
		public const string EnvVarProcessAttachReceiver = "DS_HAL_ENABLE_PROCCESS_ATTACH_RECEIVER";
		public const string EnvVarProcessAttachHandler = "DS_HAL_ENABLE_PROCCESS_ATTACH_HANDLER";
		public const string EnvVarProcessAttachViewer = "DS_HAL_ENABLE_PROCCESS_ATTACH_VIEWERS";

		public const string PathSegmentHelpDeskAccess = "HelpDeskAccess";
		public const string PathSegmentHelpDeskAccessBin = "bin";
	}
}
