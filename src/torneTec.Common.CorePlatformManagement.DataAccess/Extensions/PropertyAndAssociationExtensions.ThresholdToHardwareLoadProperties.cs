/*
 * Maps typed property lookups and role checks onto one data aspect by turning a C# extension call
 * into a string-keyed request. Each method ignores its receiver and calls
 * access.DataAspect.GetDataAccessor with a fixed key and value type. The receiver's type only
 * decides which overload the compiler binds, so the same method name can serve several property
 * groups. Role checks differ from property lookups only by passing the role name as a second
 * argument after the key "IsOfRole".
 */
using TorneTec.Hbc.Data;
using System;
using System.Collections.Generic;

namespace torneTec.Common.CorePlatformManagement.DataAccess.Extensions
{
  /// <summary>
  /// The extension class defining all role based accesses.
  /// </summary>
  public static partial class PropertyAndAssociationExtensions
  {
    #region ThresholdProperty

    /// <summary>
    /// The dummy receiver is never read, so the call works even when the receiver is null; only
    /// access is dereferenced, and a null access throws NullReferenceException before any lookup.
    /// Changing the returned type or the key changes which GetDataAccessor instantiation and entry
    /// is reached.
    /// </summary>
    public static IDataAccessor<Int32> ElectricalInterfaceType(this RoleInterface.ThresholdProperty dummy, Access access) => access.DataAspect.GetDataAccessor<Int32>("ElectricalInterfaceType");
    /// <summary>
    /// Uses the same key and Double type as the trigger input Hysteresis overload, so both bind to
    /// identical GetDataAccessor calls for a given access.
    /// </summary>
    public static IDataAccessor<Double> Hysteresis(this RoleInterface.ThresholdProperty dummy, Access access) => access.DataAspect.GetDataAccessor<Double>("Hysteresis");
    /// <summary>
    /// Requests a pair of Double values under one key, so callers read both components from a
    /// single accessor rather than two separate ones.
    /// </summary>
    public static IDataAccessor<Tuple<Double,Double>> Threshold(this RoleInterface.ThresholdProperty dummy, Access access) => access.DataAspect.GetDataAccessor<Tuple<Double,Double>>("Threshold");
    /// <summary>
    /// Same pair shape as Threshold; only the key string distinguishes the two requests.
    /// </summary>
    public static IDataAccessor<Tuple<Double,Double>> SignalVoltage(this RoleInterface.ThresholdProperty dummy, Access access) => access.DataAspect.GetDataAccessor<Tuple<Double,Double>>("SignalVoltage");
    /// <summary>
    /// Returns a single Double; the key is passed verbatim, so its spelling must match exactly what
    /// the data aspect holds.
    /// </summary>
    public static IDataAccessor<Double> MaximumInputFrequency(this RoleInterface.ThresholdProperty dummy, Access access) => access.DataAspect.GetDataAccessor<Double>("MaximumInputFrequency");
    /// <summary>
    /// Like the other ThresholdProperty members, it is bound by receiver type, but the resulting
    /// call depends only on access and the literal key.
    /// </summary>
    public static IDataAccessor<Double> SignalInputDelay(this RoleInterface.ThresholdProperty dummy, Access access) => access.DataAspect.GetDataAccessor<Double>("SignalInputDelay");

    #endregion ThresholdProperty

    #region Threshold

    /// <summary>
    /// Unlike property lookups, this passes two strings: the fixed key "IsOfRole" and the role name
    /// "Threshold", giving a Boolean accessor for membership in that role.
    /// </summary>
    public static IDataAccessor<Boolean> IsOfRole(this Implementation.Threshold dummy, Access access) => access.DataAspect.GetDataAccessor<Boolean>("IsOfRole", "Threshold");

    #endregion Threshold

    #region TransceiverProperty

    /// <summary>
    /// The key "Name" with type String recurs across every property group below, so all Name
    /// overloads issue the same request; picking the overload never changes the data reached.
    /// </summary>
    public static IDataAccessor<String> Name(this RoleInterface.TransceiverProperty dummy, Access access) => access.DataAspect.GetDataAccessor<String>("Name");
    /// <summary>
    /// Typed as Int32, not as an enum, so any mapping of the number to meaning happens outside this
    /// call.
    /// </summary>
    public static IDataAccessor<Int32> HardwareFunctionalityType(this RoleInterface.TransceiverProperty dummy, Access access) => access.DataAspect.GetDataAccessor<Int32>("HardwareFunctionalityType");
    /// <summary>
    /// Identical key and type to the ThresholdProperty overload; the two differ only in which
    /// receiver type selects them.
    /// </summary>
    public static IDataAccessor<Int32> ElectricalInterfaceType(this RoleInterface.TransceiverProperty dummy, Access access) => access.DataAspect.GetDataAccessor<Int32>("ElectricalInterfaceType");
    /// <summary>
    /// Plain String lookup under the key "IC"; the name is used as it stands.
    /// </summary>
    public static IDataAccessor<String> IC(this RoleInterface.TransceiverProperty dummy, Access access) => access.DataAspect.GetDataAccessor<String>("IC");
    /// <summary>
    /// Shared with the piggyback group, which requests the same key and type.
    /// </summary>
    public static IDataAccessor<String> TypeInfo(this RoleInterface.TransceiverProperty dummy, Access access) => access.DataAspect.GetDataAccessor<String>("TypeInfo");
    /// <summary>
    /// Pair of Double values under one key, matching the shape used for the piggyback group's
    /// baudrate.
    /// </summary>
    public static IDataAccessor<Tuple<Double,Double>> MaximumBaudrate(this RoleInterface.TransceiverProperty dummy, Access access) => access.DataAspect.GetDataAccessor<Tuple<Double,Double>>("MaximumBaudrate");
    /// <summary>
    /// A separate key from MaximumBaudrate, so the two pairs are requested and stored
    /// independently.
    /// </summary>
    public static IDataAccessor<Tuple<Double,Double>> MaximumBaudrateDataphase(this RoleInterface.TransceiverProperty dummy, Access access) => access.DataAspect.GetDataAccessor<Tuple<Double,Double>>("MaximumBaudrateDataphase");
    /// <summary>
    /// The same key and pair type are also requested by the piggyback and trigger input groups.
    /// </summary>
    public static IDataAccessor<Tuple<Double,Double>> MaximumVoltage(this RoleInterface.TransceiverProperty dummy, Access access) => access.DataAspect.GetDataAccessor<Tuple<Double,Double>>("MaximumVoltage");
    /// <summary>
    /// Boolean? lets the accessor carry null in addition to true and false, unlike the non-nullable
    /// Boolean used by role checks.
    /// </summary>
    public static IDataAccessor<Boolean?> IsIsoSupported(this RoleInterface.TransceiverProperty dummy, Access access) => access.DataAspect.GetDataAccessor<Boolean?>("IsIsoSupported");
    /// <summary>
    /// Separate nullable flag from IsIsoSupported; both can be read independently, and nothing here
    /// ties their values together.
    /// </summary>
    public static IDataAccessor<Boolean?> IsNonIsoSupported(this RoleInterface.TransceiverProperty dummy, Access access) => access.DataAspect.GetDataAccessor<Boolean?>("IsNonIsoSupported");
    /// <summary>
    /// Nullable flag; callers must handle a null value as well as true and false.
    /// </summary>
    public static IDataAccessor<Boolean?> HasWakeUpSleepSupport(this RoleInterface.TransceiverProperty dummy, Access access) => access.DataAspect.GetDataAccessor<Boolean?>("HasWakeUpSleepSupport");
    /// <summary>
    /// Nullable flag requested under its own key.
    /// </summary>
    public static IDataAccessor<Boolean?> HasPartialNetworkingSupport(this RoleInterface.TransceiverProperty dummy, Access access) => access.DataAspect.GetDataAccessor<Boolean?>("HasPartialNetworkingSupport");
    /// <summary>
    /// Nullable flag requested under its own key.
    /// </summary>
    public static IDataAccessor<Boolean?> HasBusErrorSupport(this RoleInterface.TransceiverProperty dummy, Access access) => access.DataAspect.GetDataAccessor<Boolean?>("HasBusErrorSupport");
    /// <summary>
    /// The key is passed exactly as spelled here; a caller's request only matches data stored under
    /// this same string.
    /// </summary>
    public static IDataAccessor<Boolean?> HasFeedTroughOption(this RoleInterface.TransceiverProperty dummy, Access access) => access.DataAspect.GetDataAccessor<Boolean?>("HasFeedTroughOption");

    #endregion TransceiverProperty

    #region Transceiver

    /// <summary>
    /// Role check with the role name "Transceiver" as second argument; the key "IsOfRole" is the
    /// same for every role check in this class.
    /// </summary>
    public static IDataAccessor<Boolean> IsOfRole(this Implementation.Transceiver dummy, Access access) => access.DataAspect.GetDataAccessor<Boolean>("IsOfRole", "Transceiver");

    #endregion Transceiver

    #region TransceiverPiggybackProperty

    /// <summary>
    /// Same "Name" request as every other group; the receiver type only selects the overload.
    /// </summary>
    public static IDataAccessor<String> Name(this RoleInterface.TransceiverPiggybackProperty dummy, Access access) => access.DataAspect.GetDataAccessor<String>("Name");
    /// <summary>
    /// Int32 lookup shared by key and type with the other groups' HardwareFunctionalityType
    /// overloads.
    /// </summary>
    public static IDataAccessor<Int32> HardwareFunctionalityType(this RoleInterface.TransceiverPiggybackProperty dummy, Access access) => access.DataAspect.GetDataAccessor<Int32>("HardwareFunctionalityType");
    /// <summary>
    /// Same key and type as the Threshold and Transceiver overloads.
    /// </summary>
    public static IDataAccessor<Int32> ElectricalInterfaceType(this RoleInterface.TransceiverPiggybackProperty dummy, Access access) => access.DataAspect.GetDataAccessor<Int32>("ElectricalInterfaceType");
    /// <summary>
    /// Same key and type as the Transceiver IC overload.
    /// </summary>
    public static IDataAccessor<String> IC(this RoleInterface.TransceiverPiggybackProperty dummy, Access access) => access.DataAspect.GetDataAccessor<String>("IC");
    /// <summary>
    /// String lookup whose key appears only in this group.
    /// </summary>
    public static IDataAccessor<String> ProductName(this RoleInterface.TransceiverPiggybackProperty dummy, Access access) => access.DataAspect.GetDataAccessor<String>("ProductName");
    /// <summary>
    /// Held as String rather than a number, so any non-numeric characters pass through unchanged.
    /// </summary>
    public static IDataAccessor<String> SerialNumber(this RoleInterface.TransceiverPiggybackProperty dummy, Access access) => access.DataAspect.GetDataAccessor<String>("SerialNumber");
    /// <summary>
    /// Same key and type as the Transceiver TypeInfo overload.
    /// </summary>
    public static IDataAccessor<String> TypeInfo(this RoleInterface.TransceiverPiggybackProperty dummy, Access access) => access.DataAspect.GetDataAccessor<String>("TypeInfo");
    /// <summary>
    /// Same pair-valued request as the Transceiver overload with this name.
    /// </summary>
    public static IDataAccessor<Tuple<Double,Double>> MaximumBaudrate(this RoleInterface.TransceiverPiggybackProperty dummy, Access access) => access.DataAspect.GetDataAccessor<Tuple<Double,Double>>("MaximumBaudrate");
    /// <summary>
    /// Kept separate from MaximumBaudrate by key, mirroring the Transceiver group.
    /// </summary>
    public static IDataAccessor<Tuple<Double,Double>> MaximumBaudrateDataphase(this RoleInterface.TransceiverPiggybackProperty dummy, Access access) => access.DataAspect.GetDataAccessor<Tuple<Double,Double>>("MaximumBaudrateDataphase");
    /// <summary>
    /// Same key and pair type as the Transceiver and TriggerInput overloads.
    /// </summary>
    public static IDataAccessor<Tuple<Double,Double>> MaximumVoltage(this RoleInterface.TransceiverPiggybackProperty dummy, Access access) => access.DataAspect.GetDataAccessor<Tuple<Double,Double>>("MaximumVoltage");
    /// <summary>
    /// Nullable flag; this group exposes only the two ISO flags and none of the other Transceiver
    /// nullable flags.
    /// </summary>
    public static IDataAccessor<Boolean?> IsIsoSupported(this RoleInterface.TransceiverPiggybackProperty dummy, Access access) => access.DataAspect.GetDataAccessor<Boolean?>("IsIsoSupported");
    /// <summary>
    /// Nullable flag under the same key as the Transceiver overload.
    /// </summary>
    public static IDataAccessor<Boolean?> IsNonIsoSupported(this RoleInterface.TransceiverPiggybackProperty dummy, Access access) => access.DataAspect.GetDataAccessor<Boolean?>("IsNonIsoSupported");

    #endregion TransceiverPiggybackProperty

    #region TransceiverPiggyback

    /// <summary>
    /// Role check for "TransceiverPiggyback"; the role string is a separate literal from
    /// "Transceiver", so the two checks stay distinct.
    /// </summary>
    public static IDataAccessor<Boolean> IsOfRole(this Implementation.TransceiverPiggyback dummy, Access access) => access.DataAspect.GetDataAccessor<Boolean>("IsOfRole", "TransceiverPiggyback");

    #endregion TransceiverPiggyback

    #region TriggerInputProperty

    /// <summary>
    /// Shared "Name" request.
    /// </summary>
    public static IDataAccessor<String> Name(this RoleInterface.TriggerInputProperty dummy, Access access) => access.DataAspect.GetDataAccessor<String>("Name");
    /// <summary>
    /// Shared Int32 request.
    /// </summary>
    public static IDataAccessor<Int32> HardwareFunctionalityType(this RoleInterface.TriggerInputProperty dummy, Access access) => access.DataAspect.GetDataAccessor<Int32>("HardwareFunctionalityType");
    /// <summary>
    /// Pair-valued request under the same key used by both transceiver groups.
    /// </summary>
    public static IDataAccessor<Tuple<Double,Double>> MaximumVoltage(this RoleInterface.TriggerInputProperty dummy, Access access) => access.DataAspect.GetDataAccessor<Tuple<Double,Double>>("MaximumVoltage");
    /// <summary>
    /// Single Double under its own key.
    /// </summary>
    public static IDataAccessor<Double> TriggerLevel(this RoleInterface.TriggerInputProperty dummy, Access access) => access.DataAspect.GetDataAccessor<Double>("TriggerLevel");
    /// <summary>
    /// Same key and type as the ThresholdProperty Hysteresis overload.
    /// </summary>
    public static IDataAccessor<Double> Hysteresis(this RoleInterface.TriggerInputProperty dummy, Access access) => access.DataAspect.GetDataAccessor<Double>("Hysteresis");

    #endregion TriggerInputProperty

    #region TriggerInput

    /// <summary>
    /// Role check with role name "TriggerInput".
    /// </summary>
    public static IDataAccessor<Boolean> IsOfRole(this Implementation.TriggerInput dummy, Access access) => access.DataAspect.GetDataAccessor<Boolean>("IsOfRole", "TriggerInput");

    #endregion TriggerInput

    #region TimeUnitProperty

    /// <summary>
    /// Shared "Name" request.
    /// </summary>
    public static IDataAccessor<String> Name(this RoleInterface.TimeUnitProperty dummy, Access access) => access.DataAspect.GetDataAccessor<String>("Name");
    /// <summary>
    /// Shared Int32 request.
    /// </summary>
    public static IDataAccessor<Int32> HardwareFunctionalityType(this RoleInterface.TimeUnitProperty dummy, Access access) => access.DataAspect.GetDataAccessor<Int32>("HardwareFunctionalityType");
    /// <summary>
    /// Single Double; this group has no pair-valued members.
    /// </summary>
    public static IDataAccessor<Double> TimeStampMax(this RoleInterface.TimeUnitProperty dummy, Access access) => access.DataAspect.GetDataAccessor<Double>("TimeStampMax");

    #endregion TimeUnitProperty

    #region TimeUnit

    /// <summary>
    /// Role check with role name "TimeUnit".
    /// </summary>
    public static IDataAccessor<Boolean> IsOfRole(this Implementation.TimeUnit dummy, Access access) => access.DataAspect.GetDataAccessor<Boolean>("IsOfRole", "TimeUnit");

    #endregion TimeUnit

    #region WavetableOutProperty

    /// <summary>
    /// Shared "Name" request.
    /// </summary>
    public static IDataAccessor<String> Name(this RoleInterface.WavetableOutProperty dummy, Access access) => access.DataAspect.GetDataAccessor<String>("Name");
    /// <summary>
    /// Shared Int32 request.
    /// </summary>
    public static IDataAccessor<Int32> HardwareFunctionalityType(this RoleInterface.WavetableOutProperty dummy, Access access) => access.DataAspect.GetDataAccessor<Int32>("HardwareFunctionalityType");
    /// <summary>
    /// UInt32 rules out negative values at the type level.
    /// </summary>
    public static IDataAccessor<UInt32> MaximumRepeats(this RoleInterface.WavetableOutProperty dummy, Access access) => access.DataAspect.GetDataAccessor<UInt32>("MaximumRepeats");
    /// <summary>
    /// One of three minimum-period keys; each is requested separately, so none is derived from
    /// another here.
    /// </summary>
    public static IDataAccessor<Double> MinimumUpdatePeriodSwitch(this RoleInterface.WavetableOutProperty dummy, Access access) => access.DataAspect.GetDataAccessor<Double>("MinimumUpdatePeriodSwitch");
    /// <summary>
    /// Separate Double key, independent of the other minimum periods.
    /// </summary>
    public static IDataAccessor<Double> MinimumUpdatePeriodVoltage(this RoleInterface.WavetableOutProperty dummy, Access access) => access.DataAspect.GetDataAccessor<Double>("MinimumUpdatePeriodVoltage");
    /// <summary>
    /// Separate Double key, independent of the other minimum periods.
    /// </summary>
    public static IDataAccessor<Double> MinimumUpdatePeriodCurrent(this RoleInterface.WavetableOutProperty dummy, Access access) => access.DataAspect.GetDataAccessor<Double>("MinimumUpdatePeriodCurrent");
    /// <summary>
    /// Nothing in this method compares it with the minimum periods above; any ordering must be kept
    /// elsewhere.
    /// </summary>
    public static IDataAccessor<Double> MaximumUpdatePeriod(this RoleInterface.WavetableOutProperty dummy, Access access) => access.DataAspect.GetDataAccessor<Double>("MaximumUpdatePeriod");
    /// <summary>
    /// UInt32, like MaximumRepeats.
    /// </summary>
    public static IDataAccessor<UInt32> DataMemorySize(this RoleInterface.WavetableOutProperty dummy, Access access) => access.DataAspect.GetDataAccessor<UInt32>("DataMemorySize");

    #endregion WavetableOutProperty

    #region WavetableOut

    /// <summary>
    /// Role check with role name "WavetableOut".
    /// </summary>
    public static IDataAccessor<Boolean> IsOfRole(this Implementation.WavetableOut dummy, Access access) => access.DataAspect.GetDataAccessor<Boolean>("IsOfRole", "WavetableOut");

    #endregion WavetableOut

    #region WheelspeedOutProperty

    /// <summary>
    /// Shared "Name" request.
    /// </summary>
    public static IDataAccessor<String> Name(this RoleInterface.WheelspeedOutProperty dummy, Access access) => access.DataAspect.GetDataAccessor<String>("Name");
    /// <summary>
    /// Shared Int32 request.
    /// </summary>
    public static IDataAccessor<Int32> HardwareFunctionalityType(this RoleInterface.WheelspeedOutProperty dummy, Access access) => access.DataAspect.GetDataAccessor<Int32>("HardwareFunctionalityType");
    /// <summary>
    /// Pair of Double values under one key.
    /// </summary>
    public static IDataAccessor<Tuple<Double,Double>> UserSpeed(this RoleInterface.WheelspeedOutProperty dummy, Access access) => access.DataAspect.GetDataAccessor<Tuple<Double,Double>>("UserSpeed");
    /// <summary>
    /// Pair of Double values, requested independently of UserSpeed.
    /// </summary>
    public static IDataAccessor<Tuple<Double,Double>> UserPulseWidth(this RoleInterface.WheelspeedOutProperty dummy, Access access) => access.DataAspect.GetDataAccessor<Tuple<Double,Double>>("UserPulseWidth");

    #endregion WheelspeedOutProperty

    #region WheelspeedOut

    /// <summary>
    /// Role check with role name "WheelspeedOut".
    /// </summary>
    public static IDataAccessor<Boolean> IsOfRole(this Implementation.WheelspeedOut dummy, Access access) => access.DataAspect.GetDataAccessor<Boolean>("IsOfRole", "WheelspeedOut");

    #endregion WheelspeedOut

    #region SupportedFunctionalityProperty

    /// <summary>
    /// Shared "Name" request.
    /// </summary>
    public static IDataAccessor<String> Name(this RoleInterface.SupportedFunctionalityProperty dummy, Access access) => access.DataAspect.GetDataAccessor<String>("Name");
    /// <summary>
    /// Shared Int32 request.
    /// </summary>
    public static IDataAccessor<Int32> HardwareFunctionalityType(this RoleInterface.SupportedFunctionalityProperty dummy, Access access) => access.DataAspect.GetDataAccessor<Int32>("HardwareFunctionalityType");
    /// <summary>
    /// The only list-valued lookup in this class; the accessor yields IList&lt;Int32&gt;, so
    /// callers may get any number of entries, including none.
    /// </summary>
    public static IDataAccessor<IList<Int32>> Functionality(this RoleInterface.SupportedFunctionalityProperty dummy, Access access) => access.DataAspect.GetDataAccessor<IList<Int32>>("Functionality");

    #endregion SupportedFunctionalityProperty

    #region SupportedFunctionality

    /// <summary>
    /// Role check with role name "SupportedFunctionality".
    /// </summary>
    public static IDataAccessor<Boolean> IsOfRole(this Implementation.SupportedFunctionality dummy, Access access) => access.DataAspect.GetDataAccessor<Boolean>("IsOfRole", "SupportedFunctionality");

    #endregion SupportedFunctionality

    #region HardwareLoadProperty

    /// <summary>
    /// Shared "Name" request; this group has just this and the Int32 lookup below.
    /// </summary>
    public static IDataAccessor<String> Name(this RoleInterface.HardwareLoadProperty dummy, Access access) => access.DataAspect.GetDataAccessor<String>("Name");
    /// <summary>
    /// Shared Int32 request, the last property lookup in this class.
    /// </summary>
    public static IDataAccessor<Int32> HardwareFunctionalityType(this RoleInterface.HardwareLoadProperty dummy, Access access) => access.DataAspect.GetDataAccessor<Int32>("HardwareFunctionalityType");

    #endregion HardwareLoadProperty
  }
}
