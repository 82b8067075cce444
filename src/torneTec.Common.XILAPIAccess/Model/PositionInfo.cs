namespace torneTec.Common.XILAPIAccess.Model
{
    using torneTec.Common.XILAPIInterfaces.Interfaces.Model;

    /// <summary>
    /// Contains information about the position within the variable.
    /// </summary>
    /// <seealso cref="IPositionInfo" />
    public class PositionInfo : IPositionInfo
    {
        private readonly ulong length;

        private readonly ulong offset;

        /// <summary>
        /// Initializes a new instance of the <see cref="PositionInfo"/> class.
        /// </summary>
        /// <param name="length">The length (the number of elements in the variable to read / write).</param>
        /// <param name="offset">The offset (the index of the variable element).</param>
        public PositionInfo(ulong length, ulong offset)
        {
            // There is no range check, so Offset plus Length can exceed the variable's size.
            this.length = length;
            this.offset = offset;
        }

        /// <inheritdoc />
        public ulong Length
        {
            get
            {
                return this.length;
            }
        }

        /// <inheritdoc />
        public ulong Offset
        {
            get
            {
                return this.offset;
            }
        }
    }
}
