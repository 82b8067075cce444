/*
 * Grid view column with a string key, a visibility flag, a default width and a minimum width as
 * dependency properties. A change of IsVisible raises IsVisibleChanged. GridViewEx handles that
 * event by removing the column from its grid or reinserting it, and it uses LastVisibleIndex to
 * remember where the column goes back. Two helpers raise the width to the minimum or return the
 * column to automatic sizing.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace torneTec.Common.MessageHandler.Utilities
{
    internal class GridViewColumnEx : GridViewColumn
    {
        internal event Action<GridViewColumnEx> IsVisibleChanged;

        public static readonly DependencyProperty KeyProperty =
            DependencyProperty.Register(nameof(Key), typeof(string), typeof(GridViewColumnEx),
                new FrameworkPropertyMetadata());

        public static readonly DependencyProperty IsVisibleProperty =
            DependencyProperty.Register(nameof(IsVisible), typeof(bool), typeof(GridViewColumnEx),
                new FrameworkPropertyMetadata(true, OnIsVisibleChanged));

        public static readonly DependencyProperty DefaultWidthProperty =
            DependencyProperty.Register(nameof(DefaultWidth), typeof(double), typeof(GridViewColumnEx),
                new FrameworkPropertyMetadata(double.NaN));

        public static readonly DependencyProperty MinWidthProperty =
            DependencyProperty.Register(nameof(MinWidth), typeof(double), typeof(GridViewColumnEx),
                new FrameworkPropertyMetadata(20.0));

        private static void OnIsVisibleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var instance = (GridViewColumnEx)d;
            instance.IsVisibleChanged?.Invoke(instance);
        }

        public GridViewColumnEx()
        {
            // -1 means no remembered position.
            LastVisibleIndex = -1;
        }

        internal void EnsureMinWidth()
        {
            // Compares the rendered width. For example, with MinWidth 20 and ActualWidth 12, Width
            // becomes 20.
            if (ActualWidth < MinWidth)
            {
                Width = MinWidth;
            }
        }

        internal void FitColumnWidth()
        {
            // Width NaN means the column sizes to its content. If Width is already NaN, it is
            // first pinned to ActualWidth, so the following switch back to NaN is a real property
            // change rather than a repeat of the same value.
            if (double.IsNaN(Width))
            {
                Width = ActualWidth;
            }
            Width = double.NaN;
        }

        internal int LastVisibleIndex { get; set; }

        public string Key
        {
            get => (string)GetValue(KeyProperty);
            set => SetValue(KeyProperty, value);
        }

        public bool IsVisible
        {
            get => this.GetValue(IsVisibleProperty, true);
            set => SetValue(IsVisibleProperty, value);
        }

        [System.ComponentModel.TypeConverter(typeof(LengthConverter))]
        public double DefaultWidth
        {
            get => this.GetValue(DefaultWidthProperty, 0);
            set => SetValue(DefaultWidthProperty, value);
        }

        [System.ComponentModel.TypeConverter(typeof(LengthConverter))]
        public double MinWidth
        {
            get => this.GetValue(MinWidthProperty, 0);
            set => SetValue(MinWidthProperty, value);
        }
    }
}
