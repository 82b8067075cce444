/*
 * View model for a license page. It holds the name of the document the page loads and builds from
 * it a full path under the application's Resources folder. It also derives a save name tagged with
 * DialogConnector.Obj.DvdId and creates print, save and reload commands around that file. Init
 * must run after LoadDocumentName is set, because only then are the path, save name and commands
 * taken from it; before Init the three commands are null.
 */
using torneTec.SetupGen.MasterSetup.Commands;
using torneTec.SetupGen.MasterSetup.DialogConfiguration;
using torneTec.SetupGen.MasterSetup.Properties;
using System;
using System.ComponentModel;
using System.IO;
using System.Windows.Input;

namespace torneTec.SetupGen.MasterSetup.ViewModels
{
    public class EulaViewModel2 : BaseViewModel, INotifyPropertyChanged
    {
        private bool checkBoxAgreeChecked;
        private string dialogTitle = "";
        private string _nextButtonTooltip;
        private string _eulaPrintTooltip;
        private string _eulaSaveTooltip;

        public string __EulaAgreementText { get; private set; }
        public string ReadFileFullPathName { get; private set; }
        private string loadDocumentName;
        public string LoadDocumentName
        {
            get { return loadDocumentName; }
            set
            {
                if (loadDocumentName == value) return;
                loadDocumentName = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Recomputed from LoadDocumentName on every read.
        /// </summary>
        public string DocumentSaveName => CreateSaveName(LoadDocumentName);

        private String CreateSaveName(String s)
        {
            // Null or empty names, and names of four characters or fewer, come back unchanged.
            String res = LoadDocumentName;
            Int32 splitIndex = 4;
            if (!String.IsNullOrEmpty(s) && s.Length > splitIndex)
            {
                // Inserts before the last four characters, which keeps a three-letter extension
                // and its dot at the end. For eula.rtf, length 8, the tag goes in at position 4,
                // giving eula_, then the DvdId, then .rtf.
                res = s.Insert(s.Length - splitIndex, "_" + DialogConnector.Obj.DvdId);
            }
            return res;
        }

        public ICommand __PrintCommand { get; set; }

        public ICommand __SaveCommand { get; set; }

        public ICommand __RtfReloadCommand { get; set; }

        public string __NextButtonTooltip { get { return _nextButtonTooltip; } set { if (_nextButtonTooltip == value) return; _nextButtonTooltip = value; OnPropertyChanged("__NextButtonTooltip"); } }

        public string __EulaPrintTooltip { get { return _eulaPrintTooltip; } set { if (_eulaPrintTooltip == value) return; _eulaPrintTooltip = value; OnPropertyChanged("__EulaPrintTooltip"); } }

        public string __EulaSaveTooltip { get { return _eulaSaveTooltip; } set { if (_eulaSaveTooltip == value) return; _eulaSaveTooltip = value; OnPropertyChanged("__EulaSaveTooltip"); } }

        public String DialogTitle { get { return dialogTitle; } set { if (dialogTitle == value) return; dialogTitle = value; OnPropertyChanged(); } }

        public bool CheckBoxAgreeChecked
        {
            get { return checkBoxAgreeChecked; }
            set
            {
                if (checkBoxAgreeChecked == value) return;
                checkBoxAgreeChecked = value;
                OnPropertyChanged();
            }
        }

        public EulaViewModel2()
        {
            __EulaAgreementText = Resources.EulaAgreementText;
            __NextButtonTooltip = Resources.Agree_to_the_license_informations_to_proceed;
            __EulaPrintTooltip = Resources.Click_to_print_the_eula;
            __EulaSaveTooltip = Resources.Click_to_save_the_eula;
        }

        public void Init()
        {
            // The path is built by plain string concatenation under the application's base
            // directory.
            var fi = new FileInfo(AppDomain.CurrentDomain.BaseDirectory + "Resources\\" + LoadDocumentName);
            ReadFileFullPathName = fi.FullName;
            __PrintCommand = new PrintCommand(ReadFileFullPathName);
            // The save command gets both the source path and the tagged name from
            // DocumentSaveName.
            __SaveCommand = new SaveCommand(ReadFileFullPathName, DocumentSaveName);
            __RtfReloadCommand = new ReloadCommand(fi);
        }
    }
}
