/*
 * Converts between integers and WPF WindowState for bindings, in both directions. Convert falls
 * back to Normal for any unknown input, and ConvertBack falls back to 0.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;

namespace torneTec.FirmwareManager.Gui.Converters
{
    public class IntToWindowStateConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            WindowState state = WindowState.Normal;

            // A null, a boxed long or a string such as "2" fails this test and yields Normal.
            if (value is int)
            {
                int x = (int)value;

                // The defined values are 0 Normal, 1 Minimized and 2 Maximized, so 2 becomes
                // Maximized while 5 or -1 stays Normal.
                if(((IEnumerable)Enum.GetValues(typeof(WindowState))).Cast<int>().Contains(x))
                {
                    state = (WindowState)x;
                }
            }

            return state;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // 0 is the int of WindowState.Normal, so invalid input maps back to Normal.
            int state = 0;
            if(value is WindowState)
            {
                state = (int)value;
            }
            return state;
        }
    }
}
