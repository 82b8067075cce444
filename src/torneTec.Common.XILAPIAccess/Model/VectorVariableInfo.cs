/*
 * Adds an unsigned xSize to VariableInfo. Name splitting, escaping and the data-type sizes all
 * come from the base constructor, which runs before xSize is stored, and XSize returns the value
 * unchanged.
 */
using torneTec.Common.XILAPIInterfaces.Enums;
using torneTec.Common.XILAPIInterfaces.Interfaces.Model;
using System.Collections.Generic;

namespace torneTec.Common.XILAPIAccess.Model
{
    public class VectorVariableInfo : VariableInfo, IVectorVariableInfo
    {
        #region Fields

        private readonly ulong xSize;

        #endregion Fields

        #region Constructors

        public VectorVariableInfo(string name, DataType dataType, bool isReadable, bool isWritable, ulong xSize, List<ITaskInfo> taskInfos, string variablePathSeperator) : base(name, dataType, isReadable, isWritable, taskInfos, variablePathSeperator)
        {
            this.xSize = xSize;
        }

        #endregion Constructors

        #region Properties

        public ulong XSize => xSize;

        #endregion Properties
    }
}
