/*
 * Keeps the recorded samples of one signal group, keyed by variable name, with each value list
 * stored alongside its XIL data type. Update reads the float time axis and the Y vectors from an
 * ISignalGroupValue; when the first Y vector has no name, it uses the per-variable signal values
 * instead. When isFiltered is true, the helper's filtered time stamps and filtered values are
 * replaced by the new data outright. Otherwise the new data are appended to the helper's raw time
 * stamps and raw value lists, and empty filtered lists are created for the helper to fill later
 * with one sample per matched time stamp. Readers see the helper's filtered collections through
 * TimeStamps, VariableNames and GetSignalValues.
 */
using ASAM.XIL.Interfaces.Testbench.Common.ValueContainer;
using ASAM.XIL.Interfaces.Testbench.Common.ValueContainer.Enum;

using torneTec.Common.XILAPIAccess.Exception;
using torneTec.Common.XILAPIInterfaces.Base;

using System;
using System.Collections;
using System.Collections.Generic;

namespace torneTec.Common.XILAPIAccess.Wrapper.XIL
{
    /// <summary>
    /// The class SignalGroupValueContainer containts all recorded information and additionally a helper class for calculating the time based signal group values.
    /// </summary>
    internal class SignalGroupValueContainer
    {
        /// <summary>
        /// Owns all sample storage for this group; SignalGroupValuesWrapper resets and walks it
        /// when matching time stamps across several groups.
        /// </summary>
        private readonly SignalGroupValueContainerHelper helper = new SignalGroupValueContainerHelper();

        /// <summary>
        /// Gets the time list of the values
        /// </summary>
        public IList<double> TimeStamps
        {
            get
            {
                // Returns the filtered list, not the raw accumulated time stamps; when isFiltered
                // is false it stays empty until the helper's Found adds matched time stamps.
                return Helper.FilteredTimeStamps;
            }
        }

        /// <summary>
        /// Gets the SignalGroupValueContainerHelper
        /// </summary>
        public SignalGroupValueContainerHelper Helper
        {
            get
            {
                return this.helper;
            }
        }

        /// <summary>
        /// Gets the SignalNames
        /// </summary>
        public ICollection<string> VariableNames
        {
            get
            {
                // Keys of the filtered dictionary; when isFiltered is false, a name appears as
                // soon as its first samples arrive, even before any of them has been matched.
                return Helper.FilteredSignalValues.Keys;
            }
        }

        /// <summary>
        /// Gets the signal values of a specified variable name
        /// </summary>
        /// <param name="variableName">variable name to get the wanted signal values</param>
        /// <returns></returns>
        public Tuple<DataType, IEnumerable> GetSignalValues(string variableName)
        {
            if (Helper.FilteredSignalValues.ContainsKey(variableName))
            {
                return Helper.FilteredSignalValues[variableName];
            }

            // An unknown name gives null rather than an exception, so callers must check the
            // result.
            return null;
        }

        /// <summary>
        /// Updates the values
        /// </summary>
        /// <param name="signalGroupValue"></param>
        /// <param name="isFiltered"></param>
        public void Update(ISignalGroupValue signalGroupValue, bool isFiltered)
        {
            // A true flag replaces the data: earlier filtered data are discarded and this capture
            // becomes the whole filtered content. A false flag accumulates raw samples for later
            // matching.
            if (isFiltered)
            {
                // compute x axis
                IFloatVectorValue xVector = this.GetXAxis(signalGroupValue);
                // The helper's list is swapped for whatever collection the X vector's Value
                // returns; nothing is appended to the previous list.
                Helper.FilteredTimeStamps = xVector.Value;
                // Cleared before re-adding because AddSignalValues uses Dictionary.Add, which
                // throws ArgumentException on a name left over from the previous update.
                helper.FilteredSignalValues.Clear();

                IList<IVectorValue> yVectors = signalGroupValue.YVectors;
                // Only the first vector's name decides the source for all variables; without it,
                // each variable's function values are pulled by name from the signal group value.
                if (yVectors.Count > 0 && !string.IsNullOrEmpty((yVectors[0]).Attributes.Name))
                {
                    foreach (IVectorValue yVector in yVectors)
                    {
                        // prefer general vector over XY-Signal as it's a more general signalvalue
                        string variableName = yVector.Attributes.Name;
                        this.AddSignalValues(yVector, variableName);
                    }
                }
                else
                {
                    foreach (string variableName in signalGroupValue.VariableNames)
                    {
                        ISignalValue signalValue = signalGroupValue.ExtractSignalValue(variableName);
                        this.AddSignalValues(signalValue.FcnValues, variableName);
                    }
                }
            }
            else
            {
                // is filtered == false --> no filtering is needed --> we can just copy
                // compute x axis
                IFloatVectorValue xVector = this.GetXAxis(signalGroupValue);
                // The helper's TimeStamps is backed by a List<double>, so this match succeeds and
                // the new X values are appended after any unmatched ones carried over from earlier
                // captures.
                if (Helper.TimeStamps is List<double> timeStamps)
                {
                    timeStamps.AddRange(xVector.Value);
                }

                {
                    IList<IVectorValue> yVectors = signalGroupValue.YVectors;
                    if (yVectors.Count > 0 && !string.IsNullOrEmpty((yVectors[0]).Attributes.Name))
                    {
                        foreach (IVectorValue yVector in yVectors)
                        {
                            // prefer general vector over XY-Signal as it's a more general signalvalue
                            string variableName = yVector.Attributes.Name;
                            DataType dataType = yVector.Type;
                            // The data type is read here and passed in so that Update<T> can store
                            // it with newly created lists.
                            this.AddSignalValues(dataType, yVector, variableName);
                        }
                    }
                    else
                    {
                        foreach (string variableName in signalGroupValue.VariableNames)
                        {
                            ISignalValue signalValue = signalGroupValue.ExtractSignalValue(variableName);
                            DataType dataType = signalValue.FcnValues.Type;
                            this.AddSignalValues(dataType, signalValue.FcnValues, variableName);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Stores a vector when isFiltered is true: it maps each DataType to its vector interface
        /// and stores the vector's Value under the name in the filtered dictionary. A vector that
        /// does not implement the interface for its type throws ArgumentException. A type outside
        /// the five listed throws NotSupportedException, and a repeated name throws from
        /// Dictionary.Add.
        /// </summary>
        private void AddSignalValues(IVectorValue yVector, string variableName)
        {
            DataType type = yVector.Type;

            switch (type)
            {
                case DataType.T_BOOLEAN:
                    if (yVector is IBooleanVectorValue booleanVector)
                    {
                        Helper.FilteredSignalValues.Add(variableName, new Tuple<DataType, IEnumerable>(DataType.T_BOOLEAN, booleanVector.Value));
                    }
                    else
                    {
                        throw new ArgumentException(string.Format(Resource.SignalGroupValueContainer_AddSignalValues_YVector_is_not_type_of_, yVector.Type));
                    }

                    break;
                case DataType.T_DOUBLE:
                    if (yVector is IFloatVectorValue floatVector)
                    {
                        Helper.FilteredSignalValues.Add(variableName, new Tuple<DataType, IEnumerable>(DataType.T_DOUBLE, floatVector.Value));
                    }
                    else
                    {
                        throw new ArgumentException(string.Format(Resource.SignalGroupValueContainer_AddSignalValues_YVector_is_not_type_of_, yVector.Type));
                    }

                    break;
                case DataType.T_INT64:
                    if (yVector is IIntVectorValue intVector)
                    {
                        Helper.FilteredSignalValues.Add(variableName, new Tuple<DataType, IEnumerable>(DataType.T_INT64, intVector.Value));
                    }
                    else
                    {
                        throw new ArgumentException(string.Format(Resource.SignalGroupValueContainer_AddSignalValues_YVector_is_not_type_of_, yVector.Type));
                    }

                    break;
                case DataType.T_UINT64:
                    if (yVector is IUintVectorValue uintVector)
                    {
                        Helper.FilteredSignalValues.Add(variableName, new Tuple<DataType, IEnumerable>(DataType.T_UINT64, uintVector.Value));
                    }
                    else
                    {
                        throw new ArgumentException(string.Format(Resource.SignalGroupValueContainer_AddSignalValues_YVector_is_not_type_of_, yVector.Type));
                    }

                    break;
                case DataType.T_STRING:
                    if (yVector is IStringVectorValue stringVector)
                    {
                        Helper.FilteredSignalValues.Add(variableName, new Tuple<DataType, IEnumerable>(DataType.T_STRING, stringVector.Value));
                    }
                    else
                    {
                        throw new ArgumentException(string.Format(Resource.SignalGroupValueContainer_AddSignalValues_YVector_is_not_type_of_, yVector.Type));
                    }

                    break;
                default:
                    throw new NotSupportedException(string.Format(Resource.SignalGroupValueContainer_AddSignalValues_Data_type__s_not_supported_, yVector.Type));
            }
        }

        /// <summary>
        /// Stores a vector when isFiltered is false by forwarding the typed values to
        /// Update&lt;T&gt;. When the vector does not implement the interface matching dataType, the
        /// switch breaks and the vector is skipped without an exception; only an unlisted type
        /// throws.
        /// </summary>
        private void AddSignalValues(DataType dataType, IVectorValue yVector, string variableName)
        {
            switch (dataType)
            {
                case DataType.T_BOOLEAN:
                    if (yVector is IBooleanVectorValue booleanVector)
                    {
                        this.Update(dataType, variableName, booleanVector.Value);
                        return;
                    }

                    break;
                case DataType.T_DOUBLE:
                    if (yVector is IFloatVectorValue floatVector)
                    {
                        this.Update(dataType, variableName, floatVector.Value);
                        return;
                    }

                    break;
                case DataType.T_INT64:
                    if (yVector is IIntVectorValue intVector)
                    {
                        this.Update(dataType, variableName, intVector.Value);
                        return;
                    }

                    break;
                case DataType.T_UINT64:
                    if (yVector is IUintVectorValue uintVector)
                    {
                        this.Update(dataType, variableName, uintVector.Value);
                        return;
                    }

                    break;
                case DataType.T_STRING:
                    if (yVector is IStringVectorValue stringVector)
                    {
                        this.Update(dataType, variableName, stringVector.Value);
                        return;
                    }

                    break;
                default:
                    throw new NotSupportedException();
            }
        }

        /// <summary>
        /// The time axis must be a float vector; any other X vector type raises an APIException
        /// with the automation error code before any data are stored.
        /// </summary>
        private IFloatVectorValue GetXAxis(ISignalGroupValue signalGroupValue)
        {
            if (!(signalGroupValue.XVector is IFloatVectorValue xVector))
            {
                throw new APIException(Resource.SignalGroupValueContainer_Update_XVector_is_no_IFloatVectorValue__Only_float_values_are_supported_for_time_axis_, ErrorCode.ERR_AUTOMATION_EXCEPTION);
            }

            return xVector;
        }

        /// <summary>
        /// Appends to the raw list for the name, creating it on first sight together with an empty
        /// filtered list under the same key. The existing entry is cast to List&lt;T&gt;, so later
        /// captures must deliver the same element type for that name. Example: two captures of 3
        /// and 2 doubles for one name leave a 5-element raw list and an empty filtered list until
        /// Found runs.
        /// </summary>
        private void Update<T>(DataType dataType, string variableName, IEnumerable<T> values)
        {
            List<T> valuesList;
            if (Helper.SignalValues.ContainsKey(variableName))
            {
                valuesList = (List<T>)Helper.SignalValues[variableName].Item2;
            }
            else
            {
                valuesList = new List<T>();
                List<T> filteredValues = new List<T>();
                Helper.SignalValues.Add(variableName, new Tuple<DataType, IEnumerable>(dataType, valuesList));
                Helper.FilteredSignalValues.Add(variableName, new Tuple<DataType, IEnumerable>(dataType, filteredValues));
            }

            valuesList.AddRange(values);
        }
    }
}
