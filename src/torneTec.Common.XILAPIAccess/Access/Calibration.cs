/*
 * Reads and writes calibration variables through the calibration wrapper and sends each changed or
 * read value to the measurement's variable observer. Vector and matrix access always reads the
 * whole array from the wrapper, then copies a window out of it or overlays new values into it and
 * writes the whole array back. Matrix elements are addressed row by row: the element at column x
 * and row y sits at flat index x + y * XSize. A failed observer sync is reported through the
 * message handler and never undoes or stops the read or write that came before it.
 */
using System;
using torneTec.Common.XILAPIAccess.Messages;
using torneTec.Common.XILAPIAccess.Model;
using torneTec.Common.XILAPIAccess.Wrapper;
using torneTec.Common.XILAPIInterfaces.Interfaces.Access;
using torneTec.Common.XILAPIInterfaces.Interfaces.Model;
using torneTec.Common.XILAPIInterfaces.Interfaces.Model.Access.Calibration;

namespace torneTec.Common.XILAPIAccess.Access
{
    using Exception = System.Exception;

    /// <summary>
    /// Implements ICalibration over a wrapper that moves whole variable values, adding slicing and
    /// element access on top of it.
    /// </summary>
    internal class Calibration : ICalibration
    {
        #region Members

        private readonly ICalibrationWrapper calibrationWrapper;
        private readonly Measurement measurement;
        private readonly MessageHandlerWrapper messageHandlerWrapper;

        #endregion Members

        #region Constructors

        public Calibration(ICalibrationWrapper calibrationWrapper, Measurement measurement, MessageHandlerWrapper messageHandlerWrapper)
        {
            this.calibrationWrapper = calibrationWrapper;
            this.measurement = measurement;
            this.messageHandlerWrapper = messageHandlerWrapper;
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Returns the full value as the wrapper gives it; positions -1, -1 tell the observer that
        /// the whole variable was read.
        /// </summary>
        public object Read(IVariableInfo variableInfo)
        {
            var result = calibrationWrapper.Read(variableInfo);
            try
            {
                measurement.SynchronizeVariableObserver(variableInfo.UniqueName, result, -1, -1);
            }
            catch (Exception e)
            {
                var ids = new IDS_SYNC_VARIABLE_OBSERVER_FAILED(e.Message);
                messageHandlerWrapper.ShowMessage(ids);
            }
            return result;
        }

        /// <summary>
        /// Returns a yDim-row by xDim-column window of a matrix as a flat array laid out row by
        /// row. Returns null if the variable is not a MatrixVariableInfo or the value read is not
        /// an array.
        /// </summary>
        public object Read(IVariableInfo variableInfo, int xStartIndex, int yStartIndex, int xDim, int yDim)
        {
            var matrix = variableInfo as MatrixVariableInfo;
            if (matrix != null)
            {
                var value = calibrationWrapper.Read(variableInfo);
                try
                {
                    measurement.SynchronizeVariableObserver(variableInfo.UniqueName, value, -1, -1);
                }
                catch (Exception e)
                {
                    var ids = new IDS_SYNC_VARIABLE_OBSERVER_FAILED(e.Message);
                    messageHandlerWrapper.ShowMessage(ids);
                }
                var arr = value as Array;
                if (arr != null)
                {
                    Array result;
                    // If the window covers as many elements as the whole array, the array read is
                    // returned as it is and the start indices are ignored.
                    if (xDim * yDim == arr.Length)
                    {
                        result = arr;
                    }
                    else
                    {
                        result = DataTypeHelper.CreateObjectArray(variableInfo.DataType, xDim * yDim);
                        for (var x = 0; x < xDim; x++)
                        {
                            // Example with XSize 4, xStartIndex 1, yStartIndex 2 and a 2 by 2
                            // window: for x 0 the source index starts at 1 + 0 + 2 * 4 = 9, so
                            // result[0] = arr[9], and after one step of XSize result[2] = arr[13].
                            // For x 1 the same steps give result[1] = arr[10] and result[3] =
                            // arr[14].
                            var destIndex = xStartIndex + x + (long)yStartIndex * (int)matrix.XSize;
                            for (var y = 0; y < yDim; y++)
                            {
                                result.SetValue(arr.GetValue(destIndex), x + y * xDim);
                                destIndex += (int)matrix.XSize;
                            }
                        }
                    }

                    return result;
                }
            }

            return null;
        }

        /// <summary>
        /// Returns xDim elements of a vector starting at xStartIndex, or the whole array if its
        /// length already equals xDim. Returns null if the variable is not a VectorVariableInfo or
        /// the value read is not an array.
        /// </summary>
        public object Read(IVariableInfo variableInfo, int xStartIndex, int xDim)
        {
            var vector = variableInfo as VectorVariableInfo;
            if (vector != null)
            {
                var value = calibrationWrapper.Read(variableInfo);
                try
                {
                    measurement.SynchronizeVariableObserver(variableInfo.UniqueName, value, -1, -1);
                }
                catch (Exception e)
                {
                    var ids = new IDS_SYNC_VARIABLE_OBSERVER_FAILED(e.Message);
                    messageHandlerWrapper.ShowMessage(ids);
                }
                var arr = value as Array;
                if (arr != null)
                {
                    Array result;
                    if (arr.Length == xDim)
                    {
                        result = arr;
                    }
                    else
                    {
                        result = DataTypeHelper.CreateObjectArray(variableInfo.DataType, xDim);
                        for (var x = 0; x < xDim; x++)
                        {
                            long destIndex = xStartIndex + x;
                            result.SetValue(arr.GetValue(destIndex), x);
                        }
                    }
                    return result;
                }
            }

            return null;
        }

        /// <summary>
        /// Returns one element of a vector or matrix. A yPosition of -1 means xPosition is the flat
        /// index. Otherwise the element is taken from row yPosition, column xPosition. If the value
        /// read is not an array, it is returned as it is and no observer sync takes place.
        /// </summary>
        public object ReadNDimScalar(IVariableInfo variableInfo, long xPosition, long yPosition = -1)
        {
            var scalar = calibrationWrapper.Read(variableInfo);
            var arr = scalar as Array;
            if (arr != null)
            {
                long destIndex = -1;
                if (yPosition == -1)
                {
                    destIndex = xPosition;
                }
                else
                {
                    var matrix = variableInfo as MatrixVariableInfo;
                    if (matrix != null)
                    {
                        destIndex = xPosition + yPosition * (long)matrix.XSize;
                    }
                }

                scalar = arr.GetValue(destIndex); //Get Scalar
                try
                {
                    // The observer gets the element and its position rather than the whole array.
                    measurement.SynchronizeVariableObserver(variableInfo.UniqueName, scalar, xPosition, yPosition);
                }
                catch (Exception e)
                {
                    var ids = new IDS_SYNC_VARIABLE_OBSERVER_FAILED(e.Message);
                    messageHandlerWrapper.ShowMessage(ids);
                }
            }

            return scalar;
        }

        /// <summary>
        /// Writes a window of a matrix by reading the current full array, overlaying the window and
        /// writing the full array back, so elements outside the window keep their values. The check
        /// for a matrix runs before any write, so other variable kinds throw without changing
        /// anything.
        /// </summary>
        public void Write(IVariableInfo variableInfo, object value, int xStartIndex, int yStartIndex, int xDim, int yDim)
        {
            if (variableInfo is MatrixVariableInfo)
            {
                var matrix = (MatrixVariableInfo)variableInfo;
                var oldvalue = calibrationWrapper.Read(variableInfo);
                var arr = oldvalue as Array;
                if (arr != null)
                {
                    if (value is Array)
                    {
                        var array = (Array)value;
                        for (var x = 0; x < xDim; x++)
                        {
                            for (var y = 0; y < yDim; y++)
                            {
                                // The source is read row by row with row length xDim, while the
                                // target uses row length XSize. For example, XSize 4 and start (1,
                                // 2) put source element x + y * xDim at 9 + x + 4 * y.
                                long destIndex = xStartIndex + yStartIndex * (int)matrix.XSize + x + y * (int)matrix.XSize;
                                arr.SetValue(array.GetValue(x + y * xDim), destIndex);
                            }
                        }
                    }
                    else
                    {
                        // A non-array value sets only the single element at the start position.
                        arr.SetValue(value, xStartIndex + yStartIndex * (int)matrix.XSize);
                    }
                }
                // From here on, value holds the whole updated array, which is what gets written
                // and sent to the observer.
                value = oldvalue;
            }
            else
            {
                throw new NotSupportedException(string.Format(Resource.Calibration_Write_The_variable_is_not_a_matrix, variableInfo.UniqueName));
            }

            calibrationWrapper.Write(variableInfo, value);
            try
            {
                measurement.SynchronizeVariableObserver(variableInfo.UniqueName, value, -1, -1);
            }
            catch (Exception e)
            {
                var ids = new IDS_SYNC_VARIABLE_OBSERVER_FAILED(e.Message);
                messageHandlerWrapper.ShowMessage(ids);
            }
        }

        /// <summary>
        /// Vector counterpart of the matrix window write: reads the current array, replaces xDim
        /// elements from xStartIndex and writes the whole array back. Other variable kinds throw
        /// NotSupportedException before anything is written.
        /// </summary>
        public void Write(IVariableInfo variableInfo, object value, int xStartIndex, int xDim)
        {
            if (variableInfo is VectorVariableInfo)
            {
                var oldvalue = calibrationWrapper.Read(variableInfo);
                var arr = oldvalue as Array;
                if (arr != null)
                {
                    if (value is Array)
                    {
                        var array = (Array)value;
                        for (var x = 0; x < xDim; x++)
                        {
                            long destIndex = xStartIndex + x;
                            arr.SetValue(array.GetValue(x), destIndex);
                        }
                    }
                    else
                    {
                        arr.SetValue(value, xStartIndex);
                    }
                }
                value = oldvalue;
            }
            else
            {
                throw new NotSupportedException(string.Format(Resource.Calibration_Write_The_variable_is_not_a_vector, variableInfo.UniqueName));
            }

            calibrationWrapper.Write(variableInfo, value);
            try
            {
                measurement.SynchronizeVariableObserver(variableInfo.UniqueName, value, -1, -1);
            }
            catch (Exception e)
            {
                var ids = new IDS_SYNC_VARIABLE_OBSERVER_FAILED(e.Message);
                messageHandlerWrapper.ShowMessage(ids);
            }
        }

        /// <summary>
        /// Passes the value to the wrapper as it is, with no shape check, and then syncs the
        /// observer with the whole value.
        /// </summary>
        public void Write(IVariableInfo variableInfo, object value)
        {
            calibrationWrapper.Write(variableInfo, value);

            try
            {
                measurement.SynchronizeVariableObserver(variableInfo.UniqueName, value, -1, -1);
            }
            catch (Exception e)
            {
                var ids = new IDS_SYNC_VARIABLE_OBSERVER_FAILED(e.Message);
                messageHandlerWrapper.ShowMessage(ids);
            }
        }

        /// <summary>
        /// Sets one element using the same index rules as ReadNDimScalar and writes the whole array
        /// back.
        /// </summary>
        public void WriteNDimScalar(IVariableInfo variableInfo, object value, long xPosition, long yPosition = -1)
        {
            var scalar = calibrationWrapper.Read(variableInfo);
            var arr = scalar as Array;
            if (arr != null)
            {
                long destIndex = -1;
                if (yPosition == -1)
                {
                    destIndex = xPosition;
                }
                else
                {
                    var matrix = variableInfo as MatrixVariableInfo;
                    if (matrix != null)
                    {
                        destIndex = xPosition + yPosition * (long)matrix.XSize;
                    }
                }

                arr.SetValue(value, destIndex);
                // The full array is written, but the observer is given the element and its
                // position so that it can update just that element.
            }

            // When the value read is not an array, the given value is written in its place as a
            // whole.
            calibrationWrapper.Write(variableInfo, arr ?? value);
            try
            {
                measurement.SynchronizeVariableObserver(variableInfo.UniqueName, value, xPosition, yPosition);
            }
            catch (Exception e)
            {
                var ids = new IDS_SYNC_VARIABLE_OBSERVER_FAILED(e.Message);
                messageHandlerWrapper.ShowMessage(ids);
            }
        }
        #endregion Methods
    }
}
