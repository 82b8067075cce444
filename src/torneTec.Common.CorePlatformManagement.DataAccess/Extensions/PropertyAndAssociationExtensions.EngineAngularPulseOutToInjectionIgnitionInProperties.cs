/*
 * Hands out typed data accessors for the properties of hardware roles, all taken from the
 * DataAspect of the Access passed in. Each extension method ignores its receiver and asks
 * access.DataAspect.GetDataAccessor<T> for a key that matches the method's name. The receiver's
 * static type only decides which group of methods a caller can see: RoleInterface property types
 * expose the property accessors, and Implementation types expose IsOfRole. Each role group repeats
 * Name and HardwareFunctionalityType, adds its own properties, and ends with an IsOfRole call that
 * passes the role name as a second argument. The methods share no state, and they can be called in
 * any order.
 */
using System;

namespace torneTec.Common.CorePlatformManagement.DataAccess.Extensions
{
  public static partial class PropertyAndAssociationExtensions
  {
    // ReSharper disable once InconsistentNaming
    public static TorneTec.Hbc.Data.IDataAccessor<string> Name(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.EngineAngularPulseOutProperty dummy, TorneTec.Hbc.Data.Access access)
    {
      // The receiver named dummy is never read, so it only selects this overload through its
      // static type. The accessor depends only on access and the key "Name". Because dummy is not
      // dereferenced, a null EngineAngularPulseOutProperty reference still works as the receiver.
      return access.DataAspect.GetDataAccessor<string>("Name");
    }
    // ReSharper disable once InconsistentNaming
    public static TorneTec.Hbc.Data.IDataAccessor<int> HardwareFunctionalityType(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.EngineAngularPulseOutProperty dummy, TorneTec.Hbc.Data.Access access)
    {
      // The value is requested as a plain int, so callers get an IDataAccessor<int> and interpret
      // the number themselves. Every role group below repeats this key with the same type.
      return access.DataAspect.GetDataAccessor<int>("HardwareFunctionalityType");
    }
    // ReSharper disable once InconsistentNaming
    public static TorneTec.Hbc.Data.IDataAccessor<Tuple<double, double>> PulseDuration(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.EngineAngularPulseOutProperty dummy, TorneTec.Hbc.Data.Access access)
    {
      // The pair of doubles is requested as one Tuple value under a single key. Both numbers
      // therefore travel together through one accessor instead of two keys.
      return access.DataAspect.GetDataAccessor<Tuple<double, double>>("PulseDuration");
    }
    // ReSharper disable once InconsistentNaming
    public static TorneTec.Hbc.Data.IDataAccessor<Tuple<double, double>> PeriodAngle(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.EngineAngularPulseOutProperty dummy, TorneTec.Hbc.Data.Access access)
    {
      // Same shape as PulseDuration. Only the key string differs, and that string alone keeps the
      // two accessors apart.
      return access.DataAspect.GetDataAccessor<Tuple<double, double>>("PeriodAngle");
    }
    // ReSharper disable once InconsistentNaming
    public static TorneTec.Hbc.Data.IDataAccessor<int> EventGenerationSupported(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.EngineAngularPulseOutProperty dummy, TorneTec.Hbc.Data.Access access)
    {
      // Requested as int, not bool. The DigitalWordIn, DigitalWordOut and DigitalPulseIn groups
      // use the same key with the same int type.
      return access.DataAspect.GetDataAccessor<int>("EventGenerationSupported");
    }
    public static TorneTec.Hbc.Data.IDataAccessor<bool> IsOfRole(this Implementation.EngineAngularPulseOut dummy, TorneTec.Hbc.Data.Access access)
    {
      // Every IsOfRole method uses the same "IsOfRole" key and tells roles apart only by the
      // second argument. That argument equals the receiver type's simple name, here
      // "EngineAngularPulseOut" for Implementation.EngineAngularPulseOut. A copy made for a new
      // role must change this string too, or it will ask about the wrong role.
      return access.DataAspect.GetDataAccessor<bool>("IsOfRole", "EngineAngularPulseOut");
    }
    // ReSharper disable once InconsistentNaming
    public static TorneTec.Hbc.Data.IDataAccessor<string> Name(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.DigitalOutProperty dummy, TorneTec.Hbc.Data.Access access)
    {
      // Given the same access, this call and the EngineAngularPulseOut Name method make the
      // identical GetDataAccessor<string>("Name") request, whichever receiver type is used.
      return access.DataAspect.GetDataAccessor<string>("Name");
    }
    // ReSharper disable once InconsistentNaming
    public static TorneTec.Hbc.Data.IDataAccessor<int> HardwareFunctionalityType(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.DigitalOutProperty dummy, TorneTec.Hbc.Data.Access access)
    {
      // Same key and int type as in every other role group. Only the receiver type differs.
      return access.DataAspect.GetDataAccessor<int>("HardwareFunctionalityType");
    }
    // ReSharper disable once InconsistentNaming
    public static TorneTec.Hbc.Data.IDataAccessor<int> ElectricalInterfaceType(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.DigitalOutProperty dummy, TorneTec.Hbc.Data.Access access)
    {
      // The ElectricalRanges group also requests this key, with the same int type.
      return access.DataAspect.GetDataAccessor<int>("ElectricalInterfaceType");
    }
    // ReSharper disable once InconsistentNaming
    public static TorneTec.Hbc.Data.IDataAccessor<System.Collections.Generic.IList<int>> DigitalOutputMode(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.DigitalOutProperty dummy, TorneTec.Hbc.Data.Access access)
    {
      // The whole IList<int> is one value under this key. Callers do not get one int per call;
      // they index into the list themselves.
      return access.DataAspect.GetDataAccessor<System.Collections.Generic.IList<int>>("DigitalOutputMode");
    }
    // ReSharper disable once InconsistentNaming
    public static TorneTec.Hbc.Data.IDataAccessor<System.Collections.Generic.IList<bool>> IsTristateEnabled(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.DigitalOutProperty dummy, TorneTec.Hbc.Data.Access access)
    {
      // Together with DigitalOutputMode, this is the only list-valued accessor in the class. Its
      // list holds bools.
      return access.DataAspect.GetDataAccessor<System.Collections.Generic.IList<bool>>("IsTristateEnabled");
    }
    // ReSharper disable once InconsistentNaming
    public static TorneTec.Hbc.Data.IDataAccessor<Tuple<double, double>> Deadtime(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.DigitalOutProperty dummy, TorneTec.Hbc.Data.Access access)
    {
      // Like the other Tuple<double, double> properties, both numbers come back as one value
      // through a single accessor.
      return access.DataAspect.GetDataAccessor<Tuple<double, double>>("Deadtime");
    }
    // ReSharper disable once InconsistentNaming
    public static TorneTec.Hbc.Data.IDataAccessor<Tuple<double, double>> HighSideVoltageReference(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.DigitalOutProperty dummy, TorneTec.Hbc.Data.Access access)
    {
      // The high side is requested as a pair of doubles, while the low side below is a single
      // double. Callers must read the two differently.
      return access.DataAspect.GetDataAccessor<Tuple<double, double>>("HighSideVoltageReference");
    }
    // ReSharper disable once InconsistentNaming
    public static TorneTec.Hbc.Data.IDataAccessor<double> LowSideVolltageReference(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.DigitalOutProperty dummy, TorneTec.Hbc.Data.Access access)
    {
      // The key literal matches the method name character for character, as everywhere in this
      // class. If either spelling changes alone they stop matching, and only the literal decides
      // which data is requested.
      return access.DataAspect.GetDataAccessor<double>("LowSideVolltageReference");
    }
    // ReSharper disable once InconsistentNaming
    public static TorneTec.Hbc.Data.IDataAccessor<double> MaximumOutputFrequency(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.DigitalOutProperty dummy, TorneTec.Hbc.Data.Access access)
    {
      // A single double value, with no paired bound.
      return access.DataAspect.GetDataAccessor<double>("MaximumOutputFrequency");
    }
    // ReSharper disable once InconsistentNaming
    public static TorneTec.Hbc.Data.IDataAccessor<double> SignalOutputDelay(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.DigitalOutProperty dummy, TorneTec.Hbc.Data.Access access)
    {
      // Also a single double, under its own key, unrelated to the frequency above.
      return access.DataAspect.GetDataAccessor<double>("SignalOutputDelay");
    }
    public static TorneTec.Hbc.Data.IDataAccessor<bool> IsOfRole(this Implementation.DigitalOut dummy, TorneTec.Hbc.Data.Access access)
    {
      // The role argument "DigitalOut" matches the receiver type Implementation.DigitalOut.
      return access.DataAspect.GetDataAccessor<bool>("IsOfRole", "DigitalOut");
    }
    // ReSharper disable once InconsistentNaming
    public static TorneTec.Hbc.Data.IDataAccessor<string> Name(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.DigitalWaveformOutProperty dummy, TorneTec.Hbc.Data.Access access)
    {
      // Name accessor for the DigitalWaveformOut group. The request is the same as in every other
      // group.
      return access.DataAspect.GetDataAccessor<string>("Name");
    }
    // ReSharper disable once InconsistentNaming
    public static TorneTec.Hbc.Data.IDataAccessor<int> HardwareFunctionalityType(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.DigitalWaveformOutProperty dummy, TorneTec.Hbc.Data.Access access)
    {
      // Identical request to the HardwareFunctionalityType methods of the other roles.
      return access.DataAspect.GetDataAccessor<int>("HardwareFunctionalityType");
    }
    // ReSharper disable once InconsistentNaming
    public static TorneTec.Hbc.Data.IDataAccessor<double> MaximumTimeVector(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.DigitalWaveformOutProperty dummy, TorneTec.Hbc.Data.Access access)
    {
      // The maximum is its own double key here, not one half of a Tuple. The minimum is requested
      // separately below.
      return access.DataAspect.GetDataAccessor<double>("MaximumTimeVector");
    }
    // ReSharper disable once InconsistentNaming
    public static TorneTec.Hbc.Data.IDataAccessor<double> MinimumTimeVector(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.DigitalWaveformOutProperty dummy, TorneTec.Hbc.Data.Access access)
    {
      // Pairs with MaximumTimeVector only by name. Nothing in this code checks that minimum is at
      // most maximum.
      return access.DataAspect.GetDataAccessor<double>("MinimumTimeVector");
    }
    // ReSharper disable once InconsistentNaming
    public static TorneTec.Hbc.Data.IDataAccessor<uint> TimeMemorySize(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.DigitalWaveformOutProperty dummy, TorneTec.Hbc.Data.Access access)
    {
      // Requested as uint, so the accessor cannot represent a negative size.
      return access.DataAspect.GetDataAccessor<uint>("TimeMemorySize");
    }
    // ReSharper disable once InconsistentNaming
    public static TorneTec.Hbc.Data.IDataAccessor<uint> DataMemorySize(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.DigitalWaveformOutProperty dummy, TorneTec.Hbc.Data.Access access)
    {
      // Same uint type as TimeMemorySize, under a separate key.
      return access.DataAspect.GetDataAccessor<uint>("DataMemorySize");
    }
    public static TorneTec.Hbc.Data.IDataAccessor<bool> IsOfRole(this Implementation.DigitalWaveformOut dummy, TorneTec.Hbc.Data.Access access)
    {
      // The role argument "DigitalWaveformOut" matches the Implementation receiver type.
      return access.DataAspect.GetDataAccessor<bool>("IsOfRole", "DigitalWaveformOut");
    }
    // ReSharper disable once InconsistentNaming
    public static TorneTec.Hbc.Data.IDataAccessor<string> Name(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.DigitalWordInProperty dummy, TorneTec.Hbc.Data.Access access)
    {
      // Name accessor for the DigitalWordIn group.
      return access.DataAspect.GetDataAccessor<string>("Name");
    }
    // ReSharper disable once InconsistentNaming
    public static TorneTec.Hbc.Data.IDataAccessor<int> HardwareFunctionalityType(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.DigitalWordInProperty dummy, TorneTec.Hbc.Data.Access access)
    {
      // The request is the same int accessor used by every role.
      return access.DataAspect.GetDataAccessor<int>("HardwareFunctionalityType");
    }
    // ReSharper disable once InconsistentNaming
    public static TorneTec.Hbc.Data.IDataAccessor<uint> MaximumEdgeCount(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.DigitalWordInProperty dummy, TorneTec.Hbc.Data.Access access)
    {
      // A count requested as uint, like the memory sizes of DigitalWaveformOut.
      return access.DataAspect.GetDataAccessor<uint>("MaximumEdgeCount");
    }
    // ReSharper disable once InconsistentNaming
    public static TorneTec.Hbc.Data.IDataAccessor<int> EventGenerationSupported(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.DigitalWordInProperty dummy, TorneTec.Hbc.Data.Access access)
    {
      // Same int-typed key as in the EngineAngularPulseOut group.
      return access.DataAspect.GetDataAccessor<int>("EventGenerationSupported");
    }
    public static TorneTec.Hbc.Data.IDataAccessor<bool> IsOfRole(this Implementation.DigitalWordIn dummy, TorneTec.Hbc.Data.Access access)
    {
      // The role argument "DigitalWordIn" matches Implementation.DigitalWordIn.
      return access.DataAspect.GetDataAccessor<bool>("IsOfRole", "DigitalWordIn");
    }
    // ReSharper disable once InconsistentNaming
    public static TorneTec.Hbc.Data.IDataAccessor<string> Name(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.DigitalWordOutProperty dummy, TorneTec.Hbc.Data.Access access)
    {
      // Name accessor for the DigitalWordOut group.
      return access.DataAspect.GetDataAccessor<string>("Name");
    }
    // ReSharper disable once InconsistentNaming
    public static TorneTec.Hbc.Data.IDataAccessor<int> HardwareFunctionalityType(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.DigitalWordOutProperty dummy, TorneTec.Hbc.Data.Access access)
    {
      // Shared HardwareFunctionalityType request, typed int.
      return access.DataAspect.GetDataAccessor<int>("HardwareFunctionalityType");
    }
    // ReSharper disable once InconsistentNaming
    public static TorneTec.Hbc.Data.IDataAccessor<double> MinimumUpdatePeriod(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.DigitalWordOutProperty dummy, TorneTec.Hbc.Data.Access access)
    {
      // ElectricalRanges requests the same key with the same double type. With the same access,
      // both calls make identical requests.
      return access.DataAspect.GetDataAccessor<double>("MinimumUpdatePeriod");
    }
    // ReSharper disable once InconsistentNaming
    public static TorneTec.Hbc.Data.IDataAccessor<int> EventGenerationSupported(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.DigitalWordOutProperty dummy, TorneTec.Hbc.Data.Access access)
    {
      // Same int-typed key as the other roles that support events.
      return access.DataAspect.GetDataAccessor<int>("EventGenerationSupported");
    }
    public static TorneTec.Hbc.Data.IDataAccessor<bool> IsOfRole(this Implementation.DigitalWordOut dummy, TorneTec.Hbc.Data.Access access)
    {
      // The role argument "DigitalWordOut" matches Implementation.DigitalWordOut.
      return access.DataAspect.GetDataAccessor<bool>("IsOfRole", "DigitalWordOut");
    }
    // ReSharper disable once InconsistentNaming
    public static TorneTec.Hbc.Data.IDataAccessor<string> Name(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.DigitalPulseInProperty dummy, TorneTec.Hbc.Data.Access access)
    {
      // Name accessor for the DigitalPulseIn group.
      return access.DataAspect.GetDataAccessor<string>("Name");
    }
    // ReSharper disable once InconsistentNaming
    public static TorneTec.Hbc.Data.IDataAccessor<int> HardwareFunctionalityType(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.DigitalPulseInProperty dummy, TorneTec.Hbc.Data.Access access)
    {
      // The common int-typed HardwareFunctionalityType request.
      return access.DataAspect.GetDataAccessor<int>("HardwareFunctionalityType");
    }
    // ReSharper disable once InconsistentNaming
    public static TorneTec.Hbc.Data.IDataAccessor<int> EventGenerationSupported(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.DigitalPulseInProperty dummy, TorneTec.Hbc.Data.Access access)
    {
      // In this group EventGenerationSupported comes before the role-specific property, but order
      // has no effect because each method is independent.
      return access.DataAspect.GetDataAccessor<int>("EventGenerationSupported");
    }
    // ReSharper disable once InconsistentNaming
    public static TorneTec.Hbc.Data.IDataAccessor<Tuple<double, double>> PulseLength(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.DigitalPulseInProperty dummy, TorneTec.Hbc.Data.Access access)
    {
      // A pair of doubles under one key, like PulseDuration in the EngineAngularPulseOut group.
      return access.DataAspect.GetDataAccessor<Tuple<double, double>>("PulseLength");
    }
    public static TorneTec.Hbc.Data.IDataAccessor<bool> IsOfRole(this Implementation.DigitalPulseIn dummy, TorneTec.Hbc.Data.Access access)
    {
      // The role argument "DigitalPulseIn" matches Implementation.DigitalPulseIn.
      return access.DataAspect.GetDataAccessor<bool>("IsOfRole", "DigitalPulseIn");
    }
    // ReSharper disable once InconsistentNaming
    public static TorneTec.Hbc.Data.IDataAccessor<string> Name(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.ElectricalRangesProperty dummy, TorneTec.Hbc.Data.Access access)
    {
      // Name accessor for ElectricalRanges, which has the most property methods of any group here.
      return access.DataAspect.GetDataAccessor<string>("Name");
    }
    // ReSharper disable once InconsistentNaming
    public static TorneTec.Hbc.Data.IDataAccessor<int> HardwareFunctionalityType(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.ElectricalRangesProperty dummy, TorneTec.Hbc.Data.Access access)
    {
      // The shared HardwareFunctionalityType request, again typed int.
      return access.DataAspect.GetDataAccessor<int>("HardwareFunctionalityType");
    }
    // ReSharper disable once InconsistentNaming
    public static TorneTec.Hbc.Data.IDataAccessor<int> ElectricalInterfaceType(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.ElectricalRangesProperty dummy, TorneTec.Hbc.Data.Access access)
    {
      // Same key and int type as the DigitalOut ElectricalInterfaceType method.
      return access.DataAspect.GetDataAccessor<int>("ElectricalInterfaceType");
    }
    // ReSharper disable once InconsistentNaming
    public static TorneTec.Hbc.Data.IDataAccessor<Tuple<double, double>> MaximumCurrent(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.ElectricalRangesProperty dummy, TorneTec.Hbc.Data.Access access)
    {
      // Current is a pair of doubles delivered as one Tuple value.
      return access.DataAspect.GetDataAccessor<Tuple<double, double>>("MaximumCurrent");
    }
    // ReSharper disable once InconsistentNaming
    public static TorneTec.Hbc.Data.IDataAccessor<Tuple<double, double>> MaximumVoltage(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.ElectricalRangesProperty dummy, TorneTec.Hbc.Data.Access access)
    {
      // Voltage also comes back as a pair of doubles, under its own key.
      return access.DataAspect.GetDataAccessor<Tuple<double, double>>("MaximumVoltage");
    }
    // ReSharper disable once InconsistentNaming
    public static TorneTec.Hbc.Data.IDataAccessor<double> MinimumUpdatePeriod(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.ElectricalRangesProperty dummy, TorneTec.Hbc.Data.Access access)
    {
      // The same request as the DigitalWordOut MinimumUpdatePeriod method.
      return access.DataAspect.GetDataAccessor<double>("MinimumUpdatePeriod");
    }
    // ReSharper disable once InconsistentNaming
    public static TorneTec.Hbc.Data.IDataAccessor<uint> Resolution(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.ElectricalRangesProperty dummy, TorneTec.Hbc.Data.Access access)
    {
      // Resolution is a uint, so it is never negative.
      return access.DataAspect.GetDataAccessor<uint>("Resolution");
    }
    // ReSharper disable once InconsistentNaming
    public static TorneTec.Hbc.Data.IDataAccessor<int> EnhancementModes(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.ElectricalRangesProperty dummy, TorneTec.Hbc.Data.Access access)
    {
      // Requested as a single int. A caller that needs several modes must decode them from that
      // one number itself.
      return access.DataAspect.GetDataAccessor<int>("EnhancementModes");
    }
    // ReSharper disable once InconsistentNaming
    public static TorneTec.Hbc.Data.IDataAccessor<double> ParallelEnhancementFactor(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.ElectricalRangesProperty dummy, TorneTec.Hbc.Data.Access access)
    {
      // A single double factor, read separately from EnhancementModes.
      return access.DataAspect.GetDataAccessor<double>("ParallelEnhancementFactor");
    }
    public static TorneTec.Hbc.Data.IDataAccessor<bool> IsOfRole(this Implementation.ElectricalRanges dummy, TorneTec.Hbc.Data.Access access)
    {
      // The role argument "ElectricalRanges" matches Implementation.ElectricalRanges.
      return access.DataAspect.GetDataAccessor<bool>("IsOfRole", "ElectricalRanges");
    }
    // ReSharper disable once InconsistentNaming
    public static TorneTec.Hbc.Data.IDataAccessor<string> Name(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.EncoderOutProperty dummy, TorneTec.Hbc.Data.Access access)
    {
      // Name accessor for the EncoderOut group.
      return access.DataAspect.GetDataAccessor<string>("Name");
    }
    // ReSharper disable once InconsistentNaming
    public static TorneTec.Hbc.Data.IDataAccessor<int> HardwareFunctionalityType(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.EncoderOutProperty dummy, TorneTec.Hbc.Data.Access access)
    {
      // The shared int request for HardwareFunctionalityType.
      return access.DataAspect.GetDataAccessor<int>("HardwareFunctionalityType");
    }
    // ReSharper disable once InconsistentNaming
    public static TorneTec.Hbc.Data.IDataAccessor<uint> OutputRegisterWordWidth(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.EncoderOutProperty dummy, TorneTec.Hbc.Data.Access access)
    {
      // The word width is requested as uint.
      return access.DataAspect.GetDataAccessor<uint>("OutputRegisterWordWidth");
    }
    // ReSharper disable once InconsistentNaming
    public static TorneTec.Hbc.Data.IDataAccessor<double> MaximumSpecificEncoderSpeed(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.EncoderOutProperty dummy, TorneTec.Hbc.Data.Access access)
    {
      // A single double under its own key.
      return access.DataAspect.GetDataAccessor<double>("MaximumSpecificEncoderSpeed");
    }
    public static TorneTec.Hbc.Data.IDataAccessor<bool> IsOfRole(this Implementation.EncoderOut dummy, TorneTec.Hbc.Data.Access access)
    {
      // The role argument "EncoderOut" matches Implementation.EncoderOut.
      return access.DataAspect.GetDataAccessor<bool>("IsOfRole", "EncoderOut");
    }
    // ReSharper disable once InconsistentNaming
    public static TorneTec.Hbc.Data.IDataAccessor<string> Name(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.FruProperty dummy, TorneTec.Hbc.Data.Access access)
    {
      // Name accessor for the Fru group.
      return access.DataAspect.GetDataAccessor<string>("Name");
    }
    // ReSharper disable once InconsistentNaming
    public static TorneTec.Hbc.Data.IDataAccessor<int> HardwareFunctionalityType(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.FruProperty dummy, TorneTec.Hbc.Data.Access access)
    {
      // The shared int request for HardwareFunctionalityType.
      return access.DataAspect.GetDataAccessor<int>("HardwareFunctionalityType");
    }
    // ReSharper disable once InconsistentNaming
    public static TorneTec.Hbc.Data.IDataAccessor<int> FailureClasses(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.FruProperty dummy, TorneTec.Hbc.Data.Access access)
    {
      // Requested as a single int, not as a list.
      return access.DataAspect.GetDataAccessor<int>("FailureClasses");
    }
    // ReSharper disable once InconsistentNaming
    public static TorneTec.Hbc.Data.IDataAccessor<int> PinNumber(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.FruProperty dummy, TorneTec.Hbc.Data.Access access)
    {
      // The pin number is an int, so unlike the uint sizes elsewhere it can hold a negative value.
      return access.DataAspect.GetDataAccessor<int>("PinNumber");
    }
    public static TorneTec.Hbc.Data.IDataAccessor<bool> IsOfRole(this Implementation.Fru dummy, TorneTec.Hbc.Data.Access access)
    {
      // The role argument "Fru" matches Implementation.Fru.
      return access.DataAspect.GetDataAccessor<bool>("IsOfRole", "Fru");
    }
    // ReSharper disable once InconsistentNaming
    public static TorneTec.Hbc.Data.IDataAccessor<string> Name(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.InjectionIgnitionInProperty dummy, TorneTec.Hbc.Data.Access access)
    {
      // Name accessor for the InjectionIgnitionIn group.
      return access.DataAspect.GetDataAccessor<string>("Name");
    }
    // ReSharper disable once InconsistentNaming
    public static TorneTec.Hbc.Data.IDataAccessor<int> HardwareFunctionalityType(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.InjectionIgnitionInProperty dummy, TorneTec.Hbc.Data.Access access)
    {
      // The same int-typed request as in every other group.
      return access.DataAspect.GetDataAccessor<int>("HardwareFunctionalityType");
    }
    // ReSharper disable once InconsistentNaming
    public static TorneTec.Hbc.Data.IDataAccessor<Tuple<double, double>> HysteresisCurrent(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.InjectionIgnitionInProperty dummy, TorneTec.Hbc.Data.Access access)
    {
      // The current pair comes back as one Tuple<double, double> value.
      return access.DataAspect.GetDataAccessor<Tuple<double, double>>("HysteresisCurrent");
    }
    // ReSharper disable once InconsistentNaming
    public static TorneTec.Hbc.Data.IDataAccessor<double> DefaultHysteresisCurrent(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.InjectionIgnitionInProperty dummy, TorneTec.Hbc.Data.Access access)
    {
      // The default is a separate double key. Nothing here ties it to the HysteresisCurrent pair
      // or checks that it falls between the pair's two values.
      return access.DataAspect.GetDataAccessor<double>("DefaultHysteresisCurrent");
    }
    // ReSharper disable once InconsistentNaming
    public static TorneTec.Hbc.Data.IDataAccessor<Tuple<double, double>> HysteresisVoltage(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.InjectionIgnitionInProperty dummy, TorneTec.Hbc.Data.Access access)
    {
      // The voltage pair mirrors HysteresisCurrent and has its own key.
      return access.DataAspect.GetDataAccessor<Tuple<double, double>>("HysteresisVoltage");
    }
    // ReSharper disable once InconsistentNaming
    public static TorneTec.Hbc.Data.IDataAccessor<double> DefaultHysteresisVoltage(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.InjectionIgnitionInProperty dummy, TorneTec.Hbc.Data.Access access)
    {
      // The final accessor in the class. Its single double default is kept apart from the
      // HysteresisVoltage pair.
      return access.DataAspect.GetDataAccessor<double>("DefaultHysteresisVoltage");
    }
  }
}
