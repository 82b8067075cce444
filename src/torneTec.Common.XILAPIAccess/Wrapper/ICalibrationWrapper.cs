#region Using directives

using torneTec.Common.XILAPIInterfaces.Interfaces.Model;

#endregion

namespace torneTec.Common.XILAPIAccess.Wrapper
{
    /// <summary>
    /// Interface for all additional calibration methods, which need special configuration or additional handling.
    /// </summary>
    public interface ICalibrationWrapper
    {
        #region Methods

        /// <summary>
        /// Reads the value of the given variable specified by <paramref name="variable"/>.
        /// </summary>
        /// <param name="variable">The variable to read.</param>
        /// <returns>The read value.</returns>
        object Read(IVariableInfo variable);

        /// <summary>
        /// Writes the given value to the variable specified by <paramref name="variable"/>.
        /// </summary>
        /// <param name="variable">The variable to write.</param>
        /// <param name="value">The value to set.</param>
        void Write(IVariableInfo variable, object value);

        #endregion
    }
}
