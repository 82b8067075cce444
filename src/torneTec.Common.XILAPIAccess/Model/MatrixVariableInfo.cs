namespace torneTec.Common.XILAPIAccess.Model
{
    using System.Collections.Generic;

    using torneTec.Common.XILAPIInterfaces.Enums;
    using torneTec.Common.XILAPIInterfaces.Interfaces.Model;

    /// <summary>
    /// Contains variable information of only float64 matrix variables.
    /// </summary>
    /// <seealso cref="VariableInfo" />
    /// <seealso cref="IMatrixVariableInfo" />
    public class MatrixVariableInfo : VariableInfo, IMatrixVariableInfo
    {
        private readonly ulong xSize;

        private readonly ulong ySize;

        /// <summary>
        /// Initializes a new instance of the <see cref="MatrixVariableInfo"/> class.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="dataType">The data type.</param>
        /// <param name="isReadable">if set to <c>true</c> [is readable].</param>
        /// <param name="isWritable">if set to <c>true</c> [is writable].</param>
        /// <param name="xSize">Size of the elements in first dimension.</param>
        /// <param name="ySize">Size of the elements in second dimension.</param>
        /// <param name="taskInfos">A list of available raster at the specific variable.</param>
        /// <param name="variablePathSeperator">The variable path separator.</param>
        public MatrixVariableInfo(
                    string name,
                    DataType dataType,
                    bool isReadable,
                    bool isWritable,
                    ulong xSize,
                    ulong ySize,
                    List<ITaskInfo> taskInfos,
                    string variablePathSeperator)
            : base(name, dataType, isReadable, isWritable, taskInfos, variablePathSeperator)
        {
            // The sizes are stored exactly as passed; a size of zero is accepted.
            this.xSize = xSize;
            this.ySize = ySize;
        }

        /// <inheritdoc />
        public ulong XSize
        {
            get
            {
                return this.xSize;
            }
        }

        /// <inheritdoc />
        public ulong YSize
        {
            get
            {
                return this.ySize;
            }
        }
    }
}
