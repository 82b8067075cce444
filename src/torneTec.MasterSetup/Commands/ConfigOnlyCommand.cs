using System;
using System.IO;
using System.Windows;
using torneTec.SetupGen.MasterSetup.Base.CmdLine;
using torneTec.SetupGen.MasterSetup.Commands.Base;
using torneTec.SetupGen.MasterSetup.DialogConfiguration;
using torneTec.SetupGen.MasterSetup.Helper.Dialog;
using torneTec.SetupGen.MasterSetup.Helper.Extensions;
using torneTec.SetupGen.MasterSetup.Main.Session;
using torneTec.SetupGen.MasterSetup.ViewModels;
using Tornetec.SetupGen.Logging;
using FirstFloor.ModernUI.Presentation;
using Microsoft.Win32;
using Properties=torneTec.SetupGen.MasterSetup.Properties;

namespace torneTec.SetupGen.MasterSetup.Commands
{
    /// <summary>
    /// Command to save config only
    /// </summary>
    /// <seealso cref="torneTec.SetupGen.MasterSetup.Commands.Base.BaseCommand" />
    /// <seealso cref="System.Windows.Input.ICommand" />
    public class ConfigOnlyCommand : BaseCommand, System.Windows.Input.ICommand
    {
        #region Implementation of ICommand

        /// <summary>
        /// Executes the given parameter.
        /// </summary>
        /// <param name="parameter">The parameter.</param>
        public void Execute(object parameter)
        {

#if DEBUG
            Logger.Instance.LogWarningMessage("User pressed 'Only configure' button.");
#endif

            FileInfo fileInfo = null;

            if (DialogConnector.Obj.SaveDataToCore())
            {
                if (!string.IsNullOrEmpty(MsCmdLineStates.LoadFileName))
                {
                    fileInfo = new FileInfo(MsCmdLineStates.LoadFileName);
                }

                try
                {
                    if (fileInfo!=null && fileInfo.Exists && fileInfo.IsReadOnly)
                    {
                        fileInfo.IsReadOnly=false;
                    }
                }
                catch (Exception)
                {
                }
                

                fileInfo = fileInfo.OpenSaveFileDialog("ini files (*.ini)|*.ini|All files (*.*)|*.*");
                

                if (fileInfo != null)
                {
                    if (MasterSetupSession.Instance.WriteMasterSetupUnattendedIniFile(fileInfo.FullName))
                    {
                        DsModernDialog.ShowMessage(
                            string.Format(Properties.Resources.File_saved,fileInfo.Name), 
                            Properties.Resources.File_successful_saved, 
                            MessageBoxButton.OK);
                    }
                    else
                    {
                        DsModernDialog.ShowMessage(
                            String.Format(Properties.Resources.File_not_saved), Properties.Resources.Fail_to_save_file, MessageBoxButton.OK);
                    }
                }
            }
        }

        #endregion
    }
}
