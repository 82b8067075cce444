/*
 * Provides typed, name-keyed access to role properties and role-membership checks through
 * extension methods that all follow one pattern. Each method casts the Access's DataAspect to
 * IAccessorAccess and asks it for an IDataAccessor<T> identified by a property name string and the
 * type argument T. The returned accessor does any reading or writing, not this code. The receiver
 * parameter is never read, so its static type only decides which overload the compiler binds,
 * which lets the same property names, such as Name, appear under each role's property type.
 * IsOfRole overloads pass a second string, the role name, after the fixed name "IsOfRole". No
 * state is kept here and no call order is required.
 */
namespace torneTec.Common.CorePlatformManagement.DataAccess.Extensions
{
    using torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface;

    public static partial class PropertyAndAssociationExtensions
    {
        /// <summary>
        /// Binds on the Implementation.EventGeneration type and asks for a bool accessor for
        /// "IsOfRole", with "EventGeneration" as the second argument. Because the receiver is not
        /// read, calling this on a null EventGeneration reference still reaches the lookup. A null
        /// access instead throws NullReferenceException when DataAspect is read. If DataAspect does
        /// not implement IAccessorAccess, the explicit cast throws InvalidCastException before any
        /// accessor is requested.
        /// </summary>
        public static TorneTec.Hbc.Data.IDataAccessor<bool> IsOfRole(
                        this torneTec.Common.CorePlatformManagement.DataAccess.Extensions.PropertyAndAssociationExtensions.Implementation.EventGeneration dummy,
                        TorneTec.Hbc.Data.Access access)
        {
            // The role string is the only thing that separates this request from the other
            // IsOfRole overloads in this class, which all pass the same first argument. The
            // compiler does not check it, so a misspelled role name still builds and simply sends
            // a different string to the data aspect.
            return ((TorneTec.Hbc.Data.IAccessorAccess)(access.DataAspect)).GetDataAccessor<bool>("IsOfRole", "EventGeneration");
        }

        /// <summary>
        /// Starts the BoardRequirementProperty accessors. The request carries only "Name" and the
        /// type argument string, with no role name, so it is the same request that every other
        /// property type here makes for Name. Nothing in the call identifies the role: only the
        /// Access object passed in can differ between these calls.
        /// </summary>
        public static TorneTec.Hbc.Data.IDataAccessor<string> Name(
                        this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.BoardRequirementProperty dummy,
                        TorneTec.Hbc.Data.Access access)
        {
            return ((TorneTec.Hbc.Data.IAccessorAccess)(access.DataAspect)).GetDataAccessor<string>("Name");
        }

        /// <summary>
        /// HardwareFunctionalityType is requested as int for every property type in this class.
        /// Changing the type argument for one role alone would make that role's request differ from
        /// the others under the same name.
        /// </summary>
        public static TorneTec.Hbc.Data.IDataAccessor<int> HardwareFunctionalityType(
                        this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.BoardRequirementProperty dummy,
                        TorneTec.Hbc.Data.Access access)
        {
            // The property name is a plain string literal, so renaming the C# method leaves the
            // key unchanged, while editing the literal changes what is requested even though the
            // method name stays the same.
            return ((TorneTec.Hbc.Data.IAccessorAccess)(access.DataAspect)).GetDataAccessor<int>("HardwareFunctionalityType");
        }

        /// <summary>
        /// SingleApplicationProcessRequired is typed uint rather than bool, so the accessor hands
        /// back a number. This method applies no conversion or range check to it.
        /// </summary>
        public static TorneTec.Hbc.Data.IDataAccessor<uint> SingleApplicationProcessRequired(
                        this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.BoardRequirementProperty dummy,
                        TorneTec.Hbc.Data.Access access)
        {
            return ((TorneTec.Hbc.Data.IAccessorAccess)(access.DataAspect)).GetDataAccessor<uint>("SingleApplicationProcessRequired");
        }

        /// <summary>
        /// Role check for BoardRequirement, using the same pattern as the EventGeneration overload
        /// with "BoardRequirement" as the role string. Extension methods bind on compile-time type,
        /// so a variable whose static type is, for example, object will not reach this overload.
        /// </summary>
        public static TorneTec.Hbc.Data.IDataAccessor<bool> IsOfRole(
                        this torneTec.Common.CorePlatformManagement.DataAccess.Extensions.PropertyAndAssociationExtensions.Implementation.BoardRequirement dummy,
                        TorneTec.Hbc.Data.Access access)
        {
            return ((TorneTec.Hbc.Data.IAccessorAccess)(access.DataAspect)).GetDataAccessor<bool>("IsOfRole", "BoardRequirement");
        }

        /// <summary>
        /// Starts the AnalogBurstInProperty accessors, the largest group here. It has Name and
        /// HardwareFunctionalityType as every role does, four uint values and seven pair values
        /// built from System.Tuple. Each call makes its own GetDataAccessor call; this class caches
        /// nothing between calls.
        /// </summary>
        public static TorneTec.Hbc.Data.IDataAccessor<string> Name(
                        this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.AnalogBurstInProperty dummy,
                        TorneTec.Hbc.Data.Access access)
        {
            return ((TorneTec.Hbc.Data.IAccessorAccess)(access.DataAspect)).GetDataAccessor<string>("Name");
        }

        public static TorneTec.Hbc.Data.IDataAccessor<int> HardwareFunctionalityType(
                        this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.AnalogBurstInProperty dummy,
                        TorneTec.Hbc.Data.Access access)
        {
            return ((TorneTec.Hbc.Data.IAccessorAccess)(access.DataAspect)).GetDataAccessor<int>("HardwareFunctionalityType");
        }

        /// <summary>
        /// SequenceTriggerModes and SampleTriggerModes share the type uint and differ only in their
        /// key string. Swapping the two literals would still compile, with each method then
        /// requesting the other's property.
        /// </summary>
        public static TorneTec.Hbc.Data.IDataAccessor<uint> SequenceTriggerModes(
                        this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.AnalogBurstInProperty dummy,
                        TorneTec.Hbc.Data.Access access)
        {
            return ((TorneTec.Hbc.Data.IAccessorAccess)(access.DataAspect)).GetDataAccessor<uint>("SequenceTriggerModes");
        }

        public static TorneTec.Hbc.Data.IDataAccessor<uint> SampleTriggerModes(
                        this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.AnalogBurstInProperty dummy,
                        TorneTec.Hbc.Data.Access access)
        {
            return ((TorneTec.Hbc.Data.IAccessorAccess)(access.DataAspect)).GetDataAccessor<uint>("SampleTriggerModes");
        }

        /// <summary>
        /// CaptureMask is requested as uint. The accessor's value is passed through untouched, so
        /// any bit handling is left to the caller.
        /// </summary>
        public static TorneTec.Hbc.Data.IDataAccessor<uint> CaptureMask(
                        this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.AnalogBurstInProperty dummy,
                        TorneTec.Hbc.Data.Access access)
        {
            return ((TorneTec.Hbc.Data.IAccessorAccess)(access.DataAspect)).GetDataAccessor<uint>("CaptureMask");
        }

        /// <summary>
        /// TimeSource is also a uint request. Like the others in this group, only its key string
        /// distinguishes it.
        /// </summary>
        public static TorneTec.Hbc.Data.IDataAccessor<uint> TimeSource(
                        this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.AnalogBurstInProperty dummy,
                        TorneTec.Hbc.Data.Access access)
        {
            return ((TorneTec.Hbc.Data.IAccessorAccess)(access.DataAspect)).GetDataAccessor<uint>("TimeSource");
        }

        /// <summary>
        /// SamplePeriod uses Tuple&lt;double, double&gt;, a reference type, so null is a possible
        /// value of T here, unlike the uint accessors above. The tuple's Item1 and Item2 carry no
        /// names, and this code gives them no meaning.
        /// </summary>
        public static TorneTec.Hbc.Data.IDataAccessor<System.Tuple<double, double>> SamplePeriod(
                        this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.AnalogBurstInProperty dummy,
                        TorneTec.Hbc.Data.Access access)
        {
            return ((TorneTec.Hbc.Data.IAccessorAccess)(access.DataAspect)).GetDataAccessor<System.Tuple<double, double>>("SamplePeriod");
        }

        /// <summary>
        /// Timeout uses the same Tuple&lt;double, double&gt; type as SamplePeriod and
        /// SequenceDuration. A caller holding one of these accessors cannot tell them apart by type
        /// alone, only by which method produced it.
        /// </summary>
        public static TorneTec.Hbc.Data.IDataAccessor<System.Tuple<double, double>> Timeout(
                        this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.AnalogBurstInProperty dummy,
                        TorneTec.Hbc.Data.Access access)
        {
            return ((TorneTec.Hbc.Data.IAccessorAccess)(access.DataAspect)).GetDataAccessor<System.Tuple<double, double>>("Timeout");
        }

        /// <summary>
        /// TriggerShift is the only int pair in this class. Its type argument must stay
        /// Tuple&lt;int, int&gt; for callers that read Item1 and Item2 as int.
        /// </summary>
        public static TorneTec.Hbc.Data.IDataAccessor<System.Tuple<int, int>> TriggerShift(
                        this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.AnalogBurstInProperty dummy,
                        TorneTec.Hbc.Data.Access access)
        {
            return ((TorneTec.Hbc.Data.IAccessorAccess)(access.DataAspect)).GetDataAccessor<System.Tuple<int, int>>("TriggerShift");
        }

        /// <summary>
        /// SequenceDuration is another double pair, keyed by its own name string.
        /// </summary>
        public static TorneTec.Hbc.Data.IDataAccessor<System.Tuple<double, double>> SequenceDuration(
                        this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.AnalogBurstInProperty dummy,
                        TorneTec.Hbc.Data.Access access)
        {
            return ((TorneTec.Hbc.Data.IAccessorAccess)(access.DataAspect)).GetDataAccessor<System.Tuple<double, double>>("SequenceDuration");
        }

        /// <summary>
        /// MaximumSequenceCount, MaximumSequenceLength and TriggerAnglePositionLength all request
        /// Tuple&lt;uint, uint&gt;. As with the double pairs, their accessors are interchangeable
        /// by type and differ only by key.
        /// </summary>
        public static TorneTec.Hbc.Data.IDataAccessor<System.Tuple<uint, uint>> MaximumSequenceCount(
                        this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.AnalogBurstInProperty dummy,
                        TorneTec.Hbc.Data.Access access)
        {
            return ((TorneTec.Hbc.Data.IAccessorAccess)(access.DataAspect)).GetDataAccessor<System.Tuple<uint, uint>>("MaximumSequenceCount");
        }

        public static TorneTec.Hbc.Data.IDataAccessor<System.Tuple<uint, uint>> MaximumSequenceLength(
                        this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.AnalogBurstInProperty dummy,
                        TorneTec.Hbc.Data.Access access)
        {
            return ((TorneTec.Hbc.Data.IAccessorAccess)(access.DataAspect)).GetDataAccessor<System.Tuple<uint, uint>>("MaximumSequenceLength");
        }

        public static TorneTec.Hbc.Data.IDataAccessor<System.Tuple<uint, uint>> TriggerAnglePositionLength(
                        this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.AnalogBurstInProperty dummy,
                        TorneTec.Hbc.Data.Access access)
        {
            return ((TorneTec.Hbc.Data.IAccessorAccess)(access.DataAspect)).GetDataAccessor<System.Tuple<uint, uint>>("TriggerAnglePositionLength");
        }

        /// <summary>
        /// Role check for AnalogBurstIn. It binds on Implementation.AnalogBurstIn, not on
        /// AnalogBurstInProperty, so holding a property-typed value does not give access to this
        /// overload.
        /// </summary>
        public static TorneTec.Hbc.Data.IDataAccessor<bool> IsOfRole(
                        this torneTec.Common.CorePlatformManagement.DataAccess.Extensions.PropertyAndAssociationExtensions.Implementation.AnalogBurstIn dummy,
                        TorneTec.Hbc.Data.Access access)
        {
            return ((TorneTec.Hbc.Data.IAccessorAccess)(access.DataAspect)).GetDataAccessor<bool>("IsOfRole", "AnalogBurstIn");
        }

        /// <summary>
        /// Starts the ElectricalInterfaceTypeProperty accessors: Name, HardwareFunctionalityType,
        /// one int value and two uint values.
        /// </summary>
        public static TorneTec.Hbc.Data.IDataAccessor<string> Name(
                        this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.ElectricalInterfaceTypeProperty dummy,
                        TorneTec.Hbc.Data.Access access)
        {
            return ((TorneTec.Hbc.Data.IAccessorAccess)(access.DataAspect)).GetDataAccessor<string>("Name");
        }

        public static TorneTec.Hbc.Data.IDataAccessor<int> HardwareFunctionalityType(
                        this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.ElectricalInterfaceTypeProperty dummy,
                        TorneTec.Hbc.Data.Access access)
        {
            return ((TorneTec.Hbc.Data.IAccessorAccess)(access.DataAspect)).GetDataAccessor<int>("HardwareFunctionalityType");
        }

        /// <summary>
        /// Here "ElectricalInterfaceType" is a property key passed as the first argument. The same
        /// text appears in the IsOfRole overload below as the role name in the second argument, so
        /// the two requests differ in both position and type argument.
        /// </summary>
        public static TorneTec.Hbc.Data.IDataAccessor<int> ElectricalInterfaceType(
                        this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.ElectricalInterfaceTypeProperty dummy,
                        TorneTec.Hbc.Data.Access access)
        {
            return ((TorneTec.Hbc.Data.IAccessorAccess)(access.DataAspect)).GetDataAccessor<int>("ElectricalInterfaceType");
        }

        /// <summary>
        /// SupportedInterfaces is uint while ElectricalInterfaceType is int, so code that compares
        /// the two values must convert between the signed and unsigned types.
        /// </summary>
        public static TorneTec.Hbc.Data.IDataAccessor<uint> SupportedInterfaces(
                        this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.ElectricalInterfaceTypeProperty dummy,
                        TorneTec.Hbc.Data.Access access)
        {
            return ((TorneTec.Hbc.Data.IAccessorAccess)(access.DataAspect)).GetDataAccessor<uint>("SupportedInterfaces");
        }

        /// <summary>
        /// SignalTermination is a uint request on ElectricalInterfaceTypeProperty. It is unrelated
        /// in code to the TerminationProperty accessors further down, which use different keys.
        /// </summary>
        public static TorneTec.Hbc.Data.IDataAccessor<uint> SignalTermination(
                        this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.ElectricalInterfaceTypeProperty dummy,
                        TorneTec.Hbc.Data.Access access)
        {
            return ((TorneTec.Hbc.Data.IAccessorAccess)(access.DataAspect)).GetDataAccessor<uint>("SignalTermination");
        }

        /// <summary>
        /// Role check for ElectricalInterfaceType, with that name as the role string after
        /// "IsOfRole".
        /// </summary>
        public static TorneTec.Hbc.Data.IDataAccessor<bool> IsOfRole(
                        this torneTec.Common.CorePlatformManagement.DataAccess.Extensions.PropertyAndAssociationExtensions.Implementation.ElectricalInterfaceType dummy,
                        TorneTec.Hbc.Data.Access access)
        {
            return ((TorneTec.Hbc.Data.IAccessorAccess)(access.DataAspect)).GetDataAccessor<bool>("IsOfRole", "ElectricalInterfaceType");
        }

        /// <summary>
        /// Starts the FeatureSetProperty accessors, whose two specific values are lists rather than
        /// scalars.
        /// </summary>
        public static TorneTec.Hbc.Data.IDataAccessor<string> Name(
                        this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.FeatureSetProperty dummy,
                        TorneTec.Hbc.Data.Access access)
        {
            return ((TorneTec.Hbc.Data.IAccessorAccess)(access.DataAspect)).GetDataAccessor<string>("Name");
        }

        public static TorneTec.Hbc.Data.IDataAccessor<int> HardwareFunctionalityType(
                        this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.FeatureSetProperty dummy,
                        TorneTec.Hbc.Data.Access access)
        {
            return ((TorneTec.Hbc.Data.IAccessorAccess)(access.DataAspect)).GetDataAccessor<int>("HardwareFunctionalityType");
        }

        /// <summary>
        /// SupportedFeatures is typed IList&lt;int&gt;. This method returns the accessor as
        /// produced and does not wrap it, so whether a list obtained through it can be modified
        /// depends entirely on the accessor.
        /// </summary>
        public static TorneTec.Hbc.Data.IDataAccessor<System.Collections.Generic.IList<int>> SupportedFeatures(
                        this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.FeatureSetProperty dummy,
                        TorneTec.Hbc.Data.Access access)
        {
            return ((TorneTec.Hbc.Data.IAccessorAccess)(access.DataAspect)).GetDataAccessor<System.Collections.Generic.IList<int>>("SupportedFeatures");
        }

        /// <summary>
        /// SupportedOptions uses the same IList&lt;int&gt; type as SupportedFeatures and differs
        /// only in its key.
        /// </summary>
        public static TorneTec.Hbc.Data.IDataAccessor<System.Collections.Generic.IList<int>> SupportedOptions(
                        this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.FeatureSetProperty dummy,
                        TorneTec.Hbc.Data.Access access)
        {
            return ((TorneTec.Hbc.Data.IAccessorAccess)(access.DataAspect)).GetDataAccessor<System.Collections.Generic.IList<int>>("SupportedOptions");
        }

        /// <summary>
        /// Role check for FeatureSet.
        /// </summary>
        public static TorneTec.Hbc.Data.IDataAccessor<bool> IsOfRole(
                        this torneTec.Common.CorePlatformManagement.DataAccess.Extensions.PropertyAndAssociationExtensions.Implementation.FeatureSet dummy,
                        TorneTec.Hbc.Data.Access access)
        {
            return ((TorneTec.Hbc.Data.IAccessorAccess)(access.DataAspect)).GetDataAccessor<bool>("IsOfRole", "FeatureSet");
        }

        /// <summary>
        /// Starts the PowerWakeupProperty accessors: two string values and one nullable bool, in
        /// addition to Name and HardwareFunctionalityType.
        /// </summary>
        public static TorneTec.Hbc.Data.IDataAccessor<string> Name(
                        this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.PowerWakeupProperty dummy,
                        TorneTec.Hbc.Data.Access access)
        {
            return ((TorneTec.Hbc.Data.IAccessorAccess)(access.DataAspect)).GetDataAccessor<string>("Name");
        }

        public static TorneTec.Hbc.Data.IDataAccessor<int> HardwareFunctionalityType(
                        this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.PowerWakeupProperty dummy,
                        TorneTec.Hbc.Data.Access access)
        {
            return ((TorneTec.Hbc.Data.IAccessorAccess)(access.DataAspect)).GetDataAccessor<int>("HardwareFunctionalityType");
        }

        /// <summary>
        /// TypeInfo is requested as string. TerminationProperty and ParallelTerminationProperty
        /// send the identical request, so all three yield the same kind of accessor for this key.
        /// </summary>
        public static TorneTec.Hbc.Data.IDataAccessor<string> TypeInfo(
                        this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.PowerWakeupProperty dummy,
                        TorneTec.Hbc.Data.Access access)
        {
            return ((TorneTec.Hbc.Data.IAccessorAccess)(access.DataAspect)).GetDataAccessor<string>("TypeInfo");
        }

        /// <summary>
        /// PowerWakeupVersion is kept as a string, so no numeric version comparison is done here.
        /// </summary>
        public static TorneTec.Hbc.Data.IDataAccessor<string> PowerWakeupVersion(
                        this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.PowerWakeupProperty dummy,
                        TorneTec.Hbc.Data.Access access)
        {
            return ((TorneTec.Hbc.Data.IAccessorAccess)(access.DataAspect)).GetDataAccessor<string>("PowerWakeupVersion");
        }

        /// <summary>
        /// HasPowerWakeupSupport is typed bool?, unlike the bool IsOfRole accessors. It therefore
        /// has three states: true, false and null. Callers that treat it as bool must decide what
        /// null means.
        /// </summary>
        public static TorneTec.Hbc.Data.IDataAccessor<bool?> HasPowerWakeupSupport(
                        this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.PowerWakeupProperty dummy,
                        TorneTec.Hbc.Data.Access access)
        {
            return ((TorneTec.Hbc.Data.IAccessorAccess)(access.DataAspect)).GetDataAccessor<bool?>("HasPowerWakeupSupport");
        }

        /// <summary>
        /// Role check for PowerWakeup.
        /// </summary>
        public static TorneTec.Hbc.Data.IDataAccessor<bool> IsOfRole(
                        this torneTec.Common.CorePlatformManagement.DataAccess.Extensions.PropertyAndAssociationExtensions.Implementation.PowerWakeup dummy,
                        TorneTec.Hbc.Data.Access access)
        {
            return ((TorneTec.Hbc.Data.IAccessorAccess)(access.DataAspect)).GetDataAccessor<bool>("IsOfRole", "PowerWakeup");
        }

        /// <summary>
        /// Starts the TerminationProperty accessors: Name, HardwareFunctionalityType, TypeInfo, a
        /// version string, a uint selection and a double value.
        /// </summary>
        public static TorneTec.Hbc.Data.IDataAccessor<string> Name(
                        this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.TerminationProperty dummy,
                        TorneTec.Hbc.Data.Access access)
        {
            return ((TorneTec.Hbc.Data.IAccessorAccess)(access.DataAspect)).GetDataAccessor<string>("Name");
        }

        public static TorneTec.Hbc.Data.IDataAccessor<int> HardwareFunctionalityType(
                        this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.TerminationProperty dummy,
                        TorneTec.Hbc.Data.Access access)
        {
            return ((TorneTec.Hbc.Data.IAccessorAccess)(access.DataAspect)).GetDataAccessor<int>("HardwareFunctionalityType");
        }

        public static TorneTec.Hbc.Data.IDataAccessor<string> TypeInfo(
                        this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.TerminationProperty dummy,
                        TorneTec.Hbc.Data.Access access)
        {
            return ((TorneTec.Hbc.Data.IAccessorAccess)(access.DataAspect)).GetDataAccessor<string>("TypeInfo");
        }

        /// <summary>
        /// TerminationVersion is also requested by ParallelTerminationProperty with the same key
        /// and type, so both property types share this request.
        /// </summary>
        public static TorneTec.Hbc.Data.IDataAccessor<string> TerminationVersion(
                        this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.TerminationProperty dummy,
                        TorneTec.Hbc.Data.Access access)
        {
            return ((TorneTec.Hbc.Data.IAccessorAccess)(access.DataAspect)).GetDataAccessor<string>("TerminationVersion");
        }

        /// <summary>
        /// SelectableTermination is a uint request. The parallel variant below uses the separate
        /// keys SelectableTerminationAB and SelectableTerminationCD instead.
        /// </summary>
        public static TorneTec.Hbc.Data.IDataAccessor<uint> SelectableTermination(
                        this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.TerminationProperty dummy,
                        TorneTec.Hbc.Data.Access access)
        {
            return ((TorneTec.Hbc.Data.IAccessorAccess)(access.DataAspect)).GetDataAccessor<uint>("SelectableTermination");
        }

        /// <summary>
        /// TerminationValue is the only plain double accessor on TerminationProperty. No unit or
        /// range is applied in this code.
        /// </summary>
        public static TorneTec.Hbc.Data.IDataAccessor<double> TerminationValue(
                        this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.TerminationProperty dummy,
                        TorneTec.Hbc.Data.Access access)
        {
            return ((TorneTec.Hbc.Data.IAccessorAccess)(access.DataAspect)).GetDataAccessor<double>("TerminationValue");
        }

        /// <summary>
        /// Role check for Termination. ParallelTermination has its own overload and role string, so
        /// the two roles are checked separately.
        /// </summary>
        public static TorneTec.Hbc.Data.IDataAccessor<bool> IsOfRole(
                        this torneTec.Common.CorePlatformManagement.DataAccess.Extensions.PropertyAndAssociationExtensions.Implementation.Termination dummy,
                        TorneTec.Hbc.Data.Access access)
        {
            return ((TorneTec.Hbc.Data.IAccessorAccess)(access.DataAspect)).GetDataAccessor<bool>("IsOfRole", "Termination");
        }

        /// <summary>
        /// Starts the ParallelTerminationProperty accessors. They share Name,
        /// HardwareFunctionalityType, TypeInfo and TerminationVersion with TerminationProperty. In
        /// place of a single selection and value, they add one uint selection and one double value
        /// for each of the AB and CD keys, plus TermOvercurrent.
        /// </summary>
        public static TorneTec.Hbc.Data.IDataAccessor<string> Name(
                        this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.ParallelTerminationProperty dummy,
                        TorneTec.Hbc.Data.Access access)
        {
            return ((TorneTec.Hbc.Data.IAccessorAccess)(access.DataAspect)).GetDataAccessor<string>("Name");
        }

        public static TorneTec.Hbc.Data.IDataAccessor<int> HardwareFunctionalityType(
                        this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.ParallelTerminationProperty dummy,
                        TorneTec.Hbc.Data.Access access)
        {
            return ((TorneTec.Hbc.Data.IAccessorAccess)(access.DataAspect)).GetDataAccessor<int>("HardwareFunctionalityType");
        }

        public static TorneTec.Hbc.Data.IDataAccessor<string> TypeInfo(
                        this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.ParallelTerminationProperty dummy,
                        TorneTec.Hbc.Data.Access access)
        {
            return ((TorneTec.Hbc.Data.IAccessorAccess)(access.DataAspect)).GetDataAccessor<string>("TypeInfo");
        }

        public static TorneTec.Hbc.Data.IDataAccessor<string> TerminationVersion(
                        this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.ParallelTerminationProperty dummy,
                        TorneTec.Hbc.Data.Access access)
        {
            return ((TorneTec.Hbc.Data.IAccessorAccess)(access.DataAspect)).GetDataAccessor<string>("TerminationVersion");
        }

        /// <summary>
        /// SelectableTerminationAB pairs with ParallelTermAB, and SelectableTerminationCD pairs
        /// with ParallelTermCD. Each pair has a uint and a double, with distinct key strings for
        /// the two sides.
        /// </summary>
        public static TorneTec.Hbc.Data.IDataAccessor<uint> SelectableTerminationAB(
                        this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.ParallelTerminationProperty dummy,
                        TorneTec.Hbc.Data.Access access)
        {
            return ((TorneTec.Hbc.Data.IAccessorAccess)(access.DataAspect)).GetDataAccessor<uint>("SelectableTerminationAB");
        }

        public static TorneTec.Hbc.Data.IDataAccessor<double> ParallelTermAB(
                        this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.ParallelTerminationProperty dummy,
                        TorneTec.Hbc.Data.Access access)
        {
            return ((TorneTec.Hbc.Data.IAccessorAccess)(access.DataAspect)).GetDataAccessor<double>("ParallelTermAB");
        }

        /// <summary>
        /// The CD selection request mirrors the AB one, changing only the key suffix.
        /// </summary>
        public static TorneTec.Hbc.Data.IDataAccessor<uint> SelectableTerminationCD(
                        this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.ParallelTerminationProperty dummy,
                        TorneTec.Hbc.Data.Access access)
        {
            return ((TorneTec.Hbc.Data.IAccessorAccess)(access.DataAspect)).GetDataAccessor<uint>("SelectableTerminationCD");
        }

        public static TorneTec.Hbc.Data.IDataAccessor<double> ParallelTermCD(
                        this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.ParallelTerminationProperty dummy,
                        TorneTec.Hbc.Data.Access access)
        {
            return ((TorneTec.Hbc.Data.IAccessorAccess)(access.DataAspect)).GetDataAccessor<double>("ParallelTermCD");
        }

        /// <summary>
        /// TermOvercurrent is a uint request and the last ParallelTerminationProperty accessor.
        /// </summary>
        public static TorneTec.Hbc.Data.IDataAccessor<uint> TermOvercurrent(
                        this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.ParallelTerminationProperty dummy,
                        TorneTec.Hbc.Data.Access access)
        {
            return ((TorneTec.Hbc.Data.IAccessorAccess)(access.DataAspect)).GetDataAccessor<uint>("TermOvercurrent");
        }

        /// <summary>
        /// Role check for ParallelTermination.
        /// </summary>
        public static TorneTec.Hbc.Data.IDataAccessor<bool> IsOfRole(
                        this torneTec.Common.CorePlatformManagement.DataAccess.Extensions.PropertyAndAssociationExtensions.Implementation.ParallelTermination dummy,
                        TorneTec.Hbc.Data.Access access)
        {
            return ((TorneTec.Hbc.Data.IAccessorAccess)(access.DataAspect)).GetDataAccessor<bool>("IsOfRole", "ParallelTermination");
        }

        /// <summary>
        /// Starts the TriggerSourceProperty accessors: Name, two int type keys, Number, Medium and
        /// a list of trigger types.
        /// </summary>
        public static TorneTec.Hbc.Data.IDataAccessor<string> Name(
                        this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.TriggerSourceProperty dummy,
                        TorneTec.Hbc.Data.Access access)
        {
            return ((TorneTec.Hbc.Data.IAccessorAccess)(access.DataAspect)).GetDataAccessor<string>("Name");
        }

        public static TorneTec.Hbc.Data.IDataAccessor<int> HardwareFunctionalityType(
                        this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.TriggerSourceProperty dummy,
                        TorneTec.Hbc.Data.Access access)
        {
            return ((TorneTec.Hbc.Data.IAccessorAccess)(access.DataAspect)).GetDataAccessor<int>("HardwareFunctionalityType");
        }

        /// <summary>
        /// HardwareFunctionType is a separate key from HardwareFunctionalityType, though both are
        /// int and the names differ by only a few letters. Each method requests exactly its own
        /// string, so mixing them up changes which property is asked for.
        /// </summary>
        public static TorneTec.Hbc.Data.IDataAccessor<int> HardwareFunctionType(
                        this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.TriggerSourceProperty dummy,
                        TorneTec.Hbc.Data.Access access)
        {
            return ((TorneTec.Hbc.Data.IAccessorAccess)(access.DataAspect)).GetDataAccessor<int>("HardwareFunctionType");
        }

        /// <summary>
        /// Number is requested as int and Medium as uint. TriggerSinkProperty sends the same two
        /// requests.
        /// </summary>
        public static TorneTec.Hbc.Data.IDataAccessor<int> Number(
                        this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.TriggerSourceProperty dummy,
                        TorneTec.Hbc.Data.Access access)
        {
            return ((TorneTec.Hbc.Data.IAccessorAccess)(access.DataAspect)).GetDataAccessor<int>("Number");
        }

        public static TorneTec.Hbc.Data.IDataAccessor<uint> Medium(
                        this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.TriggerSourceProperty dummy,
                        TorneTec.Hbc.Data.Access access)
        {
            return ((TorneTec.Hbc.Data.IAccessorAccess)(access.DataAspect)).GetDataAccessor<uint>("Medium");
        }

        /// <summary>
        /// TriggerTypes is an IList&lt;int&gt; accessor, the one request TriggerSourceProperty
        /// makes that TriggerSinkProperty does not.
        /// </summary>
        public static TorneTec.Hbc.Data.IDataAccessor<System.Collections.Generic.IList<int>> TriggerTypes(
                        this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.TriggerSourceProperty dummy,
                        TorneTec.Hbc.Data.Access access)
        {
            return ((TorneTec.Hbc.Data.IAccessorAccess)(access.DataAspect)).GetDataAccessor<System.Collections.Generic.IList<int>>("TriggerTypes");
        }

        /// <summary>
        /// Role check for TriggerSource.
        /// </summary>
        public static TorneTec.Hbc.Data.IDataAccessor<bool> IsOfRole(
                        this torneTec.Common.CorePlatformManagement.DataAccess.Extensions.PropertyAndAssociationExtensions.Implementation.TriggerSource dummy,
                        TorneTec.Hbc.Data.Access access)
        {
            return ((TorneTec.Hbc.Data.IAccessorAccess)(access.DataAspect)).GetDataAccessor<bool>("IsOfRole", "TriggerSource");
        }

        /// <summary>
        /// Starts the TriggerSinkProperty accessors. They match the TriggerSource set key for key
        /// and type, except that there is no TriggerTypes accessor.
        /// </summary>
        public static TorneTec.Hbc.Data.IDataAccessor<string> Name(
                        this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.TriggerSinkProperty dummy,
                        TorneTec.Hbc.Data.Access access)
        {
            return ((TorneTec.Hbc.Data.IAccessorAccess)(access.DataAspect)).GetDataAccessor<string>("Name");
        }

        public static TorneTec.Hbc.Data.IDataAccessor<int> HardwareFunctionalityType(
                        this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.TriggerSinkProperty dummy,
                        TorneTec.Hbc.Data.Access access)
        {
            return ((TorneTec.Hbc.Data.IAccessorAccess)(access.DataAspect)).GetDataAccessor<int>("HardwareFunctionalityType");
        }

        /// <summary>
        /// HardwareFunctionType is requested alongside HardwareFunctionalityType here too, as two
        /// separate int accessors.
        /// </summary>
        public static TorneTec.Hbc.Data.IDataAccessor<int> HardwareFunctionType(
                        this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.TriggerSinkProperty dummy,
                        TorneTec.Hbc.Data.Access access)
        {
            return ((TorneTec.Hbc.Data.IAccessorAccess)(access.DataAspect)).GetDataAccessor<int>("HardwareFunctionType");
        }

        public static TorneTec.Hbc.Data.IDataAccessor<int> Number(
                        this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.TriggerSinkProperty dummy,
                        TorneTec.Hbc.Data.Access access)
        {
            return ((TorneTec.Hbc.Data.IAccessorAccess)(access.DataAspect)).GetDataAccessor<int>("Number");
        }

        public static TorneTec.Hbc.Data.IDataAccessor<uint> Medium(
                        this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.TriggerSinkProperty dummy,
                        TorneTec.Hbc.Data.Access access)
        {
            return ((TorneTec.Hbc.Data.IAccessorAccess)(access.DataAspect)).GetDataAccessor<uint>("Medium");
        }

        /// <summary>
        /// Role check for TriggerSink, the last overload in this part of the class. It follows the
        /// same pattern: a fixed "IsOfRole" key, the role name as the second argument and a bool
        /// type argument.
        /// </summary>
        public static TorneTec.Hbc.Data.IDataAccessor<bool> IsOfRole(
                        this torneTec.Common.CorePlatformManagement.DataAccess.Extensions.PropertyAndAssociationExtensions.Implementation.TriggerSink dummy,
                        TorneTec.Hbc.Data.Access access)
        {
            return ((TorneTec.Hbc.Data.IAccessorAccess)(access.DataAspect)).GetDataAccessor<bool>("IsOfRole", "TriggerSink");
        }
    }
}
