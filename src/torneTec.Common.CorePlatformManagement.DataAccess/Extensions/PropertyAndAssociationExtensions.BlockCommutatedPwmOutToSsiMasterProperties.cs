/*
 * Extension methods that hand out typed data accessors for the properties of several hardware
 * roles, such as PWM outputs, encoder inputs and serial masters, plus a role-membership check for
 * seven of those roles. Every method ignores its receiver: the receiver's type only picks which
 * overload the compiler binds, and the result depends only on the Access argument. Each method
 * casts access.DataAspect to IAccessorAccess and asks it for an accessor keyed by a string that
 * equals the method's name, with the element type fixed by the method's signature. Members with
 * the same name on different roles therefore request the same key and type, however the accessor
 * is later resolved.
 */
namespace torneTec.Common.CorePlatformManagement.DataAccess.Extensions
{
  using global::System.CodeDom.Compiler;
  using TorneTec.Hbc.Data;
  using torneTec.Common.CorePlatformManagement.DataAccess;
  using Access = TorneTec.Hbc.Data.Access;

  public static partial class PropertyAndAssociationExtensions
  {
    /// <summary>
    /// The dummy receiver is never read, so it may be null; a call such as
    /// default(RoleInterface.BlockCommutatedPwmOutProperty).Name(access) still works. A null access
    /// throws NullReferenceException when DataAspect is read.
    /// </summary>
    public static IDataAccessor<string> Name(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.BlockCommutatedPwmOutProperty dummy, Access access)
    {
      // The explicit cast throws InvalidCastException if DataAspect does not implement
      // IAccessorAccess. If DataAspect is null, the cast yields null and the call then throws
      // NullReferenceException. The key string must match the accessor's member name exactly;
      // renaming this method does not change the key.
      return ((IAccessorAccess)access.DataAspect).GetDataAccessor<string>("Name");
    }

    /// <summary>
    /// The hardware functionality type is read as a plain int, not an enum, so callers compare raw
    /// integer values.
    /// </summary>
    public static IDataAccessor<int> HardwareFunctionalityType(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.BlockCommutatedPwmOutProperty dummy, Access access)
    {
      return ((IAccessorAccess)access.DataAspect).GetDataAccessor<int>("HardwareFunctionalityType");
    }

    /// <summary>
    /// The frequency comes back as a Tuple&lt;double, double&gt; read through Item1 and Item2.
    /// Nothing here orders or checks the two values. DefaultFrequency below is a separate key with
    /// a scalar double, so the pair and the default are fetched independently.
    /// </summary>
    public static IDataAccessor<global::System.Tuple<double, double>> Frequency(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.BlockCommutatedPwmOutProperty dummy, Access access)
    {
      return ((IAccessorAccess)access.DataAspect).GetDataAccessor<global::System.Tuple<double, double>>("Frequency");
    }

    /// <summary>
    /// Scalar companion to Frequency. Any relation between this default and the Frequency pair is
    /// up to the data behind the accessor, not this code.
    /// </summary>
    public static IDataAccessor<double> DefaultFrequency(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.BlockCommutatedPwmOutProperty dummy, Access access)
    {
      return ((IAccessorAccess)access.DataAspect).GetDataAccessor<double>("DefaultFrequency");
    }

    /// <summary>
    /// Unlike the double-valued pairs, this pair is typed as two uints, so negative values cannot
    /// come through this accessor's element type.
    /// </summary>
    public static IDataAccessor<global::System.Tuple<uint, uint>> EventDownsampling(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.BlockCommutatedPwmOutProperty dummy, Access access)
    {
      return ((IAccessorAccess)access.DataAspect).GetDataAccessor<global::System.Tuple<uint, uint>>("EventDownsampling");
    }

    /// <summary>
    /// Scalar uint default for EventDownsampling. It is a separate key, so asking for it does not
    /// involve the EventDownsampling accessor.
    /// </summary>
    public static IDataAccessor<uint> DefaultEventDownsampling(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.BlockCommutatedPwmOutProperty dummy, Access access)
    {
      return ((IAccessorAccess)access.DataAspect).GetDataAccessor<uint>("DefaultEventDownsampling");
    }

    /// <summary>
    /// Same shape as Frequency: a double pair under the key "EventDelay", paired with a scalar
    /// default under its own key.
    /// </summary>
    public static IDataAccessor<global::System.Tuple<double, double>> EventDelay(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.BlockCommutatedPwmOutProperty dummy, Access access)
    {
      return ((IAccessorAccess)access.DataAspect).GetDataAccessor<global::System.Tuple<double, double>>("EventDelay");
    }

    public static IDataAccessor<double> DefaultEventDelay(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.BlockCommutatedPwmOutProperty dummy, Access access)
    {
      return ((IAccessorAccess)access.DataAspect).GetDataAccessor<double>("DefaultEventDelay");
    }

    /// <summary>
    /// A double pair under the key "Deadband"; its default is the scalar accessor in the next
    /// method.
    /// </summary>
    public static IDataAccessor<global::System.Tuple<double, double>> Deadband(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.BlockCommutatedPwmOutProperty dummy, Access access)
    {
      return ((IAccessorAccess)access.DataAspect).GetDataAccessor<global::System.Tuple<double, double>>("Deadband");
    }

    public static IDataAccessor<double> DefaultDeadband(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.BlockCommutatedPwmOutProperty dummy, Access access)
    {
      return ((IAccessorAccess)access.DataAspect).GetDataAccessor<double>("DefaultDeadband");
    }

    /// <summary>
    /// The receiver here is a PropertyAndAssociationExtensions.Implementation type, not a
    /// RoleInterface property type. That keeps role checks apart from the property accessors, even
    /// though both use the same Access argument.
    /// </summary>
    public static IDataAccessor<bool> IsOfRole(this PropertyAndAssociationExtensions.Implementation.BlockCommutatedPwmOut dummy, Access access)
    {
      // The role name travels as the single element of an object array, unlike the property
      // accessors, which pass no arguments. For this overload, the request is key "IsOfRole" with
      // argument "BlockCommutatedPwmOut" and element type bool.
      return ((IAccessorAccess)access.DataAspect).GetDataAccessor<bool>("IsOfRole", new global::System.Object[] {
          "BlockCommutatedPwmOut"});
    }

    /// <summary>
    /// The McPwmOut overloads from here to the McPwmOut IsOfRole repeat the BlockCommutatedPwmOut
    /// set member for member, with the same keys and element types. For the same access,
    /// McPwmOutProperty.Frequency(access) and BlockCommutatedPwmOutProperty.Frequency(access) issue
    /// an identical request.
    /// </summary>
    public static IDataAccessor<string> Name(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.McPwmOutProperty dummy, Access access)
    {
      return ((IAccessorAccess)access.DataAspect).GetDataAccessor<string>("Name");
    }

    public static IDataAccessor<int> HardwareFunctionalityType(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.McPwmOutProperty dummy, Access access)
    {
      return ((IAccessorAccess)access.DataAspect).GetDataAccessor<int>("HardwareFunctionalityType");
    }

    /// <summary>
    /// Identical request to the BlockCommutatedPwmOut Frequency: key "Frequency", element type
    /// Tuple&lt;double, double&gt;.
    /// </summary>
    public static IDataAccessor<global::System.Tuple<double, double>> Frequency(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.McPwmOutProperty dummy, Access access)
    {
      return ((IAccessorAccess)access.DataAspect).GetDataAccessor<global::System.Tuple<double, double>>("Frequency");
    }

    public static IDataAccessor<double> DefaultFrequency(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.McPwmOutProperty dummy, Access access)
    {
      return ((IAccessorAccess)access.DataAspect).GetDataAccessor<double>("DefaultFrequency");
    }

    public static IDataAccessor<global::System.Tuple<uint, uint>> EventDownsampling(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.McPwmOutProperty dummy, Access access)
    {
      return ((IAccessorAccess)access.DataAspect).GetDataAccessor<global::System.Tuple<uint, uint>>("EventDownsampling");
    }

    public static IDataAccessor<uint> DefaultEventDownsampling(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.McPwmOutProperty dummy, Access access)
    {
      return ((IAccessorAccess)access.DataAspect).GetDataAccessor<uint>("DefaultEventDownsampling");
    }

    public static IDataAccessor<global::System.Tuple<double, double>> EventDelay(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.McPwmOutProperty dummy, Access access)
    {
      return ((IAccessorAccess)access.DataAspect).GetDataAccessor<global::System.Tuple<double, double>>("EventDelay");
    }

    public static IDataAccessor<double> DefaultEventDelay(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.McPwmOutProperty dummy, Access access)
    {
      return ((IAccessorAccess)access.DataAspect).GetDataAccessor<double>("DefaultEventDelay");
    }

    public static IDataAccessor<global::System.Tuple<double, double>> Deadband(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.McPwmOutProperty dummy, Access access)
    {
      return ((IAccessorAccess)access.DataAspect).GetDataAccessor<global::System.Tuple<double, double>>("Deadband");
    }

    public static IDataAccessor<double> DefaultDeadband(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.McPwmOutProperty dummy, Access access)
    {
      return ((IAccessorAccess)access.DataAspect).GetDataAccessor<double>("DefaultDeadband");
    }

    /// <summary>
    /// Differs from the BlockCommutatedPwmOut role check only in the role string passed,
    /// "McPwmOut". Overload resolution on the Implementation receiver type decides which string is
    /// sent.
    /// </summary>
    public static IDataAccessor<bool> IsOfRole(this PropertyAndAssociationExtensions.Implementation.McPwmOut dummy, Access access)
    {
      return ((IAccessorAccess)access.DataAspect).GetDataAccessor<bool>("IsOfRole", new global::System.Object[] {
          "McPwmOut"});
    }

    /// <summary>
    /// SlaveApu has no range/default pairs; its keys past Name and HardwareFunctionalityType are
    /// single scalar values.
    /// </summary>
    public static IDataAccessor<string> Name(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.SlaveApuProperty dummy, Access access)
    {
      return ((IAccessorAccess)access.DataAspect).GetDataAccessor<string>("Name");
    }

    public static IDataAccessor<int> HardwareFunctionalityType(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.SlaveApuProperty dummy, Access access)
    {
      return ((IAccessorAccess)access.DataAspect).GetDataAccessor<int>("HardwareFunctionalityType");
    }

    /// <summary>
    /// The count is read as a uint, so a negative count cannot come through this accessor's element
    /// type.
    /// </summary>
    public static IDataAccessor<uint> SlaveApuCount(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.SlaveApuProperty dummy, Access access)
    {
      return ((IAccessorAccess)access.DataAspect).GetDataAccessor<uint>("SlaveApuCount");
    }

    public static IDataAccessor<double> SlaveApuResolution(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.SlaveApuProperty dummy, Access access)
    {
      return ((IAccessorAccess)access.DataAspect).GetDataAccessor<double>("SlaveApuResolution");
    }

    /// <summary>
    /// The version is read as a string under the key "SlaveApuVersion", not as a number, so callers
    /// parse it themselves if they need numeric parts.
    /// </summary>
    public static IDataAccessor<string> SlaveApuVersion(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.SlaveApuProperty dummy, Access access)
    {
      return ((IAccessorAccess)access.DataAspect).GetDataAccessor<string>("SlaveApuVersion");
    }

    public static IDataAccessor<double> SlaveApuSpeed(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.SlaveApuProperty dummy, Access access)
    {
      return ((IAccessorAccess)access.DataAspect).GetDataAccessor<double>("SlaveApuSpeed");
    }

    /// <summary>
    /// Role check with the argument "SlaveApu"; the request is otherwise the same as the other
    /// IsOfRole overloads.
    /// </summary>
    public static IDataAccessor<bool> IsOfRole(this PropertyAndAssociationExtensions.Implementation.SlaveApu dummy, Access access)
    {
      return ((IAccessorAccess)access.DataAspect).GetDataAccessor<bool>("IsOfRole", new global::System.Object[] {
          "SlaveApu"});
    }

    /// <summary>
    /// EncoderIn and HallEncoderIn share the Name, HardwareFunctionalityType, Timeout and
    /// DefaultTimeout keys; only EncoderIn also exposes Resolution.
    /// </summary>
    public static IDataAccessor<string> Name(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.EncoderInProperty dummy, Access access)
    {
      return ((IAccessorAccess)access.DataAspect).GetDataAccessor<string>("Name");
    }

    public static IDataAccessor<int> HardwareFunctionalityType(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.EncoderInProperty dummy, Access access)
    {
      return ((IAccessorAccess)access.DataAspect).GetDataAccessor<int>("HardwareFunctionalityType");
    }

    /// <summary>
    /// The resolution is a uint here, while SlaveApuResolution above is a double. The two are
    /// distinct keys with different element types.
    /// </summary>
    public static IDataAccessor<uint> Resolution(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.EncoderInProperty dummy, Access access)
    {
      return ((IAccessorAccess)access.DataAspect).GetDataAccessor<uint>("Resolution");
    }

    /// <summary>
    /// Timeout follows the pair-plus-default pattern: a double pair here and a scalar default under
    /// "DefaultTimeout".
    /// </summary>
    public static IDataAccessor<global::System.Tuple<double, double>> Timeout(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.EncoderInProperty dummy, Access access)
    {
      return ((IAccessorAccess)access.DataAspect).GetDataAccessor<global::System.Tuple<double, double>>("Timeout");
    }

    public static IDataAccessor<double> DefaultTimeout(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.EncoderInProperty dummy, Access access)
    {
      return ((IAccessorAccess)access.DataAspect).GetDataAccessor<double>("DefaultTimeout");
    }

    /// <summary>
    /// Role check with the argument "EncoderIn". A HallEncoderIn is checked through its own
    /// overload with its own string, not through this one.
    /// </summary>
    public static IDataAccessor<bool> IsOfRole(this PropertyAndAssociationExtensions.Implementation.EncoderIn dummy, Access access)
    {
      return ((IAccessorAccess)access.DataAspect).GetDataAccessor<bool>("IsOfRole", new global::System.Object[] {
          "EncoderIn"});
    }

    /// <summary>
    /// These HallEncoderIn accessors request the same keys and types as the matching EncoderIn
    /// ones. The only difference is the receiver type used to bind them.
    /// </summary>
    public static IDataAccessor<string> Name(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.HallEncoderInProperty dummy, Access access)
    {
      return ((IAccessorAccess)access.DataAspect).GetDataAccessor<string>("Name");
    }

    public static IDataAccessor<int> HardwareFunctionalityType(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.HallEncoderInProperty dummy, Access access)
    {
      return ((IAccessorAccess)access.DataAspect).GetDataAccessor<int>("HardwareFunctionalityType");
    }

    /// <summary>
    /// Same request as the EncoderIn Timeout: key "Timeout", element type Tuple&lt;double,
    /// double&gt;.
    /// </summary>
    public static IDataAccessor<global::System.Tuple<double, double>> Timeout(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.HallEncoderInProperty dummy, Access access)
    {
      return ((IAccessorAccess)access.DataAspect).GetDataAccessor<global::System.Tuple<double, double>>("Timeout");
    }

    public static IDataAccessor<double> DefaultTimeout(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.HallEncoderInProperty dummy, Access access)
    {
      return ((IAccessorAccess)access.DataAspect).GetDataAccessor<double>("DefaultTimeout");
    }

    /// <summary>
    /// Role check with the argument "HallEncoderIn".
    /// </summary>
    public static IDataAccessor<bool> IsOfRole(this PropertyAndAssociationExtensions.Implementation.HallEncoderIn dummy, Access access)
    {
      return ((IAccessorAccess)access.DataAspect).GetDataAccessor<bool>("IsOfRole", new global::System.Object[] {
          "HallEncoderIn"});
    }

    /// <summary>
    /// EndatMaster names its default "ClockFrequencyDefault", with the suffix after the name,
    /// unlike the "Default"-prefixed keys of the PWM and encoder roles. Callers must use these
    /// exact names, because the key is the method name.
    /// </summary>
    public static IDataAccessor<string> Name(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.EndatMasterProperty dummy, Access access)
    {
      return ((IAccessorAccess)access.DataAspect).GetDataAccessor<string>("Name");
    }

    public static IDataAccessor<int> HardwareFunctionalityType(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.EndatMasterProperty dummy, Access access)
    {
      return ((IAccessorAccess)access.DataAspect).GetDataAccessor<int>("HardwareFunctionalityType");
    }

    /// <summary>
    /// The clock frequency is a double pair, shared in key and type with SsiMaster's
    /// ClockFrequency.
    /// </summary>
    public static IDataAccessor<global::System.Tuple<double, double>> ClockFrequency(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.EndatMasterProperty dummy, Access access)
    {
      return ((IAccessorAccess)access.DataAspect).GetDataAccessor<global::System.Tuple<double, double>>("ClockFrequency");
    }

    public static IDataAccessor<double> ClockFrequencyDefault(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.EndatMasterProperty dummy, Access access)
    {
      return ((IAccessorAccess)access.DataAspect).GetDataAccessor<double>("ClockFrequencyDefault");
    }

    /// <summary>
    /// BitCountMax is a single uint, and SpiMaster requests the same key.
    /// </summary>
    public static IDataAccessor<uint> BitCountMax(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.EndatMasterProperty dummy, Access access)
    {
      return ((IAccessorAccess)access.DataAspect).GetDataAccessor<uint>("BitCountMax");
    }

    /// <summary>
    /// Role check with the argument "EndatMaster".
    /// </summary>
    public static IDataAccessor<bool> IsOfRole(this PropertyAndAssociationExtensions.Implementation.EndatMaster dummy, Access access)
    {
      return ((IAccessorAccess)access.DataAspect).GetDataAccessor<bool>("IsOfRole", new global::System.Object[] {
          "EndatMaster"});
    }

    /// <summary>
    /// SpiMaster has the largest set of properties here. Most are uint or double pairs with no
    /// matching default key.
    /// </summary>
    public static IDataAccessor<string> Name(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.SpiMasterProperty dummy, Access access)
    {
      return ((IAccessorAccess)access.DataAspect).GetDataAccessor<string>("Name");
    }

    public static IDataAccessor<int> HardwareFunctionalityType(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.SpiMasterProperty dummy, Access access)
    {
      return ((IAccessorAccess)access.DataAspect).GetDataAccessor<int>("HardwareFunctionalityType");
    }

    /// <summary>
    /// The maximum number of chip-select channels is a scalar uint.
    /// </summary>
    public static IDataAccessor<uint> ChipSelectChannelsMax(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.SpiMasterProperty dummy, Access access)
    {
      return ((IAccessorAccess)access.DataAspect).GetDataAccessor<uint>("ChipSelectChannelsMax");
    }

    /// <summary>
    /// A uint pair under the key "SpiCycles". As with the other pairs, Item1 and Item2 are passed
    /// through unchecked.
    /// </summary>
    public static IDataAccessor<global::System.Tuple<uint, uint>> SpiCycles(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.SpiMasterProperty dummy, Access access)
    {
      return ((IAccessorAccess)access.DataAspect).GetDataAccessor<global::System.Tuple<uint, uint>>("SpiCycles");
    }

    /// <summary>
    /// Read as an int, not a bool, so callers get the raw integer stored under
    /// "EventGenerationSupported".
    /// </summary>
    public static IDataAccessor<int> EventGenerationSupported(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.SpiMasterProperty dummy, Access access)
    {
      return ((IAccessorAccess)access.DataAspect).GetDataAccessor<int>("EventGenerationSupported");
    }

    /// <summary>
    /// Same key and type as EndatMaster's BitCountMax.
    /// </summary>
    public static IDataAccessor<uint> BitCountMax(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.SpiMasterProperty dummy, Access access)
    {
      return ((IAccessorAccess)access.DataAspect).GetDataAccessor<uint>("BitCountMax");
    }

    /// <summary>
    /// WordCount and BitCountPerWord are separate uint pairs. Any limit tying words times bits per
    /// word to BitCountMax is not enforced here.
    /// </summary>
    public static IDataAccessor<global::System.Tuple<uint, uint>> WordCount(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.SpiMasterProperty dummy, Access access)
    {
      return ((IAccessorAccess)access.DataAspect).GetDataAccessor<global::System.Tuple<uint, uint>>("WordCount");
    }

    public static IDataAccessor<global::System.Tuple<uint, uint>> BitCountPerWord(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.SpiMasterProperty dummy, Access access)
    {
      return ((IAccessorAccess)access.DataAspect).GetDataAccessor<global::System.Tuple<uint, uint>>("BitCountPerWord");
    }

    /// <summary>
    /// The baud rate is a double pair. It is a different key from the ClockFrequency used by the
    /// EndatMaster and SsiMaster roles.
    /// </summary>
    public static IDataAccessor<global::System.Tuple<double, double>> BaudRate(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.SpiMasterProperty dummy, Access access)
    {
      return ((IAccessorAccess)access.DataAspect).GetDataAccessor<global::System.Tuple<double, double>>("BaudRate");
    }

    public static IDataAccessor<global::System.Tuple<double, double>> TimeAfterTransfer(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.SpiMasterProperty dummy, Access access)
    {
      return ((IAccessorAccess)access.DataAspect).GetDataAccessor<global::System.Tuple<double, double>>("TimeAfterTransfer");
    }

    public static IDataAccessor<global::System.Tuple<double, double>> TimeBeforeTransfer(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.SpiMasterProperty dummy, Access access)
    {
      return ((IAccessorAccess)access.DataAspect).GetDataAccessor<global::System.Tuple<double, double>>("TimeBeforeTransfer");
    }

    public static IDataAccessor<global::System.Tuple<double, double>> TimeChipSelectInactive(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.SpiMasterProperty dummy, Access access)
    {
      return ((IAccessorAccess)access.DataAspect).GetDataAccessor<global::System.Tuple<double, double>>("TimeChipSelectInactive");
    }

    public static IDataAccessor<global::System.Tuple<double, double>> TimeBetweenWords(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.SpiMasterProperty dummy, Access access)
    {
      return ((IAccessorAccess)access.DataAspect).GetDataAccessor<global::System.Tuple<double, double>>("TimeBetweenWords");
    }

    /// <summary>
    /// Role check with the argument "SpiMaster".
    /// </summary>
    public static IDataAccessor<bool> IsOfRole(this PropertyAndAssociationExtensions.Implementation.SpiMaster dummy, Access access)
    {
      return ((IAccessorAccess)access.DataAspect).GetDataAccessor<bool>("IsOfRole", new global::System.Object[] {
          "SpiMaster"});
    }

    /// <summary>
    /// SsiMaster shares Name, HardwareFunctionalityType, ClockFrequency and ClockFrequencyDefault
    /// with EndatMaster, with the same keys and types.
    /// </summary>
    public static IDataAccessor<string> Name(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.SsiMasterProperty dummy, Access access)
    {
      return ((IAccessorAccess)access.DataAspect).GetDataAccessor<string>("Name");
    }

    public static IDataAccessor<int> HardwareFunctionalityType(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.SsiMasterProperty dummy, Access access)
    {
      return ((IAccessorAccess)access.DataAspect).GetDataAccessor<int>("HardwareFunctionalityType");
    }

    /// <summary>
    /// Same request as EndatMaster's ClockFrequency, bound through the SsiMaster receiver type.
    /// </summary>
    public static IDataAccessor<global::System.Tuple<double, double>> ClockFrequency(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.SsiMasterProperty dummy, Access access)
    {
      return ((IAccessorAccess)access.DataAspect).GetDataAccessor<global::System.Tuple<double, double>>("ClockFrequency");
    }

    public static IDataAccessor<double> ClockFrequencyDefault(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.SsiMasterProperty dummy, Access access)
    {
      return ((IAccessorAccess)access.DataAspect).GetDataAccessor<double>("ClockFrequencyDefault");
    }

    /// <summary>
    /// ClockFrequency2 is its own key with its own double pair. It does not share or derive from
    /// ClockFrequency, and no default key is paired with it here.
    /// </summary>
    public static IDataAccessor<global::System.Tuple<double, double>> ClockFrequency2(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.SsiMasterProperty dummy, Access access)
    {
      return ((IAccessorAccess)access.DataAspect).GetDataAccessor<global::System.Tuple<double, double>>("ClockFrequency2");
    }
  }
}
