/*
 * Hosts a message browser from the dialog service, with its filter panel shown, and feeds it every
 * submitted message except those marked DialogAndLog. It needs Workspace.Instance.DialogService
 * and MessageHandler to be set before construction; App sets both before it creates the main
 * window.
 */
using torneTec.Common.MessageHandler;
using torneTec.Common.MessageHandlerInterfaces;
using torneTec.Common.MessageHandlerInterfaces.Framework;
using torneTec.FirmwareManager.Gui.Utils.Converters;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace torneTec.FirmwareManager.Gui.Views
{
	/// <summary>
	/// Interaction logic for LogView.xaml
	/// </summary>
	public partial class LogView : UserControl
    {
		private IMessageBrowser messageBrowser;
		public LogView()
        {
            InitializeComponent();

			messageBrowser = Workspace.Instance.DialogService.CreateMessageBrowserControl();
			messageBrowser.ShowFilterPanel = true;
			Workspace.Instance.MessageHandler.MessagesSubmitted += MessageHandler_MessagesSubmitted;
			logGrid.Children.Add((UIElement)messageBrowser);
		}

		private void MessageHandler_MessagesSubmitted(IReadOnlyList<IMessage> obj)
		{
			// Invoke runs the add on the dispatcher thread that owns the browser and blocks the
			// event raiser until it finishes.
			Application.Current.Dispatcher.Invoke(() => {
				// The filter runs lazily inside the dispatcher call; only messages whose
				// DialogInfo is DialogAndLog are left out.
				messageBrowser.AddMessages(obj.Where(z => z.DialogInfo != DialogFormat.DialogAndLog));
			});
		}
	}
}
