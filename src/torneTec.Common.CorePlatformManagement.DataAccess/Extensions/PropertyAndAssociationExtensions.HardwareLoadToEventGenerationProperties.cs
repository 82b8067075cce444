// This file was automatically generated - do not modify.

using System;

using torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface;
using TorneTec.Hbc.Data;


#pragma warning disable 219, 414, 649, 693, 1591, 1574

#nullable disable

namespace torneTec.Common.CorePlatformManagement.DataAccess.Extensions
{
    public static partial class PropertyAndAssociationExtensions
    {
        #region Accessing accessors

        /// <summary>
        /// Creates a IDataAccessor instance for the 'LoadDescription' property.
        /// </summary>
        /// <returns>IDataAccessor instance to access property 'LoadDescription'.</returns>
        /// <filterpriority>2</filterpriority>
        public static IDataAccessor<string> LoadDescription(this HardwareLoadProperty dummy, Access access)
        {
            // The cast is unchecked, so an Access whose DataAspect does not implement
            // IAccessorAccess throws InvalidCastException here rather than returning null. A null
            // access fails with NullReferenceException before the cast.
            return ((IAccessorAccess)access.DataAspect).GetDataAccessor<string>("LoadDescription");
        }

        /// <summary>
        /// Creates a IDataAccessor instance for the 'IsLoadRejectionEnabled' property.
        /// </summary>
        /// <returns>IDataAccessor instance to access property 'IsLoadRejectionEnabled'.</returns>
        /// <filterpriority>2</filterpriority>
        public static IDataAccessor<bool?> IsLoadRejectionEnabled(this HardwareLoadProperty dummy, Access access)
        {
            // The only nullable value type in this file is here. A null result means no value, so
            // callers must not read it as false.
            return ((IAccessorAccess)access.DataAspect).GetDataAccessor<bool?>("IsLoadRejectionEnabled");
        }

        /// <summary>
        /// Creates a IDataAccessor instance for the 'IsOfRole' property.
        /// </summary>
        /// <returns>IDataAccessor instance to access property 'IsOfRole'.</returns>
        /// <filterpriority>2</filterpriority>
        public static IDataAccessor<bool> IsOfRole(this Implementation.HardwareLoad dummy, Access access)
        {
            // The receiver is never read, so it can be null; its static type only picks this
            // overload. The second argument names the role that is checked, and it must match the
            // role's type name exactly. Passing a different role here would make a load answer for
            // some other component kind.
            return ((IAccessorAccess)access.DataAspect).GetDataAccessor<bool>("IsOfRole", "HardwareLoad");
        }

        /// <summary>
        /// Creates a IDataAccessor instance for the 'Name' property.
        /// </summary>
        /// <returns>IDataAccessor instance to access property 'Name'.</returns>
        /// <filterpriority>2</filterpriority>
        public static IDataAccessor<string> Name(this HardwareFuseProperty dummy, Access access)
        {
            // This key is shared by every property kind. The value read depends on the aspect
            // behind access, not on the receiver.
            return ((IAccessorAccess)access.DataAspect).GetDataAccessor<string>("Name");
        }

        /// <summary>
        /// Creates a IDataAccessor instance for the 'HardwareFunctionalityType' property.
        /// </summary>
        /// <returns>IDataAccessor instance to access property 'HardwareFunctionalityType'.</returns>
        /// <filterpriority>2</filterpriority>
        public static IDataAccessor<int> HardwareFunctionalityType(this HardwareFuseProperty dummy, Access access)
        {
            // The functionality type is a raw int, and no enum is applied. Comparisons must use
            // the same numeric codes that the data layer stores.
            return ((IAccessorAccess)access.DataAspect).GetDataAccessor<int>("HardwareFunctionalityType");
        }

        /// <summary>
        /// Creates a IDataAccessor instance for the 'TripValue' property.
        /// </summary>
        /// <returns>IDataAccessor instance to access property 'TripValue'.</returns>
        /// <filterpriority>2</filterpriority>
        public static IDataAccessor<Tuple<double, double>> TripValue(this HardwareFuseProperty dummy, Access access)
        {
            // The value is a pair of doubles, not a single number, and this method does not say
            // which item is which. Callers must keep the same item order that the data layer uses
            // when it writes the pair.
            return ((IAccessorAccess)access.DataAspect).GetDataAccessor<Tuple<double, double>>("TripValue");
        }

        /// <summary>
        /// Creates a IDataAccessor instance for the 'IsOfRole' property.
        /// </summary>
        /// <returns>IDataAccessor instance to access property 'IsOfRole'.</returns>
        /// <filterpriority>2</filterpriority>
        public static IDataAccessor<bool> IsOfRole(this Implementation.HardwareFuse dummy, Access access)
        {
            // The role argument repeats the extended type's name, as every IsOfRole overload does.
            // Renaming the type without changing this string breaks the role check, and the
            // compiler will not catch it.
            return ((IAccessorAccess)access.DataAspect).GetDataAccessor<bool>("IsOfRole", "HardwareFuse");
        }

        /// <summary>
        /// Creates a IDataAccessor instance for the 'Name' property.
        /// </summary>
        /// <returns>IDataAccessor instance to access property 'Name'.</returns>
        /// <filterpriority>2</filterpriority>
        public static IDataAccessor<string> Name(this HardwareAnalogFilterProperty dummy, Access access)
        {
            return ((IAccessorAccess)access.DataAspect).GetDataAccessor<string>("Name");
        }

        /// <summary>
        /// Creates a IDataAccessor instance for the 'HardwareFunctionalityType' property.
        /// </summary>
        /// <returns>IDataAccessor instance to access property 'HardwareFunctionalityType'.</returns>
        /// <filterpriority>2</filterpriority>
        public static IDataAccessor<int> HardwareFunctionalityType(this HardwareAnalogFilterProperty dummy, Access access)
        {
            return ((IAccessorAccess)access.DataAspect).GetDataAccessor<int>("HardwareFunctionalityType");
        }

        /// <summary>
        /// Creates a IDataAccessor instance for the 'Bandwidth' property.
        /// </summary>
        /// <returns>IDataAccessor instance to access property 'Bandwidth'.</returns>
        /// <filterpriority>2</filterpriority>
        public static IDataAccessor<double> Bandwidth(this HardwareAnalogFilterProperty dummy, Access access)
        {
            // Analog filter bandwidth is a double. The transceiver overload named Bandwidth reads
            // a ulong under the same key, so the type argument depends on the receiver's type and
            // must not be unified.
            return ((IAccessorAccess)access.DataAspect).GetDataAccessor<double>("Bandwidth");
        }

        /// <summary>
        /// Creates a IDataAccessor instance for the 'Order' property.
        /// </summary>
        /// <returns>IDataAccessor instance to access property 'Order'.</returns>
        /// <filterpriority>2</filterpriority>
        public static IDataAccessor<uint> Order(this HardwareAnalogFilterProperty dummy, Access access)
        {
            // The filter order is unsigned, so a negative value can never be read through this
            // accessor.
            return ((IAccessorAccess)access.DataAspect).GetDataAccessor<uint>("Order");
        }

        /// <summary>
        /// Creates a IDataAccessor instance for the 'FilterType' property.
        /// </summary>
        /// <returns>IDataAccessor instance to access property 'FilterType'.</returns>
        /// <filterpriority>2</filterpriority>
        public static IDataAccessor<string> FilterType(this HardwareAnalogFilterProperty dummy, Access access)
        {
            return ((IAccessorAccess)access.DataAspect).GetDataAccessor<string>("FilterType");
        }

        /// <summary>
        /// Creates a IDataAccessor instance for the 'IsOfRole' property.
        /// </summary>
        /// <returns>IDataAccessor instance to access property 'IsOfRole'.</returns>
        /// <filterpriority>2</filterpriority>
        public static IDataAccessor<bool> IsOfRole(this Implementation.HardwareAnalogFilter dummy, Access access)
        {
            // The role name must be identical to the Implementation type name, or the role check
            // matches nothing.
            return ((IAccessorAccess)access.DataAspect).GetDataAccessor<bool>("IsOfRole", "HardwareAnalogFilter");
        }

        /// <summary>
        /// Creates a IDataAccessor instance for the 'Name' property.
        /// </summary>
        /// <returns>IDataAccessor instance to access property 'Name'.</returns>
        /// <filterpriority>2</filterpriority>
        public static IDataAccessor<string> Name(this HardwareDigitalFilterProperty dummy, Access access)
        {
            return ((IAccessorAccess)access.DataAspect).GetDataAccessor<string>("Name");
        }

        /// <summary>
        /// Creates a IDataAccessor instance for the 'HardwareFunctionalityType' property.
        /// </summary>
        /// <returns>IDataAccessor instance to access property 'HardwareFunctionalityType'.</returns>
        /// <filterpriority>2</filterpriority>
        public static IDataAccessor<int> HardwareFunctionalityType(this HardwareDigitalFilterProperty dummy, Access access)
        {
            return ((IAccessorAccess)access.DataAspect).GetDataAccessor<int>("HardwareFunctionalityType");
        }

        /// <summary>
        /// Creates a IDataAccessor instance for the 'BitWidth' property.
        /// </summary>
        /// <returns>IDataAccessor instance to access property 'BitWidth'.</returns>
        /// <filterpriority>2</filterpriority>
        public static IDataAccessor<uint> BitWidth(this HardwareDigitalFilterProperty dummy, Access access)
        {
            // The bit width is read as uint. Keep the type argument in step with the stored type,
            // because a mismatch shows up only when the value is read.
            return ((IAccessorAccess)access.DataAspect).GetDataAccessor<uint>("BitWidth");
        }

        /// <summary>
        /// Creates a IDataAccessor instance for the 'CoeffEntriesType' property.
        /// </summary>
        /// <returns>IDataAccessor instance to access property 'CoeffEntriesType'.</returns>
        /// <filterpriority>2</filterpriority>
        public static IDataAccessor<string> CoeffEntriesType(this HardwareDigitalFilterProperty dummy, Access access)
        {
            return ((IAccessorAccess)access.DataAspect).GetDataAccessor<string>("CoeffEntriesType");
        }

        /// <summary>
        /// Creates a IDataAccessor instance for the 'IsOfRole' property.
        /// </summary>
        /// <returns>IDataAccessor instance to access property 'IsOfRole'.</returns>
        /// <filterpriority>2</filterpriority>
        public static IDataAccessor<bool> IsOfRole(this Implementation.HardwareDigitalFilter dummy, Access access)
        {
            // The role string for the digital filter. It is separate from the digital pulse filter
            // role, although the two names share a prefix.
            return ((IAccessorAccess)access.DataAspect).GetDataAccessor<bool>("IsOfRole", "HardwareDigitalFilter");
        }

        /// <summary>
        /// Creates a IDataAccessor instance for the 'Name' property.
        /// </summary>
        /// <returns>IDataAccessor instance to access property 'Name'.</returns>
        /// <filterpriority>2</filterpriority>
        public static IDataAccessor<string> Name(this HardwarePwmInProperty dummy, Access access)
        {
            return ((IAccessorAccess)access.DataAspect).GetDataAccessor<string>("Name");
        }

        /// <summary>
        /// Creates a IDataAccessor instance for the 'HardwareFunctionalityType' property.
        /// </summary>
        /// <returns>IDataAccessor instance to access property 'HardwareFunctionalityType'.</returns>
        /// <filterpriority>2</filterpriority>
        public static IDataAccessor<int> HardwareFunctionalityType(this HardwarePwmInProperty dummy, Access access)
        {
            return ((IAccessorAccess)access.DataAspect).GetDataAccessor<int>("HardwareFunctionalityType");
        }

        /// <summary>
        /// Creates a IDataAccessor instance for the 'Frequency' property.
        /// </summary>
        /// <returns>IDataAccessor instance to access property 'Frequency'.</returns>
        /// <filterpriority>2</filterpriority>
        public static IDataAccessor<Tuple<double, double>> Frequency(this HardwarePwmInProperty dummy, Access access)
        {
            // Frequency is a pair of doubles whose item order this method does not fix. The PWM
            // output overload uses the same key and the same tuple type.
            return ((IAccessorAccess)access.DataAspect).GetDataAccessor<Tuple<double, double>>("Frequency");
        }

        /// <summary>
        /// Creates a IDataAccessor instance for the 'EventGenerationSupported' property.
        /// </summary>
        /// <returns>IDataAccessor instance to access property 'EventGenerationSupported'.</returns>
        /// <filterpriority>2</filterpriority>
        public static IDataAccessor<int> EventGenerationSupported(this HardwarePwmInProperty dummy, Access access)
        {
            // Although the name reads like a flag, the value is an int and not a bool. Callers
            // must compare it with the stored codes and must not treat it as a boolean.
            return ((IAccessorAccess)access.DataAspect).GetDataAccessor<int>("EventGenerationSupported");
        }

        /// <summary>
        /// Creates a IDataAccessor instance for the 'IsOfRole' property.
        /// </summary>
        /// <returns>IDataAccessor instance to access property 'IsOfRole'.</returns>
        /// <filterpriority>2</filterpriority>
        public static IDataAccessor<bool> IsOfRole(this Implementation.HardwarePwmIn dummy, Access access)
        {
            // The role check for PWM input. The role string is the only thing that separates it
            // from the PWM output check.
            return ((IAccessorAccess)access.DataAspect).GetDataAccessor<bool>("IsOfRole", "HardwarePwmIn");
        }

        /// <summary>
        /// Creates a IDataAccessor instance for the 'Name' property.
        /// </summary>
        /// <returns>IDataAccessor instance to access property 'Name'.</returns>
        /// <filterpriority>2</filterpriority>
        public static IDataAccessor<string> Name(this HardwarePwmOutProperty dummy, Access access)
        {
            return ((IAccessorAccess)access.DataAspect).GetDataAccessor<string>("Name");
        }

        /// <summary>
        /// Creates a IDataAccessor instance for the 'HardwareFunctionalityType' property.
        /// </summary>
        /// <returns>IDataAccessor instance to access property 'HardwareFunctionalityType'.</returns>
        /// <filterpriority>2</filterpriority>
        public static IDataAccessor<int> HardwareFunctionalityType(this HardwarePwmOutProperty dummy, Access access)
        {
            return ((IAccessorAccess)access.DataAspect).GetDataAccessor<int>("HardwareFunctionalityType");
        }

        /// <summary>
        /// Creates a IDataAccessor instance for the 'Frequency' property.
        /// </summary>
        /// <returns>IDataAccessor instance to access property 'Frequency'.</returns>
        /// <filterpriority>2</filterpriority>
        public static IDataAccessor<Tuple<double, double>> Frequency(this HardwarePwmOutProperty dummy, Access access)
        {
            return ((IAccessorAccess)access.DataAspect).GetDataAccessor<Tuple<double, double>>("Frequency");
        }

        /// <summary>
        /// Creates a IDataAccessor instance for the 'FrequencyMaxD2PWM' property.
        /// </summary>
        /// <returns>IDataAccessor instance to access property 'FrequencyMaxD2PWM'.</returns>
        /// <filterpriority>2</filterpriority>
        public static IDataAccessor<double> FrequencyMaxD2PWM(this HardwarePwmOutProperty dummy, Access access)
        {
            // A single double, unlike the Frequency pair on the same receiver. The key name is
            // case-sensitive and must be kept as it stands.
            return ((IAccessorAccess)access.DataAspect).GetDataAccessor<double>("FrequencyMaxD2PWM");
        }

        /// <summary>
        /// Creates a IDataAccessor instance for the 'EventGenerationSupported' property.
        /// </summary>
        /// <returns>IDataAccessor instance to access property 'EventGenerationSupported'.</returns>
        /// <filterpriority>2</filterpriority>
        public static IDataAccessor<int> EventGenerationSupported(this HardwarePwmOutProperty dummy, Access access)
        {
            // The int type matches the PWM input overload, so both channel kinds answer this key
            // with the same value kind.
            return ((IAccessorAccess)access.DataAspect).GetDataAccessor<int>("EventGenerationSupported");
        }

        /// <summary>
        /// Creates a IDataAccessor instance for the 'IsOfRole' property.
        /// </summary>
        /// <returns>IDataAccessor instance to access property 'IsOfRole'.</returns>
        /// <filterpriority>2</filterpriority>
        public static IDataAccessor<bool> IsOfRole(this Implementation.HardwarePwmOut dummy, Access access)
        {
            // The role string must stay "HardwarePwmOut", in step with the extended type's name.
            return ((IAccessorAccess)access.DataAspect).GetDataAccessor<bool>("IsOfRole", "HardwarePwmOut");
        }

        /// <summary>
        /// Creates a IDataAccessor instance for the 'Name' property.
        /// </summary>
        /// <returns>IDataAccessor instance to access property 'Name'.</returns>
        /// <filterpriority>2</filterpriority>
        public static IDataAccessor<string> Name(this HardwarePwmSynchAnalogInProperty dummy, Access access)
        {
            return ((IAccessorAccess)access.DataAspect).GetDataAccessor<string>("Name");
        }

        /// <summary>
        /// Creates a IDataAccessor instance for the 'HardwareFunctionalityType' property.
        /// </summary>
        /// <returns>IDataAccessor instance to access property 'HardwareFunctionalityType'.</returns>
        /// <filterpriority>2</filterpriority>
        public static IDataAccessor<int> HardwareFunctionalityType(this HardwarePwmSynchAnalogInProperty dummy, Access access)
        {
            return ((IAccessorAccess)access.DataAspect).GetDataAccessor<int>("HardwareFunctionalityType");
        }

        /// <summary>
        /// Creates a IDataAccessor instance for the 'MinimumFrequency' property.
        /// </summary>
        /// <returns>IDataAccessor instance to access property 'MinimumFrequency'.</returns>
        /// <filterpriority>2</filterpriority>
        public static IDataAccessor<Tuple<double, double>> MinimumFrequency(this HardwarePwmSynchAnalogInProperty dummy, Access access)
        {
            // The minimum frequency is stored as a pair and not as a scalar, even though the name
            // suggests a single bound.
            return ((IAccessorAccess)access.DataAspect).GetDataAccessor<Tuple<double, double>>("MinimumFrequency");
        }

        /// <summary>
        /// Creates a IDataAccessor instance for the 'MeasurementDelayTime' property.
        /// </summary>
        /// <returns>IDataAccessor instance to access property 'MeasurementDelayTime'.</returns>
        /// <filterpriority>2</filterpriority>
        public static IDataAccessor<Tuple<double, double>> MeasurementDelayTime(this HardwarePwmSynchAnalogInProperty dummy, Access access)
        {
            // The delay time is also a pair of doubles. This method does not fix the item order or
            // the unit.
            return ((IAccessorAccess)access.DataAspect).GetDataAccessor<Tuple<double, double>>("MeasurementDelayTime");
        }

        /// <summary>
        /// Creates a IDataAccessor instance for the 'TimeOutCompletionMinimum' property.
        /// </summary>
        /// <returns>IDataAccessor instance to access property 'TimeOutCompletionMinimum'.</returns>
        /// <filterpriority>2</filterpriority>
        public static IDataAccessor<double> TimeOutCompletionMinimum(this HardwarePwmSynchAnalogInProperty dummy, Access access)
        {
            // A single double. It is not nullable, so a missing value cannot show up as null.
            return ((IAccessorAccess)access.DataAspect).GetDataAccessor<double>("TimeOutCompletionMinimum");
        }

        /// <summary>
        /// Creates a IDataAccessor instance for the 'IsOfRole' property.
        /// </summary>
        /// <returns>IDataAccessor instance to access property 'IsOfRole'.</returns>
        /// <filterpriority>2</filterpriority>
        public static IDataAccessor<bool> IsOfRole(this Implementation.HardwarePwmSynchAnalogIn dummy, Access access)
        {
            // The role name includes "Synch" exactly as spelled, and it must match the type name
            // character for character.
            return ((IAccessorAccess)access.DataAspect).GetDataAccessor<bool>("IsOfRole", "HardwarePwmSynchAnalogIn");
        }

        /// <summary>
        /// Creates a IDataAccessor instance for the 'Name' property.
        /// </summary>
        /// <returns>IDataAccessor instance to access property 'Name'.</returns>
        /// <filterpriority>2</filterpriority>
        public static IDataAccessor<string> Name(this HardwareDigitalPulseFilterProperty dummy, Access access)
        {
            return ((IAccessorAccess)access.DataAspect).GetDataAccessor<string>("Name");
        }

        /// <summary>
        /// Creates a IDataAccessor instance for the 'HardwareFunctionalityType' property.
        /// </summary>
        /// <returns>IDataAccessor instance to access property 'HardwareFunctionalityType'.</returns>
        /// <filterpriority>2</filterpriority>
        public static IDataAccessor<int> HardwareFunctionalityType(this HardwareDigitalPulseFilterProperty dummy, Access access)
        {
            return ((IAccessorAccess)access.DataAspect).GetDataAccessor<int>("HardwareFunctionalityType");
        }

        /// <summary>
        /// Creates a IDataAccessor instance for the 'DigitalPulseFilter' property.
        /// </summary>
        /// <returns>IDataAccessor instance to access property 'DigitalPulseFilter'.</returns>
        /// <filterpriority>2</filterpriority>
        public static IDataAccessor<Tuple<double, double>> DigitalPulseFilter(this HardwareDigitalPulseFilterProperty dummy, Access access)
        {
            // The key is the same as the method name, and the value is a pair of doubles.
            return ((IAccessorAccess)access.DataAspect).GetDataAccessor<Tuple<double, double>>("DigitalPulseFilter");
        }

        /// <summary>
        /// Creates a IDataAccessor instance for the 'IsOfRole' property.
        /// </summary>
        /// <returns>IDataAccessor instance to access property 'IsOfRole'.</returns>
        /// <filterpriority>2</filterpriority>
        public static IDataAccessor<bool> IsOfRole(this Implementation.HardwareDigitalPulseFilter dummy, Access access)
        {
            // The role check for the digital pulse filter. Its string is distinct from
            // "HardwareDigitalFilter".
            return ((IAccessorAccess)access.DataAspect).GetDataAccessor<bool>("IsOfRole", "HardwareDigitalPulseFilter");
        }

        /// <summary>
        /// Creates a IDataAccessor instance for the 'Name' property.
        /// </summary>
        /// <returns>IDataAccessor instance to access property 'Name'.</returns>
        /// <filterpriority>2</filterpriority>
        public static IDataAccessor<string> Name(this SignalCaptureProperty dummy, Access access)
        {
            return ((IAccessorAccess)access.DataAspect).GetDataAccessor<string>("Name");
        }

        /// <summary>
        /// Creates a IDataAccessor instance for the 'HardwareFunctionalityType' property.
        /// </summary>
        /// <returns>IDataAccessor instance to access property 'HardwareFunctionalityType'.</returns>
        /// <filterpriority>2</filterpriority>
        public static IDataAccessor<int> HardwareFunctionalityType(this SignalCaptureProperty dummy, Access access)
        {
            return ((IAccessorAccess)access.DataAspect).GetDataAccessor<int>("HardwareFunctionalityType");
        }

        /// <summary>
        /// Creates a IDataAccessor instance for the 'CoeffEntriesPerDigFilter' property.
        /// </summary>
        /// <returns>IDataAccessor instance to access property 'CoeffEntriesPerDigFilter'.</returns>
        /// <filterpriority>2</filterpriority>
        public static IDataAccessor<int> CoeffEntriesPerDigFilter(this SignalCaptureProperty dummy, Access access)
        {
            // The count is a signed int, so this accessor type does not rule out negative values.
            return ((IAccessorAccess)access.DataAspect).GetDataAccessor<int>("CoeffEntriesPerDigFilter");
        }

        /// <summary>
        /// Creates a IDataAccessor instance for the 'MinimumSampleTime' property.
        /// </summary>
        /// <returns>IDataAccessor instance to access property 'MinimumSampleTime'.</returns>
        /// <filterpriority>2</filterpriority>
        public static IDataAccessor<double> MinimumSampleTime(this SignalCaptureProperty dummy, Access access)
        {
            // The minimum sample time is a double, and its unit is not given here.
            return ((IAccessorAccess)access.DataAspect).GetDataAccessor<double>("MinimumSampleTime");
        }

        /// <summary>
        /// Creates a IDataAccessor instance for the 'IsOfRole' property.
        /// </summary>
        /// <returns>IDataAccessor instance to access property 'IsOfRole'.</returns>
        /// <filterpriority>2</filterpriority>
        public static IDataAccessor<bool> IsOfRole(this Implementation.SignalCapture dummy, Access access)
        {
            // The role string for signal capture. It carries no "Hardware" prefix, unlike most of
            // the roles in this file.
            return ((IAccessorAccess)access.DataAspect).GetDataAccessor<bool>("IsOfRole", "SignalCapture");
        }

        /// <summary>
        /// Creates a IDataAccessor instance for the 'Name' property.
        /// </summary>
        /// <returns>IDataAccessor instance to access property 'Name'.</returns>
        /// <filterpriority>2</filterpriority>
        public static IDataAccessor<string> Name(this UserFpgaProperty dummy, Access access)
        {
            return ((IAccessorAccess)access.DataAspect).GetDataAccessor<string>("Name");
        }

        /// <summary>
        /// Creates a IDataAccessor instance for the 'HardwareFunctionalityType' property.
        /// </summary>
        /// <returns>IDataAccessor instance to access property 'HardwareFunctionalityType'.</returns>
        /// <filterpriority>2</filterpriority>
        public static IDataAccessor<int> HardwareFunctionalityType(this UserFpgaProperty dummy, Access access)
        {
            return ((IAccessorAccess)access.DataAspect).GetDataAccessor<int>("HardwareFunctionalityType");
        }

        /// <summary>
        /// Creates a IDataAccessor instance for the 'ChipType' property.
        /// </summary>
        /// <returns>IDataAccessor instance to access property 'ChipType'.</returns>
        /// <filterpriority>2</filterpriority>
        public static IDataAccessor<string> ChipType(this UserFpgaProperty dummy, Access access)
        {
            // The chip type is free text and is read as a string.
            return ((IAccessorAccess)access.DataAspect).GetDataAccessor<string>("ChipType");
        }

        /// <summary>
        /// Creates a IDataAccessor instance for the 'FpgaDevice' property.
        /// </summary>
        /// <returns>IDataAccessor instance to access property 'FpgaDevice'.</returns>
        /// <filterpriority>2</filterpriority>
        public static IDataAccessor<string> FpgaDevice(this UserFpgaProperty dummy, Access access)
        {
            // The device is identified by a string and not by a code.
            return ((IAccessorAccess)access.DataAspect).GetDataAccessor<string>("FpgaDevice");
        }

        /// <summary>
        /// Creates a IDataAccessor instance for the 'LogicCells' property.
        /// </summary>
        /// <returns>IDataAccessor instance to access property 'LogicCells'.</returns>
        /// <filterpriority>2</filterpriority>
        public static IDataAccessor<int> LogicCells(this UserFpgaProperty dummy, Access access)
        {
            // Logic cell counts are ints. SystemLogicCells uses a separate key.
            return ((IAccessorAccess)access.DataAspect).GetDataAccessor<int>("LogicCells");
        }

        /// <summary>
        /// Creates a IDataAccessor instance for the 'SystemLogicCells' property.
        /// </summary>
        /// <returns>IDataAccessor instance to access property 'SystemLogicCells'.</returns>
        /// <filterpriority>2</filterpriority>
        public static IDataAccessor<int> SystemLogicCells(this UserFpgaProperty dummy, Access access)
        {
            // This key is separate from LogicCells, and one value is not derived from the other
            // here.
            return ((IAccessorAccess)access.DataAspect).GetDataAccessor<int>("SystemLogicCells");
        }

        /// <summary>
        /// Creates a IDataAccessor instance for the 'BlockRam' property.
        /// </summary>
        /// <returns>IDataAccessor instance to access property 'BlockRam'.</returns>
        /// <filterpriority>2</filterpriority>
        public static IDataAccessor<int> BlockRam(this UserFpgaProperty dummy, Access access)
        {
            // The block RAM amount is an int, and its unit is not stated.
            return ((IAccessorAccess)access.DataAspect).GetDataAccessor<int>("BlockRam");
        }

        /// <summary>
        /// Creates a IDataAccessor instance for the 'UltraRam' property.
        /// </summary>
        /// <returns>IDataAccessor instance to access property 'UltraRam'.</returns>
        /// <filterpriority>2</filterpriority>
        public static IDataAccessor<int> UltraRam(this UserFpgaProperty dummy, Access access)
        {
            // The int type is the same as for BlockRam.
            return ((IAccessorAccess)access.DataAspect).GetDataAccessor<int>("UltraRam");
        }

        /// <summary>
        /// Creates a IDataAccessor instance for the 'ExternalRam' property.
        /// </summary>
        /// <returns>IDataAccessor instance to access property 'ExternalRam'.</returns>
        /// <filterpriority>2</filterpriority>
        public static IDataAccessor<ulong> ExternalRam(this UserFpgaProperty dummy, Access access)
        {
            // This is the only FPGA size read as ulong, because it needs a range wider than int.
            // Changing it to int would truncate or fail on large values.
            return ((IAccessorAccess)access.DataAspect).GetDataAccessor<ulong>("ExternalRam");
        }

        /// <summary>
        /// Creates a IDataAccessor instance for the 'DspSlices' property.
        /// </summary>
        /// <returns>IDataAccessor instance to access property 'DspSlices'.</returns>
        /// <filterpriority>2</filterpriority>
        public static IDataAccessor<int> DspSlices(this UserFpgaProperty dummy, Access access)
        {
            // DSP slice counts are ints.
            return ((IAccessorAccess)access.DataAspect).GetDataAccessor<int>("DspSlices");
        }

        /// <summary>
        /// Creates a IDataAccessor instance for the 'FpgaUserVersion' property.
        /// </summary>
        /// <returns>IDataAccessor instance to access property 'FpgaUserVersion'.</returns>
        /// <filterpriority>2</filterpriority>
        public static IDataAccessor<string> FpgaUserVersion(this UserFpgaProperty dummy, Access access)
        {
            // The user version is text, so no numeric ordering applies to it.
            return ((IAccessorAccess)access.DataAspect).GetDataAccessor<string>("FpgaUserVersion");
        }

        /// <summary>
        /// Creates a IDataAccessor instance for the 'ModuleCount' property.
        /// </summary>
        /// <returns>IDataAccessor instance to access property 'ModuleCount'.</returns>
        /// <filterpriority>2</filterpriority>
        public static IDataAccessor<int> ModuleCount(this UserFpgaProperty dummy, Access access)
        {
            // The module count is a signed int.
            return ((IAccessorAccess)access.DataAspect).GetDataAccessor<int>("ModuleCount");
        }

        /// <summary>
        /// Creates a IDataAccessor instance for the 'IsOfRole' property.
        /// </summary>
        /// <returns>IDataAccessor instance to access property 'IsOfRole'.</returns>
        /// <filterpriority>2</filterpriority>
        public static IDataAccessor<bool> IsOfRole(this Implementation.UserFpga dummy, Access access)
        {
            // The role string for the user FPGA. It carries no "Hardware" prefix.
            return ((IAccessorAccess)access.DataAspect).GetDataAccessor<bool>("IsOfRole", "UserFpga");
        }

        /// <summary>
        /// Creates a IDataAccessor instance for the 'Name' property.
        /// </summary>
        /// <returns>IDataAccessor instance to access property 'Name'.</returns>
        /// <filterpriority>2</filterpriority>
        public static IDataAccessor<string> Name(this MultiGigabitTransceiverProperty dummy, Access access)
        {
            return ((IAccessorAccess)access.DataAspect).GetDataAccessor<string>("Name");
        }

        /// <summary>
        /// Creates a IDataAccessor instance for the 'HardwareFunctionalityType' property.
        /// </summary>
        /// <returns>IDataAccessor instance to access property 'HardwareFunctionalityType'.</returns>
        /// <filterpriority>2</filterpriority>
        public static IDataAccessor<int> HardwareFunctionalityType(this MultiGigabitTransceiverProperty dummy, Access access)
        {
            return ((IAccessorAccess)access.DataAspect).GetDataAccessor<int>("HardwareFunctionalityType");
        }

        /// <summary>
        /// Creates a IDataAccessor instance for the 'Index' property.
        /// </summary>
        /// <returns>IDataAccessor instance to access property 'Index'.</returns>
        /// <filterpriority>2</filterpriority>
        public static IDataAccessor<int> Index(this MultiGigabitTransceiverProperty dummy, Access access)
        {
            // The index is a signed int, and this accessor does not fix where counting starts.
            return ((IAccessorAccess)access.DataAspect).GetDataAccessor<int>("Index");
        }

        /// <summary>
        /// Creates a IDataAccessor instance for the 'PortCount' property.
        /// </summary>
        /// <returns>IDataAccessor instance to access property 'PortCount'.</returns>
        /// <filterpriority>2</filterpriority>
        public static IDataAccessor<int> PortCount(this MultiGigabitTransceiverProperty dummy, Access access)
        {
            // The port count is read as int.
            return ((IAccessorAccess)access.DataAspect).GetDataAccessor<int>("PortCount");
        }

        /// <summary>
        /// Creates a IDataAccessor instance for the 'Bandwidth' property.
        /// </summary>
        /// <returns>IDataAccessor instance to access property 'Bandwidth'.</returns>
        /// <filterpriority>2</filterpriority>
        public static IDataAccessor<ulong> Bandwidth(this MultiGigabitTransceiverProperty dummy, Access access)
        {
            // This is ulong, while the analog filter's Bandwidth is a double under the same key.
            // The receiver's type decides which one is read.
            return ((IAccessorAccess)access.DataAspect).GetDataAccessor<ulong>("Bandwidth");
        }

        /// <summary>
        /// Creates a IDataAccessor instance for the 'IsOfRole' property.
        /// </summary>
        /// <returns>IDataAccessor instance to access property 'IsOfRole'.</returns>
        /// <filterpriority>2</filterpriority>
        public static IDataAccessor<bool> IsOfRole(this Implementation.MultiGigabitTransceiver dummy, Access access)
        {
            // The role string for the multi-gigabit transceiver, which must match the type name.
            return ((IAccessorAccess)access.DataAspect).GetDataAccessor<bool>("IsOfRole", "MultiGigabitTransceiver");
        }

        /// <summary>
        /// Creates a IDataAccessor instance for the 'Name' property.
        /// </summary>
        /// <returns>IDataAccessor instance to access property 'Name'.</returns>
        /// <filterpriority>2</filterpriority>
        public static IDataAccessor<string> Name(this EventGenerationProperty dummy, Access access)
        {
            return ((IAccessorAccess)access.DataAspect).GetDataAccessor<string>("Name");
        }

        /// <summary>
        /// Creates a IDataAccessor instance for the 'HardwareFunctionalityType' property.
        /// </summary>
        /// <returns>IDataAccessor instance to access property 'HardwareFunctionalityType'.</returns>
        /// <filterpriority>2</filterpriority>
        public static IDataAccessor<int> HardwareFunctionalityType(this EventGenerationProperty dummy, Access access)
        {
            return ((IAccessorAccess)access.DataAspect).GetDataAccessor<int>("HardwareFunctionalityType");
        }

        /// <summary>
        /// Creates a IDataAccessor instance for the 'MaximumEventCount' property.
        /// </summary>
        /// <returns>IDataAccessor instance to access property 'MaximumEventCount'.</returns>
        /// <filterpriority>2</filterpriority>
        public static IDataAccessor<int> MaximumEventCount(this EventGenerationProperty dummy, Access access)
        {
            // The maximum number of events is a signed int. No IsOfRole overload for event
            // generation is defined in this file.
            return ((IAccessorAccess)access.DataAspect).GetDataAccessor<int>("MaximumEventCount");
        }

        #endregion Accessing accessors
    }
    #pragma warning restore 219, 414, 649, 693, 1591, 1574
}
