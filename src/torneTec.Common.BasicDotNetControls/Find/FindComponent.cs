using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;

namespace torneTec.Common.BasicDotNetControls.Find
{
	/// <summary>
	/// State of the find dialog; it decides which buttons act.
	/// </summary>
	public enum FindDialogSearchState
	{
		SearchStateSearchNone,
		SearchStateSearchReady,
		SearchStateSearchAgain,
		SearchStateSearchFinished,
		SearchStateSearchFailed,
		SearchStateWrongSearchString
	}

	/// <summary>
	/// Whether the search text is plain text or a regular expression.
	/// </summary>
	public enum FindDialogSearchMode
	{
		SearchModePlainText,
		SearchModeRegularExpression
	}

	/// <summary>
	/// Flags of the optional parts of the find dialog.
	/// </summary>
	[Flags]
	public enum FindDialogDisplayMode
	{
		DisplayModeSearch = 0,
		DisplayModeReplace = 1,
		DisplayModeReplaceAll = 2,
		DisplayModeSearchMode = 4
	}

	/// <summary>
	/// One search request of the find dialog; the handler reports the result in it.
	/// </summary>
	public class TextSearchEventArgs : EventArgs
	{
		public TextSearchEventArgs(string searchText, RichTextBoxFinds options, bool regularExpression, bool firstSearch)
		{
			SearchText = searchText;
			RichTextBoxFindOptions = options;
			RegularExpression = regularExpression;
			FirstSearch = firstSearch;
		}

		public string SearchText { get; private set; }
		public RichTextBoxFinds RichTextBoxFindOptions { get; private set; }
		public bool RegularExpression { get; private set; }
		/// <summary>True for the first search after the search text or the options changed.</summary>
		public bool FirstSearch { get; private set; }
		public bool SearchSucceeded { get; set; }
		/// <summary>True when no further hit was found.</summary>
		public bool SearchFinished { get; set; }
	}

	/// <summary>
	/// One replace request of the find dialog; a replace all reports its count.
	/// </summary>
	public class TextReplaceEventArgs : TextSearchEventArgs
	{
		public TextReplaceEventArgs(string searchText, string replaceText, RichTextBoxFinds options, bool regularExpression, bool replaceAll)
			: base(searchText, options, regularExpression, false)
		{
			ReplaceText = replaceText;
			ReplaceAll = replaceAll;
		}

		public string ReplaceText { get; private set; }
		public bool ReplaceAll { get; private set; }
		public int NumberOfReplaced { get; set; }
	}

	/// <summary>
	/// What a control offers of its find component.
	/// </summary>
	public interface IFindComponent
	{
		event EventHandler<TextSearchEventArgs> TextSearchEventHandler;
		event EventHandler<TextReplaceEventArgs> TextReplaceEventHandler;
		event EventHandler FindDialogClosedEvent;
		RichTextBoxFinds RichTextBoxFindsOptions { get; set; }
		CultureInfo Culture { get; set; }
		void Search(string searchText);
		void Search(string searchText, bool replaceMode);
		void SearchNext(bool reverseMode);
	}

	/// <summary>
	/// Owns the non-modal FindDialog of a control and turns its buttons into search and replace
	/// events, which the control answers.
	/// </summary>
	public class FindComponent : Component, IFindComponent
	{
		private FindDialog m_Dialog;
		private bool m_RegularExpressionMode;

		public event EventHandler<TextSearchEventArgs> TextSearchEventHandler;
		public event EventHandler<TextReplaceEventArgs> TextReplaceEventHandler;
		public event EventHandler FindDialogClosedEvent;

		public FindComponent()
		{
			RichTextBoxFindsOptions = RichTextBoxFinds.None;
			AllowToggleReplaceMode = true;
		}

		/// <summary>The control searched in; its form owns the dialog.</summary>
		public Control ParentControl { get; set; }
		public CultureInfo Culture { get; set; }
		public RichTextBoxFinds RichTextBoxFindsOptions { get; set; }
		public bool AllowDisplayReplaceAll { get; set; }
		public bool AllowToggleReplaceMode { get; set; }
		/// <summary>Results go to the dialog's status bar instead of message boxes.</summary>
		public bool SilenceOption { get; set; }
		/// <summary>The handler of the replace event replaces all itself and reports the count.</summary>
		public bool ProvidesOwnReplaceAllMethod { get; set; }
		public FindDialogDisplayMode CurrentDisplayMode { get; set; }

		/// <summary>Shows the regular expression option in the dialog.</summary>
		public bool RegularExpressionMode
		{
			get { return m_RegularExpressionMode; }
			set
			{
				m_RegularExpressionMode = value;
				CurrentDisplayMode = value ? CurrentDisplayMode | FindDialogDisplayMode.DisplayModeSearchMode
					: CurrentDisplayMode & ~FindDialogDisplayMode.DisplayModeSearchMode;
			}
		}

		/// <summary>The open dialog, or null.</summary>
		public FindDialog Dialog
		{
			get { return m_Dialog; }
		}

		public void Search(string searchText)
		{
			Search(searchText, false);
		}

		/// <summary>
		/// Opens the dialog (in replace mode if asked) with the given text.
		/// </summary>
		public void Search(string searchText, bool replaceMode)
		{
			FindDialogDisplayMode mode = CurrentDisplayMode & ~(FindDialogDisplayMode.DisplayModeReplace | FindDialogDisplayMode.DisplayModeReplaceAll);
			if (replaceMode)
			{
				mode |= FindDialogDisplayMode.DisplayModeReplace;
				if (AllowDisplayReplaceAll)
				{
					mode |= FindDialogDisplayMode.DisplayModeReplaceAll;
				}
			}
			CurrentDisplayMode = mode;
			searchText = searchText ?? string.Empty;
			FindDialog dialog = GetDialog();
			if (searchText.Length > 0 && !dialog.SearchStrings.Items.Contains(searchText))
			{
				dialog.SearchStrings.Items.Add(searchText);
			}
			if (dialog.Visible)
			{
				dialog.UpdateDisplayMode(mode);
				if (searchText.Length > 0)
				{
					dialog.SearchStrings.SelectedItem = searchText;
				}
				dialog.Activate();
			}
			else
			{
				dialog.Show(searchText);
			}
		}

		/// <summary>
		/// Searches again with the dialog's text (F3); opens the dialog when there is none.
		/// </summary>
		public void SearchNext(bool reverseMode)
		{
			if (m_Dialog == null)
			{
				Search(string.Empty);
				return;
			}
			m_Dialog.StartSearchNext(reverseMode);
		}

		/// <summary>
		/// Called by the dialog: raises the search event and moves the dialog to the state that
		/// the answer gives.
		/// </summary>
		internal void OnStartSearch(FindDialogSearchState searchState)
		{
			TextSearchEventArgs args = RaiseSearch(searchState == FindDialogSearchState.SearchStateSearchReady);
			m_Dialog.UpdateSearchState(!args.SearchSucceeded ? FindDialogSearchState.SearchStateSearchFailed
				: args.SearchFinished ? FindDialogSearchState.SearchStateSearchFinished
				: FindDialogSearchState.SearchStateSearchAgain);
		}

		/// <summary>
		/// Called by the dialog: replaces the current hit and searches the next one, or replaces all
		/// and shows the count.
		/// </summary>
		internal void OnStartReplace(FindDialogSearchState searchState, bool replaceAll)
		{
			string replaceText = m_Dialog.ReplaceStrings.Text;
			if (replaceText.Length > 0 && !m_Dialog.ReplaceStrings.Items.Contains(replaceText))
			{
				m_Dialog.ReplaceStrings.Items.Add(replaceText);
			}
			if (!replaceAll)
			{
				if (searchState == FindDialogSearchState.SearchStateSearchAgain)
				{
					RaiseReplace(replaceText, false);
				}
				OnStartSearch(searchState);
				return;
			}
			int count = 0;
			if (ProvidesOwnReplaceAllMethod)
			{
				count = RaiseReplace(replaceText, true).NumberOfReplaced;
			}
			else
			{
				TextSearchEventArgs args = RaiseSearch(true);
				while (args.SearchSucceeded && !args.SearchFinished)
				{
					RaiseReplace(replaceText, false);
					count++;
					args = RaiseSearch(false);
				}
			}
			// The state first: a state change clears the status bar that shows the count.
			m_Dialog.UpdateSearchState(FindDialogSearchState.SearchStateSearchReady);
			m_Dialog.DisplayReplaceResult(count);
		}

		private TextSearchEventArgs RaiseSearch(bool firstSearch)
		{
			string searchText = m_Dialog.SearchStrings.Text;
			if (searchText.Length > 0 && !m_Dialog.SearchStrings.Items.Contains(searchText))
			{
				m_Dialog.SearchStrings.Items.Add(searchText);
			}
			TextSearchEventArgs args = new TextSearchEventArgs(searchText, RichTextBoxFindsOptions,
				m_Dialog.SearchMode == FindDialogSearchMode.SearchModeRegularExpression, firstSearch);
			if (TextSearchEventHandler != null)
			{
				TextSearchEventHandler(this, args);
			}
			return args;
		}

		private TextReplaceEventArgs RaiseReplace(string replaceText, bool replaceAll)
		{
			TextReplaceEventArgs args = new TextReplaceEventArgs(m_Dialog.SearchStrings.Text, replaceText, RichTextBoxFindsOptions,
				m_Dialog.SearchMode == FindDialogSearchMode.SearchModeRegularExpression, replaceAll);
			if (TextReplaceEventHandler != null)
			{
				TextReplaceEventHandler(this, args);
			}
			return args;
		}

		private FindDialog GetDialog()
		{
			if (m_Dialog == null || m_Dialog.IsDisposed)
			{
				m_Dialog = new FindDialog(this);
				Form owner = ParentControl != null ? ParentControl.FindForm() : null;
				if (owner != null)
				{
					m_Dialog.Owner = owner;
				}
				m_Dialog.FormClosed += delegate
				{
					m_Dialog = null;
					if (FindDialogClosedEvent != null)
					{
						FindDialogClosedEvent(this, EventArgs.Empty);
					}
				};
			}
			return m_Dialog;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && m_Dialog != null)
			{
				m_Dialog.Dispose();
			}
			base.Dispose(disposing);
		}
	}
}
