using System;
namespace torneTec.Common.GUI.VirtualTreeListControlInterfaces.Utils
{
    /// <summary>
    /// Represents a nullable value, that can be compared to other values
    /// This Type is not System.IComparable&lt;T&gt;! 
    /// Hint: As long as this object is compared with other ComparableNullable object, everythings ok.
    /// But if it is compared with an other type, this could lead to a bad bug
    /// </summary>
    /// <typeparam name="T"></typeparam>
	public struct ComparableNullable<T> : IComparable where T : struct
    {
		/// <summary>
        /// Gets a value indicating whether this instance has a value.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance has a value; otherwise, <c>false</c>.
        /// </value>
		public bool HasValue => nullable.HasValue;

		/// <summary>
        /// Gets the value of this instance.
        /// </summary>
        public T Value => nullable.Value;

		/// <summary>
		/// Stored as a plain nullable, so the default struct value has no value and compares like
		/// null.
		/// </summary>
		private readonly T? nullable;


		/// <summary>
        /// Performs an explicit conversion from <see cref="T:torneTec.Common.GUI.VirtualTreeListControlInterfaces.Utils.ComparableNullable`1" /> to <typeparamref name="T" />.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns>
        /// The result of the conversion.
        /// </returns>
		public static explicit operator T(ComparableNullable<T> value)
        {
            // Throws InvalidOperationException when no value is present, the same as
            // Nullable<T>.Value.
            return value.Value;
        }

		/// <summary>
        /// Performs an implicit conversion from <typeparamref name="T" /> to <see cref="T:torneTec.Common.GUI.VirtualTreeListControlInterfaces.Utils.ComparableNullable`1" />.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns>
        /// The result of the conversion.
        /// </returns>
		public static implicit operator ComparableNullable<T>(T value)
        {
			return new ComparableNullable<T>(value);
		}

		/// <summary>
        /// Compares this instance whith an other instance.
        /// This is not System.IComparable&lt;T&gt;! 
        /// The bool result of this object is only representative to compare ALWAYS with a ComparableNullable.
        /// As long as this object is compared with other ComparableNullable object, everythings ok.
        /// But if it is compared with an other type, this could lead to a bad bug
        /// </summary>
		public int CompareTo(object obj)
        {
            // A boxed ComparableNullable and a boxed plain T are different types, so a raw T never
            // takes this branch.
            if (obj is ComparableNullable<T>) 
            { 
                ComparableNullable<T> c = (ComparableNullable<T>)obj;
                // Nullable.Compare sorts an empty value before any present value, and two empty
                // values compare as equal.
                return System.Nullable.Compare(nullable,c.nullable);
            }
            else  
            { 
                // Any other object, including null, sorts before this instance, whether or not
                // this instance has a value.
                return 1; 
            }
        }


		/// <summary>
		/// Initializes a new instance of the <see cref="T:torneTec.Common.GUI.VirtualTreeListControlInterfaces.Utils.ComparableNullable`1" /> struct.
		/// </summary>
		public ComparableNullable(T nullable)
		{
			this.nullable = nullable;
		}

		/// <summary>
        /// Returns a <see cref="String" /> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="String" /> that represents this instance.
        /// </returns>
		public override string ToString()
        {
            // An empty value prints as an empty string so blank cells show no text.
            return nullable.HasValue ? Convert.ToString(nullable.Value) : "";
		}
	}
}
