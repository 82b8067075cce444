#pragma warning disable CA1054
namespace torneTec.Common.CorePlatformManagement.DataAccess.Extensions
{
    using System;
    using TorneTec.Hbc.Data;
    using torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface;

    /// <summary>
    /// Base type to implement extensions for properties and associations.
    /// </summary>
    public static partial class PropertyAndAssociationExtensions
    {
        /// <summary>
        /// Gets accessor for property HardwareFunctionalityType (0) in role AnalogOut.
        /// <para>The target's hardware functionality type code.</para>
        /// <para>Type: Integer [Range from 0 to 2147483647].</para>
        /// </summary>
        /// <param name="dummy">Type to load this method as extension (not typed by user).</param>
        /// <param name="access">Hbc DataAccess to access model data.</param>
        public static IDataAccessor<int> HardwareFunctionalityType(this AnalogOutProperty dummy, Access access)
        {
            // The `dummy` parameter is never read. It only lets the compiler pick this overload by
            // type, so callers may pass null. The cast throws InvalidCastException if
            // `access.DataAspect` does not implement IAccessorAccess, and a null `access` throws
            // NullReferenceException. The lookup key is the string below, not the method name.
            // Renaming the method leaves the key unchanged, while a typo in the string still
            // compiles.
            return ((IAccessorAccess)access.DataAspect).GetDataAccessor<int>("HardwareFunctionalityType");
        }

        /// <summary>
        /// Gets accessor for property ElectricalInterfaceType (1) in role AnalogOut.
        /// <para>The electrical interface type code of the analog output.</para>
        /// <para>Type: Integer [Range from 0 to 2147483647].</para>
        /// </summary>
        /// <param name="dummy">Type to load this method as extension (not typed by user).</param>
        /// <param name="access">Hbc DataAccess to access model data.</param>
        public static IDataAccessor<int> ElectricalInterfaceType(this AnalogOutProperty dummy, Access access)
        {
            // This reads an integer code. The accessor type is `int`, though the documented range
            // excludes negatives.
            return ((IAccessorAccess)access.DataAspect).GetDataAccessor<int>("ElectricalInterfaceType");
        }

        /// <summary>
        /// Gets accessor for property MinimumUpdatePeriod (2) in role AnalogOut.
        /// <para>The minimum period in which the analog outputs can be updated. (s)</para>
        /// <para>Type: Floating point number (double) [Range from -1.7976931348623157E+308 to 1.7976931348623157E+308].</para>
        /// </summary>
        /// <param name="dummy">Type to load this method as extension (not typed by user).</param>
        /// <param name="access">Hbc DataAccess to access model data.</param>
        public static IDataAccessor<double> MinimumUpdatePeriod(this AnalogOutProperty dummy, Access access)
        {
            // This is in seconds, while MaximumUpdateRate is in Hz. For example, a 1e-5 s period
            // corresponds to a 100000 Hz rate. The two are separate stored values, and nothing
            // here keeps them consistent.
            return ((IAccessorAccess)access.DataAspect).GetDataAccessor<double>("MinimumUpdatePeriod");
        }

        /// <summary>
        /// Gets accessor for property VoltagePolarity (3) in role AnalogOut.
        /// <para>The analog output voltage polarity code.</para>
        /// <para>Type: Integer [Range from 0 to 2147483647].</para>
        /// </summary>
        /// <param name="dummy">Type to load this method as extension (not typed by user).</param>
        /// <param name="access">Hbc DataAccess to access model data.</param>
        public static IDataAccessor<int> VoltagePolarity(this AnalogOutProperty dummy, Access access)
        {
            // This reads an integer polarity code, with the same `int` typing and non-negative
            // documented range.
            return ((IAccessorAccess)access.DataAspect).GetDataAccessor<int>("VoltagePolarity");
        }

        /// <summary>
        /// Gets accessor for property MaximumUpdateRate (4) in role AnalogOut.
        /// <para>The maximum update rate of the analog outputs. (Hz)</para>
        /// <para>Type: Floating point number (double) [Range from -1.7976931348623157E+308 to 1.7976931348623157E+308].</para>
        /// </summary>
        /// <param name="dummy">Type to load this method as extension (not typed by user).</param>
        /// <param name="access">Hbc DataAccess to access model data.</param>
        public static IDataAccessor<double> MaximumUpdateRate(this AnalogOutProperty dummy, Access access)
        {
            // This is in Hz. It is stored independently of MinimumUpdatePeriod, not derived from
            // it.
            return ((IAccessorAccess)access.DataAspect).GetDataAccessor<double>("MaximumUpdateRate");
        }

        /// <summary>
        /// Gets accessor for property SettlingTime (5) in role AnalogOut.
        /// <para>The settlement time of the analog outputs. (s)</para>
        /// <para>Type: Floating point number (double) [Range from -1.7976931348623157E+308 to 1.7976931348623157E+308].</para>
        /// </summary>
        /// <param name="dummy">Type to load this method as extension (not typed by user).</param>
        /// <param name="access">Hbc DataAccess to access model data.</param>
        public static IDataAccessor<double> SettlingTime(this AnalogOutProperty dummy, Access access)
        {
            // This is a settling time in seconds, typed `double`.
            return ((IAccessorAccess)access.DataAspect).GetDataAccessor<double>("SettlingTime");
        }

        /// <summary>
        /// Gets accessor for property IsOfRole (6) in role AnalogOut (AnalogOut).
        /// <para>Role IsOfRole</para>
        /// <para>Returns true if the object is of this role, false otherwise.</para>
        /// <para>Type: Boolean.</para>
        /// </summary>
        /// <param name="dummy">Type to load this method as extension (not typed by user).</param>
        /// <param name="access">Hbc DataAccess to access model data.</param>
        public static IDataAccessor<bool> IsOfRole(this PropertyAndAssociationExtensions.Implementation.AnalogOut dummy, Access access)
        {
            // The role name is passed as an argument instead of being part of the property key.
            // This one "IsOfRole" key serves every role, and the string in the array picks which
            // role is tested. It must match the role name exactly; a mismatch still compiles.
            return ((IAccessorAccess)access.DataAspect).GetDataAccessor<bool>("IsOfRole", new object[] { "AnalogOut" });
        }

        /// <summary>
        /// Gets accessor for property Name (0) in role AnalogWaveformOut.
        /// <para>The name of the analog waveform output.</para>
        /// <para>Type: String.</para>
        /// </summary>
        /// <param name="dummy">Type to load this method as extension (not typed by user).</param>
        /// <param name="access">Hbc DataAccess to access model data.</param>
        public static IDataAccessor<string> Name(this AnalogWaveformOutProperty dummy, Access access)
        {
            // This request is identical to the "Name" lookups of every other role. The string
            // carries no role, and the `dummy` type only picks the overload at compile time, so
            // any role distinction has to come from the data access itself.
            return ((IAccessorAccess)access.DataAspect).GetDataAccessor<string>("Name");
        }

        /// <summary>
        /// Gets accessor for property HardwareFunctionalityType (1) in role AnalogWaveformOut.
        /// <para>The target's hardware functionality type code.</para>
        /// <para>Type: Integer [Range from 0 to 2147483647].</para>
        /// </summary>
        /// <param name="dummy">Type to load this method as extension (not typed by user).</param>
        /// <param name="access">Hbc DataAccess to access model data.</param>
        public static IDataAccessor<int> HardwareFunctionalityType(this AnalogWaveformOutProperty dummy, Access access)
        {
            // This sends the same key and type argument as the AnalogOut overload. Keep the key
            // and the `int` type argument consistent across roles so callers get the same accessor
            // type for this property everywhere.
            return ((IAccessorAccess)access.DataAspect).GetDataAccessor<int>("HardwareFunctionalityType");
        }

        /// <summary>
        /// Gets accessor for property MaximumTimeVector (2) in role AnalogWaveformOut.
        /// <para>The maximum time vector of analog waevforms (depending on the board product version). (s)</para>
        /// <para>Type: Floating point number (double) [Range from -1.7976931348623157E+308 to 1.7976931348623157E+308].</para>
        /// </summary>
        /// <param name="dummy">Type to load this method as extension (not typed by user).</param>
        /// <param name="access">Hbc DataAccess to access model data.</param>
        public static IDataAccessor<double> MaximumTimeVector(this AnalogWaveformOutProperty dummy, Access access)
        {
            // This is in seconds, typed `double`, and it pairs with MinimumTimeVector.
            return ((IAccessorAccess)access.DataAspect).GetDataAccessor<double>("MaximumTimeVector");
        }

        /// <summary>
        /// Gets accessor for property MinimumTimeVector (3) in role AnalogWaveformOut.
        /// <para>The minimum time vector of analog waevforms (depending on the board product version). (s)</para>
        /// <para>Type: Floating point number (double) [Range from -1.7976931348623157E+308 to 1.7976931348623157E+308].</para>
        /// </summary>
        /// <param name="dummy">Type to load this method as extension (not typed by user).</param>
        /// <param name="access">Hbc DataAccess to access model data.</param>
        public static IDataAccessor<double> MinimumTimeVector(this AnalogWaveformOutProperty dummy, Access access)
        {
            // This is in seconds, typed `double`, and it is the lower bound paired with
            // MaximumTimeVector.
            return ((IAccessorAccess)access.DataAspect).GetDataAccessor<double>("MinimumTimeVector");
        }

        /// <summary>
        /// Gets accessor for property TimeMemorySize (4) in role AnalogWaveformOut.
        /// <para>The size of time memory of analog waevforms (depending on the board product version).</para>
        /// <para>Type: Unsigned integer [Range from 0 to 4294967295].</para>
        /// </summary>
        /// <param name="dummy">Type to load this method as extension (not typed by user).</param>
        /// <param name="access">Hbc DataAccess to access model data.</param>
        public static IDataAccessor<uint> TimeMemorySize(this AnalogWaveformOutProperty dummy, Access access)
        {
            // This is a `uint`, so the size can reach 4294967295 and cannot be negative. Narrowing
            // it to `int` overflows above 2147483647.
            return ((IAccessorAccess)access.DataAspect).GetDataAccessor<uint>("TimeMemorySize");
        }

        /// <summary>
        /// Gets accessor for property DataMemorySize (5) in role AnalogWaveformOut.
        /// <para>The size of data memory of analog waevforms (depending on the board product version).</para>
        /// <para>Type: Unsigned integer [Range from 0 to 4294967295].</para>
        /// </summary>
        /// <param name="dummy">Type to load this method as extension (not typed by user).</param>
        /// <param name="access">Hbc DataAccess to access model data.</param>
        public static IDataAccessor<uint> DataMemorySize(this AnalogWaveformOutProperty dummy, Access access)
        {
            // This is a `uint` like TimeMemorySize, with the same overflow caution when converting
            // to `int`.
            return ((IAccessorAccess)access.DataAspect).GetDataAccessor<uint>("DataMemorySize");
        }

        /// <summary>
        /// Gets accessor for property IsOfRole (6) in role AnalogWaveformOut (AnalogWaveformOut).
        /// <para>Role IsOfRole</para>
        /// <para>Returns true if the object is of this role, false otherwise.</para>
        /// <para>Type: Boolean.</para>
        /// </summary>
        /// <param name="dummy">Type to load this method as extension (not typed by user).</param>
        /// <param name="access">Hbc DataAccess to access model data.</param>
        public static IDataAccessor<bool> IsOfRole(this PropertyAndAssociationExtensions.Implementation.AnalogWaveformOut dummy, Access access)
        {
            // The role string here must stay equal to the role named by the `dummy` type,
            // AnalogWaveformOut. The two are tied only by convention, and nothing checks them
            // against each other.
            return ((IAccessorAccess)access.DataAspect).GetDataAccessor<bool>("IsOfRole", new object[] { "AnalogWaveformOut" });
        }

        /// <summary>
        /// Gets accessor for property Name (0) in role BatterySimulation.
        /// <para>The name of the battery simulation.</para>
        /// <para>Type: String.</para>
        /// </summary>
        /// <param name="dummy">Type to load this method as extension (not typed by user).</param>
        /// <param name="access">Hbc DataAccess to access model data.</param>
        public static IDataAccessor<string> Name(this BatterySimulationProperty dummy, Access access)
        {
            // This uses the same untagged "Name" key as the other roles.
            return ((IAccessorAccess)access.DataAspect).GetDataAccessor<string>("Name");
        }

        /// <summary>
        /// Gets accessor for property HardwareFunctionalityType (1) in role BatterySimulation.
        /// <para>The target's hardware functionality type code.</para>
        /// <para>Type: Integer [Range from 0 to 2147483647].</para>
        /// </summary>
        /// <param name="dummy">Type to load this method as extension (not typed by user).</param>
        /// <param name="access">Hbc DataAccess to access model data.</param>
        public static IDataAccessor<int> HardwareFunctionalityType(this BatterySimulationProperty dummy, Access access)
        {
            // This uses the same `int`-typed key as the other roles.
            return ((IAccessorAccess)access.DataAspect).GetDataAccessor<int>("HardwareFunctionalityType");
        }

        /// <summary>
        /// Gets accessor for property Interface (2) in role BatterySimulation.
        /// <para>Interface of the battery simulation</para>
        /// <para>Type: String.</para>
        /// </summary>
        /// <param name="dummy">Type to load this method as extension (not typed by user).</param>
        /// <param name="access">Hbc DataAccess to access model data.</param>
        public static IDataAccessor<string> Interface(this BatterySimulationProperty dummy, Access access)
        {
            // This is a `string`, not a numeric code like the electrical interface type of
            // AnalogOut.
            return ((IAccessorAccess)access.DataAspect).GetDataAccessor<string>("Interface");
        }

        /// <summary>
        /// Gets accessor for property MaximumVoltage (3) in role BatterySimulation.
        /// <para>Maximum DC voltage. (V)</para>
        /// <para>Type: Floating point number (double) [Range from -1.7976931348623157E+308 to 1.7976931348623157E+308].</para>
        /// </summary>
        /// <param name="dummy">Type to load this method as extension (not typed by user).</param>
        /// <param name="access">Hbc DataAccess to access model data.</param>
        public static IDataAccessor<double> MaximumVoltage(this BatterySimulationProperty dummy, Access access)
        {
            // This is in volts, typed `double`, and stored separately from AdcMaximumVoltage.
            return ((IAccessorAccess)access.DataAspect).GetDataAccessor<double>("MaximumVoltage");
        }

        /// <summary>
        /// Gets accessor for property AdcMaximumVoltage (4) in role BatterySimulation.
        /// <para>Maximum ADC voltage. (V)</para>
        /// <para>Type: Floating point number (double) [Range from -1.7976931348623157E+308 to 1.7976931348623157E+308].</para>
        /// </summary>
        /// <param name="dummy">Type to load this method as extension (not typed by user).</param>
        /// <param name="access">Hbc DataAccess to access model data.</param>
        public static IDataAccessor<double> AdcMaximumVoltage(this BatterySimulationProperty dummy, Access access)
        {
            // This is in volts, typed `double`, and stored separately from MaximumVoltage.
            return ((IAccessorAccess)access.DataAspect).GetDataAccessor<double>("AdcMaximumVoltage");
        }

        /// <summary>
        /// Gets accessor for property ProductVersion (5) in role BatterySimulation.
        /// <para>Version of the hardware product hosting the Battery Simulation.</para>
        /// <para>Type: String.</para>
        /// </summary>
        /// <param name="dummy">Type to load this method as extension (not typed by user).</param>
        /// <param name="access">Hbc DataAccess to access model data.</param>
        public static IDataAccessor<string> ProductVersion(this BatterySimulationProperty dummy, Access access)
        {
            // This is a `string`, so versions compare as text, not numerically.
            return ((IAccessorAccess)access.DataAspect).GetDataAccessor<string>("ProductVersion");
        }

        /// <summary>
        /// Gets accessor for property SerialNumber (6) in role BatterySimulation.
        /// <para>Serial number of the hardware product hosting the Battery Simulation. (s)</para>
        /// <para>Type: String.</para>
        /// </summary>
        /// <param name="dummy">Type to load this method as extension (not typed by user).</param>
        /// <param name="access">Hbc DataAccess to access model data.</param>
        public static IDataAccessor<string> SerialNumber(this BatterySimulationProperty dummy, Access access)
        {
            // This is read as a `string`, so leading zeros are kept.
            return ((IAccessorAccess)access.DataAspect).GetDataAccessor<string>("SerialNumber");
        }

        /// <summary>
        /// Gets accessor for property DSNumber (7) in role BatterySimulation.
        /// <para>Type number of the hardware product hosting the Battery Simulation. (s)</para>
        /// <para>Type: String.</para>
        /// </summary>
        /// <param name="dummy">Type to load this method as extension (not typed by user).</param>
        /// <param name="access">Hbc DataAccess to access model data.</param>
        public static IDataAccessor<string> DSNumber(this BatterySimulationProperty dummy, Access access)
        {
            // This is read as a `string`, although it is documented as a type number.
            return ((IAccessorAccess)access.DataAspect).GetDataAccessor<string>("DSNumber");
        }

        /// <summary>
        /// Gets accessor for property Slot (8) in role BatterySimulation.
        /// <para>The position of the hardware product hosting this Battery Simulation.</para>
        /// <para>Type: Unsigned integer [Range from 0 to 4294967295].</para>
        /// </summary>
        /// <param name="dummy">Type to load this method as extension (not typed by user).</param>
        /// <param name="access">Hbc DataAccess to access model data.</param>
        public static IDataAccessor<uint> Slot(this BatterySimulationProperty dummy, Access access)
        {
            // This is a `uint` slot position. Because it is unsigned, a "not set" marker cannot be
            // negative.
            return ((IAccessorAccess)access.DataAspect).GetDataAccessor<uint>("Slot");
        }

        /// <summary>
        /// Gets accessor for property IsOfRole (9) in role BatterySimulation (BatterySimulation).
        /// <para>Role IsOfRole</para>
        /// <para>Returns true if the object is of this role, false otherwise.</para>
        /// <para>Type: Boolean.</para>
        /// </summary>
        /// <param name="dummy">Type to load this method as extension (not typed by user).</param>
        /// <param name="access">Hbc DataAccess to access model data.</param>
        public static IDataAccessor<bool> IsOfRole(this PropertyAndAssociationExtensions.Implementation.BatterySimulation dummy, Access access)
        {
            // The role argument "BatterySimulation" must match the role exactly. A new array is
            // allocated on each call, so hold on to the returned accessor if it is used
            // repeatedly.
            return ((IAccessorAccess)access.DataAspect).GetDataAccessor<bool>("IsOfRole", new object[] { "BatterySimulation" });
        }

        /// <summary>
        /// Gets accessor for property Name (0) in role BoardProtection.
        /// <para>The name of the board protection.</para>
        /// <para>Type: String.</para>
        /// </summary>
        /// <param name="dummy">Type to load this method as extension (not typed by user).</param>
        /// <param name="access">Hbc DataAccess to access model data.</param>
        public static IDataAccessor<string> Name(this BoardProtectionProperty dummy, Access access)
        {
            // This uses the same untagged "Name" key as the other roles.
            return ((IAccessorAccess)access.DataAspect).GetDataAccessor<string>("Name");
        }

        /// <summary>
        /// Gets accessor for property HardwareFunctionalityType (1) in role BoardProtection.
        /// <para>The target's hardware functionality type code.</para>
        /// <para>Type: Integer [Range from 0 to 2147483647].</para>
        /// </summary>
        /// <param name="dummy">Type to load this method as extension (not typed by user).</param>
        /// <param name="access">Hbc DataAccess to access model data.</param>
        public static IDataAccessor<int> HardwareFunctionalityType(this BoardProtectionProperty dummy, Access access)
        {
            // This uses the same `int`-typed key as the other roles.
            return ((IAccessorAccess)access.DataAspect).GetDataAccessor<int>("HardwareFunctionalityType");
        }

        /// <summary>
        /// Gets accessor for property ProtectionVoltage (2) in role BoardProtection.
        /// <para>Protection voltage of the board. (V)</para>
        /// <para>Type: Floating point number (double) [Range from -1.7976931348623157E+308 to 1.7976931348623157E+308].</para>
        /// </summary>
        /// <param name="dummy">Type to load this method as extension (not typed by user).</param>
        /// <param name="access">Hbc DataAccess to access model data.</param>
        public static IDataAccessor<double> ProtectionVoltage(this BoardProtectionProperty dummy, Access access)
        {
            // This is in volts, typed `double`.
            return ((IAccessorAccess)access.DataAspect).GetDataAccessor<double>("ProtectionVoltage");
        }

        /// <summary>
        /// Gets accessor for property IsOfRole (3) in role BoardProtection (BoardProtection).
        /// <para>Role IsOfRole</para>
        /// <para>Returns true if the object is of this role, false otherwise.</para>
        /// <para>Type: Boolean.</para>
        /// </summary>
        /// <param name="dummy">Type to load this method as extension (not typed by user).</param>
        /// <param name="access">Hbc DataAccess to access model data.</param>
        public static IDataAccessor<bool> IsOfRole(this PropertyAndAssociationExtensions.Implementation.BoardProtection dummy, Access access)
        {
            // The role argument "BoardProtection" pairs with the `Implementation.BoardProtection`
            // dummy type. Keep the two in step if either is renamed.
            return ((IAccessorAccess)access.DataAspect).GetDataAccessor<bool>("IsOfRole", new object[] { "BoardProtection" });
        }

        /// <summary>
        /// Gets accessor for property Name (0) in role CamIn.
        /// <para>The name of the cam input.</para>
        /// <para>Type: String.</para>
        /// </summary>
        /// <param name="dummy">Type to load this method as extension (not typed by user).</param>
        /// <param name="access">Hbc DataAccess to access model data.</param>
        public static IDataAccessor<string> Name(this CamInProperty dummy, Access access)
        {
            // This uses the same untagged "Name" key as the other roles.
            return ((IAccessorAccess)access.DataAspect).GetDataAccessor<string>("Name");
        }

        /// <summary>
        /// Gets accessor for property HardwareFunctionalityType (1) in role CamIn.
        /// <para>The target's hardware functionality type code.</para>
        /// <para>Type: Integer [Range from 0 to 2147483647].</para>
        /// </summary>
        /// <param name="dummy">Type to load this method as extension (not typed by user).</param>
        /// <param name="access">Hbc DataAccess to access model data.</param>
        public static IDataAccessor<int> HardwareFunctionalityType(this CamInProperty dummy, Access access)
        {
            // This uses the same `int`-typed key as the other roles.
            return ((IAccessorAccess)access.DataAspect).GetDataAccessor<int>("HardwareFunctionalityType");
        }

        /// <summary>
        /// Gets accessor for property EventGenerationSupported (2) in role CamIn.
        /// <para>Tells, if the cam event generation support is included for this cam input.</para>
        /// <para>Type: Boolean [Range from 0 to 1].</para>
        /// </summary>
        /// <param name="dummy">Type to load this method as extension (not typed by user).</param>
        /// <param name="access">Hbc DataAccess to access model data.</param>
        public static IDataAccessor<int> EventGenerationSupported(this CamInProperty dummy, Access access)
        {
            // The accessor is typed `int`, not `bool`, although the documented range is 0 to 1.
            // Callers compare against 0 and 1, and writing any other integer is not rejected by
            // this typed accessor.
            return ((IAccessorAccess)access.DataAspect).GetDataAccessor<int>("EventGenerationSupported");
        }

        /// <summary>
        /// Gets accessor for property CamPulseCount (3) in role CamIn.
        /// <para>Detected forward and reverse passages.</para>
        /// <para>Type: Immutable Long (Tuple`2).</para>
        /// </summary>
        /// <param name="dummy">Type to load this method as extension (not typed by user).</param>
        /// <param name="access">Hbc DataAccess to access model data.</param>
        public static IDataAccessor<Tuple<uint,uint>> CamPulseCount(this CamInProperty dummy, Access access)
        {
            // The value is a two-item `Tuple<uint, uint>`. The type argument here must match the
            // stored type. Requesting, for example, `Tuple<double, double>` for this key asks for
            // a different accessor type than the other pulse-count property uses.
            return ((IAccessorAccess)access.DataAspect).GetDataAccessor<Tuple<uint,uint>>("CamPulseCount");
        }

        /// <summary>
        /// Gets accessor for property CamTolerance (4) in role CamIn.
        /// <para>Cam tolerance.</para>
        /// <para>Type: Immutable Long (Tuple`2).</para>
        /// </summary>
        /// <param name="dummy">Type to load this method as extension (not typed by user).</param>
        /// <param name="access">Hbc DataAccess to access model data.</param>
        public static IDataAccessor<Tuple<double,double>> CamTolerance(this CamInProperty dummy, Access access)
        {
            // The value is a `Tuple<double, double>`. Tuple is immutable, so changing one item
            // means writing a whole new tuple through the accessor.
            return ((IAccessorAccess)access.DataAspect).GetDataAccessor<Tuple<double,double>>("CamTolerance");
        }

        /// <summary>
        /// Gets accessor for property PhaseShiftMeas (5) in role CamIn.
        /// <para>Phase shift between CamIn and CrankIn. (degree)</para>
        /// <para>Type: Immutable Long (Tuple`2).</para>
        /// </summary>
        /// <param name="dummy">Type to load this method as extension (not typed by user).</param>
        /// <param name="access">Hbc DataAccess to access model data.</param>
        public static IDataAccessor<Tuple<double,double>> PhaseShiftMeas(this CamInProperty dummy, Access access)
        {
            // The value is a `Tuple<double, double>` in degrees. Being immutable, a new tuple must
            // be built to change either item.
            return ((IAccessorAccess)access.DataAspect).GetDataAccessor<Tuple<double,double>>("PhaseShiftMeas");
        }

        /// <summary>
        /// Gets accessor for property SlewRateLimit (6) in role CamIn.
        /// <para>The maximal allowed slope of the signal. (1e4*V/s)</para>
        /// <para>Type: Immutable Long (Tuple`2).</para>
        /// </summary>
        /// <param name="dummy">Type to load this method as extension (not typed by user).</param>
        /// <param name="access">Hbc DataAccess to access model data.</param>
        public static IDataAccessor<Tuple<double,double>> SlewRateLimit(this CamInProperty dummy, Access access)
        {
            // The unit is 1e4·V/s, so a stored 2.5 means 25000 V/s. Convert before comparing with
            // plain V/s values.
            return ((IAccessorAccess)access.DataAspect).GetDataAccessor<Tuple<double,double>>("SlewRateLimit");
        }

        /// <summary>
        /// Gets accessor for property CamErrorThreshold (7) in role CamIn.
        /// <para>Max. number of not detected cam teeth that causes the detection of component error.</para>
        /// <para>Type: Immutable Long (Tuple`2).</para>
        /// </summary>
        /// <param name="dummy">Type to load this method as extension (not typed by user).</param>
        /// <param name="access">Hbc DataAccess to access model data.</param>
        public static IDataAccessor<Tuple<uint,uint>> CamErrorThreshold(this CamInProperty dummy, Access access)
        {
            // The value is a `Tuple<uint, uint>` like CamPulseCount, while the other tuple-valued
            // CamIn properties use `Tuple<double, double>`. Copy the type argument from the
            // matching property, not from a neighbouring line.
            return ((IAccessorAccess)access.DataAspect).GetDataAccessor<Tuple<uint,uint>>("CamErrorThreshold");
        }

        /// <summary>
        /// Gets accessor for property MaxPhaseShiftForSync (8) in role CamIn.
        /// <para>Used to determine the direction of the cam sync pulse. (pulse)</para>
        /// <para>Type: Immutable Long (Tuple`2).</para>
        /// </summary>
        /// <param name="dummy">Type to load this method as extension (not typed by user).</param>
        /// <param name="access">Hbc DataAccess to access model data.</param>
        public static IDataAccessor<Tuple<double,double>> MaxPhaseShiftForSync(this CamInProperty dummy, Access access)
        {
            // The value is a `Tuple<double, double>` measured in pulses. It pairs with
            // MinPhaseShiftForSync, which uses the same type argument.
            return ((IAccessorAccess)access.DataAspect).GetDataAccessor<Tuple<double,double>>("MaxPhaseShiftForSync");
        }

        /// <summary>
        /// Gets accessor for property MinPhaseShiftForSync (9) in role CamIn.
        /// <para>Used to determine the direction of the cam sync pulse. (pulse)</para>
        /// <para>Type: Immutable Long (Tuple`2).</para>
        /// </summary>
        /// <param name="dummy">Type to load this method as extension (not typed by user).</param>
        /// <param name="access">Hbc DataAccess to access model data.</param>
        public static IDataAccessor<Tuple<double,double>> MinPhaseShiftForSync(this CamInProperty dummy, Access access)
        {
            // The value is a `Tuple<double, double>` in pulses. It is the lower counterpart of
            // MaxPhaseShiftForSync, and both share one tuple type.
            return ((IAccessorAccess)access.DataAspect).GetDataAccessor<Tuple<double,double>>("MinPhaseShiftForSync");
        }

        /// <summary>
        /// Gets accessor for property IsOfRole (10) in role CamIn (CamIn).
        /// <para>Role IsOfRole</para>
        /// <para>Returns true if the object is of this role, false otherwise.</para>
        /// <para>Type: Boolean.</para>
        /// </summary>
        /// <param name="dummy">Type to load this method as extension (not typed by user).</param>
        /// <param name="access">Hbc DataAccess to access model data.</param>
        public static IDataAccessor<bool> IsOfRole(this PropertyAndAssociationExtensions.Implementation.CamIn dummy, Access access)
        {
            // The role argument "CamIn" must match the `Implementation.CamIn` dummy type. It is a
            // separate key from "CrankCam" and "CrankIn" even though the names are similar.
            return ((IAccessorAccess)access.DataAspect).GetDataAccessor<bool>("IsOfRole", new object[] { "CamIn" });
        }

        /// <summary>
        /// Gets accessor for property Name (0) in role CrankCam.
        /// <para>The name of the crank cam.</para>
        /// <para>Type: String.</para>
        /// </summary>
        /// <param name="dummy">Type to load this method as extension (not typed by user).</param>
        /// <param name="access">Hbc DataAccess to access model data.</param>
        public static IDataAccessor<string> Name(this CrankCamProperty dummy, Access access)
        {
            // This uses the same untagged "Name" key as the other roles.
            return ((IAccessorAccess)access.DataAspect).GetDataAccessor<string>("Name");
        }

        /// <summary>
        /// Gets accessor for property HardwareFunctionalityType (1) in role CrankCam.
        /// <para>The target's hardware functionality type code.</para>
        /// <para>Type: Integer [Range from 0 to 2147483647].</para>
        /// </summary>
        /// <param name="dummy">Type to load this method as extension (not typed by user).</param>
        /// <param name="access">Hbc DataAccess to access model data.</param>
        public static IDataAccessor<int> HardwareFunctionalityType(this CrankCamProperty dummy, Access access)
        {
            // This uses the same `int`-typed key as the other roles.
            return ((IAccessorAccess)access.DataAspect).GetDataAccessor<int>("HardwareFunctionalityType");
        }

        /// <summary>
        /// Gets accessor for property PhaseOffset (2) in role CrankCam.
        /// <para>Phase offset of the CrankCam object. (deg)</para>
        /// <para>Type: Immutable Long (Tuple`2).</para>
        /// </summary>
        /// <param name="dummy">Type to load this method as extension (not typed by user).</param>
        /// <param name="access">Hbc DataAccess to access model data.</param>
        public static IDataAccessor<Tuple<double,double>> PhaseOffset(this CrankCamProperty dummy, Access access)
        {
            // This accessor is tuple-valued, while DefaultPhaseOffset is a plain `double`. A
            // default cannot be assigned to it directly; it must be wrapped in a new tuple first.
            return ((IAccessorAccess)access.DataAspect).GetDataAccessor<Tuple<double,double>>("PhaseOffset");
        }

        /// <summary>
        /// Gets accessor for property DefaultPhaseOffset (3) in role CrankCam.
        /// <para>Default phase offset of the CrankCam object. (deg)</para>
        /// <para>Type: Floating point number (double) [Range from -1.7976931348623157E+308 to 1.7976931348623157E+308].</para>
        /// </summary>
        /// <param name="dummy">Type to load this method as extension (not typed by user).</param>
        /// <param name="access">Hbc DataAccess to access model data.</param>
        public static IDataAccessor<double> DefaultPhaseOffset(this CrankCamProperty dummy, Access access)
        {
            // This is a scalar `double` in degrees, unlike the tuple-typed PhaseOffset. Keep the
            // type argument `double`.
            return ((IAccessorAccess)access.DataAspect).GetDataAccessor<double>("DefaultPhaseOffset");
        }

        /// <summary>
        /// Gets accessor for property PhaseShift (4) in role CrankCam.
        /// <para>Read/write access to the phase shift value of the crank cam.</para>
        /// <para>Type: Immutable Long (Tuple`2).</para>
        /// </summary>
        /// <param name="dummy">Type to load this method as extension (not typed by user).</param>
        /// <param name="access">Hbc DataAccess to access model data.</param>
        public static IDataAccessor<Tuple<double,double>> PhaseShift(this CrankCamProperty dummy, Access access)
        {
            // The value is a `Tuple<double, double>`; its scalar default is read through
            // DefaultPhaseShift.
            return ((IAccessorAccess)access.DataAspect).GetDataAccessor<Tuple<double,double>>("PhaseShift");
        }

        /// <summary>
        /// Gets accessor for property DefaultPhaseShift (5) in role CrankCam.
        /// <para>Default phase shift value of the crank cam. (deg)</para>
        /// <para>Type: Floating point number (double) [Range from -1.7976931348623157E+308 to 1.7976931348623157E+308].</para>
        /// </summary>
        /// <param name="dummy">Type to load this method as extension (not typed by user).</param>
        /// <param name="access">Hbc DataAccess to access model data.</param>
        public static IDataAccessor<double> DefaultPhaseShift(this CrankCamProperty dummy, Access access)
        {
            // This is a scalar `double` in degrees, the default counterpart of the tuple-valued
            // PhaseShift.
            return ((IAccessorAccess)access.DataAspect).GetDataAccessor<double>("DefaultPhaseShift");
        }

        /// <summary>
        /// Gets accessor for property TimeDelay (6) in role CrankCam.
        /// <para>Read/write access to the time delay value of the crank cam.</para>
        /// <para>Type: Immutable Long (Tuple`2).</para>
        /// </summary>
        /// <param name="dummy">Type to load this method as extension (not typed by user).</param>
        /// <param name="access">Hbc DataAccess to access model data.</param>
        public static IDataAccessor<Tuple<double,double>> TimeDelay(this CrankCamProperty dummy, Access access)
        {
            // The value is a `Tuple<double, double>`; its scalar default is read through
            // DefaultTimeDelay, in seconds.
            return ((IAccessorAccess)access.DataAspect).GetDataAccessor<Tuple<double,double>>("TimeDelay");
        }

        /// <summary>
        /// Gets accessor for property DefaultTimeDelay (7) in role CrankCam.
        /// <para>Default time delay value of the crank cam. (s)</para>
        /// <para>Type: Floating point number (double) [Range from -1.7976931348623157E+308 to 1.7976931348623157E+308].</para>
        /// </summary>
        /// <param name="dummy">Type to load this method as extension (not typed by user).</param>
        /// <param name="access">Hbc DataAccess to access model data.</param>
        public static IDataAccessor<double> DefaultTimeDelay(this CrankCamProperty dummy, Access access)
        {
            // This is a scalar `double` in seconds, the default counterpart of the tuple-valued
            // TimeDelay.
            return ((IAccessorAccess)access.DataAspect).GetDataAccessor<double>("DefaultTimeDelay");
        }

        /// <summary>
        /// Gets accessor for property TimeForward (8) in role CrankCam.
        /// <para>Read/write access to the time forward value of the crank cam.</para>
        /// <para>Type: Immutable Long (Tuple`2).</para>
        /// </summary>
        /// <param name="dummy">Type to load this method as extension (not typed by user).</param>
        /// <param name="access">Hbc DataAccess to access model data.</param>
        public static IDataAccessor<Tuple<double,double>> TimeForward(this CrankCamProperty dummy, Access access)
        {
            // The value is a `Tuple<double, double>`; its scalar default is read through
            // DefaultTimeForward.
            return ((IAccessorAccess)access.DataAspect).GetDataAccessor<Tuple<double,double>>("TimeForward");
        }

        /// <summary>
        /// Gets accessor for property DefaultTimeForward (9) in role CrankCam.
        /// <para>Default time forward value of the crank cam. (s)</para>
        /// <para>Type: Floating point number (double) [Range from -1.7976931348623157E+308 to 1.7976931348623157E+308].</para>
        /// </summary>
        /// <param name="dummy">Type to load this method as extension (not typed by user).</param>
        /// <param name="access">Hbc DataAccess to access model data.</param>
        public static IDataAccessor<double> DefaultTimeForward(this CrankCamProperty dummy, Access access)
        {
            // This is a scalar `double` in seconds, the default counterpart of the tuple-valued
            // TimeForward.
            return ((IAccessorAccess)access.DataAspect).GetDataAccessor<double>("DefaultTimeForward");
        }

        /// <summary>
        /// Gets accessor for property TimeReverse (10) in role CrankCam.
        /// <para>Read/write access to the time reverse value of the crank cam.</para>
        /// <para>Type: Immutable Long (Tuple`2).</para>
        /// </summary>
        /// <param name="dummy">Type to load this method as extension (not typed by user).</param>
        /// <param name="access">Hbc DataAccess to access model data.</param>
        public static IDataAccessor<Tuple<double,double>> TimeReverse(this CrankCamProperty dummy, Access access)
        {
            // The value is a `Tuple<double, double>`; its scalar default is read through
            // DefaultTimeReverse.
            return ((IAccessorAccess)access.DataAspect).GetDataAccessor<Tuple<double,double>>("TimeReverse");
        }

        /// <summary>
        /// Gets accessor for property DefaultTimeReverse (11) in role CrankCam.
        /// <para>Default time reverse value of the crank cam. (s)</para>
        /// <para>Type: Floating point number (double) [Range from -1.7976931348623157E+308 to 1.7976931348623157E+308].</para>
        /// </summary>
        /// <param name="dummy">Type to load this method as extension (not typed by user).</param>
        /// <param name="access">Hbc DataAccess to access model data.</param>
        public static IDataAccessor<double> DefaultTimeReverse(this CrankCamProperty dummy, Access access)
        {
            // This is a scalar `double` in seconds, the default counterpart of the tuple-valued
            // TimeReverse.
            return ((IAccessorAccess)access.DataAspect).GetDataAccessor<double>("DefaultTimeReverse");
        }

        /// <summary>
        /// Gets accessor for property TimeInactive (12) in role CrankCam.
        /// <para>Read/write access to the time inactive value of the crank cam.</para>
        /// <para>Type: Immutable Long (Tuple`2).</para>
        /// </summary>
        /// <param name="dummy">Type to load this method as extension (not typed by user).</param>
        /// <param name="access">Hbc DataAccess to access model data.</param>
        public static IDataAccessor<Tuple<double,double>> TimeInactive(this CrankCamProperty dummy, Access access)
        {
            // The value is a `Tuple<double, double>`; its scalar default is read through
            // DefaultTimeInactive.
            return ((IAccessorAccess)access.DataAspect).GetDataAccessor<Tuple<double,double>>("TimeInactive");
        }

        /// <summary>
        /// Gets accessor for property DefaultTimeInactive (13) in role CrankCam.
        /// <para>Default time inactive value of the crank cam. (s)</para>
        /// <para>Type: Floating point number (double) [Range from -1.7976931348623157E+308 to 1.7976931348623157E+308].</para>
        /// </summary>
        /// <param name="dummy">Type to load this method as extension (not typed by user).</param>
        /// <param name="access">Hbc DataAccess to access model data.</param>
        public static IDataAccessor<double> DefaultTimeInactive(this CrankCamProperty dummy, Access access)
        {
            // This is a scalar `double` in seconds, the default counterpart of the tuple-valued
            // TimeInactive.
            return ((IAccessorAccess)access.DataAspect).GetDataAccessor<double>("DefaultTimeInactive");
        }

        /// <summary>
        /// Gets accessor for property WavetableLength (14) in role CrankCam.
        /// <para>Maximum number of wavetable entries for crank cam simulation.</para>
        /// <para>Type: Unsigned integer [Range from 0 to 4294967295].</para>
        /// </summary>
        /// <param name="dummy">Type to load this method as extension (not typed by user).</param>
        /// <param name="access">Hbc DataAccess to access model data.</param>
        public static IDataAccessor<uint> WavetableLength(this CrankCamProperty dummy, Access access)
        {
            // This is a `uint` count, so 0 is the lowest value it can hold and negative limits are
            // impossible. Casting a negative int into it would wrap to a large value.
            return ((IAccessorAccess)access.DataAspect).GetDataAccessor<uint>("WavetableLength");
        }

        /// <summary>
        /// Gets accessor for property WavetableCountMax (15) in role CrankCam.
        /// <para>Maximum number of wavetables for full cam wave function.</para>
        /// <para>Type: Unsigned integer [Range from 0 to 4294967295].</para>
        /// </summary>
        /// <param name="dummy">Type to load this method as extension (not typed by user).</param>
        /// <param name="access">Hbc DataAccess to access model data.</param>
        public static IDataAccessor<uint> WavetableCountMax(this CrankCamProperty dummy, Access access)
        {
            // This is a `uint` count of wavetables, separate from WavetableLength, which counts
            // entries per wavetable.
            return ((IAccessorAccess)access.DataAspect).GetDataAccessor<uint>("WavetableCountMax");
        }

        /// <summary>
        /// Gets accessor for property WavetableFileExtension (16) in role CrankCam.
        /// <para>File extension of a file that contains wavetables.</para>
        /// <para>Type: String.</para>
        /// </summary>
        /// <param name="dummy">Type to load this method as extension (not typed by user).</param>
        /// <param name="access">Hbc DataAccess to access model data.</param>
        public static IDataAccessor<string> WavetableFileExtension(this CrankCamProperty dummy, Access access)
        {
            // This is a `string` value. The accessor type says nothing about whether the stored
            // extension includes a leading dot.
            return ((IAccessorAccess)access.DataAspect).GetDataAccessor<string>("WavetableFileExtension");
        }

        /// <summary>
        /// Gets accessor for property IsOfRole (17) in role CrankCam (CrankCam).
        /// <para>Role IsOfRole</para>
        /// <para>Returns true if the object is of this role, false otherwise.</para>
        /// <para>Type: Boolean.</para>
        /// </summary>
        /// <param name="dummy">Type to load this method as extension (not typed by user).</param>
        /// <param name="access">Hbc DataAccess to access model data.</param>
        public static IDataAccessor<bool> IsOfRole(this PropertyAndAssociationExtensions.Implementation.CrankCam dummy, Access access)
        {
            // The role argument "CrankCam" must match the `Implementation.CrankCam` dummy type
            // exactly.
            return ((IAccessorAccess)access.DataAspect).GetDataAccessor<bool>("IsOfRole", new object[] { "CrankCam" });
        }

        /// <summary>
        /// Gets accessor for property Name (0) in role CrankIn.
        /// <para>The name of the crank input.</para>
        /// <para>Type: String.</para>
        /// </summary>
        /// <param name="dummy">Type to load this method as extension (not typed by user).</param>
        /// <param name="access">Hbc DataAccess to access model data.</param>
        public static IDataAccessor<string> Name(this CrankInProperty dummy, Access access)
        {
            // This uses the same untagged "Name" key as the other roles.
            return ((IAccessorAccess)access.DataAspect).GetDataAccessor<string>("Name");
        }

        /// <summary>
        /// Gets accessor for property HardwareFunctionalityType (1) in role CrankIn.
        /// <para>The target's hardware functionality type code.</para>
        /// <para>Type: Integer [Range from 0 to 2147483647].</para>
        /// </summary>
        /// <param name="dummy">Type to load this method as extension (not typed by user).</param>
        /// <param name="access">Hbc DataAccess to access model data.</param>
        public static IDataAccessor<int> HardwareFunctionalityType(this CrankInProperty dummy, Access access)
        {
            // This uses the same `int`-typed key as the other roles.
            return ((IAccessorAccess)access.DataAspect).GetDataAccessor<int>("HardwareFunctionalityType");
        }

        /// <summary>
        /// Gets accessor for property EventGenerationSupported (2) in role CrankIn.
        /// <para>Tells, if the crank event generation support is included for this crank input.</para>
        /// <para>Type: Boolean [Range from 0 to 1].</para>
        /// </summary>
        /// <param name="dummy">Type to load this method as extension (not typed by user).</param>
        /// <param name="access">Hbc DataAccess to access model data.</param>
        public static IDataAccessor<int> EventGenerationSupported(this CrankInProperty dummy, Access access)
        {
            // As with CamIn, this flag is exposed as an `int` accessor with range 0 to 1, so a
            // caller tests it with `!= 0` rather than reading a `bool`.
            return ((IAccessorAccess)access.DataAspect).GetDataAccessor<int>("EventGenerationSupported");
        }

        /// <summary>
        /// Gets accessor for property ConnectedSetupInstancesMax (3) in role CrankIn.
        /// <para>Maximum number of setup instances that can be connected as event to an edge of this EventTrigger. (1)</para>
        /// <para>Type: Floating point number (double) [Range from -1.7976931348623157E+308 to 1.7976931348623157E+308].</para>
        /// </summary>
        /// <param name="dummy">Type to load this method as extension (not typed by user).</param>
        /// <param name="access">Hbc DataAccess to access model data.</param>
        public static IDataAccessor<double> ConnectedSetupInstancesMax(this CrankInProperty dummy, Access access)
        {
            // This count is typed `double`, not an integer. Callers that need a whole number must
            // convert it, for example 4.0 becomes 4.
            return ((IAccessorAccess)access.DataAspect).GetDataAccessor<double>("ConnectedSetupInstancesMax");
        }

        /// <summary>
        /// Gets accessor for property ConnectedCamInInstancesMax (4) in role CrankIn.
        /// <para>Maximum number of Cam In Instances that can be connected as event to an edge of this EventTrigger. (1)</para>
        /// <para>Type: Floating point number (double) [Range from -1.7976931348623157E+308 to 1.7976931348623157E+308].</para>
        /// </summary>
        /// <param name="dummy">Type to load this method as extension (not typed by user).</param>
        /// <param name="access">Hbc DataAccess to access model data.</param>
        public static IDataAccessor<double> ConnectedCamInInstancesMax(this CrankInProperty dummy, Access access)
        {
            // Like ConnectedSetupInstancesMax, this count is read as a `double` and must be
            // converted before being used as an integer count.
            return ((IAccessorAccess)access.DataAspect).GetDataAccessor<double>("ConnectedCamInInstancesMax");
        }

        /// <summary>
        /// Gets accessor for property SpeedResult (5) in role CrankIn.
        /// <para>The speed result of the crank angle calculation. (RPM)</para>
        /// <para>Type: Immutable Long (Tuple`2).</para>
        /// </summary>
        /// <param name="dummy">Type to load this method as extension (not typed by user).</param>
        /// <param name="access">Hbc DataAccess to access model data.</param>
        public static IDataAccessor<Tuple<double,double>> SpeedResult(this CrankInProperty dummy, Access access)
        {
            // The value is a `Tuple<double, double>` in RPM. It is immutable, so updates replace
            // the whole tuple.
            return ((IAccessorAccess)access.DataAspect).GetDataAccessor<Tuple<double,double>>("SpeedResult");
        }

        /// <summary>
        /// Gets accessor for property PulseDurationFwd (6) in role CrankIn.
        /// <para>The pulse duration of crank markers on tooth/tooth or rising/rising in forward direction. (s)</para>
        /// <para>Type: Immutable Long (Tuple`2).</para>
        /// </summary>
        /// <param name="dummy">Type to load this method as extension (not typed by user).</param>
        /// <param name="access">Hbc DataAccess to access model data.</param>
        public static IDataAccessor<Tuple<double,double>> PulseDurationFwd(this CrankInProperty dummy, Access access)
        {
            // The value is a `Tuple<double, double>` in seconds for the forward direction. It is
            // the counterpart of PulseDurationRev and uses the same type argument.
            return ((IAccessorAccess)access.DataAspect).GetDataAccessor<Tuple<double,double>>("PulseDurationFwd");
        }

        /// <summary>
        /// Gets accessor for property PulseDurationRev (7) in role CrankIn.
        /// <para>The pulse duration of crank markers on tooth/tooth or rising/rising in reverse direction. (s)</para>
        /// <para>Type: Immutable Long (Tuple`2).</para>
        /// </summary>
        /// <param name="dummy">Type to load this method as extension (not typed by user).</param>
        /// <param name="access">Hbc DataAccess to access model data.</param>
        public static IDataAccessor<Tuple<double,double>> PulseDurationRev(this CrankInProperty dummy, Access access)
        {
            // The value is a `Tuple<double, double>` in seconds for the reverse direction, paired
            // with PulseDurationFwd.
            return ((IAccessorAccess)access.DataAspect).GetDataAccessor<Tuple<double,double>>("PulseDurationRev");
        }

        /// <summary>
        /// Gets accessor for property IsOfRole (8) in role CrankIn (CrankIn).
        /// <para>Role IsOfRole</para>
        /// <para>Returns true if the object is of this role, false otherwise.</para>
        /// <para>Type: Boolean.</para>
        /// </summary>
        /// <param name="dummy">Type to load this method as extension (not typed by user).</param>
        /// <param name="access">Hbc DataAccess to access model data.</param>
        public static IDataAccessor<bool> IsOfRole(this PropertyAndAssociationExtensions.Implementation.CrankIn dummy, Access access)
        {
            // The role argument "CrankIn" must match the `Implementation.CrankIn` dummy type. It
            // is distinct from the "CamIn" and "CrankCam" role keys.
            return ((IAccessorAccess)access.DataAspect).GetDataAccessor<bool>("IsOfRole", new object[] { "CrankIn" });
        }
    }
}
#pragma warning restore CA1054
