/*
 * Writes a capture result to a file through a native writer that is created in the constructor.
 * writeCaptureResult opens the file and emits records in nesting order. Each member application
 * gets one P record with its processor index. Under it, each task gets one T record, then one X
 * record with the task's time steps, then one V record per variable. The file is closed in a
 * finally block, so a failing record still releases it.
 */
namespace DsDTADotNetWrapper
{
	public class DsCDTADNCaptureDataWriter
	{
		private unsafe IDsCDTACaptureDataWriter* pDTACaptureWriter;

		public unsafe DsCDTADNCaptureDataWriter()
		{
			pDTACaptureWriter = null;
			pDTACaptureWriter = DtaNativeModule.createCaptureDataWriter();
		}

		/// <summary>Writes the processor data, task data, time axes and variable data of a capture result to a file.</summary>
		/// <param name="CaptureResult">The capture result.</param>
		/// <param name="FileName">Path of the capture file.</param>
		public unsafe void writeCaptureResult(DsCDTADNCaptureResult CaptureResult, string FileName)
		{
			DtaNativeModule.openFile(pDTACaptureWriter, FileName);
			try
			{
				foreach (string name in CaptureResult.getMemberApplicationNames())
				{
					DsCDTADNProcessorData processor = CaptureResult.getProcessorData(name);
					DtaNativeModule.writeRecord(pDTACaptureWriter, "P", processor.getProcessorIndex(), name);
					for (uint t = 0; t < processor.getNumTaskData(); t++)
					{
						DsCDTADNTaskData task = processor.getTaskData(t);
						DtaNativeModule.writeRecord(pDTACaptureWriter, "T", task.getIdentifier());
						DsCDTADNTimeAxisData xAxis = task.getXAxis();
						// The time axis is copied into an object array sized by its step count. An
						// axis with no steps yields an empty X record.
						var times = new object[xAxis.getNumSteps()];
						for (uint s = 0; s < times.Length; s++)
						{
							times[s] = xAxis.getTimeStep(s);
						}
						DtaNativeModule.writeRecord(pDTACaptureWriter, "X", times);
						DsCDTADNVariableDataCollection variables = task.getVariableDataCollection();
						for (uint v = 0; v < variables.getCount(); v++)
						{
							DsCDTADNVariableData variable = variables.getItem(v);
							// A variable whose values are null is written with an empty byte
							// array, so the V record always carries a value payload.
							DtaNativeModule.writeRecord(pDTACaptureWriter, "V", variable.getIdentifier(), (int)variable.getDataType(), variable.getNumSteps(), variable.getValues() ?? new byte[0]);
						}
					}
				}
			}
			finally
			{
				DtaNativeModule.closeFile(pDTACaptureWriter);
			}
		}

		public static DsEDTADNStreamToDiskFormat getCurrentMdfFileFormat()
		{
			return (DsEDTADNStreamToDiskFormat)DtaNativeModule.getCurrentMdfFileFormat();
		}
	}
}
