/*
 * Rebuilds a capture result from the tagged records that DtaNativeModule.readRecords yields for a
 * file. Each "T" task joins the latest "P" processor, and each "X" time-step or "V" variable
 * record joins the latest task. A record that arrives before its owner raises a warning through
 * warn and is skipped.
 */
using System.Collections.Generic;

namespace DsDTADotNetWrapper
{
	public partial class DsCDTADNCaptureDataReader
	{
		/// <summary>Reads a capture file written by DsCDTADNCaptureDataWriter.</summary>
		/// <param name="FileName">Path of the capture file.</param>
		/// <returns>The capture result; each damaged part of the file raises OnWarning and is skipped.</returns>
		public unsafe DsCDTADNCaptureResult readCaptureResult(string FileName)
		{
			var processors = new List<DsCDTADNProcessorData>();
			DsCDTADNProcessorData processor = null;
			DsCDTADNTaskData task = null;
			foreach (object[] record in DtaNativeModule.readRecords(pDtaCapDataReader, FileName, warn))
			{
				switch ((string)record[0])
				{
					case "P":
						processor = new DsCDTADNProcessorData((int)record[1], (string)record[2]);
						processors.Add(processor);
						// A new processor ends the previous task, so X or V records that come
						// before this processor's first T get a warning instead of landing on the
						// older processor's task.
						task = null;
						break;
					case "T":
						if (processor == null)
						{
							warn("DTA_E_DAMAGED_RECORD");
							break;
						}
						task = new DsCDTADNTaskData((string)record[1]);
						processor.addTaskData(task);
						break;
					case "X":
						if (task == null)
						{
							warn("DTA_E_DAMAGED_RECORD");
							break;
						}
						foreach (double time in (double[])record[1])
						{
							task.getXAxis().appendTimeStep(time);
						}
						break;
					case "V":
						if (task == null)
						{
							warn("DTA_E_DAMAGED_RECORD");
							break;
						}
						// Each variable gets fresh default dimensions. The record fields are name
						// [1], data type [2], step count [3] and raw bytes [4].
						var variable = new DsCDTADNVariableData();
						var dimensions = new DsCDTADNDimensions();
						variable.initialize((DsEDTADNDataType)(int)record[2], dimensions, (string)record[1], true, false);
						variable.setValues((byte[])record[4], (uint)record[3]);
						task.getVariableDataCollection().add(variable);
						break;
				}
			}
			var result = new DsCDTADNCaptureResult();
			result.initialize(new DsCDTADNCaptureConfiguration(), processors);
			return result;
		}

		private unsafe void warn(string errorId)
		{
			fixed (char* id = errorId)
			{
				raise_OnWarning(DsCDTADNResourcesHelper.GetErrorMessage(id));
			}
		}

		private void disposeManaged()
		{
			releaseNative();
		}

		private unsafe void releaseNative()
		{
			DtaNativeModule.release(pDtaCapDataReader);
			pDtaCapDataReader = null;
		}
	}
}
