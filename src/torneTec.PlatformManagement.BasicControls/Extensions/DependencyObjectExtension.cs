namespace torneTec.PlatformManagement.BasicControls.Extensions
{
	using System;
	using System.Windows;
	using System.ComponentModel;

	/// <summary>
	/// Holds three attached properties. A change to any of them is reported through one static
	/// PropertyChanged event, with the changed object as sender and the property name as argument.
	/// </summary>
	public static class DependencyObjectExtension
	{
		private static void PropertyChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			OnPropertyChanged(d, e.Property.Name);
		}

		/// <summary>
		/// A null object throws ArgumentNullException with no parameter name. The same applies to
		/// every getter and setter here.
		/// </summary>
		public static void SetIsSelected(this DependencyObject obj, bool value)
		{
			// If object is not specified, abort call
			if (obj == null) throw new ArgumentNullException();
			// Otherwise set value..
			obj.SetValue(DependencyObjectExtension.IsSelectedProperty, value);
		}

		public static bool GetIsSelected(this DependencyObject obj)
		{
			// If object is not specified, abort call
			if (obj == null) throw new ArgumentNullException();
			// Otherwise return value..
			return (bool)obj.GetValue(DependencyObjectExtension.IsSelectedProperty);
		}

		/// <summary>
		/// WPF invokes the callback only when the effective value changes. Setting the value it
		/// already holds raises no event.
		/// </summary>
		public static readonly DependencyProperty IsSelectedProperty =

			DependencyProperty.RegisterAttached("IsSelected"
			, typeof(bool)
			, typeof(DependencyObjectExtension)
			, new PropertyMetadata(false, new PropertyChangedCallback(PropertyChangedCallback)));

		public static void SetIsUpdateableElement(this DependencyObject obj, bool value)
		{
			// If object is not specified, abort call
			if (obj == null) throw new ArgumentNullException();
			// Otherwise set value..
			obj.SetValue(DependencyObjectExtension.IsUpdateableElementProperty, value);
		}

		public static bool GetIsUpdateableElement(this DependencyObject obj)
		{
			// If object is not specified, abort call
			if (obj == null) throw new ArgumentNullException();
			// Otherwise return value..
			return (bool)obj.GetValue(DependencyObjectExtension.IsUpdateableElementProperty);
		}

		public static readonly DependencyProperty IsUpdateableElementProperty =

			DependencyProperty.RegisterAttached("IsUpdateableElement"
			, typeof(bool)
			, typeof(DependencyObjectExtension)
			, new PropertyMetadata(false, new PropertyChangedCallback(PropertyChangedCallback)));

		public static void SetUpdateStatus(this DependencyObject obj, object value)
		{
			// If object is not specified, abort call
			if (obj == null) throw new ArgumentNullException();
			// Otherwise set value..
			obj.SetValue(DependencyObjectExtension.UpdateStatusProperty, value);
		}

		public static object GetUpdateStatus(this DependencyObject obj)
		{
			// If object is not specified, abort call
			if (obj == null) throw new ArgumentNullException();
			// Otherwise return value..
			return obj.GetValue(DependencyObjectExtension.UpdateStatusProperty);
		}

		/// <summary>
		/// The default is the boxed int 0, not null. Readers must expect an int until a status is
		/// first set.
		/// </summary>
		public static readonly DependencyProperty UpdateStatusProperty =

			DependencyProperty.RegisterAttached("UpdateStatus"
			, typeof(object)
			, typeof(DependencyObjectExtension)
			, new PropertyMetadata(0, new PropertyChangedCallback(PropertyChangedCallback)));

		/// <summary>
		/// The event is static, so each subscriber stays referenced until it unsubscribes.
		/// </summary>
		public static event PropertyChangedEventHandler PropertyChanged;
		public static void OnPropertyChanged(object sender, string propertyName)
		{
			if (PropertyChanged != null)
			{
				PropertyChanged(sender, new PropertyChangedEventArgs(propertyName));
			}
		}
	}
}
