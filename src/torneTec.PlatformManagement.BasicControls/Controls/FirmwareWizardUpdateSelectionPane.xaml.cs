/*
 * Presents the firmware update selection control as one wizard step. It gives the wizard a caption
 * from resources, hands itself over as the control to display, and reports a help ID. It also
 * exposes the inner update control so the hosting wizard can set its mode and data context
 * directly.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using torneTec.Common.HelpAccess;
using torneTec.Common.Wizard;
using System.Runtime.CompilerServices;
using torneTec.InterfaceDefinitions.PlatformManagement;

namespace torneTec.PlatformManagement.BasicControls.Controls
{
   /// <summary>
   /// Interaction logic for FirmwareWizardUpdateSelectionPane.xaml
   /// </summary>
   public partial class FirmwareWizardUpdateSelectionPane : UserControl, IWizardCaptionStringProvider, IWizardControlProvider, IHelpIDSupporter
   {
      public FirmwareWizardUpdateSelectionPane()
      {
         InitializeComponent();
      }

      #region IWizardCaptionStringProvider implementation

      public string CaptionString
      {
         get 
         {
            return Properties.Resources.IDS_FIRMWARE_SELECTION_PANE; 
         }
      }

      #endregion

      #region IWizardControlProvider implementation

      public UIElement Control
      {
         get { return this; }
      }

      #endregion

      /// <summary>
      /// Returns the UpdateFirmwareCtrl element declared in the XAML, so it is only usable after
      /// InitializeComponent has run in the constructor.
      /// </summary>
      public Controls.UpdateFirmware.UpdateFirmwareControl SelectionControl
      {
         get { return UpdateFirmwareCtrl; }
      }

      #region IHelpSupporter implementation
      public int HelpID
      {
         // Converts the help ID constant to an int, the type IHelpIDSupporter expects.
         get 
         { return Convert.ToInt32(PlatformManagementHelpIDs.IDS_HELP_FIRMWARE_SELECTION_DIALOG); }
      }

      #endregion
   }
}
