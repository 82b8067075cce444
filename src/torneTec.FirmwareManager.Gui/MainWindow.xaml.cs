/*
 * Main ribbon window. The static constructor replaces the ribbon's button, split-button and
 * check-item link controls with custom ones for every instance, and the constructor registers the
 * window with Workspace. While the backstage is open, the working area is hidden and the help
 * context id is set to 0; closing the backstage restores both.
 */
using DevExpress.Xpf.Bars;
using torneTec.Common.MessageDialogInterfaces;
using torneTec.FirmwareManager.Gui.Controls;
using torneTec.FirmwareManager.Gui.Models;
using System;
using System.Linq;
using System.Windows;
using torneTec.FirmwareManager.Gui.Views;

namespace torneTec.FirmwareManager.Gui
{
	/// <summary>
	/// Interaction logic for MainWindow.xaml
	/// </summary>
	public partial class MainWindow : Window
	{

		#region Fields

		/// <summary>
		/// Help context id of the active dock item, saved when the backstage opens and restored
		/// when it closes.
		/// </summary>
		private int _lastActiveDockItemContextId;

		#endregion

		#region .ctor

		/// <summary>
		/// Runs once before the first instance is created, so the custom link controls are
		/// registered before InitializeComponent builds the ribbon.
		/// </summary>
		static MainWindow()
		{
			// Needed to remove custom decoration from item links in menubar, show Ribbon as usual
			BarItemLinkControlCreator.Default.RegisterObject(typeof(BarButtonItemLink), typeof(CustomBarButtonItemLinkControl), link => new CustomBarButtonItemLinkControl((BarButtonItemLink)link));
			BarItemLinkControlCreator.Default.RegisterObject(typeof(BarSplitButtonItemLink), typeof(CustomBarSplitButtonItemLinkControl), link => new CustomBarSplitButtonItemLinkControl((BarSplitButtonItemLink)link));
			BarItemLinkControlCreator.Default.RegisterObject(typeof(BarCheckItemLink), typeof(CustomBarCheckItemLinkControl), link => new CustomBarCheckItemLinkControl((BarCheckItemLink)link));
		}

		public MainWindow()
		{
			InitializeComponent();
			Workspace.Instance.SetView(this);
		}

		#endregion


		#region events

		private void RibbonControl_BackstageOpened(object sender, EventArgs e)
		{
			WorkingArea.Visibility = Visibility.Hidden;
			_lastActiveDockItemContextId = HelpManager.DockItemHelpContextId;
			HelpManager.DockItemHelpContextId = 0;
		}

		private void RibbonControl_BackstageClosed(object sender, EventArgs e)
		{
			WorkingArea.Visibility = Visibility.Visible;
			HelpManager.DockItemHelpContextId = _lastActiveDockItemContextId;
		}

		#endregion
	}
}
