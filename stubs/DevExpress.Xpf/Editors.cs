// Stand-in for DevExpress WPF editors (not served here): each editor on its WPF counterpart.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace DevExpress.Xpf.Editors
{
  /// <summary>A password box whose text is read and cleared by the caller (WPF's PasswordBox is sealed, so it is hosted).</summary>
  public class PasswordBoxEdit : ContentControl
  {
    private readonly PasswordBox box = new PasswordBox();

    public PasswordBoxEdit()
    {
      this.Content = this.box;
    }

    public string Text
    {
      get { return this.box.Password; }
      set { this.box.Password = value ?? string.Empty; }
    }

    public void Clear()
    {
      this.box.Clear();
    }
  }

  /// <summary>A date picker; DateTime is the picked date, DateTime.MinValue when none.</summary>
  public class DateEdit : DatePicker
  {
    public DateTime DateTime
    {
      get { return this.SelectedDate ?? DateTime.MinValue; }
      set { this.SelectedDate = value; }
    }

    public void Clear()
    {
      this.SelectedDate = null;
    }
  }

  /// <summary>A colour chooser: a drop-down of the named WPF colours, bound through Color.</summary>
  public class PopupColorEdit : ComboBox
  {
    public static readonly DependencyProperty ColorProperty = DependencyProperty.Register("Color", typeof(Color), typeof(PopupColorEdit),
      new FrameworkPropertyMetadata(Colors.Black, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, (d, e) => ((PopupColorEdit)d).SelectedValue = e.NewValue));

    public PopupColorEdit()
    {
      foreach (var property in typeof(Colors).GetProperties())
      {
        Color color = (Color)property.GetValue(null);
        this.Items.Add(new ComboBoxItem { Content = property.Name, Tag = color, Background = new SolidColorBrush(color) });
      }
      this.SelectedValuePath = "Tag";
      this.SelectionChanged += (s, e) => { if (this.SelectedValue is Color c) { this.Color = c; } };
    }

    public Color Color
    {
      get { return (Color)GetValue(ColorProperty); }
      set { SetValue(ColorProperty, value); }
    }
  }
}
