/*
 * Modal WPF dialog for entering a nonnegative duration as days, hours and minutes, with the window
 * as its own DataContext. Every text change runs Validate, which parses the raw text box contents
 * and publishes InputIsValid and ErrorMessage through PropertyChanged. The button pushes the three
 * text box bindings into their sources, keeps the dialog open on a zero span, and otherwise closes
 * it with DialogResult true. Callers then read OverallTimeSpan or OverallSeconds.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using torneTec.InstallationManager.Licensing.Properties;

namespace torneTec.InstallationManager.Licensing.Views
{
    /// <summary>
    /// Interaction logic for EnterTimeSpanDialog.xaml
    /// </summary>
    public partial class EnterTimeSpanDialog : Window, INotifyPropertyChanged
    {
        public EnterTimeSpanDialog(int days, int hours, int minutes)
        {
            InitializeComponent();

            // Negative arguments are clamped, so days -3 starts as 0.
            Days = Math.Max(0, days);
            Hours = Math.Max(0, hours);
            Minutes = Math.Max(0, minutes);

            DataContext = this;
        }


        public int Days { get; set; }
        public int Hours { get; set; }
        public int Minutes { get; set; }

        public uint OverallSeconds
        {
            get
            {
                // The TimeSpan constructor throws ArgumentOutOfRangeException if the values exceed
                // the TimeSpan range.
                TimeSpan span = new TimeSpan(Days, Hours, Minutes, 0);

                // Seconds are always zero here, so the cast drops no fraction; 1 day, 2 hours and
                // 30 minutes gives 86400 + 7200 + 1800 = 95400.
                return (uint)span.TotalSeconds;
            }
        }

        public TimeSpan OverallTimeSpan
        {
            get
            {
                return new TimeSpan(Days, Hours, Minutes, 0);
            }
        }

        public string ErrorMessage { get; private set; }


        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion

        private void ButtonClick(object sender, RoutedEventArgs e)
        {
            ErrorMessage = string.Empty;

            // Forces the typed text into the bound properties now, so the check below sees what is
            // on screen rather than the last committed values.
            TextBoxDays.GetBindingExpression(TextBox.TextProperty)?.UpdateSource();
            TextBoxHours.GetBindingExpression(TextBox.TextProperty)?.UpdateSource();
            TextBoxMinutes.GetBindingExpression(TextBox.TextProperty)?.UpdateSource();

            // A span of 0/0/0 keeps the dialog open; the notification is raised by hand because
            // the ErrorMessage setter raises none.
            if (OverallTimeSpan <= TimeSpan.FromSeconds(0))
            {
                ErrorMessage = Properties.Resources.EnterTimeSpanDialog_ButtonClick_EnterValuesForNonEmptyTimeInterval;
                OnPropertyChanged(nameof(ErrorMessage));

                e.Handled = true;
                return;
            }

            DialogResult = true;
        }

        /// <summary>
        /// Starts true and changes only in Validate.
        /// </summary>
        private bool inputIsValid = true;

        private void Validate()
        {
            ErrorMessage = string.Empty;
            inputIsValid = true;
            int days;
            int hours;
            int minutes;

            // Fields are checked in order and only the first failure is reported, so an invalid
            // days value hides an invalid hours value.
            if (!int.TryParse(TextBoxDays.Text, out days) || days < 0)
            {
                inputIsValid = false;
                ErrorMessage = "Value for Days must be a nonnegative number.";
            }
            else if (!int.TryParse(TextBoxHours.Text, out hours) || hours < 0)
            {
                inputIsValid = false;
                ErrorMessage = "Value for Hours must be a nonnegative number.";
            }
            else if (!int.TryParse(TextBoxMinutes.Text, out minutes) || minutes < 0)
            {
                inputIsValid = false;
                ErrorMessage = "Value for Minutes must be a nonnegative number.";
            }
            else
            {
                try
                {
                    TimeSpan span = new TimeSpan(days, hours, minutes, 0);

                    // A zero span only sets the message; inputIsValid stays true, and ButtonClick
                    // repeats this check before closing.
                    if (span <= TimeSpan.FromSeconds(0))
                    {
                        ErrorMessage = Properties.Resources.EnterTimeSpanDialog_ButtonClick_EnterValuesForNonEmptyTimeInterval;
                    }
                }
                catch (Exception ex)
                {
                    inputIsValid = false;
                    ErrorMessage = "Values do not define a valid time span: " + ex.Message;
                }
            }

            OnPropertyChanged(nameof(InputIsValid));
            OnPropertyChanged(nameof(ErrorMessage));
        }

        private void WindowLoaded(object sender, RoutedEventArgs e)
        {
        }

        private void TextBoxGotFocus(object sender, RoutedEventArgs e)
        {
            // Selecting all lets typing replace the whole value; the mouse capture handler below
            // does the same when a click focuses the box.
            if (sender is TextBox textBox)
            {
                textBox.SelectAll();
            }
        }

        private void TextBoxGotMouseCapture(object sender, MouseEventArgs e)
        {
            if (sender is TextBox textBox)
            {
                textBox.SelectAll();
            }
        }

        private void TextBoxTextChanged(object sender, TextChangedEventArgs e)
        {
            Validate();
        }

        public bool InputIsValid
        {
            get
            {
                return inputIsValid;
            }
        }
    }
}
