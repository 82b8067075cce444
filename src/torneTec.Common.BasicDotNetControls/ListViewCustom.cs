namespace torneTec.Common.BasicDotNetControls {
	using System;
	using System.Windows.Forms;

	/// <summary>
	/// Inherits the ListView and enables disabling the control.
	/// </summary>
	internal class ListViewCustom : ListView {
		/// <summary>
		/// Constructor.
		/// </summary>
		public ListViewCustom() {
			// Double-buffered painting reduces flicker.
			this.SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
			// Without this style, OnNotifyMessage is never called.
			this.SetStyle(ControlStyles.EnableNotifyMessage, true);
		}

		/// <summary>
		/// OnNotifyMessage function.
		/// </summary>
		/// <param name="m">Message.</param>
		protected override void OnNotifyMessage(Message m) {
			//Filter out the WM_ERASEBKGND message
			if (m.Msg != 0x14) {
				base.OnNotifyMessage(m);
			}
		}
		
		private bool enableControl = true;

		/// <summary>
		/// Control Enable.
		/// </summary>
		public bool EnableControl {
			get { return this.enableControl; }
			set { this.enableControl = value; }
		}

		/// <summary>
		/// Virtual event for the OnEnter.
		/// </summary>
		/// <param name="e">Event arguments.</param>
		protected override void OnEnter(EventArgs e) {
			// With EnableControl false, Enter and DoubleClick handlers are not raised, while other
			// input still reaches the list.
			if (!EnableControl) {
				return;
			}
			base.OnEnter(e);
		}

		/// <summary>
		/// Double clck event.
		/// </summary>
		/// <param name="e">Event arguments.</param>
		protected override void OnDoubleClick(EventArgs e) {
			if (!EnableControl) {
				return;
			}
			base.OnDoubleClick(e);
		}
	}
}
