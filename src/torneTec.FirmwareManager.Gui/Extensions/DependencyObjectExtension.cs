using System;
using System.Windows;

namespace torneTec.FirmwareManager.Gui.Extensions
{
    /// <summary>
    /// Erweiterte Eigenschaften (Attached Properties) für <see cref="DependencyObject"/>.
    /// </summary>
    public sealed class DependencyObjectExtension
    {
        /// <summary>
        /// Bezeichner für die Anfügbarkeitseigenschaft <see cref="ControlHeightProperty"/>.
        /// </summary>
        public static readonly DependencyProperty ControlHeightProperty;

        /// <summary>
        /// Bezeichner für die Anfügbarkeitseigenschaft <see cref="IsContentFocusedProperty"/>.
        /// </summary>
        public static readonly DependencyProperty IsContentFocusedProperty;

        /// <summary>
        /// Initialisiert statische Daten oder führt Aktionen aus, die einmalig vor
        /// dem Erstellen der ersten Instanz oder ersten statischen Referenz ausgeführt werden. 
        /// </summary>
        static DependencyObjectExtension()
        {
            // Both attached properties are registered once, in the static constructor, before any
            // Get or Set call can reach them. The defaults are 0.0 for the height and false for
            // the focus flag. XAML finds them by the names "ControlHeight" and "IsContentFocused",
            // so these names must match the Get/Set method names.
            ControlHeightProperty = DependencyProperty.RegisterAttached("ControlHeight", typeof(double), typeof(DependencyObjectExtension), new PropertyMetadata(0.0));
            IsContentFocusedProperty = DependencyProperty.RegisterAttached("IsContentFocused", typeof(bool), typeof(DependencyObjectExtension), new PropertyMetadata(false));
        }

        /// <summary>
        /// Anfügbarkeitseigenschaft zum Setzen der Höhe für die <see cref="DependencyObject"/> Komponente. Die Höhe muss bei FormularControls und Contaienr gesetzt werden.
        /// </summary>
        /// <param name="item"> <see cref="DependencyObject"/> für den die Höhe gesetzt 
        /// wird.</param>
        /// <param name="value">Zu setztender Wert.</param>
        /// <exception cref="ArgumentNullException">Wenn <paramref name="item"/> <see langword="null"/> ist.</exception>
        [AttachedPropertyBrowsableForType(typeof(FrameworkElement))]
        [AttachedPropertyBrowsableForChildren]
        public static void SetControlHeight(DependencyObject item, double value)
        {
            // A null item is rejected with ArgumentNullException. The German text is passed as the
            // parameter name argument, not as the message.
            if (item == null)
            {
                throw new ArgumentNullException("Parameter 'item' darf nicht null sein");
            }

            item.SetValue(ControlHeightProperty, value);
        }

        /// <summary>
        /// Anfügbarkeitseigenschaft zum Lesen der Höhe für die <see cref="DependencyObject"/> Komponente. Die Höhe kann bei FormularControls und Container gelesen werden.
        /// </summary>
        /// <param name="item"> <see cref="DependencyObject"/> für dessen Instanz die Höhe gelesen wird.</param>
        /// <exception cref="ArgumentNullException">Wenn <paramref name="item"/> <see langword="null"/> ist.</exception>
        [AttachedPropertyBrowsableForType(typeof(FrameworkElement))]
        [AttachedPropertyBrowsableForChildren]
        public static double GetControlHeight(DependencyObject item)
        {
            if (item == null)
            {
                throw new ArgumentNullException("Parameter 'item' darf nicht null sein");
            }

            // The unboxing cast is valid because the property was registered as double with a
            // double default. A value of any other type cannot be stored here.
            return (double)item.GetValue(ControlHeightProperty);
        }

        /// <summary>
        /// Anfügbarkeitseigenschaft zum Setzen vom <see cref="IsContentFocusedProperty"/>-Zustand für das <see cref="DependencyObject"/> Steuerelement.
        /// </summary>
        /// <param name="item"> <see cref="DependencyObject"/> für den die Höhe gesetzt 
        /// wird.</param>
        /// <param name="value">Zu setztender Wert.</param>
        /// <exception cref="ArgumentNullException">Wenn <paramref name="item"/> <see langword="null"/> ist.</exception>
        [AttachedPropertyBrowsableForType(typeof(FrameworkElement))]
        [AttachedPropertyBrowsableForChildren]
        public static void SetIsContentFocused(DependencyObject item, bool value)
        {
            if (item == null)
            {
                throw new ArgumentNullException("Parameter 'item' darf nicht null sein");
            }

            item.SetValue(IsContentFocusedProperty, value);
        }

        /// <summary>
        /// Anfügbarkeitseigenschaft zum Lesen vom <see cref="IsContentFocusedProperty"/>-Zustand für das <see cref="DependencyObject"/> Steuerelement.
        /// </summary>
        /// <param name="item"> <see cref="DependencyObject"/> für dessen Instanz die Höhe gelesen wird.</param>
        /// <exception cref="ArgumentNullException">Wenn <paramref name="item"/> <see langword="null"/> ist.</exception>
        [AttachedPropertyBrowsableForType(typeof(FrameworkElement))]
        [AttachedPropertyBrowsableForChildren]
        public static bool GetIsContentFocused(DependencyObject item)
        {
            if (item == null)
            {
                throw new ArgumentNullException("Parameter 'item' darf nicht null sein");
            }

            // The unboxing cast relies on the bool registration. An element that never had the
            // value set reads false.
            return (bool)item.GetValue(IsContentFocusedProperty);
        }
    }
}
