namespace torneTec.Common.XILAPIAccess.Model
{
    using System;

    using torneTec.Common.XILAPIInterfaces.Interfaces.Model;

    /// <summary>
    /// Contains information about scalar signals which are part of a variable.
    /// </summary>
    /// <seealso cref="IPositionInfo" />
    public class SignalInfo
    {
        private readonly IAPIInfo apiInfo;

        private readonly string name;

        private readonly IPositionInfo positionInfo;

        private readonly ITaskInfo taskInfo;

        private readonly IVariableInfo variableInfo;

        /// <summary>
        /// Initializes a new instance of the <see cref="SignalInfo"/> class.
        /// </summary>
        /// <param name="taskInfo">The raster information.</param>
        /// <param name="name">The name of the scalar signal.</param>
        /// <param name="variableInfo">The information of the variable which contains the signal.</param>
        /// <param name="positionInfo">The position information.</param>
        /// <param name="apiInfo">An object which contains information about the XIL API version.</param>
        public SignalInfo(
            ITaskInfo taskInfo,
            string name,
            IVariableInfo variableInfo,
            IPositionInfo positionInfo,
            IAPIInfo apiInfo)
        {
            this.variableInfo = variableInfo;
            this.taskInfo = taskInfo;
            this.positionInfo = positionInfo;
            this.name = name;
            this.apiInfo = apiInfo;
        }

        /// <summary>
        /// Gets the name of the scalar signal.
        /// </summary>
        public string Name
        {
            get
            {
                return this.name;
            }
        }

        /// <summary>
        /// Gets the position information.
        /// </summary>
        public IPositionInfo PositionInfo
        {
            get
            {
                return this.positionInfo;
            }
        }

        /// <summary>
        /// Gets the raster information.
        /// </summary>
        public ITaskInfo TaskInfo
        {
            get
            {
                return this.taskInfo;
            }
        }

        /// <summary>
        /// Gets the name which will be used in measurement mode.
        /// This name is used when the observer is implemented via GetStatus(..) call.
        /// </summary>
        public string UniqueVariableName
        {
            get
            {
                var result = this.variableInfo.UniqueName;

                // The name is only rewritten when the port supports sub-element measurement;
                // otherwise element signals use the whole variable's unique name.
                if (apiInfo.SupportSubElementMeasurement)
                {
                    // The check is on the runtime type, so a subclass of MatrixElementSignalInfo
                    // is also formatted as a matrix element.
                    if (this is MatrixElementSignalInfo)
                    {
                        result = this.CreateUniqueNameForMatrixElement(result);
                    }
                    else if (this is VectorElementSignalInfo)
                    {
                        result = this.CreateUniqueNameForVectorElement(result);
                    }
                }

                return result;
            }
        }

        /// <summary>
        /// Gets the information of the variable that contains the signal.
        /// </summary>
        public IVariableInfo VariableInfo
        {
            get
            {
                return this.variableInfo;
            }
        }

        private string CreateUniqueNameForMatrixElement(string variableName)
        {
            if (String.IsNullOrEmpty(this.apiInfo.SubElementMatrixFormat))
            {
                throw new Exception(Resource.SignalInfo_UniqueVariableName_SubElementMatrixFormat_is_null_or_empty__Generate_unique_variable_name_not_possible_);
            }

            var matrixElement = this as MatrixElementSignalInfo;

            // The format receives {0} the variable name, {1} X and {2} Y; for example
            // "{0}[{1}][{2}]" with "v", 1 and 2 gives "v[1][2]".
            return string.Format(
                                    this.apiInfo.SubElementMatrixFormat,
                                    variableName,
                                    matrixElement.XPosition,
                                    matrixElement.YPosition);

        }

        private string CreateUniqueNameForVectorElement(string variableName)
        {
            if (String.IsNullOrEmpty(this.apiInfo.SubElementVectorFormat))
            {
                throw new Exception(Resource.SignalInfo_UniqueVariableName_SubElementVectorFormat_is_null_or_empty__Generate_unique_variable_name_not_possible_);
            }

            var vectorElement = this as VectorElementSignalInfo;

            // The format receives {0} the variable name and {1} X; for example "{0}[{1}]" with "v"
            // and 3 gives "v[3]".
            return string.Format(
                                    this.apiInfo.SubElementVectorFormat,
                                    variableName,
                                    vectorElement.XPosition);
        }
    }
}
