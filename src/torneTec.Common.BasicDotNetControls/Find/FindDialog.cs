using System;
using System.Windows.Forms;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Resources;
using System.ComponentModel;

namespace torneTec.Common.BasicDotNetControls.Find
{
	/// <summary>
	/// Dialog for find and replace operations.
	/// </summary>
	[ToolboxBitmapAttribute(typeof(torneTec.Common.BasicDotNetControls.DSResourceFinder), "torneTec.Common.BasicDotNetControls.Resources.FindNext.ico")]
	public class FindDialog : System.Windows.Forms.Form
	{
		//engineering references
		private StatusBar statusBar;
		private FindComponent m_FindComponent;
		/// <summary>
		/// Gates Search, Replace and Replace all, which act only in SearchReady or SearchAgain.
		/// </summary>
		private FindDialogSearchState m_SearchState;
		/// <summary>
		/// Plain text until the regex checkbox is checked. Only in regex mode is the pattern
		/// validated.
		/// </summary>
		private FindDialogSearchMode m_SearchMode = FindDialogSearchMode.SearchModePlainText;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		private GroupBox m_GroupDirection;
		private RadioButton m_DirectionUp;
		private RadioButton m_DirectionDown;
		private System.Windows.Forms.ComboBox m_ComboSearch;
		private System.Windows.Forms.ComboBox m_ComboReplace;
		private Button m_ReplaceAll;
		private Button m_Replace;
		private Button m_Search;
		private Button m_Cancel;
		private CheckBox m_NoHighlight;
		private CheckBox m_IgnoreCase;
		private CheckBox m_WholeWord;
		private Label m_LabelFind;
		private Label m_LabelReplace;
		private CheckBox m_RegularExpression;
		private ErrorProvider m_ErrorProvider;

		/// <summary>
		/// Constructor of class FindDialog.
		/// </summary>
		/// <param name="findComponent">Reference to FindComponent.</param>
		public FindDialog(FindComponent findComponent)
		{
			// Must be set before the Culture lookups below.
			m_FindComponent = findComponent;

			// Creates the controls with their designer texts, which the localized texts below then
			// replace.
			InitializeComponent();

			// set localized strings
			m_DirectionUp.Text = Properties.Resources.ResourceManager.GetString("FindDialogRadioDirectionUp",
				m_FindComponent.Culture);

			m_GroupDirection.Text = Properties.Resources.ResourceManager.GetString("FindDialogGroupDirection",
				m_FindComponent.Culture);

			m_DirectionDown.Text = Properties.Resources.ResourceManager.GetString("FindDialogRadioDirectionDown",
				m_FindComponent.Culture);

			m_ReplaceAll.Text = Properties.Resources.ResourceManager.GetString("FindDialogReplaceAllButton",
				m_FindComponent.Culture);

			m_Replace.Text = Properties.Resources.ResourceManager.GetString("FindDialogReplaceButton",
				m_FindComponent.Culture);

			m_Search.Text = Properties.Resources.ResourceManager.GetString("FindDialogSearchButton",
				m_FindComponent.Culture);

			m_Cancel.Text = Properties.Resources.ResourceManager.GetString("FindDialogCancelButton",
				m_FindComponent.Culture);

			m_NoHighlight.Text = Properties.Resources.ResourceManager.GetString("FindDialogCheckBoxNoHighlight",
				m_FindComponent.Culture);

			m_IgnoreCase.Text = Properties.Resources.ResourceManager.GetString("FindDialogCheckBoxIgnorCase",
				m_FindComponent.Culture);

			m_WholeWord.Text = Properties.Resources.ResourceManager.GetString("FindDialogCheckBoxWholeWord",
				m_FindComponent.Culture);

			m_LabelFind.Text = Properties.Resources.ResourceManager.GetString("FindDialogComboFindLabel",
				m_FindComponent.Culture);

			m_LabelReplace.Text = Properties.Resources.ResourceManager.GetString("FindDialogComboReplaceLabel",
				m_FindComponent.Culture);

			m_RegularExpression.Text = Properties.Resources.ResourceManager.GetString("FindDialogCheckBoxRegularExpression",
				m_FindComponent.Culture);

			this.Text = Properties.Resources.ResourceManager.GetString("FindDialogDialgCaption",
				m_FindComponent.Culture);

            //Accessibility identifiers
			m_GroupDirection.Name = "dsGroupDirection";
			// Name and AccessibleName get the same fixed identifier, replacing the designer names.
			// It does not depend on the localized Text, so it is the same in every culture.
			m_GroupDirection.AccessibleName = m_GroupDirection.Name;
			m_GroupDirection.AccessibleDescription = "Group box for direction radio buttons";

			m_DirectionUp.Name = "dsDirectionUp";
			m_DirectionUp.AccessibleName = m_DirectionUp.Name;
			m_DirectionUp.AccessibleDescription = "Switches the search direction to up";

			m_DirectionDown.Name = "dsDirectionDown";
			m_DirectionDown.AccessibleName = m_DirectionDown.Name;
			m_DirectionDown.AccessibleDescription = "Switches the search direction to down";

			m_ComboSearch.Name = "dsComboSearch";
			m_ComboSearch.AccessibleName = m_ComboSearch.Name;
			m_ComboSearch.AccessibleDescription = "Text to search for";

			m_ComboReplace.Name = "dsComboReplace";
			m_ComboReplace.AccessibleName = m_ComboReplace.Name;
			m_ComboReplace.AccessibleDescription = "Text which replaces found text";

			m_Replace.Name = "dsReplace";
			m_Replace.AccessibleName = m_Replace.Name;
			m_Replace.AccessibleDescription = "Button to replace found text";

			m_ReplaceAll.Name = "dsReplaceAll";
			m_ReplaceAll.AccessibleName = m_ReplaceAll.Name;
			m_ReplaceAll.AccessibleDescription = "Button to replace all found text";

			m_Search.Name = "dsSearch";
			m_Search.AccessibleName = m_Search.Name;
			m_Search.AccessibleDescription = "Button to start search";

			m_Cancel.Name = "dsCancel";
			m_Cancel.AccessibleName = m_Cancel.Name;
			m_Cancel.AccessibleDescription = "Cancels the search";

			m_NoHighlight.Name = "dsNoHighlight";
			m_NoHighlight.AccessibleName = m_NoHighlight.Name;
			m_NoHighlight.AccessibleDescription = "Checkbox to suppress highlighting of text";

			m_IgnoreCase.Name = "dsIgnoreCase";
			m_IgnoreCase.AccessibleName = m_IgnoreCase.Name;
			m_IgnoreCase.AccessibleDescription = "Checkbox to ignore case during search";

			m_WholeWord.Name = "dsWholeWord";
			m_WholeWord.AccessibleName = m_WholeWord.Name;
			m_WholeWord.AccessibleDescription = "Checkbox to match only whole words";

			m_LabelFind.Name = "dsLabelFind";
			m_LabelFind.AccessibleName = m_LabelFind.Name;
			m_LabelFind.AccessibleDescription = "Label for find operation";

			m_LabelReplace.Name = "dsLabelReplace";
			m_LabelReplace.AccessibleName = m_LabelReplace.Name;
			m_LabelReplace.AccessibleDescription = "Label for replace operation";

			m_RegularExpression.Name = "dsRegularExpression";
			m_RegularExpression.AccessibleName = m_RegularExpression.Name;
			m_RegularExpression.AccessibleDescription = "Checkbox to use regular expressions for search term";

            // create statusBar if silenced
            if (findComponent.SilenceOption)
            {
                // Makes room for the status bar, which docks at the bottom of the form and would
                // otherwise cover the buttons.
                this.Height += 20;
                CreateStatusBar();
            }
		}

		/// <summary>
		/// Returns List of search texts.
		/// </summary>
		[Browsable(false)]
		internal ComboBox SearchStrings
		{
			// Returns the control itself, so callers can read and change its items and text.
			get { return m_ComboSearch; }
		}

		/// <summary>
		/// Returns List of replace texts.
		/// </summary>
		[Browsable(false)]
		internal ComboBox ReplaceStrings
		{
			get { return m_ComboReplace; }
		}

		/// <summary>
		/// Returns the mode we are searching in.
		/// </summary>
		[Browsable(false)]
		internal FindDialogSearchMode SearchMode
		{
			get { return m_SearchMode; }
		}

		/// <summary>
		///        Raises the Load event.
		/// </summary>
		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);

			// Brings the controls in line with the component's flags. Each Checked change below
			// fires its handler, which ORs the same flag in again, so the flags keep their values.
			// Only departures from the designer defaults (Down checked, Ignore case checked) need
			// handling.
			if ((RichTextBoxFinds.Reverse ==
				(m_FindComponent.RichTextBoxFindsOptions & RichTextBoxFinds.Reverse)))
			{
				m_DirectionDown.Checked = false;
				m_DirectionUp.Checked = true;
			}

			if ((RichTextBoxFinds.MatchCase ==
				(m_FindComponent.RichTextBoxFindsOptions & RichTextBoxFinds.MatchCase)))
			{
				m_IgnoreCase.Checked = false;
			}

			if ((RichTextBoxFinds.NoHighlight ==
				(m_FindComponent.RichTextBoxFindsOptions & RichTextBoxFinds.NoHighlight)))
			{
				m_NoHighlight.Checked = true;
			}

			if ((RichTextBoxFinds.WholeWord ==
				(m_FindComponent.RichTextBoxFindsOptions & RichTextBoxFinds.WholeWord)))
			{
				m_WholeWord.Checked = true;
			}

			// Text already in the box lets the dialog start ready.
			if (this.SearchStrings.Text.Length > 0)
			{
				UpdateSearchState(FindDialogSearchState.SearchStateSearchReady);
			}
			else
			{
				UpdateSearchState(FindDialogSearchState.SearchStateSearchNone);
			}

			// Selects the whole text so that typing replaces it.
			m_ComboSearch.SelectAll();
			m_ComboSearch.Focus();
		}

		#region button events
		/// <summary>
		/// Called when replaceAll button is clicked.
		/// </summary>
		/// <param name="sender">ReplaceAll button.</param>
		/// <param name="e"></param>
		private void ReplaceAllClick(object sender, System.EventArgs e)
		{
			CheckSearchText();
			// CheckSearchText moves an invalid pattern to WrongSearchString. Whether the replace
			// runs depends on the stored state alone.
			if (m_SearchState == FindDialogSearchState.SearchStateSearchReady ||
				m_SearchState == FindDialogSearchState.SearchStateSearchAgain)
			{
				m_FindComponent.OnStartReplace(m_SearchState, true);
			}
		}

		/// <summary>
		/// Called when replace button is clicked.
		/// </summary>
		/// <param name="sender">Replace button.</param>
		/// <param name="e"></param>
		private void ReplaceClick(object sender, System.EventArgs e)
		{
			CheckSearchText();
			// As in ReplaceAllClick, the stored state alone decides whether the replace runs.
			if (m_SearchState == FindDialogSearchState.SearchStateSearchReady ||
				m_SearchState == FindDialogSearchState.SearchStateSearchAgain)
			{
				m_FindComponent.OnStartReplace(m_SearchState, false);
			}
		}

		/// <summary>
		/// Called when searchbutton is clicked.
		/// </summary>
		/// <param name="sender">Search button.</param>
		/// <param name="e"></param>
		private void SearchClick(object sender, System.EventArgs e)
		{
			CheckSearchText();
			// As in ReplaceAllClick, the stored state alone decides whether the search runs.
			if (m_SearchState == FindDialogSearchState.SearchStateSearchReady ||
				m_SearchState == FindDialogSearchState.SearchStateSearchAgain)
			{
				m_FindComponent.OnStartSearch(m_SearchState);
			}
		}

		/// <summary>
		/// Called when Cancel button is clicked.
		/// </summary>
		/// <param name="sender">Cancel button</param>
		/// <param name="e"></param>
		private void CancelClick(object sender, System.EventArgs e)
		{
			Close();
		}

		/// <summary>
		/// Called when search direction changes.
		/// </summary>
		/// <param name="sender">Direction radiobuttons.</param>
		/// <param name="e"></param>
		private void OnDirectionChanged(object sender, System.EventArgs e)
		{
			if (m_DirectionDown.Checked)
			{
				// This handler is wired only to the Down button, and it sets Reverse whenever Down
				// is unchecked, so the XOR here clears a flag that is expected to be set. If the
				// flag and the buttons fall out of step, XOR sets Reverse instead of clearing it.
				m_FindComponent.RichTextBoxFindsOptions ^= RichTextBoxFinds.Reverse;
			}
			else
			{
				m_FindComponent.RichTextBoxFindsOptions |= RichTextBoxFinds.Reverse;
			}
		}

		/// <summary>
		/// Called when NoHighlight option is changed.
		/// </summary>
		/// <param name="sender">NoHighlight checkbox.</param>
		/// <param name="e"></param>
		private void OnNoHighlightChanged(object sender, System.EventArgs e)
		{
			if (m_NoHighlight.Checked)
			{
				m_FindComponent.RichTextBoxFindsOptions |= RichTextBoxFinds.NoHighlight;
			}
			else
			{
				// Same rule as the direction handler: XOR clears NoHighlight only because the box
				// was checked and the flag is expected to be set.
				m_FindComponent.RichTextBoxFindsOptions ^= RichTextBoxFinds.NoHighlight;
			}
		}

		/// <summary>
		/// Called when IgnoreCase option is changed.
		/// </summary>
		/// <param name="sender">IgnorCase checkbox.</param>
		/// <param name="e"></param>
		private void OnIgnoreCaseChanged(object sender, System.EventArgs e)
		{
			if (m_IgnoreCase.Checked)
			{
				// Checking Ignore case clears MatchCase by XOR, which relies on MatchCase being
				// set while the box was unchecked.
				m_FindComponent.RichTextBoxFindsOptions ^= RichTextBoxFinds.MatchCase;
			}
			else
			{
				m_FindComponent.RichTextBoxFindsOptions |= RichTextBoxFinds.MatchCase;
			}
		}

		/// <summary>
		/// Called when WholeWord option is changed.
		/// </summary>
		/// <param name="sender">WholeWord checkbox.</param>
		/// <param name="e"></param>
		private void OnWholeWordChanged(object sender, System.EventArgs e)
		{
			if (m_WholeWord.Checked)
			{
				m_FindComponent.RichTextBoxFindsOptions |= RichTextBoxFinds.WholeWord;
			}
			else
			{
				// XOR clears WholeWord only if the flag is set while the box was checked.
				m_FindComponent.RichTextBoxFindsOptions ^= RichTextBoxFinds.WholeWord;
			}
		}

		/// <summary>
		/// Called when RegularExpression option is changed.
		/// </summary>
		/// <param name="sender">RegularExpression checkbox.</param>
		/// <param name="e"></param>
		private void OnRegularExpressionCheckedChanged(object sender, System.EventArgs e)
		{
			if (m_RegularExpression.Checked)
			{
				m_SearchMode = FindDialogSearchMode.SearchModeRegularExpression;
				// Unchecking here runs OnWholeWordChanged, so the WholeWord flag follows the box.
				// Whole-word search does not apply to regular expressions.
				m_WholeWord.Checked = false;
				m_WholeWord.Enabled = false;
			}
			else
			{
				m_SearchMode = FindDialogSearchMode.SearchModePlainText;
				m_WholeWord.Enabled = true;
				// Leaving regex mode restores the box from the WholeWord flag.
				m_WholeWord.Checked = ((int)RichTextBoxFinds.WholeWord ==
					((int)RichTextBoxFinds.WholeWord & (int)m_FindComponent.RichTextBoxFindsOptions)) ? true : false;
			}

			if (this.SearchStrings.Text.Length > 0)
			{
				// The pattern is checked again, because switching regex mode changes whether the
				// text must parse as a regex.
				bool searchTextOk = CheckSearchText();
				if (searchTextOk)
				{
					UpdateSearchState(FindDialogSearchState.SearchStateSearchReady);
				}
				else
				{
					UpdateSearchState(FindDialogSearchState.SearchStateWrongSearchString);
				}
			}
			else
			{
				UpdateSearchState(FindDialogSearchState.SearchStateSearchNone);
			}
		}
		#endregion

		#region KeyEvents
		/// <summary>
		/// Called when a key is pressed.
		/// </summary>
		/// <param name="sender">SearchTextCombo or ReplaceTextComboDirection or CheckBoxes or Direction RadioButtons or buttons.</param>
		/// <param name="e"></param>
		private void FindDialogControlKeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// Plain F3 searches forward and Shift+F3 searches backward. e.Shift is also true when
			// Ctrl or Alt is held with Shift, so those combinations search backward too.
			if (e.KeyCode == Keys.F3 && e.Modifiers == Keys.None)
			{
				e.SuppressKeyPress = true;
				StartSearchByKeyDown(false);
			}

			if (e.KeyCode == Keys.F3 && e.Shift)
			{
				e.SuppressKeyPress = true;
				StartSearchByKeyDown(true);
			}

			if (e.KeyCode == Keys.H && e.Modifiers == Keys.Control)
			{
				// toggle replace if allowed
				if (m_FindComponent.AllowToggleReplaceMode)
					ToggleReplaceMode(true);

				e.SuppressKeyPress = true;
			}

			// Ctrl+F leaves replace mode only while the Replace flag is set, because
			// ToggleReplaceMode(false) flips that flag with XOR and would otherwise turn replace
			// mode on.
			if (e.KeyCode == Keys.F && e.Modifiers == Keys.Control)
			{
				// toggle find if allowed
				if (m_FindComponent.AllowToggleReplaceMode &&
					(int)FindDialogDisplayMode.DisplayModeReplace ==
					((int)FindDialogDisplayMode.DisplayModeReplace &
					(int)m_FindComponent.CurrentDisplayMode))
					ToggleReplaceMode(false);

				e.SuppressKeyPress = true;
			}

			if (e.KeyCode == Keys.Tab)
			{
				// Tab is handled here so that focus wraps and Shift+Tab moves back.
				// SuppressKeyPress keeps the control from acting on the key as well.
				this.SelectNextControl((Control)sender, (e.Modifiers == Keys.Shift) ? false : true, true, true, true);

				e.SuppressKeyPress = true;
			}

			if (e.KeyCode == Keys.Down || e.KeyCode == Keys.Up || e.KeyCode == Keys.Left || e.KeyCode == Keys.Right)
			{
				// Combo boxes keep the arrow keys for their own caret and list. The two direction
				// buttons swap with each other, and other controls move the focus, with Down and
				// Right moving forward.
				if (!(sender is ComboBox))
				{
					RadioButton rb = sender as RadioButton;
					if (rb != null)
					{
						(rb == m_DirectionDown ? m_DirectionUp : m_DirectionDown).Select();
					}
					else
					{
						this.SelectNextControl(
							(Control)sender,
							(e.KeyCode == Keys.Down || e.KeyCode == Keys.Right) ? true : false,
							true, true, true);
					}

					e.SuppressKeyPress = true;
				}
			}

			if (e.KeyCode == Keys.Escape)
			{
				// Escape closes the dialog without suppressing the key.
				this.Close();
			}

			// Raises the form's own KeyDown event with the same arguments, after the handling
			// above.
			base.OnKeyDown(e);
		}
		#endregion

		#region TextChangedEvents
		/// <summary>
		/// Called when the search text has changed.
		/// </summary>
		/// <param name="sender">searchTextCombo</param>
		/// <param name="e"></param>
		private void SearchTextChanged(object sender, EventArgs e)
		{
			// remove error provider hint for search text
			m_ErrorProvider.SetError(m_ComboSearch, "");

			// set right search state
			if (this.SearchStrings.Text.Length > 0)
			{
				// Any text counts as ready, even a pattern that has not been validated yet.
				// Validation happens only when CheckSearchText runs.
				UpdateSearchState(FindDialogSearchState.SearchStateSearchReady);
			}
			else
			{
				UpdateSearchState(FindDialogSearchState.SearchStateSearchNone);
			}
		}
		#endregion

		#region FindDialog method
		/// <summary>
		/// Create a statusbar if search has to be silenced
		/// </summary>
		private void CreateStatusBar()
		{
			statusBar = new StatusBar();

			statusBar.SizingGrip = false;
            StatusBarPanel panel = new StatusBarPanel();
            panel.BorderStyle = StatusBarPanelBorderStyle.Sunken;
			panel.Text = "";
			// Spring makes the single panel fill the bar. IsSilenced and ClearStatusBar use it as
			// Panels[0].
			panel.AutoSize = StatusBarPanelAutoSize.Spring;

            statusBar.ShowPanels = true;
            statusBar.Panels.Add(panel);

            this.Controls.Add(statusBar);
        }

        /// <summary>
        /// Check if search has to be silenced
        /// </summary>
        /// <param name="result">status information</param>
        /// <returns>true - if search has to be silenced</returns>
        private bool IsSilenced(string result)
        {
            if (m_FindComponent.SilenceOption)
            {
                // The status bar exists only if SilenceOption was true when the constructor ran.
                // It must not be switched on later, or this line finds no status bar.
                statusBar.Panels[0].Text = result;
                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// Clears the text of the Statusbar.
        /// </summary>
        private void ClearStatusBar()
        {
            // The status bar exists only in silence mode.
            if (null != statusBar)
            {
                statusBar.Panels[0].Text = string.Empty;
            }
        }

        /// <summary>
		/// Start search when a key is pressed.
		/// 
		/// </summary>
		/// <param name="direction">Search direction. True: reverse search, false: forward search.</param>
		private void StartSearchByKeyDown(bool direction)
		{
			CheckSearchText();
			if (m_SearchState == FindDialogSearchState.SearchStateSearchReady ||
				m_SearchState == FindDialogSearchState.SearchStateSearchAgain)
			{
				// The radio buttons are set first, because their change handler updates the
				// Reverse flag before the search starts.
				CheckSearchDirection(direction);
				m_FindComponent.OnStartSearch(m_SearchState);
			}
		}

		/// <summary>
		/// Checks the searchString; an invalid one moves the search state to WrongSearchString.
		/// </summary>
		/// <returns>true - if searchstring is ok, false - if not.</returns>
		private bool CheckSearchText()
		{
			bool searchTextOk = true;

			// remove error provider hint for search text
			m_ErrorProvider.SetError(m_ComboSearch, "");

			// check if regular expression is valid
			if (m_SearchMode == FindDialogSearchMode.SearchModeRegularExpression)
			{
				string failure = "";
				if (!CheckRegularExpression(m_ComboSearch.Text, ref failure))
				{
					// mark wrong search string
					m_ErrorProvider.SetError(m_ComboSearch, failure);
					UpdateSearchState(FindDialogSearchState.SearchStateWrongSearchString);

					searchTextOk = false;
				}
			}
			return searchTextOk;
		}

		/// <summary>
		/// Checks a regular expression is valid.
		/// </summary>
		/// <param name="searchText">Search text.</param>
		/// <param name="failure">If check wasn't successful, text with information about the failure.</param>
		/// <returns>Returns true if regular expression is valid.</returns>
		private bool CheckRegularExpression(string searchText, ref string failure)
		{
			try
			{
				RegexOptions regOptions = RegexOptions.None;

				// RegexOptions.IgnoreCase is the default case.
				if ((int)RichTextBoxFinds.MatchCase !=
					((int)RichTextBoxFinds.MatchCase & (int)m_FindComponent.RichTextBoxFindsOptions))
				{
					// A regex ignores case unless MatchCase is set, matching the Ignore case
					// checkbox.
					regOptions |= RegexOptions.IgnoreCase;
				}

				if ((int)RichTextBoxFinds.Reverse ==
					((int)RichTextBoxFinds.Reverse & (int)m_FindComponent.RichTextBoxFindsOptions))
				{
					// Reverse maps to RightToLeft, so the pattern is compiled with the direction
					// the dialog shows.
					regOptions |= RegexOptions.RightToLeft;
				}

				// The regex is built only for validation. An invalid pattern throws
				// ArgumentException, and its message becomes the error hint.
				Regex regexTest = new Regex(searchText, regOptions);
			}
			catch (ArgumentException exception)
			{
				failure = exception.Message;
				return false;
			}

			return true;
		}

		/// <summary>
		/// Sets all needs to continue search after pressing search button again (F3/F4/Shift+F3)
		/// </summary>
		/// <param name="_reverseMode">True: backwards search, false: forwards</param>
		[Browsable(false)]
		internal void StartSearchNext(bool _reverseMode)
		{
			CheckSearchText();
			// The direction is applied before the search, for the same reason as in
			// StartSearchByKeyDown.
			CheckSearchDirection(_reverseMode);

			if (m_SearchState == FindDialogSearchState.SearchStateSearchAgain ||
				m_SearchState == FindDialogSearchState.SearchStateSearchReady)
			{
				m_FindComponent.OnStartSearch(m_SearchState);
			}
			else
			{
				// With no text or an invalid pattern there is nothing to search, so the dialog is
				// restored from minimized to let the user fix the text.
				WindowState = FormWindowState.Normal;
			}
		}

		/// <summary>
		/// Open dialog for search and replace operations (Ctrl + H)
		/// </summary>
		/// <param name="searchText">Initial text to search for</param>
		[Browsable(false)]
		internal void Show(string searchText)
		{
			//initial settings
			UpdateDisplayMode(m_FindComponent.CurrentDisplayMode);
			// The state is reset before a search text is selected. Selecting a text changes the
			// combo text, which moves the state to SearchReady through SearchTextChanged.
			UpdateSearchState(FindDialogSearchState.SearchStateSearchNone);

			// searchText must not be null.
			if (0 != searchText.Length)
			{
				m_ComboSearch.SelectedItem = searchText;
			}
			else if (m_ComboSearch.Items.Count > 0)
			{
				// select last known search text otherwise
				m_ComboSearch.SelectedIndex = m_ComboSearch.Items.Count - 1;
			}

			//non-modal dialog
			base.Show();

			// The focus is set after base.Show, because a hidden control cannot take the focus.
			m_ComboSearch.Focus();
		}

		/// <summary>
		/// Displays the number of replaces in a messagebox or the statusbar if search is silenced
		/// </summary>
		/// <param name="resultNumber">Number of replaced texts</param>
		[Browsable(false)]
		internal void DisplayReplaceResult(int resultNumber)
		{
			// Only counts above 1 get a plural. For example, 3 gives "3 occurrences replaced",
			// while 1 and 0 give "1 occurrence replaced" and "0 occurrence replaced".
			string text = " occurrence";

			if (1 < resultNumber)
			{
				text += "s";
			}

			text = resultNumber.ToString() + text + " replaced";

            // if search is silenced write the result in the statusbar, otherwise show it in a message box
            if (false == IsSilenced(text))
            {
                MessageBox.Show(text);
            }
        }
		
		/// <summary>
		/// Check radio buttons for search direction depending on search direction given as parameter
		/// </summary>
		/// <param name="_reverseMode">Search direction (true/false)</param>
		private void CheckSearchDirection(bool _reverseMode)
		{
			if (_reverseMode)
			{
				m_DirectionUp.Checked = true;
				m_DirectionDown.Checked = false;
			}
			else
			{
				m_DirectionUp.Checked = false;
				m_DirectionDown.Checked = true;
			}
		}

		/// <summary>
		/// Toggle the controls between find and replace mode
		/// </summary>
		/// <param name="replaceMode">bool replaceMode</param>
		private void ToggleReplaceMode(bool replaceMode)
		{
			// get initial settings from findComponent
			FindDialogDisplayMode displayMode = m_FindComponent.CurrentDisplayMode;

			// Leaving replace mode flips the Replace flag with XOR, so callers may pass false only
			// while the flag is set. ReplaceAll stays in the flags but remains hidden, since
			// UpdateDisplayMode shows it only together with Replace.
			if (replaceMode)
			{
				// show replaceComboBox
				displayMode |= FindDialogDisplayMode.DisplayModeReplace;

				// if permitted, show replaceAll button
				if (m_FindComponent.AllowDisplayReplaceAll)
				{
					displayMode |= FindDialogDisplayMode.DisplayModeReplaceAll;
				}
			}
			else
			{
				// show only search ComboBox
				displayMode ^= FindDialogDisplayMode.DisplayModeReplace;
			}

			UpdateDisplayMode(displayMode);
		}

		/// <summary>
		/// Updates the display of the dialog.
		/// </summary>
		/// <param name="displayMode">Flags with display settings.</param>
		[Browsable(false)]
		internal void UpdateDisplayMode(FindDialogDisplayMode displayMode)
		{
			// Every optional control is hidden first, then the flags decide what is shown. The
			// flags are stored on the component so that later toggles start from them.
			this.SuspendLayout();

			//store current settings
			m_FindComponent.CurrentDisplayMode = displayMode;

			// set default settings
			m_ComboReplace.Visible = false;
			m_LabelReplace.Visible = false;
			m_Replace.Visible = false;
			m_ReplaceAll.Visible = false;
			m_RegularExpression.Visible = false;

			// react on changes
			if ((int)FindDialogDisplayMode.DisplayModeReplace ==
				((int)FindDialogDisplayMode.DisplayModeReplace & (int)displayMode))
			{
				// show replaceComboBox
				m_ComboReplace.Visible = true;
				m_LabelReplace.Visible = true;
				m_Replace.Visible = true;

				// Replace all can appear only together with Replace.
				if ((int)FindDialogDisplayMode.DisplayModeReplaceAll ==
					((int)FindDialogDisplayMode.DisplayModeReplaceAll & (int)displayMode))
				{
					// show replaceAll button
					m_ReplaceAll.Visible = true;
				}
			}

			// react on changes to searchmode
			if ((int)FindDialogDisplayMode.DisplayModeSearchMode ==
				((int)FindDialogDisplayMode.DisplayModeSearchMode & (int)displayMode))
			{
				// show regular expression checkbox
				m_RegularExpression.Visible = true;

				// disable wholeword option, because regular expressions override wholewordsearch
				if (m_RegularExpression.Checked)
				{
					// This applies only when regex mode is already on. The checkbox handler covers
					// later changes.
					m_WholeWord.Checked = false;
					m_WholeWord.Enabled = false;
				}
			}

			this.ResumeLayout();
		}

		/// <summary>
		/// Updates the searchstate.
		/// </summary>
		/// <param name="searchState">indicates next action</param>
		[Browsable(false)]
		internal void UpdateSearchState(FindDialogSearchState searchState)
		{
			// Every state change clears the previous result text first. Finished and Failed then
			// write their own text.
			String text = string.Empty;

            // clear statusbar if it is there
            ClearStatusBar();

			switch (searchState)
			{
				// The replace buttons need a ready state. Search depends only on whether the box
				// holds text.
				case FindDialogSearchState.SearchStateSearchNone:
					m_Replace.Enabled = false;
					m_ReplaceAll.Enabled = false;

					// set enabled property to true if search text is available, otherwise false
					m_Search.Enabled = (m_ComboSearch.Text != string.Empty) ? true : false;
					break;

				case FindDialogSearchState.SearchStateSearchReady:
					m_Replace.Enabled = true;
					m_ReplaceAll.Enabled = true;
					m_Search.Enabled = true;

					// reset search button text to localized version if changed by search states below
					m_Search.Text = Properties.Resources.ResourceManager.GetString("FindDialogSearchButton",
						m_FindComponent.Culture);
					break;

				// Finished and Failed show their message and are then stored as SearchReady, so
				// the next click starts a new search. Neither changes which buttons are enabled.
				case FindDialogSearchState.SearchStateSearchFinished:
                    // reset search button text to localized version if changed by search states below
					m_Search.Text = Properties.Resources.ResourceManager.GetString("FindDialogSearchButton",
						m_FindComponent.Culture);

					// Show info and reset search field
					text = Properties.Resources.ResourceManager.GetString("FindDialogMessageBoxSearchFinished",
						m_FindComponent.Culture);

					// if search is silenced, write text into statusbar, otherwise show it as message box
					if (false == IsSilenced(text))
					{
						// The process name is used as the caption of the message box.
						MessageBox.Show(text, System.Diagnostics.Process.GetCurrentProcess().ProcessName,
							MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
					}

					// set right search state
					searchState = FindDialogSearchState.SearchStateSearchReady;
					break;

				case FindDialogSearchState.SearchStateSearchFailed:
					// show info and reset statefield to "SearchReady" state
					text = Properties.Resources.ResourceManager.GetString("FindDialogMessageBoxSearchFailed",
						m_FindComponent.Culture);

					// The search text follows the message after a blank line.
					text += "\n\n" + m_ComboSearch.Text;

					// if search is silenced, write text into statusbar, otherwise show it as message box
					if (false == IsSilenced(text))
					{
						MessageBox.Show(text, System.Diagnostics.Process.GetCurrentProcess().ProcessName,
							MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
					}

					// set right search state
					searchState = FindDialogSearchState.SearchStateSearchReady;
					break;

				// After a hit the Search button shows its "next" label. SearchReady and
				// SearchFinished set it back.
				case FindDialogSearchState.SearchStateSearchAgain:
					// change search button label to "search next"
					m_Search.Text = Properties.Resources.ResourceManager.GetString("FindDialogSearchButtonNext",
						m_FindComponent.Culture);
					break;

				// Only moves the focus. The error hint itself is set by CheckSearchText.
				case FindDialogSearchState.SearchStateWrongSearchString:
					m_ComboSearch.Focus();
					break;

				// Other states are stored without touching any control.
				default:
					break;
			}

			// set search state
			m_SearchState = searchState;
		}
		#endregion

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					// components holds the error provider. Child controls, including the status
					// bar, are disposed with the form.
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FindDialog));
			this.m_GroupDirection = new System.Windows.Forms.GroupBox();
			this.m_DirectionUp = new System.Windows.Forms.RadioButton();
			this.m_DirectionDown = new System.Windows.Forms.RadioButton();
			this.m_ComboSearch = new System.Windows.Forms.ComboBox();
			this.m_ComboReplace = new System.Windows.Forms.ComboBox();
			this.m_ReplaceAll = new System.Windows.Forms.Button();
			this.m_Replace = new System.Windows.Forms.Button();
			this.m_Search = new System.Windows.Forms.Button();
			this.m_Cancel = new System.Windows.Forms.Button();
			this.m_NoHighlight = new System.Windows.Forms.CheckBox();
			this.m_IgnoreCase = new System.Windows.Forms.CheckBox();
			this.m_WholeWord = new System.Windows.Forms.CheckBox();
			this.m_LabelFind = new System.Windows.Forms.Label();
			this.m_LabelReplace = new System.Windows.Forms.Label();
			this.m_RegularExpression = new System.Windows.Forms.CheckBox();
			this.m_ErrorProvider = new System.Windows.Forms.ErrorProvider(this.components);
			this.m_GroupDirection.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).BeginInit();
			this.SuspendLayout();
			// 
			// m_GroupDirection
			// 
			this.m_GroupDirection.Controls.Add(this.m_DirectionUp);
			this.m_GroupDirection.Controls.Add(this.m_DirectionDown);
			this.m_GroupDirection.Location = new System.Drawing.Point(13, 9);
			this.m_GroupDirection.Name = "m_GroupDirection";
			this.m_GroupDirection.Size = new System.Drawing.Size(91, 70);
			this.m_GroupDirection.TabIndex = 2;
			this.m_GroupDirection.TabStop = false;
			this.m_GroupDirection.Text = "Direction";
			// 
			// m_DirectionUp
			// 
			this.m_DirectionUp.AutoSize = true;
			this.m_DirectionUp.Location = new System.Drawing.Point(16, 19);
			this.m_DirectionUp.Name = "m_DirectionUp";
			this.m_DirectionUp.Size = new System.Drawing.Size(39, 17);
			this.m_DirectionUp.TabIndex = 1;
			this.m_DirectionUp.Text = "&Up";
			this.m_DirectionUp.UseVisualStyleBackColor = true;
			this.m_DirectionUp.KeyDown += new System.Windows.Forms.KeyEventHandler(this.FindDialogControlKeyDown);
			// 
			// m_DirectionDown
			// 
			this.m_DirectionDown.AutoSize = true;
			this.m_DirectionDown.Checked = true;
			this.m_DirectionDown.Location = new System.Drawing.Point(16, 43);
			this.m_DirectionDown.Name = "m_DirectionDown";
			this.m_DirectionDown.Size = new System.Drawing.Size(53, 17);
			this.m_DirectionDown.TabIndex = 0;
			this.m_DirectionDown.TabStop = true;
			this.m_DirectionDown.Text = "&Down";
			this.m_DirectionDown.UseVisualStyleBackColor = true;
			this.m_DirectionDown.CheckedChanged += new System.EventHandler(this.OnDirectionChanged);
			this.m_DirectionDown.KeyDown += new System.Windows.Forms.KeyEventHandler(this.FindDialogControlKeyDown);
			// 
			// m_ComboSearch
			// 
			this.m_ComboSearch.FormattingEnabled = true;
			this.m_ComboSearch.Location = new System.Drawing.Point(173, 24);
			this.m_ComboSearch.Name = "m_ComboSearch";
			this.m_ComboSearch.Size = new System.Drawing.Size(275, 21);
			this.m_ComboSearch.TabIndex = 0;
			this.m_ComboSearch.KeyDown += new System.Windows.Forms.KeyEventHandler(this.FindDialogControlKeyDown);
			this.m_ComboSearch.TextChanged += new System.EventHandler(this.SearchTextChanged);
			// 
			// m_ComboReplace
			// 
			this.m_ComboReplace.FormattingEnabled = true;
			this.m_ComboReplace.Location = new System.Drawing.Point(173, 50);
			this.m_ComboReplace.Name = "m_ComboReplace";
			this.m_ComboReplace.Size = new System.Drawing.Size(275, 21);
			this.m_ComboReplace.TabIndex = 1;
			this.m_ComboReplace.KeyDown += new System.Windows.Forms.KeyEventHandler(this.FindDialogControlKeyDown);
			// 
			// m_ReplaceAll
			// 
			this.m_ReplaceAll.Location = new System.Drawing.Point(65, 117);
			this.m_ReplaceAll.Name = "m_ReplaceAll";
			this.m_ReplaceAll.Size = new System.Drawing.Size(75, 23);
			this.m_ReplaceAll.TabIndex = 7;
			this.m_ReplaceAll.Text = "Replace &all";
			this.m_ReplaceAll.UseVisualStyleBackColor = true;
			this.m_ReplaceAll.Click += new System.EventHandler(this.ReplaceAllClick);
			this.m_ReplaceAll.KeyDown += new System.Windows.Forms.KeyEventHandler(this.FindDialogControlKeyDown);
			// 
			// m_Replace
			// 
			this.m_Replace.Location = new System.Drawing.Point(168, 117);
			this.m_Replace.Name = "m_Replace";
			this.m_Replace.Size = new System.Drawing.Size(75, 23);
			this.m_Replace.TabIndex = 8;
			this.m_Replace.Text = "&Replace";
			this.m_Replace.UseVisualStyleBackColor = true;
			this.m_Replace.Click += new System.EventHandler(this.ReplaceClick);
			this.m_Replace.KeyDown += new System.Windows.Forms.KeyEventHandler(this.FindDialogControlKeyDown);
			// 
			// m_Search
			// 
			this.m_Search.Location = new System.Drawing.Point(271, 117);
			this.m_Search.Name = "m_Search";
			this.m_Search.Size = new System.Drawing.Size(75, 23);
			this.m_Search.TabIndex = 9;
			this.m_Search.Text = "&Find";
			this.m_Search.UseVisualStyleBackColor = true;
			this.m_Search.Click += new System.EventHandler(this.SearchClick);
			this.m_Search.KeyDown += new System.Windows.Forms.KeyEventHandler(this.FindDialogControlKeyDown);
			// 
			// m_Cancel
			// 
			this.m_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.m_Cancel.Location = new System.Drawing.Point(374, 117);
			this.m_Cancel.Name = "m_Cancel";
			this.m_Cancel.Size = new System.Drawing.Size(75, 23);
			this.m_Cancel.TabIndex = 10;
			this.m_Cancel.Text = "Cancel";
			this.m_Cancel.UseVisualStyleBackColor = true;
			this.m_Cancel.Click += new System.EventHandler(this.CancelClick);
			this.m_Cancel.KeyDown += new System.Windows.Forms.KeyEventHandler(this.FindDialogControlKeyDown);
			// 
			// m_NoHighlight
			// 
			this.m_NoHighlight.AutoSize = true;
			this.m_NoHighlight.Location = new System.Drawing.Point(159, 94);
			this.m_NoHighlight.Name = "m_NoHighlight";
			this.m_NoHighlight.Size = new System.Drawing.Size(82, 17);
			this.m_NoHighlight.TabIndex = 4;
			this.m_NoHighlight.Text = "No &highlight";
			this.m_NoHighlight.UseVisualStyleBackColor = true;
			this.m_NoHighlight.CheckedChanged += new System.EventHandler(this.OnNoHighlightChanged);
			this.m_NoHighlight.KeyDown += new System.Windows.Forms.KeyEventHandler(this.FindDialogControlKeyDown);
			// 
			// m_IgnoreCase
			// 
			this.m_IgnoreCase.AutoSize = true;
			this.m_IgnoreCase.Checked = true;
			this.m_IgnoreCase.CheckState = System.Windows.Forms.CheckState.Checked;
			this.m_IgnoreCase.Location = new System.Drawing.Point(264, 94);
			this.m_IgnoreCase.Name = "m_IgnoreCase";
			this.m_IgnoreCase.Size = new System.Drawing.Size(82, 17);
			this.m_IgnoreCase.TabIndex = 5;
			this.m_IgnoreCase.Text = "&Ignore case";
			this.m_IgnoreCase.UseVisualStyleBackColor = true;
			this.m_IgnoreCase.CheckedChanged += new System.EventHandler(this.OnIgnoreCaseChanged);
			this.m_IgnoreCase.KeyDown += new System.Windows.Forms.KeyEventHandler(this.FindDialogControlKeyDown);
			// 
			// m_WholeWord
			// 
			this.m_WholeWord.AutoSize = true;
			this.m_WholeWord.Location = new System.Drawing.Point(370, 94);
			this.m_WholeWord.Name = "m_WholeWord";
			this.m_WholeWord.Size = new System.Drawing.Size(83, 17);
			this.m_WholeWord.TabIndex = 6;
			this.m_WholeWord.Text = "&Whole word";
			this.m_WholeWord.UseVisualStyleBackColor = true;
			this.m_WholeWord.CheckedChanged += new System.EventHandler(this.OnWholeWordChanged);
			this.m_WholeWord.KeyDown += new System.Windows.Forms.KeyEventHandler(this.FindDialogControlKeyDown);
			// 
			// m_LabelFind
			// 
			this.m_LabelFind.AutoSize = true;
			this.m_LabelFind.Location = new System.Drawing.Point(135, 29);
			this.m_LabelFind.Name = "m_LabelFind";
			this.m_LabelFind.Size = new System.Drawing.Size(27, 13);
			this.m_LabelFind.TabIndex = 11;
			this.m_LabelFind.Text = "&Find";
			// 
			// m_LabelReplace
			// 
			this.m_LabelReplace.AutoSize = true;
			this.m_LabelReplace.Location = new System.Drawing.Point(115, 54);
			this.m_LabelReplace.Name = "m_LabelReplace";
			this.m_LabelReplace.Size = new System.Drawing.Size(47, 13);
			this.m_LabelReplace.TabIndex = 12;
			this.m_LabelReplace.Text = "R&eplace";
			// 
			// m_RegularExpression
			// 
			this.m_RegularExpression.AutoSize = true;
			this.m_RegularExpression.Location = new System.Drawing.Point(29, 94);
			this.m_RegularExpression.Name = "m_RegularExpression";
			this.m_RegularExpression.Size = new System.Drawing.Size(116, 17);
			this.m_RegularExpression.TabIndex = 3;
			this.m_RegularExpression.Text = "Regular e&xpression";
			this.m_RegularExpression.UseVisualStyleBackColor = true;
			this.m_RegularExpression.CheckedChanged += new System.EventHandler(this.OnRegularExpressionCheckedChanged);
			this.m_RegularExpression.KeyDown += new System.Windows.Forms.KeyEventHandler(this.FindDialogControlKeyDown);
			// 
			// m_ErrorProvider
			// 
			this.m_ErrorProvider.ContainerControl = this;
			// 
			// FindDialog
			// 
			this.AcceptButton = this.m_Search;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.m_Cancel;
			this.ClientSize = new System.Drawing.Size(462, 147);
			this.Controls.Add(this.m_RegularExpression);
			this.Controls.Add(this.m_LabelReplace);
			this.Controls.Add(this.m_LabelFind);
			this.Controls.Add(this.m_WholeWord);
			this.Controls.Add(this.m_IgnoreCase);
			this.Controls.Add(this.m_NoHighlight);
			this.Controls.Add(this.m_Cancel);
			this.Controls.Add(this.m_Search);
			this.Controls.Add(this.m_Replace);
			this.Controls.Add(this.m_ReplaceAll);
			this.Controls.Add(this.m_ComboReplace);
			this.Controls.Add(this.m_ComboSearch);
			this.Controls.Add(this.m_GroupDirection);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FindDialog";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Find";
			this.m_GroupDirection.ResumeLayout(false);
			this.m_GroupDirection.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}
