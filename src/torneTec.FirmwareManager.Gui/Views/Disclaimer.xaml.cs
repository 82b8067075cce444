/*
 * Code-behind for the disclaimer dialog; it watches scrolling to set IsScrolledToEnd on the
 * DisclaimerModel data context.
 */
using torneTec.FirmwareManager.Gui.Models;
using System;
using System.Windows;
using System.Windows.Controls;

namespace torneTec.FirmwareManager.Gui.Views
{
	/// <summary>
	/// Interaction logic for Disclaimer.xaml
	/// </summary>
	public partial class Disclaimer
	{
		public Disclaimer()
		{
			this.InitializeComponent();
		}

		private void documentBox_ScrollChanged(Object sender, ScrollChangedEventArgs e)
		{
			DisclaimerModel dataContext = this.DataContext as DisclaimerModel;
			if (dataContext != null && !dataContext.IsScrolledToEnd)
			{
				// Allows 30 units of tolerance: with extent 1000 and viewport 400, an offset of
				// 570 gives 400+570+30=1000≥1000, so the value becomes true. Once true, the check
				// above stops recomputing it.
				dataContext.IsScrolledToEnd = e.ViewportHeight + e.VerticalOffset + 30.0 >= e.ExtentHeight;
			}
			e.Handled = true;
		}
	}
}
