namespace torneTec.PlatformManagement.MessageHandling
{
    /// <summary>
    /// Pair
    /// </summary>
    /// <typeparam name="T1">Some type</typeparam>
    /// <typeparam name="T2">Some type</typeparam>
    public class Pair<T1, T2>
        where T2 : class
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Pair&lt;T1, T2&gt;"/> class.
        /// </summary>
        /// <param name="item1">The item1.</param>
        /// <param name="item2">The item2.</param>
        public Pair(T1 item1, T2 item2)
        {
            // Item1 is fixed at construction. Item2 can be replaced later and, being a reference
            // type, may be null.
            Item1 = item1;
            Item2 = item2;
        }

        /// <summary>
        /// Gets the item1.
        /// </summary>
        /// <value>
        /// The item1.
        /// </value>
        public T1 Item1 { get; private set; }

        /// <summary>
        /// Gets or sets the item2.
        /// </summary>
        /// <value>
        /// The item2.
        /// </value>
        public T2 Item2 { get; set; }
    }
}
