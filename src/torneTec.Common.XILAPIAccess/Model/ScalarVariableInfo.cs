namespace torneTec.Common.XILAPIAccess.Model
{
    using System.Collections.Generic;

    using torneTec.Common.XILAPIInterfaces.Enums;
    using torneTec.Common.XILAPIInterfaces.Interfaces.Model;

    /// <summary>
    /// Contains variable information of only Float64 variables.
    /// </summary>
    /// <seealso cref="torneTec.Common.XILAPIAccess.Model.VariableInfo" />
    /// <seealso cref="IScalarVariableInfo" />
    public class ScalarVariableInfo : VariableInfo, IScalarVariableInfo
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ScalarVariableInfo"/> class.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="dataType">The data type.</param>
        /// <param name="isReadable">if set to <c>true</c> [is readable].</param>
        /// <param name="isWritable">if set to <c>true</c> [is writable].</param>
        /// <param name="taskInfos">A list of available raster at the specific variable.</param>
        /// <param name="variablePathSeperator">The variable path separator.</param>
        public ScalarVariableInfo(
                            string name,
                            DataType dataType,
                            bool isReadable,
                            bool isWritable,
                            List<ITaskInfo> taskInfos,
                            string variablePathSeperator)
            : base(name, dataType, isReadable, isWritable, taskInfos, variablePathSeperator)
        {
        }
    }
}
