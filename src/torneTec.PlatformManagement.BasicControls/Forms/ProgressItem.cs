/*
 * Wraps a progress bar and a description label in a user control whose setters each raise
 * PropertyChanged with the property's name, on the thread that called the setter; ProgressForm
 * listens to copy a non-empty Title into its caption.
 */
namespace torneTec.PlatformManagement.BasicControls.Forms
{
	using System.Windows.Forms;
	using System.ComponentModel;

	public partial class ProgressItem : UserControl, INotifyPropertyChanged
	{
		private string title = string.Empty;

		public event PropertyChangedEventHandler PropertyChanged;
		private void OnPropertyChanged(string property)
		{
			if (this.PropertyChanged != null)
			{
				this.PropertyChanged(this, new PropertyChangedEventArgs(property));
			}
		}

		public ProgressItem()
		{
			this.InitializeComponent();
		}

		public double Value
		{
			get
			{
				return this.mainProgress.Value;
			}
			set
			{
				// The cast truncates, so 42.9 shows as 42; values outside the bar's 0 to 100
				// default range throw before the event fires.
				this.mainProgress.Value = (int)value;
				this.OnPropertyChanged("Value");
			}
		}

		public string Title
		{
			get
			{
				return this.title;
			}
			set
			{
				// Title is only stored here; no control in this item displays it.
				this.title = value;
				this.OnPropertyChanged("Title");
			}
		}

		public string Description
		{
			get
			{
				return this.mainDescription.Text;
			}
			set
			{
				this.mainDescription.Text = value;
				this.OnPropertyChanged("Description");
			}
		}
	}
}
