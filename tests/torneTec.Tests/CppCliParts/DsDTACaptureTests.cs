/*
 * Exercises the capture wrappers in four ways: building a result by hand, walking it through its
 * getters, writing it to a temporary file and reading it back, and reading damaged files.
 * MakeResult is the shared builder. It makes two processors, each with one task, a two-step time
 * axis and one Int32 variable, and puts trigger events only on the processor at index 3. The
 * reader reports problems through its OnWarning event, which the tests collect into a list before
 * reading.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using DsDTADotNetWrapper;
using Xunit;

namespace torneTec.Tests.CppCliParts
{
  /// <summary>Part 033: capture configuration, capture result and the capture data reader and writer.</summary>
  public class DsDTACaptureTests
  {
    static DsCDTADNCaptureResult MakeResult(DsCDTADNCaptureConfiguration configuration)
    {
      // Indices 0 and 3, not 0 and 1, so lookups by processor index differ from list position.
      var master = new DsCDTADNProcessorData(0, "Master");
      var slave = new DsCDTADNProcessorData(3, "Slave");
      foreach (DsCDTADNProcessorData processor in new[] { master, slave })
      {
        var task = new DsCDTADNTaskData("Task 1ms");
        task.getXAxis().appendTimeStep(0.0);
        task.getXAxis().appendTimeStep(0.001);
        var variable = new DsCDTADNVariableData();
        variable.initialize(DsEDTADNDataType.dtInt32, new DsCDTADNDimensions(), processor.getIdentifier() + "/speed", true, false);
        // Two little-endian Int32 samples of 4 bytes each: 42,0,0,0 gives 42 and F9,FF,FF,FF gives
        // -7; the 2 is the step count.
        variable.setValues(new byte[] { 42, 0, 0, 0, 0xF9, 0xFF, 0xFF, 0xFF }, 2);
        task.getVariableDataCollection().add(variable);
        processor.addTaskData(task);
      }
      // Only the processor at index 3 gets one start and one stop event.
      slave.getTaskData(0).getStartTriggerEvents().appendEvent(0.0005, false, false);
      slave.getTaskData(0).getStopTriggerEvents().appendEvent(0.001, false, true);
      var result = new DsCDTADNCaptureResult();
      // The configuration passed in decides whose trigger events the result reports; see the
      // trigger checks below.
      result.initialize(configuration, new List<DsCDTADNProcessorData> { master, slave });
      return result;
    }

    [Fact]
    public void CaptureConfigurationKeepsWhatIsSet()
    {
      var configuration = new DsCDTADNCaptureConfiguration();
      configuration.setStartTriggerMasterProcIdx(3);
      configuration.setStopTriggerMasterProcIdx(2);
      configuration.setDownsampling(4);
      configuration.setMeasurementDuration(2.5);
      configuration.setTimeUnit(DsEDTADNTimeUnit.tuSamples);
      DsCDTADNStreamToDiskConfiguration streamToDisk = configuration.getStreamToDiskConfiguration();
      streamToDisk.setStreamToDiskMode(DsEDTADNStreamToDiskMode.estdmActivated);
      streamToDisk.setStreamToDiskFormat(DsCDTADNCaptureDataWriter.getCurrentMdfFileFormat());
      streamToDisk.setFilePathName("/tmp/capture.mf4");
      streamToDisk.setAuthor("tester");
      DsCDTADNMdfMetaDataCollection metaData = configuration.getGeneralMetaDataCollection();
      metaData.addItem("Project", "Bench A", VarEnum.VT_BSTR);
      // The same name twice: the second value replaces the first, so the count stays 1 and item 0
      // holds "Bench B".
      metaData.addItem("Project", "Bench B", VarEnum.VT_BSTR);

      Assert.Equal(3, configuration.getStartTriggerMasterProcIdx());
      Assert.Equal(2, configuration.getStopTriggerMasterProcIdx());
      Assert.Equal(4u, configuration.getDownsampling());
      Assert.Equal(2.5, configuration.getMeasurementDuration());
      Assert.Equal(DsEDTADNTimeUnit.tuSamples, configuration.getTimeUnit());
      Assert.Same(streamToDisk, configuration.getStreamToDiskConfiguration());
      Assert.True(streamToDisk.isStreamToDiskActive());
      // The format from getCurrentMdfFileFormat reads back as estdfMdf4.
      Assert.Equal(DsEDTADNStreamToDiskFormat.estdfMdf4, streamToDisk.getStreamToDiskFormat());
      Assert.Equal("/tmp/capture.mf4", streamToDisk.getFilePathName());
      Assert.Equal("tester", streamToDisk.getAuthor());
      Assert.Equal(1u, metaData.getCount());
      Assert.True(metaData.doesItemExist("Project"));
      // Item names are matched case-sensitively.
      Assert.False(metaData.doesItemExist("project"));
      Assert.Equal("Bench B", metaData.getItem(0).getValue());
    }

    [Fact]
    public void CaptureResultIsWalkedDownToVariableDataAndTimeAxis()
    {
      var configuration = new DsCDTADNCaptureConfiguration();
      configuration.setStartTriggerMasterProcIdx(3);
      DsCDTADNCaptureResult result = MakeResult(configuration);

      Assert.True(result.isInitialized());
      Assert.Equal(new[] { "Master", "Slave" }, result.getMemberApplicationNames());
      DsCDTADNVariableData speed = result.getProcessorData("Slave").getTaskData(0).getVariableDataCollection().getItem(0);
      Assert.Equal("Slave/speed", speed.getIdentifier());
      Assert.Equal(4u, speed.getSampleDataSize());
      // Offset 4 skips the first 4-byte sample and reads the second, -7.
      Assert.Equal(-7, BitConverter.ToInt32(speed.getValues(), 4));
      Assert.Equal(2u, result.getXAxis("Slave", 0).getNumSteps());
      // the start trigger master is processor 3, the stop trigger master stays processor 0
      Assert.Equal(1u, result.getStartTriggerEvents().getNumEvents());
      Assert.Equal(0u, result.getStopTriggerEvents().getNumEvents());
      // An unknown name gives null, while a task index past the end throws.
      Assert.Null(result.getProcessorData("Other"));
      Assert.Throws<ArgumentOutOfRangeException>(() => result.getXAxis("Master", 1));
    }

    [Fact]
    public void WrittenCaptureIsReadBack()
    {
      string file = Path.GetTempFileName();
      try
      {
        // Written with a default configuration; names, processor index 3, time steps and raw
        // values must survive the round trip.
        new DsCDTADNCaptureDataWriter().writeCaptureResult(MakeResult(new DsCDTADNCaptureConfiguration()), file);
        var warnings = new List<string>();
        using (var reader = new DsCDTADNCaptureDataReader())
        {
          // Subscribed before reading, because warnings are raised during readCaptureResult.
          reader.OnWarning += warnings.Add;
          DsCDTADNCaptureResult read = reader.readCaptureResult(file);

          Assert.Empty(warnings);
          Assert.Equal(new[] { "Master", "Slave" }, read.getMemberApplicationNames());
          Assert.Equal(3, read.getProcessorData("Slave").getProcessorIndex());
          Assert.Equal(0.001, read.getXAxis("Slave", 0).getTimeStep(1));
          DsCDTADNVariableData speed = read.getProcessorData("Master").getTaskData(0).getVariableDataCollection().getItem(0);
          Assert.Equal(DsEDTADNDataType.dtInt32, speed.getDataType());
          Assert.Equal(2u, speed.getNumSteps());
          Assert.Equal(42, BitConverter.ToInt32(speed.getValues(), 0));
        }
      }
      finally
      {
        File.Delete(file);
      }
    }

    [Fact]
    public void DamagedCaptureFileRaisesWarningsAndKeepsTheSoundRecords()
    {
      string file = Path.GetTempFileName();
      try
      {
        // The first line marks the file as capture data; without it the reader rejects the whole
        // file, as the second read below shows.
        File.WriteAllLines(file, new[] { "DTACAPTURE", "P\t0\tMaster", "T\tTask", "X\t0\tnot-a-number", "Q\tjunk", "X\t0\t0.5" });
        var warnings = new List<string>();
        using (var reader = new DsCDTADNCaptureDataReader())
        {
          reader.OnWarning += warnings.Add;
          DsCDTADNCaptureResult read = reader.readCaptureResult(file);
          Assert.Equal(2, warnings.Count);
          Assert.Equal("A damaged record of the capture data file was skipped.", warnings[0]);
          Assert.Equal(2u, read.getXAxis("Master", 0).getNumSteps());

          // The same reader is reused: a file without the marker gives an empty result and one
          // warning instead of an exception.
          File.WriteAllText(file, "something else\n");
          warnings.Clear();
          Assert.Equal(0u, reader.readCaptureResult(file).getProcessorDataCount());
          Assert.Equal(new[] { "The file is no capture data file." }, warnings);
        }
      }
      finally
      {
        File.Delete(file);
      }
    }
  }
}
