/*
 * Works out the size of a measurement variable from its info.
 */
using System;
using torneTec.Common.XILAPIAccess.Model;
using torneTec.Common.XILAPIInterfaces.Interfaces.Model;

namespace torneTec.Common.XILAPIAccess.Access
{
    internal class VariableHelper
    {
        #region Constructors

        /// <summary>
        /// The private constructor lets the class be used only through its static method.
        /// </summary>
        private VariableHelper()
        {
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Returns BaseTypeSizeInBytes for string, scalar, vector and matrix infos and throws
        /// NotSupportedException for any other kind, so the size is not multiplied by element
        /// counts.
        /// </summary>
        public static ulong CalculateMeasurementVariableSize(IVariableInfo variableInfo)
        {
            ulong size = 0;

            if (variableInfo is StringVariableInfo)
            {
                size = variableInfo.BaseTypeSizeInBytes;
            }
            else if (variableInfo is ScalarVariableInfo || variableInfo is VectorVariableInfo || variableInfo is MatrixVariableInfo)
            {
                size = variableInfo.BaseTypeSizeInBytes;
            }
            else
            {
                throw new NotSupportedException(string.Format(Resource.VariableHelper_CalculateMeasurementVariableSize_Calculate_variable_size_for_variable__0__failed_, variableInfo.UniqueName));
            }

            return size;
        }

        #endregion Methods
    }
}
