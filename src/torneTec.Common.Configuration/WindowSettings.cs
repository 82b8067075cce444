/*
 * Holds window and ribbon layout values in memory, keyed by property name. Each setter stores its
 * value and raises PropertyChanged with that name, even when the value has not changed. A getter
 * for a value never set returns default(T): 0 for sizes and positions, WindowState.Normal for
 * State, false for the ribbon flags. Nothing here reads or writes a settings file.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;

namespace torneTec.Common.Configuration
{
    /// <summary>
    /// A window's position, size and state and its ribbon's state, as the user settings keep them;
    /// a window bound to it follows the values that are read after it was shown.
    /// </summary>
    public class WindowSettings : INotifyPropertyChanged
    {
        /// <summary>
        /// Values are boxed. Each key is set only through its own typed property, so the unboxing
        /// cast in Get always matches its type.
        /// </summary>
        private readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public event PropertyChangedEventHandler PropertyChanged;

        public double Height
        {
            get { return Get<double>("Height"); }
            set { Set("Height", value); }
        }

        public double Width
        {
            get { return Get<double>("Width"); }
            set { Set("Width", value); }
        }

        public double Left
        {
            get { return Get<double>("Left"); }
            set { Set("Left", value); }
        }

        public double Top
        {
            get { return Get<double>("Top"); }
            set { Set("Top", value); }
        }

        public WindowState State
        {
            get { return Get<WindowState>("State"); }
            set { Set("State", value); }
        }

        public bool IsRibbonMinimized
        {
            get { return Get<bool>("IsRibbonMinimized"); }
            set { Set("IsRibbonMinimized", value); }
        }

        public bool RibbonAutoHideMode
        {
            get { return Get<bool>("RibbonAutoHideMode"); }
            set { Set("RibbonAutoHideMode", value); }
        }

        public double SplashWindowLeft
        {
            get { return Get<double>("SplashWindowLeft"); }
            set { Set("SplashWindowLeft", value); }
        }

        public double SplashWindowTop
        {
            get { return Get<double>("SplashWindowTop"); }
            set { Set("SplashWindowTop", value); }
        }

        private T Get<T>(string name)
        {
            object value;
            // An unset Width or Height reads as 0. A window bound before the values are filled in
            // would get that size.
            return values.TryGetValue(name, out value) ? (T)value : default(T);
        }

        private void Set(string name, object value)
        {
            values[name] = value;
            // Raised on the caller's thread every time a value is set.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }
}
