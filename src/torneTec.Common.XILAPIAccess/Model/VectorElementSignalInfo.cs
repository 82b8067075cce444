/*
 * Extends SignalInfo with a long xPosition. Every other argument goes unchanged to the SignalInfo
 * constructor, and the position is only stored and exposed through XPosition.
 */
using torneTec.Common.XILAPIInterfaces.Interfaces.Access;
using torneTec.Common.XILAPIInterfaces.Interfaces.Model;

namespace torneTec.Common.XILAPIAccess.Model
{
    public class VectorElementSignalInfo : SignalInfo
    {
        #region Fields

        private readonly long xPosition;

        #endregion Fields

        #region Constructors

        public VectorElementSignalInfo(ITaskInfo taskInfo, string name, IVariableInfo variableInfo, PositionInfo positionInfo, long xPosition, IAPIInfo apiInfo) : base(taskInfo, name, variableInfo, positionInfo, apiInfo)
        {
            this.xPosition = xPosition;
        }

        #endregion Constructors

        #region Properties

        public long XPosition => xPosition;

        #endregion Properties
    }
}
