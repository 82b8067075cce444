namespace torneTec.Common.XILAPIAccess.Model
{
    using torneTec.Common.XILAPIInterfaces.Interfaces.Model;

    /// <summary>
    /// Contains information about scalar signals which are a part of a variable (e.g. matrix element).
    /// </summary>
    /// <seealso cref="torneTec.Common.XILAPIAccess.Model.SignalInfo" />
    public class MatrixElementSignalInfo : SignalInfo
    {
        private readonly long xPosition;

        private readonly long yPosition;

        /// <summary>
        /// Initializes a new instance of the <see cref="MatrixElementSignalInfo"/> class.
        /// </summary>
        /// <param name="taskInfo">The raster information.</param>
        /// <param name="name">The name.</param>
        /// <param name="variableInfo">The variable information.</param>
        /// <param name="positionInfo">The position information.</param>
        /// <param name="xPosition">The position of the element in x direction.</param>
        /// <param name="yPosition">The position of the element in y direction.</param>
        /// <param name="apiInfo">An object which contains information about the XIL API version.</param>
        public MatrixElementSignalInfo(
            ITaskInfo taskInfo, 
            string name, 
            IVariableInfo variableInfo, 
            PositionInfo positionInfo, 
            long xPosition, 
            long yPosition, 
            IAPIInfo apiInfo)
            : base(taskInfo, name, variableInfo, positionInfo, apiInfo)
        {
            // The positions are stored exactly as passed; they are not checked against the
            // variable's XSize or YSize.
            this.xPosition = xPosition;
            this.yPosition = yPosition;
        }

        /// <inheritdoc />
        public long XPosition
        {
            get
            {
                return this.xPosition;
            }
        }

        /// <inheritdoc />
        public long YPosition
        {
            get
            {
                return this.yPosition;
            }
        }
    }
}
