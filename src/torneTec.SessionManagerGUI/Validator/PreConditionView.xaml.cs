/*
 * Dialog that lists the restrictions reported by a PreconditionValidator and lets the user check
 * them again.
 */
using torneTec.SessionManager;
using torneTec.SessionManagerGUI.UserMessages;
using System.Collections.ObjectModel;
using System.Windows;

namespace torneTec.SessionManagerGUI.Validator
{
    /// <summary>
    /// Interaction logic for PreConditionView.xaml
    /// </summary>
    public partial class PreConditionView : Window
    {
        readonly PreconditionValidator preconditionValidator;
        /// <summary>
        /// The validator is stored before InitializeComponent, so Restrictions can be read as soon
        /// as the XAML is loaded.
        /// </summary>
        public PreConditionView(PreconditionValidator preconditionValidator)
        {
            this.preconditionValidator = preconditionValidator;
            InitializeComponent();
        }

        private void buttonRefresh_Click(object sender, RoutedEventArgs e)
        {
            // After checking again, the main window updates which functions it restricts.
            preconditionValidator.Refresh();
            ApplicationState.Instance.MainWindowViewModel.ShowRestrictedFunctionality();
        }

        private void buttonOk_Click(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult closes a window shown with ShowDialog and returns true to its
            // caller.
            this.DialogResult = true;
        }

        public ObservableCollection<RestrictionItem> Restrictions
        {
            get
            {
                return preconditionValidator.Restrictions;
            }
        }
    }
}
