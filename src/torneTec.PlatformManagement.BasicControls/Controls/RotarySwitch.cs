namespace torneTec.PlatformManagement.BasicControls.Controls
{
  using System;
  using System.Drawing;
  using System.Globalization;
  using System.Windows.Forms;
  using System.Windows.Forms.Design;

  /// <summary>
  /// The drop-down of <see cref="UITypeEditors.RotarySwitchTypeEditor"/>: the sixteen positions
  /// 0 to F of a board's rotary switch. Choosing a position sets <see cref="Value"/> and closes the
  /// drop-down.
  /// </summary>
  public class RotarySwitch : ListBox
  {
    private readonly IWindowsFormsEditorService editorService;
    private string value = string.Empty;

    public RotarySwitch(IWindowsFormsEditorService editorService)
    {
      this.editorService = editorService;
      this.BorderStyle = BorderStyle.None;
      this.IntegralHeight = false;
      this.Height = 16 * this.ItemHeight + 4;
      for (int position = 0; position < 16; position++)
      {
        this.Items.Add(position.ToString("X"));
      }
    }

    /// <summary>
    /// The hex digit of the chosen position; a value that is no position keeps its text and
    /// selects none.
    /// </summary>
    public string Value
    {
      get { return this.value; }
      set
      {
        this.value = value ?? string.Empty;
        int position;
        this.SelectedIndex = int.TryParse(this.value, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out position) && position >= 0 && position < 16 ? position : -1;
      }
    }

    protected override void OnClick(EventArgs e)
    {
      base.OnClick(e);
      if (this.SelectedItem != null)
      {
        this.value = (string)this.SelectedItem;
        this.editorService?.CloseDropDown();
      }
    }
  }
}
