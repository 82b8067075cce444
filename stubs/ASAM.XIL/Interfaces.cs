// Stand-in for the ASAM XIL API interfaces (ASAM.XIL.Interfaces), which are not served here.
// Only the members that the XIL MAPort wrapper (XILMAWrapper201/210) calls, written from its calls.
// The simulated test bench behind them is in Simulation.cs.
using System;
using System.Collections.Generic;
using ASAM.XIL.Interfaces.Testbench.Common.Capturing;
using ASAM.XIL.Interfaces.Testbench.Common.ValueContainer;
using ASAM.XIL.Interfaces.Testbench.Common.WatcherHandling;
using ASAM.XIL.Interfaces.Testbench.MAPort;

namespace ASAM.XIL.Interfaces.Testbench
{
    /// <summary>A test bench: the factories of its ports, values, watchers and captures.</summary>
    public interface ITestbench
    {
        IMAPortFactory MAPortFactory { get; }

        IValueFactory ValueFactory { get; }

        IWatcherFactory WatcherFactory { get; }

        ICapturingFactory CapturingFactory { get; }

        /// <summary>The port interfaces that the test bench implements.</summary>
        IList<Type> AvailablePortTypes { get; }
    }
}

namespace ASAM.XIL.Interfaces.Testbench.MAPort
{
    using ASAM.XIL.Interfaces.Testbench.Common.CaptureResult;
    using ASAM.XIL.Interfaces.Testbench.Common.MetaInfo;
    using ASAM.XIL.Interfaces.Testbench.MAPort.Enum;

    public interface IMAPortFactory
    {
        IMAPort CreateMAPort(string name);
    }

    /// <summary>The model access port: configuration, simulation, variables and captures.</summary>
    public interface IMAPort : IDisposable
    {
        MAPortState State { get; }

        /// <summary>Simulation time in seconds.</summary>
        double DAQClock { get; }

        IMAPortConfiguration Configuration { get; }

        IList<ITaskInfo> TaskInfos { get; }

        IList<string> TaskNames { get; }

        IList<string> VariableNames { get; }

        IMAPortConfiguration LoadConfiguration(string filePath);

        void Configure(IMAPortConfiguration configuration, bool forceConfig);

        void Disconnect();

        void StartSimulation();

        void StopSimulation();

        IMAPortVariableInfo GetVariableInfo(string variableName);

        IBaseValue Read(string variableName);

        void Write(string variableName, IBaseValue value);

        ICapture CreateCapture(string taskName);
    }

    public interface IMAPortConfiguration
    {
        string ModelFile { get; }
    }

    public interface IMAPortVariableInfo
    {
        string Name { get; }

        ASAM.XIL.Interfaces.Testbench.Common.ValueContainer.Enum.DataType DataType { get; }

        ulong XSize { get; }

        ulong YSize { get; }

        bool Readable { get; }

        bool Writeable { get; }
    }
}

namespace ASAM.XIL.Interfaces.Testbench.MAPort.Enum
{
    /// <summary>Disconnected; Configured: a model is loaded and its simulation stopped; Connected: the simulation runs.</summary>
    public enum MAPortState
    {
        Disconnected,
        Configured,
        Connected
    }
}

namespace ASAM.XIL.Interfaces.Testbench.Common.MetaInfo
{
    using ASAM.XIL.Interfaces.Testbench.Common.MetaInfo.Enum;

    public interface ITaskInfo
    {
        string Name { get; }

        TaskType Type { get; }

        /// <summary>Period in seconds of a periodic task.</summary>
        double Period { get; }
    }
}

namespace ASAM.XIL.Interfaces.Testbench.Common.MetaInfo.Enum
{
    public enum TaskType
    {
        Periodic,
        NonPeriodic
    }
}

namespace ASAM.XIL.Interfaces.Testbench.Common.Error
{
    /// <summary>An error of the test bench with its code and descriptions.</summary>
    [Serializable]
    public class TestbenchPortException : Exception
    {
        public TestbenchPortException(ulong code, string codeDescription, string vendorCodeDescription = null, Exception innerException = null)
            : base(codeDescription, innerException)
        {
            Code = code;
            CodeDescription = codeDescription;
            VendorCodeDescription = vendorCodeDescription;
        }

        public ulong Code { get; }

        public string CodeDescription { get; }

        public string VendorCodeDescription { get; }
    }
}

namespace ASAM.XIL.Interfaces.Testbench.Common.ValueContainer.Enum
{
    /// <summary>
    /// Type of a value. The element types of sample vectors (T_*, DT_*) name the vector types.
    /// </summary>
    public enum DataType
    {
        eFLOAT,
        eINT,
        eUINT,
        eBOOLEAN,
        eSTRING,
        eFLOAT_VECTOR,
        eINT_VECTOR,
        eUINT_VECTOR,
        eBOOLEAN_VECTOR,
        eSTRING_VECTOR,
        eFLOAT_MATRIX,
        eINT_MATRIX,
        eUINT_MATRIX,
        eBOOLEAN_MATRIX,
        eSTRING_MATRIX,
        DT_BYTESTREAM,

        T_DOUBLE = eFLOAT_VECTOR,
        T_INT64 = eINT_VECTOR,
        T_UINT64 = eUINT_VECTOR,
        T_BOOLEAN = eBOOLEAN_VECTOR,
        T_STRING = eSTRING_VECTOR,
        DT_DOUBLE = eFLOAT_VECTOR,
        DT_LONG = eINT_VECTOR,
        DT_ULONG = eUINT_VECTOR,
        DT_BOOLEAN = eBOOLEAN_VECTOR,
        DT_STRING = eSTRING_VECTOR
    }
}

namespace ASAM.XIL.Interfaces.Testbench.Common.ValueContainer
{
    using ASAM.XIL.Interfaces.Testbench.Common.ValueContainer.Enum;

    public interface IBaseValue
    {
        DataType Type { get; }
    }

    public interface IFloatValue : IBaseValue { double Value { get; } }

    public interface IIntValue : IBaseValue { long Value { get; } }

    public interface IUintValue : IBaseValue { ulong Value { get; } }

    public interface IBooleanValue : IBaseValue { bool Value { get; } }

    public interface IStringValue : IBaseValue { string Value { get; } }

    public interface IAttributes
    {
        string Name { get; }
    }

    public interface IVectorValue : IBaseValue
    {
        ulong Count { get; }

        IAttributes Attributes { get; }
    }

    public interface IFloatVectorValue : IVectorValue { IList<double> Value { get; } }

    public interface IIntVectorValue : IVectorValue { IList<long> Value { get; } }

    public interface IUintVectorValue : IVectorValue { IList<ulong> Value { get; } }

    public interface IBooleanVectorValue : IVectorValue { IList<bool> Value { get; } }

    public interface IStringVectorValue : IVectorValue { IList<string> Value { get; } }

    public interface IMatrixValue : IBaseValue
    {
        ulong RowCount { get; }

        ulong ColumnCount { get; }
    }

    public interface IFloatMatrixValue : IMatrixValue { IList<IList<double>> Value { get; } }

    public interface IIntMatrixValue : IMatrixValue { IList<IList<long>> Value { get; } }

    public interface IUintMatrixValue : IMatrixValue { IList<IList<ulong>> Value { get; } }

    public interface IBooleanMatrixValue : IMatrixValue { IList<IList<bool>> Value { get; } }

    /// <summary>The values of one signal over the time axis.</summary>
    public interface ISignalValue
    {
        IVectorValue FcnValues { get; }
    }

    /// <summary>The recorded values of a group of signals on one time axis (XVector, in seconds).</summary>
    public interface ISignalGroupValue
    {
        IVectorValue XVector { get; }

        IList<IVectorValue> YVectors { get; }

        IList<string> VariableNames { get; }

        ISignalValue ExtractSignalValue(string variableName);
    }

    public interface IValueFactory
    {
        IFloatValue CreateFloatValue(double value);

        IIntValue CreateIntValue(long value);

        IUintValue CreateUintValue(ulong value);

        IBooleanValue CreateBooleanValue(bool value);

        IStringValue CreateStringValue(string value);

        IFloatVectorValue CreateFloatVectorValue(IList<double> value);

        IIntVectorValue CreateIntVectorValue(IList<long> value);

        IUintVectorValue CreateUintVectorValue(IList<ulong> value);

        IBooleanVectorValue CreateBooleanVectorValue(IList<bool> value);

        IFloatMatrixValue CreateFloatMatrixValue(IList<double>[] value);

        IIntMatrixValue CreateIntMatrixValue(IList<long>[] value);

        IUintMatrixValue CreateUintMatrixValue(IList<ulong>[] value);

        IBooleanMatrixValue CreateBooleanMatrixValue(IList<bool>[] value);
    }
}

namespace ASAM.XIL.Interfaces.Testbench.Common.CaptureResult
{
    using ASAM.XIL.Interfaces.Testbench.Common.ValueContainer;

    /// <summary>The data of one fetch of a capture.</summary>
    public interface ICaptureResult
    {
        /// <summary>Simulation time in seconds that the time axes of the signal groups count from.</summary>
        double CaptureStartTime { get; }

        IList<string> SignalGroupNames { get; }

        IDictionary<string, string> MetaData { get; }

        ISignalGroupValue GetSignalGroupValue(string signalGroupName);
    }
}

namespace ASAM.XIL.Interfaces.Testbench.Common.Capturing
{
    using ASAM.XIL.Interfaces.Testbench.Common.Capturing.Enum;
    using ASAM.XIL.Interfaces.Testbench.Common.CaptureResult;
    using ASAM.XIL.Interfaces.Testbench.Common.WatcherHandling;

    public interface ICaptureResultWriter
    {
    }

    public interface ICapturingFactory
    {
        ICaptureResultWriter CreateCaptureResultMemoryWriter();
    }

    /// <summary>A capture of variables on one task, with optional start and stop triggers.</summary>
    public interface ICapture : IDisposable
    {
        CaptureState State { get; }

        IList<string> Variables { get; set; }

        DurationUnit DurationUnit { get; set; }

        /// <summary>Every n-th step of the task is recorded.</summary>
        ulong Downsampling { get; set; }

        /// <summary>How often the capture starts again after its stop trigger: -1 without end, 0 never.</summary>
        long Retriggering { get; set; }

        void SetStartTriggerCondition(IWatcher watcher, double delay);

        void SetStopTriggerCondition(IWatcher watcher, double delay);

        void ClearConfiguration();

        void Start(ICaptureResultWriter writer);

        void Stop();

        /// <summary>The data recorded since the last fetch.</summary>
        ICaptureResult Fetch(bool whenFinished);
    }
}

namespace ASAM.XIL.Interfaces.Testbench.Common.Capturing.Enum
{
    public enum CaptureState
    {
        eCONFIGURED,
        eACTIVATED,
        eRUNNING,
        eFINISHED
    }

    public enum DurationUnit
    {
        eSECONDS,
        eCYCLE_NUMBER
    }
}

namespace ASAM.XIL.Interfaces.Testbench.Common.WatcherHandling
{
    public interface IWatcher
    {
    }

    /// <summary>Fires when the capture has run for Duration (seconds or cycles, as the capture counts).</summary>
    public interface IDurationWatcher : IWatcher
    {
        double Duration { get; }
    }

    /// <summary>Fires when its condition on model variables holds; TimeOut in seconds, -1 for none.</summary>
    public interface IConditionWatcher : IWatcher
    {
        string Condition { get; }

        IDictionary<string, string> Defines { get; }

        double TimeOut { get; set; }
    }

    public interface IWatcherFactory
    {
        IDurationWatcher CreateDurationWatcher(double duration);

        IConditionWatcher CreateConditionWatcher(string condition, IDictionary<string, string> defines);
    }
}
