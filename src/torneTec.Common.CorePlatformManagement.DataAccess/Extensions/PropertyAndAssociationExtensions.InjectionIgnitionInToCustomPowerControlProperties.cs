/*
 * Extension methods that hand out typed data accessors for named values of several hardware
 * property roles, from injection and ignition inputs through to custom power control. Each method
 * ignores its receiver, which only lets the compiler choose the overload by static type, and
 * forwards a fixed key string and an argument array to access.DataAspect.GetDataAccessor<T>. Keys
 * such as Name, HardwareFunctionalityType and PulseCount repeat across receiver types with
 * identical calls, so which element is read depends on the Access object passed in, not on the
 * receiver. Property keys pass an empty argument array. IsOfRole overloads extend Implementation
 * types and pass the role name as their only argument. No state is kept between calls.
 */
using System;
using System.Collections.Generic;
using TorneTec.Hbc.Data;
using torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface;

#nullable disable

namespace torneTec.Common.CorePlatformManagement.DataAccess.Extensions
{
  public static partial class PropertyAndAssociationExtensions
  {
    /// <summary>
    /// The receiver is never read; its static type alone selects this overload among the PulseCount
    /// methods. The request is the key string together with the type argument, here a pair of
    /// UInt32.
    /// </summary>
    public static IDataAccessor<Tuple<UInt32, UInt32>> PulseCount(this InjectionIgnitionInProperty dummy, Access access)
    {
      // new object[0] allocates a fresh empty argument array on every call, unlike the IsOfRole
      // calls below, which pass exactly one argument.
      return access.DataAspect.GetDataAccessor<Tuple<UInt32, UInt32>>("PulseCount", new object[0]);
    }

    /// <summary>
    /// The key differs from PulseCount and so does the type: a single UInt32 rather than a pair. A
    /// caller needing both values must request two accessors.
    /// </summary>
    public static IDataAccessor<UInt32> DefaultPulseCount(this InjectionIgnitionInProperty dummy, Access access)
    {
      return access.DataAspect.GetDataAccessor<UInt32>("DefaultPulseCount", new object[0]);
    }

    /// <summary>
    /// Same pair-of-UInt32 shape as PulseCount, under a separate key.
    /// </summary>
    public static IDataAccessor<Tuple<UInt32, UInt32>> WindowCount(this InjectionIgnitionInProperty dummy, Access access)
    {
      return access.DataAspect.GetDataAccessor<Tuple<UInt32, UInt32>>("WindowCount", new object[0]);
    }

    /// <summary>
    /// Unlike WindowCount, this key is requested as a pair of double, so the two window accessors
    /// are not interchangeable even though both return pairs.
    /// </summary>
    public static IDataAccessor<Tuple<double, double>> WindowRange(this InjectionIgnitionInProperty dummy, Access access)
    {
      return access.DataAspect.GetDataAccessor<Tuple<double, double>>("WindowRange", new object[0]);
    }

    /// <summary>
    /// Extends Implementation.InjectionIgnitionIn rather than the property type. It sends the
    /// literal role name "InjectionIgnitionIn" as the single argument, and that name matches the
    /// receiver type's name. Renaming one without the other changes what is asked.
    /// </summary>
    public static IDataAccessor<bool> IsOfRole(this Implementation.InjectionIgnitionIn dummy, Access access)
    {
      return access.DataAspect.GetDataAccessor<bool>("IsOfRole", new object[] { "InjectionIgnitionIn"});
    }

    /// <summary>
    /// The body is identical to every other Name overload; the receiver type changes only which
    /// overload is chosen, not the request.
    /// </summary>
    public static IDataAccessor<String> Name(this IgnitionOutProperty dummy, Access access)
    {
      return access.DataAspect.GetDataAccessor<String>("Name", new object[0]);
    }

    /// <summary>
    /// Requested as Int32 in every overload in this class, so callers receive an integer code,
    /// never a string.
    /// </summary>
    public static IDataAccessor<Int32> HardwareFunctionalityType(this IgnitionOutProperty dummy, Access access)
    {
      return access.DataAspect.GetDataAccessor<Int32>("HardwareFunctionalityType", new object[0]);
    }

    /// <summary>
    /// PulseDuration and PulseDurationLimit are separate keys with the same pair-of-double shape.
    /// Swapping the key strings would compile without error and silently read the other value.
    /// </summary>
    public static IDataAccessor<Tuple<double, double>> PulseDuration(this IgnitionOutProperty dummy, Access access)
    {
      return access.DataAspect.GetDataAccessor<Tuple<double, double>>("PulseDuration", new object[0]);
    }

    public static IDataAccessor<Tuple<double, double>> PulseDurationLimit(this IgnitionOutProperty dummy, Access access)
    {
      return access.DataAspect.GetDataAccessor<Tuple<double, double>>("PulseDurationLimit", new object[0]);
    }

    /// <summary>
    /// Same key and type as the InjectionIgnitionInProperty and InjectionOutProperty PulseCount
    /// overloads; only the receiver differs.
    /// </summary>
    public static IDataAccessor<Tuple<UInt32, UInt32>> PulseCount(this IgnitionOutProperty dummy, Access access)
    {
      return access.DataAspect.GetDataAccessor<Tuple<UInt32, UInt32>>("PulseCount", new object[0]);
    }

    /// <summary>
    /// Requested as Int32 rather than bool, so callers compare against an integer value instead of
    /// testing a flag.
    /// </summary>
    public static IDataAccessor<Int32> EventGenerationSupported(this IgnitionOutProperty dummy, Access access)
    {
      return access.DataAspect.GetDataAccessor<Int32>("EventGenerationSupported", new object[0]);
    }

    /// <summary>
    /// Role name "IgnitionOut" is passed as the only argument, following the same pattern as the
    /// other IsOfRole overloads.
    /// </summary>
    public static IDataAccessor<bool> IsOfRole(this Implementation.IgnitionOut dummy, Access access)
    {
      return access.DataAspect.GetDataAccessor<bool>("IsOfRole", new object[] { "IgnitionOut"});
    }

    public static IDataAccessor<String> Name(this InjectionOutProperty dummy, Access access)
    {
      return access.DataAspect.GetDataAccessor<String>("Name", new object[0]);
    }

    public static IDataAccessor<Int32> HardwareFunctionalityType(this InjectionOutProperty dummy, Access access)
    {
      return access.DataAspect.GetDataAccessor<Int32>("HardwareFunctionalityType", new object[0]);
    }

    public static IDataAccessor<Tuple<double, double>> PulseDuration(this InjectionOutProperty dummy, Access access)
    {
      return access.DataAspect.GetDataAccessor<Tuple<double, double>>("PulseDuration", new object[0]);
    }

    public static IDataAccessor<Tuple<double, double>> PulseDurationLimit(this InjectionOutProperty dummy, Access access)
    {
      return access.DataAspect.GetDataAccessor<Tuple<double, double>>("PulseDurationLimit", new object[0]);
    }

    /// <summary>
    /// PeakADuration and PeakBDuration are offered here only for InjectionOutProperty, each
    /// requested as a pair of double under its own key.
    /// </summary>
    public static IDataAccessor<Tuple<double, double>> PeakADuration(this InjectionOutProperty dummy, Access access)
    {
      return access.DataAspect.GetDataAccessor<Tuple<double, double>>("PeakADuration", new object[0]);
    }

    public static IDataAccessor<Tuple<double, double>> PeakBDuration(this InjectionOutProperty dummy, Access access)
    {
      return access.DataAspect.GetDataAccessor<Tuple<double, double>>("PeakBDuration", new object[0]);
    }

    /// <summary>
    /// Repeats the PulseCount request unchanged for InjectionOutProperty.
    /// </summary>
    public static IDataAccessor<Tuple<UInt32, UInt32>> PulseCount(this InjectionOutProperty dummy, Access access)
    {
      return access.DataAspect.GetDataAccessor<Tuple<UInt32, UInt32>>("PulseCount", new object[0]);
    }

    /// <summary>
    /// Same Int32 shape as the IgnitionOutProperty overload.
    /// </summary>
    public static IDataAccessor<Int32> EventGenerationSupported(this InjectionOutProperty dummy, Access access)
    {
      return access.DataAspect.GetDataAccessor<Int32>("EventGenerationSupported", new object[0]);
    }

    /// <summary>
    /// Role name "InjectionOut" is the single argument.
    /// </summary>
    public static IDataAccessor<bool> IsOfRole(this Implementation.InjectionOut dummy, Access access)
    {
      return access.DataAspect.GetDataAccessor<bool>("IsOfRole", new object[] { "InjectionOut"});
    }

    /// <summary>
    /// KnockInProperty has no duration or count pairs here, only scalar values besides Name.
    /// </summary>
    public static IDataAccessor<String> Name(this KnockInProperty dummy, Access access)
    {
      return access.DataAspect.GetDataAccessor<String>("Name", new object[0]);
    }

    public static IDataAccessor<Int32> HardwareFunctionalityType(this KnockInProperty dummy, Access access)
    {
      return access.DataAspect.GetDataAccessor<Int32>("HardwareFunctionalityType", new object[0]);
    }

    public static IDataAccessor<Int32> EventGenerationSupported(this KnockInProperty dummy, Access access)
    {
      return access.DataAspect.GetDataAccessor<Int32>("EventGenerationSupported", new object[0]);
    }

    /// <summary>
    /// A single UInt32 rather than a pair, so only one bound is exposed for this key.
    /// </summary>
    public static IDataAccessor<UInt32> InputGainMax(this KnockInProperty dummy, Access access)
    {
      return access.DataAspect.GetDataAccessor<UInt32>("InputGainMax", new object[0]);
    }

    /// <summary>
    /// Also a single UInt32, requested under its own key.
    /// </summary>
    public static IDataAccessor<UInt32> FilterFilesMax(this KnockInProperty dummy, Access access)
    {
      return access.DataAspect.GetDataAccessor<UInt32>("FilterFilesMax", new object[0]);
    }

    /// <summary>
    /// Role name "KnockIn" is the single argument.
    /// </summary>
    public static IDataAccessor<bool> IsOfRole(this Implementation.KnockIn dummy, Access access)
    {
      return access.DataAspect.GetDataAccessor<bool>("IsOfRole", new object[] { "KnockIn"});
    }

    public static IDataAccessor<String> Name(this KnockSignalOutProperty dummy, Access access)
    {
      return access.DataAspect.GetDataAccessor<String>("Name", new object[0]);
    }

    public static IDataAccessor<Int32> HardwareFunctionalityType(this KnockSignalOutProperty dummy, Access access)
    {
      return access.DataAspect.GetDataAccessor<Int32>("HardwareFunctionalityType", new object[0]);
    }

    /// <summary>
    /// Frequency is requested as a pair of double while DefaultFrequency is a single double. The
    /// same split appears for DampingFactor and DefaultDampingFactor.
    /// </summary>
    public static IDataAccessor<Tuple<double, double>> Frequency(this KnockSignalOutProperty dummy, Access access)
    {
      return access.DataAspect.GetDataAccessor<Tuple<double, double>>("Frequency", new object[0]);
    }

    public static IDataAccessor<double> DefaultFrequency(this KnockSignalOutProperty dummy, Access access)
    {
      return access.DataAspect.GetDataAccessor<double>("DefaultFrequency", new object[0]);
    }

    /// <summary>
    /// Requested as double even though the key reads like a count, so callers get a floating-point
    /// value.
    /// </summary>
    public static IDataAccessor<double> SignalNumber(this KnockSignalOutProperty dummy, Access access)
    {
      return access.DataAspect.GetDataAccessor<double>("SignalNumber", new object[0]);
    }

    /// <summary>
    /// Pair of double, matched by the scalar DefaultDampingFactor below.
    /// </summary>
    public static IDataAccessor<Tuple<double, double>> DampingFactor(this KnockSignalOutProperty dummy, Access access)
    {
      return access.DataAspect.GetDataAccessor<Tuple<double, double>>("DampingFactor", new object[0]);
    }

    public static IDataAccessor<double> DefaultDampingFactor(this KnockSignalOutProperty dummy, Access access)
    {
      return access.DataAspect.GetDataAccessor<double>("DefaultDampingFactor", new object[0]);
    }

    /// <summary>
    /// Also requested as a pair of double.
    /// </summary>
    public static IDataAccessor<Tuple<double, double>> StartAngle(this KnockSignalOutProperty dummy, Access access)
    {
      return access.DataAspect.GetDataAccessor<Tuple<double, double>>("StartAngle", new object[0]);
    }

    /// <summary>
    /// Role name "KnockSignalOut" is the single argument.
    /// </summary>
    public static IDataAccessor<bool> IsOfRole(this Implementation.KnockSignalOut dummy, Access access)
    {
      return access.DataAspect.GetDataAccessor<bool>("IsOfRole", new object[] { "KnockSignalOut"});
    }

    public static IDataAccessor<String> Name(this MeasurementPointProperty dummy, Access access)
    {
      return access.DataAspect.GetDataAccessor<String>("Name", new object[0]);
    }

    public static IDataAccessor<Int32> HardwareFunctionalityType(this MeasurementPointProperty dummy, Access access)
    {
      return access.DataAspect.GetDataAccessor<Int32>("HardwareFunctionalityType", new object[0]);
    }

    /// <summary>
    /// Requested as Int32, the same as for PotentiometerProperty and PowerSwitchAnalogInProperty.
    /// </summary>
    public static IDataAccessor<Int32> ElectricalInterfaceType(this MeasurementPointProperty dummy, Access access)
    {
      return access.DataAspect.GetDataAccessor<Int32>("ElectricalInterfaceType", new object[0]);
    }

    /// <summary>
    /// The only accessor in this class whose type is a list, IList&lt;int&gt;, rather than a scalar
    /// or a Tuple pair.
    /// </summary>
    public static IDataAccessor<IList<int>> MeasurementPoint(this MeasurementPointProperty dummy, Access access)
    {
      return access.DataAspect.GetDataAccessor<IList<int>>("MeasurementPoint", new object[0]);
    }

    /// <summary>
    /// Role name "MeasurementPoint" is the single argument.
    /// </summary>
    public static IDataAccessor<bool> IsOfRole(this Implementation.MeasurementPoint dummy, Access access)
    {
      return access.DataAspect.GetDataAccessor<bool>("IsOfRole", new object[] { "MeasurementPoint"});
    }

    public static IDataAccessor<String> Name(this NoiseProperty dummy, Access access)
    {
      return access.DataAspect.GetDataAccessor<String>("Name", new object[0]);
    }

    public static IDataAccessor<Int32> HardwareFunctionalityType(this NoiseProperty dummy, Access access)
    {
      return access.DataAspect.GetDataAccessor<Int32>("HardwareFunctionalityType", new object[0]);
    }

    /// <summary>
    /// MaximumCurrent and MaximumVoltage are separate keys, both requested as a pair of double.
    /// </summary>
    public static IDataAccessor<Tuple<double, double>> MaximumCurrent(this NoiseProperty dummy, Access access)
    {
      return access.DataAspect.GetDataAccessor<Tuple<double, double>>("MaximumCurrent", new object[0]);
    }

    public static IDataAccessor<Tuple<double, double>> MaximumVoltage(this NoiseProperty dummy, Access access)
    {
      return access.DataAspect.GetDataAccessor<Tuple<double, double>>("MaximumVoltage", new object[0]);
    }

    /// <summary>
    /// Role name "Noise" is the single argument.
    /// </summary>
    public static IDataAccessor<bool> IsOfRole(this Implementation.Noise dummy, Access access)
    {
      return access.DataAspect.GetDataAccessor<bool>("IsOfRole", new object[] { "Noise"});
    }

    public static IDataAccessor<String> Name(this PotentiometerProperty dummy, Access access)
    {
      return access.DataAspect.GetDataAccessor<String>("Name", new object[0]);
    }

    public static IDataAccessor<Int32> HardwareFunctionalityType(this PotentiometerProperty dummy, Access access)
    {
      return access.DataAspect.GetDataAccessor<Int32>("HardwareFunctionalityType", new object[0]);
    }

    public static IDataAccessor<Int32> ElectricalInterfaceType(this PotentiometerProperty dummy, Access access)
    {
      return access.DataAspect.GetDataAccessor<Int32>("ElectricalInterfaceType", new object[0]);
    }

    /// <summary>
    /// Requested as a pair of double under the key "Range".
    /// </summary>
    public static IDataAccessor<Tuple<double, double>> Range(this PotentiometerProperty dummy, Access access)
    {
      return access.DataAspect.GetDataAccessor<Tuple<double, double>>("Range", new object[0]);
    }

    /// <summary>
    /// Role name "Potentiometer" is the single argument.
    /// </summary>
    public static IDataAccessor<bool> IsOfRole(this Implementation.Potentiometer dummy, Access access)
    {
      return access.DataAspect.GetDataAccessor<bool>("IsOfRole", new object[] { "Potentiometer"});
    }

    public static IDataAccessor<String> Name(this PowerControlProperty dummy, Access access)
    {
      return access.DataAspect.GetDataAccessor<String>("Name", new object[0]);
    }

    public static IDataAccessor<Int32> HardwareFunctionalityType(this PowerControlProperty dummy, Access access)
    {
      return access.DataAspect.GetDataAccessor<Int32>("HardwareFunctionalityType", new object[0]);
    }

    /// <summary>
    /// Requested as String, unlike the Int32 HardwareFunctionalityType above it.
    /// </summary>
    public static IDataAccessor<String> ModelType(this PowerControlProperty dummy, Access access)
    {
      return access.DataAspect.GetDataAccessor<String>("ModelType", new object[0]);
    }

    /// <summary>
    /// Role name "PowerControl" is the single argument.
    /// </summary>
    public static IDataAccessor<bool> IsOfRole(this Implementation.PowerControl dummy, Access access)
    {
      return access.DataAspect.GetDataAccessor<bool>("IsOfRole", new object[] { "PowerControl"});
    }

    public static IDataAccessor<String> Name(this PowerSwitchAnalogInProperty dummy, Access access)
    {
      return access.DataAspect.GetDataAccessor<String>("Name", new object[0]);
    }

    public static IDataAccessor<Int32> HardwareFunctionalityType(this PowerSwitchAnalogInProperty dummy, Access access)
    {
      return access.DataAspect.GetDataAccessor<Int32>("HardwareFunctionalityType", new object[0]);
    }

    public static IDataAccessor<Int32> ElectricalInterfaceType(this PowerSwitchAnalogInProperty dummy, Access access)
    {
      return access.DataAspect.GetDataAccessor<Int32>("ElectricalInterfaceType", new object[0]);
    }

    /// <summary>
    /// Requested as Int32, while the ADC resolution keys below are requested as double.
    /// </summary>
    public static IDataAccessor<Int32> BitWidth(this PowerSwitchAnalogInProperty dummy, Access access)
    {
      return access.DataAspect.GetDataAccessor<Int32>("BitWidth", new object[0]);
    }

    /// <summary>
    /// Value and ValuePrecise are distinct keys with the same pair-of-double shape. A wrong key
    /// string would still compile.
    /// </summary>
    public static IDataAccessor<Tuple<double, double>> Value(this PowerSwitchAnalogInProperty dummy, Access access)
    {
      return access.DataAspect.GetDataAccessor<Tuple<double, double>>("Value", new object[0]);
    }

    public static IDataAccessor<Tuple<double, double>> ValuePrecise(this PowerSwitchAnalogInProperty dummy, Access access)
    {
      return access.DataAspect.GetDataAccessor<Tuple<double, double>>("ValuePrecise", new object[0]);
    }

    public static IDataAccessor<double> AdcResolution(this PowerSwitchAnalogInProperty dummy, Access access)
    {
      return access.DataAspect.GetDataAccessor<double>("AdcResolution", new object[0]);
    }

    /// <summary>
    /// AdcResolution24 is a key of its own beside AdcResolution, so each must be requested
    /// separately.
    /// </summary>
    public static IDataAccessor<double> AdcResolution24(this PowerSwitchAnalogInProperty dummy, Access access)
    {
      return access.DataAspect.GetDataAccessor<double>("AdcResolution24", new object[0]);
    }

    /// <summary>
    /// Role name "PowerSwitchAnalogIn" is the single argument.
    /// </summary>
    public static IDataAccessor<bool> IsOfRole(this Implementation.PowerSwitchAnalogIn dummy, Access access)
    {
      return access.DataAspect.GetDataAccessor<bool>("IsOfRole", new object[] { "PowerSwitchAnalogIn"});
    }

    /// <summary>
    /// Only Name and HardwareFunctionalityType are offered for CustomPowerControlProperty among
    /// these methods, and there is no matching IsOfRole overload in this class.
    /// </summary>
    public static IDataAccessor<String> Name(this CustomPowerControlProperty dummy, Access access)
    {
      return access.DataAspect.GetDataAccessor<String>("Name", new object[0]);
    }

    /// <summary>
    /// Same Int32 request as every other HardwareFunctionalityType overload, chosen here only by
    /// the CustomPowerControlProperty receiver.
    /// </summary>
    public static IDataAccessor<Int32> HardwareFunctionalityType(this CustomPowerControlProperty dummy, Access access)
    {
      return access.DataAspect.GetDataAccessor<Int32>("HardwareFunctionalityType", new object[0]);
    }
  }
}
