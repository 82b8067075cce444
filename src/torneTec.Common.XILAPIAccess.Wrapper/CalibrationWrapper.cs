/*
 * Reads and writes calibration variables through an XIL MA port, converting between the port's
 * value containers and plain objects with ValueConverter. The public Read and Write do the port
 * work directly. The explicit ICalibrationWrapper implementations run those same methods inside
 * the parallel helper and the target time helper lock, tagged with the ReadValue or WriteValue
 * call kind. A TestbenchPortException from either path is passed to
 * MAPortWrapper.ThrowApiException with a read or write failure code.
 */
using ASAM.XIL.Interfaces.Testbench.MAPort;
using System;
using Int = System.Int32;
using torneTec.Common.XILAPIInterfaces.Interfaces.Model;
using ASAM.XIL.Interfaces.Testbench.Common.Error;
using ASAM.XIL.Interfaces.Testbench;
using torneTec.Common.XILAPIAccess.Exception;
using torneTec.Common.XILAPIInterfaces.Enums;

namespace torneTec.Common.XILAPIAccess.Wrapper.XIL
{
    using Float = System.Single;
    using Double = System.Double;

    internal class CalibrationWrapper : ICalibrationWrapper
    {
        #region  member variables


        /// <summary>
        /// The instanciated mA-Port.
        /// </summary>
        private readonly IMAPort maPort;

        /// <summary>
        /// The instanciated paralles helper.
        /// </summary>
        private readonly ParallelHelper parallelHelper;

        /// <summary>
        /// The instanciated targettime helper.
        /// </summary>
        private readonly TargetTimeHelper targetTimeHelper;

        /// <summary>
        /// Used only by Write, where ValueConverter needs it together with the variable info to
        /// build the port value.
        /// </summary>
        private readonly ITestbench testbench;

        #endregion


        #region  constructor

        /// <summary>
        /// Initializes a new instance of <see cref="CalibrationWrapper"/>.
        /// </summary>
        /// <param name="maPort">Instance of the ma xil port.</param>
        /// <param name="parallelHelper">Instanciated parallel helper.</param>
        /// <param name="testbench">XIL testbench interface</param>
        /// <param name="apiInfo">Informatino about the xil api version.</param>
        /// <param name="targetTimeHelper">Instanciated target time helper.</param>
        public CalibrationWrapper(IMAPort maPort,
                                  ITestbench testbench,
                                  IAPIInfo apiInfo,
                                  TargetTimeHelper targetTimeHelper,
                                  ParallelHelper parallelHelper)
        {
            this.maPort = maPort;
            this.testbench = testbench;
            this.parallelHelper = parallelHelper;
            this.targetTimeHelper = targetTimeHelper;
        }

        #endregion


        #region ICalibrationWrapper
        public object Read(IVariableInfo variable)
        {
            // Stays null when the variable is not readable, so such a variable yields null without
            // the port being asked at all.
            object result = null;

            try
            {
                if (variable.IsReadable)
                {
                    ASAM.XIL.Interfaces.Testbench.Common.ValueContainer.IBaseValue readValue = maPort.Read(variable.UniqueName);
                    if (readValue != null)
                    {
                        result = ValueConverter.ConverteToObject(readValue);
                    }
                    else
                    {
                        // A null from the port is not passed on as a value; it becomes an
                        // APIException with ReadFailed that names the variable's unique name.
                        throw new APIException(string.Format(Resource.XilCalibrationWrapper_Read_Value_Is_Null, variable.UniqueName), ErrorCode.ReadFailed);
                    }
                }
            }
            catch (TestbenchPortException error)
            {
                MAPortWrapper.ThrowApiException(error, ErrorCode.ReadFailed);
            }

            return result;
        }

        public void Write(IVariableInfo variable, object value)
        {
            try
            {
                // The object is first converted into a port base value using the variable's info
                // and the testbench, then written under the variable's unique name.
                maPort.Write(variable.UniqueName, ValueConverter.ConvertToBaseValue(value, variable, testbench));
            }
            catch (TestbenchPortException error)
            {
                MAPortWrapper.ThrowApiException(error, ErrorCode.WriteFailed);
            }
        }
        #endregion

        #region  explicite interface
        
        object ICalibrationWrapper.Read(IVariableInfo variable)
        {
            object result = null;
            // Read here binds to the public class method rather than to this explicit
            // implementation, so there is no recursion; the closure assigns result, which is
            // returned once Execute has come back.
            parallelHelper.Execute(() => targetTimeHelper.Lock(() => result = Read(variable)), APICall.ReadValue);

            return result;
        }

        void ICalibrationWrapper.Write(IVariableInfo variable, object value)
        {
            // Same wrapping as the explicit Read, tagged WriteValue, so reads and writes go
            // through the same helper and lock.
            parallelHelper.Execute(() => targetTimeHelper.Lock(() => Write(variable, value)), APICall.WriteValue);
        }
        #endregion
    }
}
