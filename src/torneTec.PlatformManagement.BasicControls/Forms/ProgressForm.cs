namespace torneTec.PlatformManagement.BasicControls.Forms
{
	using System;
	using System.Windows.Forms;
	using System.ComponentModel;
	
	public partial class ProgressForm : Form
	{
		public ProgressForm()
		{
			InitializeComponent();

			mainProgress.Value = 0d;
			mainProgress.Description = string.Empty;
			mainProgress.Title = string.Empty;

			// Title changes raised by the item become the window caption. Value and Description
			// changes only repaint.
			mainProgress.PropertyChanged += new PropertyChangedEventHandler(toAdd_PropertyChanged);
		}

		private void toAdd_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// PropertyChanged protocol says it will called on the worker thread (thread pool thread from DoWork())
			// In order to update the UI (either command controls or textboxes) the event must be marshaled back
			// to the UI context thread
			if (this.InvokeRequired)
			{
				// The code gets executed in the worker thread context, calling Invoke
				Action action = () => toAdd_PropertyChanged(sender, e);
				// Invoke blocks the worker until the UI thread has run the handler. The re-entered
				// call then finds InvokeRequired false.
				this.Invoke(action);

				return;
			}

			// The code gets executed in the UI thread context
			ProgressItem pg = sender as ProgressItem;
			// An empty or null title keeps the current caption instead of blanking it.
			if (pg != null && !(string.IsNullOrEmpty(pg.Title)))
			{
				this.Text = pg.Title;
			}

			this.Invalidate();
		}

		public string Title
		{ 
			get { return this.Text; }
			set { this.Text = value; }
		}

		public ProgressItem MainProgress
		{
			get { return mainProgress; }
		}		
	}
}
