namespace torneTec.Common.XILAPIAccess.Model
{
    using System.Collections.Generic;

    using torneTec.Common.XILAPIInterfaces.Enums;
    using torneTec.Common.XILAPIInterfaces.Interfaces.Model;

    /// <summary>
    /// Contains variable information of only string variables.
    /// </summary>
    /// <seealso cref="VariableInfo" />
    /// <seealso cref="IStringVariableInfo" />
    public class StringVariableInfo : VariableInfo, IStringVariableInfo
    {
        private readonly ulong numberOfCharacters;

        /// <summary>
        /// Initializes a new instance of the <see cref="StringVariableInfo"/> class.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="dataType">The data type.</param>
        /// <param name="isReadable">if set to <c>true</c> [is readable].</param>
        /// <param name="isWritable">if set to <c>true</c> [is writable].</param>
        /// <param name="numberOfCharacters">Number of characters in the string variable.</param>
        /// <param name="taskInfos">A list of available raster at the specific variable.</param>
        /// <param name="variablePathSeperator">The variable path separator.</param>
        public StringVariableInfo(
                        string name,
                        DataType dataType,
                        bool isReadable,
                        bool isWritable,
                        ulong numberOfCharacters,
                        List<ITaskInfo> taskInfos,
                        string variablePathSeperator)
            : base(name, dataType, isReadable, isWritable, taskInfos, variablePathSeperator)
        {
            // The character count is stored exactly as passed; it is not checked against the data
            // type.
            this.numberOfCharacters = numberOfCharacters;
        }

        /// <inheritdoc />
        public ulong NumberOfCharacters
        {
            get
            {
                return this.numberOfCharacters;
            }
        }
    }
}
