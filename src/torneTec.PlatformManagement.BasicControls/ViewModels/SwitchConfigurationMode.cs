/*
 * Describes one selectable switch-configuration mode for a board named by a number string, with a
 * tooltip chosen by mode value. The constructor resolves an image path and a resource text from
 * fixed tables for the "DS1403" and "DS633" families. HasToolTip is set only when both are found.
 * IsChecked raises PropertyChanged on every assignment so bound views track selection, while Text
 * and Value are set by the creator and do not notify.
 */
namespace torneTec.PlatformManagement.BasicControls.ViewModels
{
  using System;
  using System.Collections.Generic;
  using System.ComponentModel;

  using torneTec.PlatformManagement.BasicControls.Properties;

  public class SwitchConfigurationMode : INotifyPropertyChanged
  {
    public SwitchConfigurationMode(string ownerDsNumber, byte modeValue)
    {
      this.ToolTipImage = this.GetTooltipImagePath(ownerDsNumber, modeValue);
      this.ToolTipText = this.GetToolTipText(ownerDsNumber, modeValue);
      this.HasToolTip = !string.IsNullOrEmpty(this.ToolTipImage) && !string.IsNullOrEmpty(this.ToolTipText);
    }

    #region DS1403 and DS633X switch configuration and tooltip

    /// <summary>
    /// Mode values each family accepts; a value outside its list gets neither text nor image.
    /// </summary>
    private List<byte> supportedDS1403Modes = new List<byte>() { 1, 2, 5, 6, 7, 8, 9 };
    private List<byte> supportedDS633XModes = new List<byte>() { 1, 2, 3, 8, 9 };

    /// <summary>
    /// DS633 mode 1 is supported but has no text here, so it gets an image path, no text, and
    /// HasToolTip stays false.
    /// </summary>
    private Dictionary<byte, string> ds633X_TooltipResources = new Dictionary<byte, string>() { { 2, Resources.ToolTip_DS633x_Mode2 }, { 3, Resources.ToolTip_DS633x_Mode3 }, { 8, Resources.ToolTip_DS633x_Mode8 }, { 9, Resources.ToolTip_DS633x_Mode9 } };
    private Dictionary<byte, string> ds1403_TooltipResources = new Dictionary<byte, string>() { { 1, Resources.ToolTip_DS1403_Mode1 }, { 2, Resources.ToolTip_DS1403_Mode2 }, { 5, Resources.ToolTip_DS1403_Mode5 }, { 6, Resources.ToolTip_DS1403_Mode6 }, { 7, Resources.ToolTip_DS1403_Mode7 }, { 8, Resources.ToolTip_DS1403_Mode8 }, { 9, Resources.ToolTip_DS1403_Mode9 } };

    private string GetToolTipText(string ownerDsNumber, byte modeValue)
    {
      string result = null;

      if (!string.IsNullOrEmpty(ownerDsNumber))
      {
        // Matching is a case-insensitive substring test, e.g. "ds1403-a" matches; DS1403 is
        // checked first, so a string containing both names uses the DS1403 tables.
        if (ownerDsNumber.ToUpper().Contains("DS1403") && this.supportedDS1403Modes.Contains(modeValue))
        {
          this.ds1403_TooltipResources.TryGetValue(modeValue, out result);
        }
        else if (ownerDsNumber.ToUpper().Contains("DS633") && this.supportedDS633XModes.Contains(modeValue))
        {
          this.ds633X_TooltipResources.TryGetValue(modeValue, out result);
        }
      }

      return result;
    }

    private string GetTooltipImagePath(string ownerDsNumber, byte modeValue)
    {
      string result = null;

      if (!string.IsNullOrEmpty(ownerDsNumber))
      {
        if (ownerDsNumber.ToUpper().Contains("DS1403") && this.supportedDS1403Modes.Contains(modeValue))
        {
          // E.g. mode 5 gives "../Resources/DS1403_SwitchMode5.png", a relative path.
          result = "../Resources/DS1403_SwitchMode" + modeValue + ".png";
        }
        else if (ownerDsNumber.ToUpper().Contains("DS633") && this.supportedDS633XModes.Contains(modeValue))
        {
          result = "../Resources/DS633X_SwitchMode" + modeValue + ".png";
        }
      }

      return result;
    }

    /// <summary>
    /// Gets the tool tip text.
    /// </summary>
    public string ToolTipText { get; private set; }

    /// <summary>
    /// Gets the tool tip image.
    /// </summary>
    public string ToolTipImage { get; private set; }

    /// <summary>
    /// Gets a value indicating whether this instance has tool tip.
    /// </summary>
    /// <value>
    /// 	<c>true</c> if this instance has tool tip; otherwise, <c>false</c>.
    /// </value>
    public bool HasToolTip { get; private set; }
    #endregion

    public string Text { get; set; }

    private bool isChecked = false;

    public bool IsChecked
    {
      get
      {
        return this.isChecked;
      }
      set
      {
        // Notifies even when the value is unchanged.
        this.isChecked = value;

        if (this.PropertyChanged != null)
        {
          this.PropertyChanged(this, new PropertyChangedEventArgs("IsChecked"));
        }
      }
    }

    internal byte Value { get; set; }

    public event PropertyChangedEventHandler PropertyChanged;
  }
}
