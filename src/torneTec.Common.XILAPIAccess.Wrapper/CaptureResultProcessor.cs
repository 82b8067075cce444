/*
 * Turns one ASAM capture result chunk into a flat byte buffer and raises capture events for it.
 * Process updates the signal group values from the chunk and handles start-trigger meta data. It
 * then builds one fixed-size row per sample, with the converted time stamp in the row's first
 * eight bytes, and copies each signal's bytes to its position in those rows. After that it handles
 * stop-trigger meta data and reports the capture state to the capture's event handler. Reset
 * clears the configuration held by the signal group values wrapper, and time stamps are converted
 * from seconds to ticks with the frequency given at construction.
 */
using System;
using System.Collections.Generic;
using torneTec.Common.XILAPIAccess.Access.Capture;
using torneTec.Common.XILAPIInterfaces.Interfaces.Access;
using ASAM.XIL.Interfaces.Testbench.MAPort;
using ASAM.XIL.Interfaces.Testbench.Common.Capturing.Enum;
using ASAM.XIL.Interfaces.Testbench.Common.CaptureResult;
using System.Collections;
using Int = System.Int32;
using ASAM.XIL.Interfaces.Testbench.Common.ValueContainer.Enum;
using Uint = System.UInt32;
using torneTec.Common.XILAPIInterfaces.Enums;
using System.Linq;
using torneTec.Common.XILAPIAccess.Model;
using torneTec.Common.XILAPIInterfaces.Interfaces.Model;
using torneTec.Common.XILAPIInterfaces.Base;

namespace torneTec.Common.XILAPIAccess.Wrapper.XIL
{
    using torneTec.Common.XILAPIAccess.Access.Capture;
    using ASAM.XIL.Interfaces.Testbench.Common.Capturing;
    using ASAM.XIL.Interfaces.Testbench.Common.Error;
    using AsamCaptureState = ASAM.XIL.Interfaces.Testbench.Common.Capturing.Enum.CaptureState;
    using AsamCaptureResult = ASAM.XIL.Interfaces.Testbench.Common.CaptureResult.ICaptureResult;
    using DataType = ASAM.XIL.Interfaces.Testbench.Common.ValueContainer.Enum.DataType;

    internal class CaptureResultProcessor
    {
        private readonly Capture capture;

        private readonly SignalGroupValuesWrapper signalGroupValuesWrapper;

        private readonly VariableNameConverter variableNameConverter;

        /// <summary>
        /// When true, trigger events come from time-stamp lists in the meta data; when false, they
        /// come only from the StartTriggerTimeOut and StopTriggerTimeOut flags.
        /// </summary>
        private readonly bool supportMetaData;

        /// <summary>
        /// Ticks per second of target time; ConvertTimeStamp multiplies seconds by it.
        /// </summary>
        private readonly long targetTimeFrequency;

        public CaptureResultProcessor(Capture capture, bool supportMetaData, long targetTimeFrequency, VariableNameConverter variableNameConverter)
        {
            this.capture = capture;

            signalGroupValuesWrapper = new SignalGroupValuesWrapper();

            this.supportMetaData = supportMetaData;

            this.targetTimeFrequency = targetTimeFrequency;

            this.variableNameConverter = variableNameConverter;
        }

        public void Reset()
        {
            signalGroupValuesWrapper.ClearConfiguration();
        }

        public torneTec.Common.XILAPIInterfaces.Interfaces.Access.ICaptureResult Process(AsamCaptureResult captureResult, AsamCaptureState captureState, ClockFailerDetector clockFailerDetector)
        {
            // These stay null and long.MinValue when there is no result or no samples;
            // long.MinValue means no time stamp, both for UpdateCaptureState and for the
            // stop-trigger handling.
            byte[] result = null;
            long firstTimeStamp = long.MinValue;
            long lastTimeStamp = long.MinValue;

            if (captureResult != null)
            {
                double captureStartTime = captureResult.CaptureStartTime;

                signalGroupValuesWrapper.Update(captureResult);

                //Here is a bug from old version, if using meta data don#t handle meta data at the end, because it seems that if using meta data
                //maybe the meta data are wrong(start time out = false, stop time out = false, but no data!)!
                HandleTriggerMetaDatas(captureResult, captureStartTime, long.MinValue, supportMetaData, true);

                // GetTimeStamps reads the first container without checking, so this check
                // guarantees there is at least one.
                if (signalGroupValuesWrapper.SignalGroupValueContainers.Count > 0)
                {
                    // Only the first container's time stamps are read, and they define the rows
                    // that the data of every container is written into.
                    IList<double> sharedXVector = GetTimeStamps(signalGroupValuesWrapper);

                    if (sharedXVector != null && sharedXVector.Count > 0)
                    {
                        clockFailerDetector.VerifyCaptureStartTime(captureStartTime);

                        PerformanceMonitor.GetInstance(capture.Name).UpdateSampleCount(sharedXVector.Count);

                        // A chunk with samples that arrives while the state is still eACTIVATED is
                        // reported as eRUNNING, so UpdateCaptureState signals NewChunkReady;
                        // eACTIVATED, and with it FirstChunkReady, only remains when there are no
                        // samples.
                        if (captureState == AsamCaptureState.eACTIVATED)
                        {
                            captureState = AsamCaptureState.eRUNNING;
                        }
                        // The time stamps must come first, because this call allocates result and
                        // fixes the row layout that WriteDatasToResult then fills.
                        WriteTimeStampsToResult(sharedXVector, captureStartTime, out result, out firstTimeStamp, out lastTimeStamp);
                        WriteDatasToResult(signalGroupValuesWrapper, result);
                    }
                    else
                    {
                        PerformanceMonitor.GetInstance(capture.Name).UpdateSampleCount(0);
                    }
                }
                // Runs after the rows are built so stop events can use lastTimeStamp, which is
                // still long.MinValue when the chunk had no samples.
                HandleTriggerMetaDatas(captureResult, captureStartTime, lastTimeStamp, supportMetaData, false);
            }
            UpdateCaptureState(captureState, firstTimeStamp, lastTimeStamp);
            // The finished flag is true only for eFINISHED; the events passed along are the ones
            // the event handler reports as having occurred.
            return new CaptureResult(result, capture.CaptureEventHandler.EventStates.GetOccurredEvents(), captureState == AsamCaptureState.eFINISHED, false);
        }

        private static void CopyTimeStampToByteArray(long timeStamp, byte[] array, int offset)
        {
            byte[] timeStampInBytes = BitConverter.GetBytes(timeStamp);
            // BitConverter uses the machine's byte order, so the eight time stamp bytes are stored
            // in that order.
            Buffer.BlockCopy(timeStampInBytes, 0, array, offset, sizeof(long));
        }

        private static IList<double> GetTimeStamps(SignalGroupValuesWrapper signalGroupValuesWrapper)
        {
            IEnumerator<SignalGroupValueContainer> enumerator = signalGroupValuesWrapper.SignalGroupValueContainers.GetEnumerator();
            enumerator.MoveNext();
            return enumerator.Current.TimeStamps;
        }

        private long ConvertTimeStamp(double timeStampInSeconds, double captureStartTime)
        {
            // Both parts are rounded to seven decimals, added, scaled and truncated; for example,
            // start 10.0 s, sample 0.5 s and frequency 1000 give (10.0 + 0.5) * 1000 = 10500.
            return (long)((Math.Round(captureStartTime, 7) + Math.Round(timeStampInSeconds, 7)) * targetTimeFrequency);
        }

        /// <summary>
        /// Scatters a signal's samples into the rows: sample i goes to PositionInfo.Offset + i *
        /// capture size, so with offset 8, length 8 and size 24 the samples land at bytes 8, 32 and
        /// 56.
        /// </summary>
        private void CopyValues<T>(Capture capture, string variableName, byte[] result, IEnumerable valuesTemp)
        {
            // The cast needs the values to be an IList of exactly T, which is the element type
            // WriteDataToResult picks from the data type.
            IList<T> values = (IList<T>)valuesTemp;
            Int resultDataSize = (Int)capture.GetSize();

            // A variable name may map to several signal infos, and each one gets its own copy of
            // all samples at its own position.
            foreach (SignalInfo signalInfo in capture.GetSignalInfosBySignalVariableName(variableName))
            {
                IPositionInfo positionInfo = signalInfo.PositionInfo;

                Int offset = (Int)positionInfo.Offset;
                Int length = (Int)positionInfo.Length;

                Int sourcePos = 0;

                T[] value = values.ToArray();

                for (Int i = 0; i < values.Count; i++)
                {
                    if(typeof(T) == typeof(string))
                    {
                        string value1 = value[i] as string;
                        // Strings are converted by StringVariableHelper, and only the first length
                        // bytes of the converted bytes are copied.
                        byte[] valueResult = StringVariableHelper.ConvertString(value1);

                        Buffer.BlockCopy(valueResult, 0, result, offset, length);
                    }
                    else
                    {
                        // Other values are copied straight from the typed array, with sourcePos
                        // moving on by length bytes per sample, so length must match the element
                        // size.
                        Buffer.BlockCopy(value, sourcePos, result, offset, length);
                    }
                    offset += resultDataSize;
                    sourcePos += length;
                }
            }
        }

        /// <summary>
        /// Maps the ASAM state to the capture's own state; any other state is not reported.
        /// </summary>
        private void UpdateCaptureState(AsamCaptureState captureState, long firstTimeStamp, long lastTimeStamp)
        {
            switch (captureState)
            {
                case AsamCaptureState.eACTIVATED:
                    capture.CaptureEventHandler.UpdateCaptureState(XILAPIAccess.Access.Capture.CaptureState.FirstChunkReady, firstTimeStamp, lastTimeStamp);
                    break;
                case AsamCaptureState.eCONFIGURED:
                    capture.CaptureEventHandler.UpdateCaptureState(XILAPIAccess.Access.Capture.CaptureState.InitalExecution, firstTimeStamp, lastTimeStamp);
                    break;
                case AsamCaptureState.eFINISHED:
                    capture.CaptureEventHandler.UpdateCaptureState(XILAPIAccess.Access.Capture.CaptureState.Finalized, firstTimeStamp, lastTimeStamp);
                    break;
                case AsamCaptureState.eRUNNING:
                    capture.CaptureEventHandler.UpdateCaptureState(XILAPIAccess.Access.Capture.CaptureState.NewChunkReady, firstTimeStamp, lastTimeStamp);
                    break;
                default:
                    break;
            }
        }

        private void WriteDatasToResult(SignalGroupValuesWrapper signalGroupValuesWrapper, byte[] result)
        {
            //Fill data
            foreach (SignalGroupValueContainer container in signalGroupValuesWrapper.SignalGroupValueContainers)
            {
                foreach (string variableName in container.VariableNames)
                {
                    Tuple<DataType, IEnumerable> values = container.GetSignalValues(variableName);
                    // The testbench name is converted first, because CopyValues looks up signal
                    // infos by the converted name.
                    WriteDataToResult(variableNameConverter.ConvertToControlDeskFormat(variableName), values, result);
                }
            }
        }

        private void WriteDataToResult(string variableName, Tuple<DataType, IEnumerable> values, byte[] result)
        {
            // Each supported data type selects the matching CopyValues element type; byte streams
            // and any other value throw NotSupportedException.
            switch (values.Item1)
            {
                case DataType.DT_BOOLEAN:
                    CopyValues<bool>(capture, variableName, result, values.Item2);
                    break;

                case DataType.DT_DOUBLE:
                    CopyValues<double>(capture, variableName, result, values.Item2);
                    break;

                case DataType.DT_LONG:
                    CopyValues<long>(capture, variableName, result, values.Item2);
                    break;

                case DataType.DT_ULONG:
                    CopyValues<ulong>(capture, variableName, result, values.Item2);
                    break;

                case DataType.DT_STRING:
                    CopyValues<string>(capture, variableName, result, values.Item2);
                    break;

                case DataType.DT_BYTESTREAM:
                    throw new NotSupportedException(); //Never reached because testbench irgnore variables of type DataType.DT_BYTESTREAM

                default:
                    throw new NotSupportedException(); //Never reached because of Enumeration!
            }
        }

        private void WriteTimeStampsToResult(IList<double> timeStamps, double captureStartTime, out byte[] result, out long firstTimeStamp, out long lastTimeStamp)
        {
            long resultSize = timeStamps.Count;

            firstTimeStamp = long.MinValue;

            // One row of capture.GetSize() bytes per sample; for example, 3 samples with size 24
            // give 72 bytes, with rows starting at 0, 24 and 48.
            result = new byte[resultSize * (long)capture.GetSize()];

            Int dataSize = (Int)capture.GetSize();
            Int offset = 0;
            Int numSample = 0;
            long timeStamp = long.MinValue;

            for (Int i = 0; i < timeStamps.Count; i++)
            {
                double timeStampInSecond = timeStamps[i];
                timeStamp = ConvertTimeStamp(timeStampInSecond, captureStartTime);

                if (numSample == 0)
                {
                    firstTimeStamp = timeStamp;
                }

                // Each sample is announced to the event handler with both its tick value and its
                // seconds value before its time stamp bytes are written.
                capture.CaptureEventHandler.NewData(timeStamp, timeStampInSecond);

                numSample++;

                CopyTimeStampToByteArray(timeStamp, result, offset);

                offset = offset + dataSize;
            }

            // For an empty list both values stay long.MinValue; Process only calls this with at
            // least one sample.
            lastTimeStamp = timeStamp;
        }

        private void HandleTriggerMetaDatas(AsamCaptureResult captureResult, double captureStartTime, long lastTimeStamp, bool supportMetaData, bool onStart)
        {
            IDictionary<string, string> metaDatas = captureResult.MetaData;
            // Without a trigger, no trigger events are raised at all.
            if(capture.Trigger != null)
            {
                if(supportMetaData == false)
                {
                    HandleTriggerMetaDatas(metaDatas, lastTimeStamp, onStart);
                }
                else
                {
                    // With meta data support the time-stamp lists are read only on the start call,
                    // so the call after the data adds no events.
                    if(onStart)
                    {
                        HandleTriggerMetaDatas(metaDatas, captureStartTime);
                    }
                }
            }
        }

        private void HandleTriggerMetaDatas(IDictionary<string, string> metaDatas, long lastTimeStamp, bool onStart)
        {
            //On start
            if(onStart == true)
            {
                foreach(KeyValuePair<string, string> metaData in metaDatas)
                {
                    if(metaData.Key == "StartTriggerTimeOut")
                    {
                        // Any value other than exactly TRUE counts as the trigger having occurred;
                        // start events carry no time, which long.MinValue expresses.
                        capture.CaptureEventHandler.AddEvent(metaData.Value == "TRUE" ? EventState.StartTriggerTimeoutOccured : EventState.StartTriggerOccured, long.MinValue);
                    }
                }
            }
            else
            {
                foreach(KeyValuePair<string, string> metaData in metaDatas)
                {
                    if(metaData.Key == "StopTriggerTimeOut")
                    {
                        // Stop events are raised only when this chunk produced samples, and they
                        // are stamped with the last sample's time.
                        if(lastTimeStamp != long.MinValue)
                        {
                            capture.CaptureEventHandler.AddEvent(metaData.Value == "TRUE" ? EventState.StopTriggerTimeoutOccured : EventState.StopTriggerOccured, lastTimeStamp);
                        }
                    }
                }
            }
        }

        private void HandleTriggerMetaDatas(IDictionary<string, string> metaDatas, double captureStartTime)
        {
            foreach (KeyValuePair<string, string> metaData in metaDatas)
            {
                if (metaData.Key == "StartTriggerTimeStamps" || metaData.Key == "StopTriggerTimeStamps" ||
                    metaData.Key == "StartTriggerTimeOutTimeStamps" || metaData.Key == "StopTriggerTimeOutTimeStamps" ||
                    metaData.Key == "DataStopTimeStamps")
                {
                    // An empty value is skipped before any parsing.
                    if (metaData.Value != string.Empty)
                    {
                        IEnumerable<double> timeStamps = ExtractTimeTamps(metaData.Value);
                        EventState type = EventState.NoEvent;

                        switch (metaData.Key)
                        {
                            case "StartTriggerTimeStamps":
                                type = EventState.StartTriggerOccured;
                                break;

                            case "StopTriggerTimeStamps":
                                type = EventState.StopTriggerOccured;
                                break;

                            case "StartTriggerTimeOutTimeStamps":
                                type = EventState.StartTriggerTimeoutOccured;
                                break;

                            case "StopTriggerTimeOutTimeStamps":
                                type = EventState.StopTriggerTimeoutOccured;
                                break;

                            case "DataStopTimeStamps":
                                type = EventState.DataStopSampleCountReached;
                                break;
                        }

                        if (type != EventState.NoEvent)
                        {
                            foreach (double s in timeStamps)
                            {
                                // Each listed time in seconds becomes one event at its converted
                                // tick time.
                                capture.CaptureEventHandler.AddEvent(type, ConvertTimeStamp(s, captureStartTime));
                            }
                        }
                    }
                }
            }
        }

        private IEnumerable<double> ExtractTimeTamps(string timeStampsString)
        {
            // The value is a semicolon-separated list of times in seconds.
            string[] timeStampsSecondsString = timeStampsString.Split(';');
            List<double> result = new List<double>();
            foreach(string timeStampStringTemp in timeStampsSecondsString)
            {
                //Two cases: de-DE: 1,2 or en-US: 1.2
                System.Globalization.CultureInfo cultureInfo = timeStampStringTemp.Contains(",") ? new System.Globalization.CultureInfo("de-DE") : new System.Globalization.CultureInfo("en-US");
                // A comma makes the whole entry parse as German, where the comma is the decimal
                // sign, so an entry with both separators such as 1.234,5 gives 1234.5.
                double value = double.Parse(timeStampStringTemp, cultureInfo);
                result.Add(value);
            }
            return result;
        }
    }
}
