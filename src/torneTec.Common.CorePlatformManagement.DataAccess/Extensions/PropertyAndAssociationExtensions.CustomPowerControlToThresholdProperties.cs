#pragma warning disable CS8019  // disable warning for unused using's
using System;
using torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface;
using TorneTec.Hbc.Data;
using static torneTec.Common.CorePlatformManagement.DataAccess.Extensions.PropertyAndAssociationExtensions.Implementation;
using System.CodeDom.Compiler;
#pragma warning restore CS8019

namespace torneTec.Common.CorePlatformManagement.DataAccess.Extensions {
    ///<summary>
    /// Provides access to roles properties, classified associates, adapters
    /// and list data value conversion.
    ///</summary>
    public static partial class PropertyAndAssociationExtensions {
            #region Class extensions for CustomPowerControlProperty

       
        /// <summary>
        /// Property extension for MaximumVoltage property of CustomPowerControlProperty Class
        /// </summary>
        /// <returns name="returnValue">data access object</returns>
        public static global::TorneTec.Hbc.Data.IDataAccessor<double> MaximumVoltage(this CustomPowerControlProperty dummy, global::TorneTec.Hbc.Data.Access access) {
            // Which object's value is reached depends only on access and its DataAspect, never on
            // dummy, which stays unused. The literal "MaximumVoltage" must equal the stored
            // property name exactly, because nothing here checks it at compile time. The accessor
            // is typed double, so the stored value has to be readable as that type.
            return access.DataAspect.GetDataAccessor<double>("MaximumVoltage");
        }

        /// <summary>
        /// Property extension for MaximumCurrent property of CustomPowerControlProperty Class
        /// </summary>
        /// <returns name="returnValue">data access object</returns>
        public static global::TorneTec.Hbc.Data.IDataAccessor<double> MaximumCurrent(this CustomPowerControlProperty dummy, global::TorneTec.Hbc.Data.Access access) {
            // The key "MaximumCurrent" is a plain string. Renaming this method leaves the lookup
            // unchanged, and renaming the string without matching the data breaks the lookup while
            // still compiling.
            return access.DataAspect.GetDataAccessor<double>("MaximumCurrent");
        }

        /// <summary>
        /// Property extension for ModelType property of CustomPowerControlProperty Class
        /// </summary>
        /// <returns name="returnValue">data access object</returns>
        public static global::TorneTec.Hbc.Data.IDataAccessor<string> ModelType(this CustomPowerControlProperty dummy, global::TorneTec.Hbc.Data.Access access) {
            // ModelType is typed string, so a reader of this accessor should be prepared for a
            // null reference as well as text.
            return access.DataAspect.GetDataAccessor<string>("ModelType");
        }

        /// <summary>
        /// Property extension for ControlRange property of CustomPowerControlProperty Class
        /// </summary>
        /// <returns name="returnValue">data access object</returns>
        public static global::TorneTec.Hbc.Data.IDataAccessor<double> ControlRange(this CustomPowerControlProperty dummy, global::TorneTec.Hbc.Data.Access access) {
            // ControlRange is a single double here, while ranges on other roles in this file are a
            // pair of doubles. Callers should not expect a pair for this role.
            return access.DataAspect.GetDataAccessor<double>("ControlRange");
        }

        /// <summary>
        /// Property extension for IsPSEnabled property of CustomPowerControlProperty Class
        /// </summary>
        /// <returns name="returnValue">data access object</returns>
        public static global::TorneTec.Hbc.Data.IDataAccessor<bool?> IsPSEnabled(this CustomPowerControlProperty dummy, global::TorneTec.Hbc.Data.Access access) {
            // The accessor type is bool? rather than bool, so callers get three states: true,
            // false and no value. Reading it as a plain bool has to decide what null means,
            // because null is not the same as false.
            return access.DataAspect.GetDataAccessor<bool?>("IsPSEnabled");
        }


        /// <summary>
        /// Checks if object is of role CustomPowerControlProperty
        /// </summary>
        /// <returns name="returnValue">data access object</returns>
        public static global::TorneTec.Hbc.Data.IDataAccessor<bool> IsOfRole(this Implementation.CustomPowerControl dummy, global::TorneTec.Hbc.Data.Access access) {
            // The dummy argument is never read, so a null instance works; its static type only
            // picks this overload. The role name goes as a second argument to the same "IsOfRole"
            // key, so the string must match the role's exact spelling. It is "CustomPowerControl",
            // without the "Property" suffix the region title uses.
            return access.DataAspect.GetDataAccessor<bool>("IsOfRole", "CustomPowerControl");
        }


        #endregion // extensions for CustomPowerControlProperty


        #region Class extensions for PulseInProperty

       
        /// <summary>
        /// Property extension for Name property of PulseInProperty Class
        /// </summary>
        /// <returns name="returnValue">data access object</returns>
        public static global::TorneTec.Hbc.Data.IDataAccessor<string> Name(this PulseInProperty dummy, global::TorneTec.Hbc.Data.Access access) {
            // "Name" is the same key used by every role in this file. The overloads differ only in
            // receiver type, so the data for this role comes from the access passed in, not from
            // the key.
            return access.DataAspect.GetDataAccessor<string>("Name");
        }

        /// <summary>
        /// Property extension for HardwareFunctionalityType property of PulseInProperty Class
        /// </summary>
        /// <returns name="returnValue">data access object</returns>
        public static global::TorneTec.Hbc.Data.IDataAccessor<int> HardwareFunctionalityType(this PulseInProperty dummy, global::TorneTec.Hbc.Data.Access access) {
            // HardwareFunctionalityType is exposed as a raw int. This code gives no meaning to the
            // individual numbers, so comparisons belong to the caller.
            return access.DataAspect.GetDataAccessor<int>("HardwareFunctionalityType");
        }

        /// <summary>
        /// Property extension for MaximumEdgeNumber property of PulseInProperty Class
        /// </summary>
        /// <returns name="returnValue">data access object</returns>
        public static global::TorneTec.Hbc.Data.IDataAccessor<uint> MaximumEdgeNumber(this PulseInProperty dummy, global::TorneTec.Hbc.Data.Access access) {
            // MaximumEdgeNumber is uint, so it can never be negative. Arithmetic on it that goes
            // below zero wraps around instead of going negative, for example 0u - 1 becomes
            // 4294967295.
            return access.DataAspect.GetDataAccessor<uint>("MaximumEdgeNumber");
        }

        /// <summary>
        /// Property extension for MaximumEdgeCount property of PulseInProperty Class
        /// </summary>
        /// <returns name="returnValue">data access object</returns>
        public static global::TorneTec.Hbc.Data.IDataAccessor<uint> MaximumEdgeCount(this PulseInProperty dummy, global::TorneTec.Hbc.Data.Access access) {
            // MaximumEdgeCount is a separate key from MaximumEdgeNumber, though both are uint. The
            // two strings must not be swapped when edited.
            return access.DataAspect.GetDataAccessor<uint>("MaximumEdgeCount");
        }


        /// <summary>
        /// Checks if object is of role PulseInProperty
        /// </summary>
        /// <returns name="returnValue">data access object</returns>
        public static global::TorneTec.Hbc.Data.IDataAccessor<bool> IsOfRole(this Implementation.PulseIn dummy, global::TorneTec.Hbc.Data.Access access) {
            // As with the other role checks, only the second argument "PulseIn" tells this check
            // apart from the other roles. Copying this method for a new role without changing that
            // string would silently test the wrong role. The result is an accessor, so the role is
            // only evaluated when a caller reads it through access.
            return access.DataAspect.GetDataAccessor<bool>("IsOfRole", "PulseIn");
        }


        #endregion // extensions for PulseInProperty


        #region Class extensions for PulseOutProperty

       
        /// <summary>
        /// Property extension for Name property of PulseOutProperty Class
        /// </summary>
        /// <returns name="returnValue">data access object</returns>
        public static global::TorneTec.Hbc.Data.IDataAccessor<string> Name(this PulseOutProperty dummy, global::TorneTec.Hbc.Data.Access access) {
            // The PulseOut "Name" uses the same string key as the other roles. The receiver type
            // only controls which overload compiles.
            return access.DataAspect.GetDataAccessor<string>("Name");
        }

        /// <summary>
        /// Property extension for HardwareFunctionalityType property of PulseOutProperty Class
        /// </summary>
        /// <returns name="returnValue">data access object</returns>
        public static global::TorneTec.Hbc.Data.IDataAccessor<int> HardwareFunctionalityType(this PulseOutProperty dummy, global::TorneTec.Hbc.Data.Access access) {
            // This accessor is int-typed, the same as on the other roles that have
            // HardwareFunctionalityType.
            return access.DataAspect.GetDataAccessor<int>("HardwareFunctionalityType");
        }

        /// <summary>
        /// Property extension for PulseDelay property of PulseOutProperty Class
        /// </summary>
        /// <returns name="returnValue">data access object</returns>
        public static global::TorneTec.Hbc.Data.IDataAccessor<Tuple<double,double>> PulseDelay(this PulseOutProperty dummy, global::TorneTec.Hbc.Data.Access access) {
            // PulseDelay is a pair of doubles, paired with a separate scalar DefaultPulseDelay.
            // Tuple is a reference type, so the accessor's value may be null instead of a pair.
            return access.DataAspect.GetDataAccessor<Tuple<double,double>>("PulseDelay");
        }

        /// <summary>
        /// Property extension for DefaultPulseDelay property of PulseOutProperty Class
        /// </summary>
        /// <returns name="returnValue">data access object</returns>
        public static global::TorneTec.Hbc.Data.IDataAccessor<double> DefaultPulseDelay(this PulseOutProperty dummy, global::TorneTec.Hbc.Data.Access access) {
            // DefaultPulseDelay is a single double kept under its own key. This code does not
            // check that it lies within the PulseDelay pair.
            return access.DataAspect.GetDataAccessor<double>("DefaultPulseDelay");
        }

        /// <summary>
        /// Property extension for PulseLength property of PulseOutProperty Class
        /// </summary>
        /// <returns name="returnValue">data access object</returns>
        public static global::TorneTec.Hbc.Data.IDataAccessor<Tuple<double,double>> PulseLength(this PulseOutProperty dummy, global::TorneTec.Hbc.Data.Access access) {
            // PulseLength follows the same pair-plus-default pattern as PulseDelay. Item1 and
            // Item2 are read by position, so swapping them changes meaning.
            return access.DataAspect.GetDataAccessor<Tuple<double,double>>("PulseLength");
        }

        /// <summary>
        /// Property extension for DefaultPulseLength property of PulseOutProperty Class
        /// </summary>
        /// <returns name="returnValue">data access object</returns>
        public static global::TorneTec.Hbc.Data.IDataAccessor<double> DefaultPulseLength(this PulseOutProperty dummy, global::TorneTec.Hbc.Data.Access access) {
            // DefaultPulseLength is a scalar double that is independent of the PulseLength pair
            // here.
            return access.DataAspect.GetDataAccessor<double>("DefaultPulseLength");
        }


        /// <summary>
        /// Checks if object is of role PulseOutProperty
        /// </summary>
        /// <returns name="returnValue">data access object</returns>
        public static global::TorneTec.Hbc.Data.IDataAccessor<bool> IsOfRole(this Implementation.PulseOut dummy, global::TorneTec.Hbc.Data.Access access) {
            // The receiver type Implementation.PulseOut and the string "PulseOut" must stay
            // paired. The overload is chosen by the receiver type, but the lookup is driven only
            // by the string.
            return access.DataAspect.GetDataAccessor<bool>("IsOfRole", "PulseOut");
        }


        #endregion // extensions for PulseOutProperty


        #region Class extensions for RsimProperty

       
        /// <summary>
        /// Property extension for Name property of RsimProperty Class
        /// </summary>
        /// <returns name="returnValue">data access object</returns>
        public static global::TorneTec.Hbc.Data.IDataAccessor<string> Name(this RsimProperty dummy, global::TorneTec.Hbc.Data.Access access) {
            // The Rsim "Name" uses the shared "Name" key like the other roles.
            return access.DataAspect.GetDataAccessor<string>("Name");
        }

        /// <summary>
        /// Property extension for HardwareFunctionalityType property of RsimProperty Class
        /// </summary>
        /// <returns name="returnValue">data access object</returns>
        public static global::TorneTec.Hbc.Data.IDataAccessor<int> HardwareFunctionalityType(this RsimProperty dummy, global::TorneTec.Hbc.Data.Access access) {
            // HardwareFunctionalityType is an int, as on the other roles.
            return access.DataAspect.GetDataAccessor<int>("HardwareFunctionalityType");
        }

        /// <summary>
        /// Property extension for ElectricalInterfaceType property of RsimProperty Class
        /// </summary>
        /// <returns name="returnValue">data access object</returns>
        public static global::TorneTec.Hbc.Data.IDataAccessor<int> ElectricalInterfaceType(this RsimProperty dummy, global::TorneTec.Hbc.Data.Access access) {
            // ElectricalInterfaceType is a raw int that only Rsim exposes in this file. Its values
            // are interpreted elsewhere.
            return access.DataAspect.GetDataAccessor<int>("ElectricalInterfaceType");
        }

        /// <summary>
        /// Property extension for Range property of RsimProperty Class
        /// </summary>
        /// <returns name="returnValue">data access object</returns>
        public static global::TorneTec.Hbc.Data.IDataAccessor<Tuple<double,double>> Range(this RsimProperty dummy, global::TorneTec.Hbc.Data.Access access) {
            // Range is a pair of doubles under the key "Range". No default accessor exists for it,
            // unlike the SENT and pulse pairs.
            return access.DataAspect.GetDataAccessor<Tuple<double,double>>("Range");
        }


        /// <summary>
        /// Checks if object is of role RsimProperty
        /// </summary>
        /// <returns name="returnValue">data access object</returns>
        public static global::TorneTec.Hbc.Data.IDataAccessor<bool> IsOfRole(this Implementation.Rsim dummy, global::TorneTec.Hbc.Data.Access access) {
            // The role string "Rsim" is case-sensitive as far as this code is concerned. It is
            // passed through unchanged, so it has to match the name the data aspect registers.
            return access.DataAspect.GetDataAccessor<bool>("IsOfRole", "Rsim");
        }


        #endregion // extensions for RsimProperty


        #region Class extensions for SentInProperty

       
        /// <summary>
        /// Property extension for Name property of SentInProperty Class
        /// </summary>
        /// <returns name="returnValue">data access object</returns>
        public static global::TorneTec.Hbc.Data.IDataAccessor<string> Name(this SentInProperty dummy, global::TorneTec.Hbc.Data.Access access) {
            // The SentIn "Name" uses the shared key, the same as on the other roles.
            return access.DataAspect.GetDataAccessor<string>("Name");
        }

        /// <summary>
        /// Property extension for HardwareFunctionalityType property of SentInProperty Class
        /// </summary>
        /// <returns name="returnValue">data access object</returns>
        public static global::TorneTec.Hbc.Data.IDataAccessor<int> HardwareFunctionalityType(this SentInProperty dummy, global::TorneTec.Hbc.Data.Access access) {
            // HardwareFunctionalityType is int-typed, the same on every role.
            return access.DataAspect.GetDataAccessor<int>("HardwareFunctionalityType");
        }

        /// <summary>
        /// Property extension for HighTicksSync property of SentInProperty Class
        /// </summary>
        /// <returns name="returnValue">data access object</returns>
        public static global::TorneTec.Hbc.Data.IDataAccessor<Tuple<uint,uint>> HighTicksSync(this SentInProperty dummy, global::TorneTec.Hbc.Data.Access access) {
            // HighTicksSync is a pair of uint values and has a matching scalar default. Both
            // elements are unsigned, so neither can be negative.
            return access.DataAspect.GetDataAccessor<Tuple<uint,uint>>("HighTicksSync");
        }

        /// <summary>
        /// Property extension for DefaultHighTicksSync property of SentInProperty Class
        /// </summary>
        /// <returns name="returnValue">data access object</returns>
        public static global::TorneTec.Hbc.Data.IDataAccessor<uint> DefaultHighTicksSync(this SentInProperty dummy, global::TorneTec.Hbc.Data.Access access) {
            // DefaultHighTicksSync is uint. Nothing here relates it to the HighTicksSync pair.
            return access.DataAspect.GetDataAccessor<uint>("DefaultHighTicksSync");
        }

        /// <summary>
        /// Property extension for HighTicksZeroNibble property of SentInProperty Class
        /// </summary>
        /// <returns name="returnValue">data access object</returns>
        public static global::TorneTec.Hbc.Data.IDataAccessor<Tuple<uint,uint>> HighTicksZeroNibble(this SentInProperty dummy, global::TorneTec.Hbc.Data.Access access) {
            // HighTicksZeroNibble is a uint pair with its own default key, the same pattern as
            // HighTicksSync.
            return access.DataAspect.GetDataAccessor<Tuple<uint,uint>>("HighTicksZeroNibble");
        }

        /// <summary>
        /// Property extension for DefaultHighTicksZeroNibble property of SentInProperty Class
        /// </summary>
        /// <returns name="returnValue">data access object</returns>
        public static global::TorneTec.Hbc.Data.IDataAccessor<uint> DefaultHighTicksZeroNibble(this SentInProperty dummy, global::TorneTec.Hbc.Data.Access access) {
            // DefaultHighTicksZeroNibble is the scalar uint matching the pair above.
            return access.DataAspect.GetDataAccessor<uint>("DefaultHighTicksZeroNibble");
        }

        /// <summary>
        /// Property extension for LowTicks property of SentInProperty Class
        /// </summary>
        /// <returns name="returnValue">data access object</returns>
        public static global::TorneTec.Hbc.Data.IDataAccessor<Tuple<uint,uint>> LowTicks(this SentInProperty dummy, global::TorneTec.Hbc.Data.Access access) {
            // LowTicks is a uint pair, stored separately from the high-tick pairs.
            return access.DataAspect.GetDataAccessor<Tuple<uint,uint>>("LowTicks");
        }

        /// <summary>
        /// Property extension for DefaultLowTicks property of SentInProperty Class
        /// </summary>
        /// <returns name="returnValue">data access object</returns>
        public static global::TorneTec.Hbc.Data.IDataAccessor<uint> DefaultLowTicks(this SentInProperty dummy, global::TorneTec.Hbc.Data.Access access) {
            // DefaultLowTicks is a uint scalar.
            return access.DataAspect.GetDataAccessor<uint>("DefaultLowTicks");
        }

        /// <summary>
        /// Property extension for Nibble property of SentInProperty Class
        /// </summary>
        /// <returns name="returnValue">data access object</returns>
        public static global::TorneTec.Hbc.Data.IDataAccessor<Tuple<int,int>> Nibble(this SentInProperty dummy, global::TorneTec.Hbc.Data.Access access) {
            // Nibble is an int pair, signed unlike the tick pairs, so its elements may be
            // negative. It must not be treated as uint.
            return access.DataAspect.GetDataAccessor<Tuple<int,int>>("Nibble");
        }

        /// <summary>
        /// Property extension for DefaultNibble property of SentInProperty Class
        /// </summary>
        /// <returns name="returnValue">data access object</returns>
        public static global::TorneTec.Hbc.Data.IDataAccessor<int> DefaultNibble(this SentInProperty dummy, global::TorneTec.Hbc.Data.Access access) {
            // DefaultNibble is int, which keeps it in line with the signed Nibble pair.
            return access.DataAspect.GetDataAccessor<int>("DefaultNibble");
        }

        /// <summary>
        /// Property extension for NibblesPerMessage property of SentInProperty Class
        /// </summary>
        /// <returns name="returnValue">data access object</returns>
        public static global::TorneTec.Hbc.Data.IDataAccessor<Tuple<uint,uint>> NibblesPerMessage(this SentInProperty dummy, global::TorneTec.Hbc.Data.Access access) {
            // NibblesPerMessage is a uint pair with a scalar default.
            return access.DataAspect.GetDataAccessor<Tuple<uint,uint>>("NibblesPerMessage");
        }

        /// <summary>
        /// Property extension for DefaultNibblesPerMessage property of SentInProperty Class
        /// </summary>
        /// <returns name="returnValue">data access object</returns>
        public static global::TorneTec.Hbc.Data.IDataAccessor<uint> DefaultNibblesPerMessage(this SentInProperty dummy, global::TorneTec.Hbc.Data.Access access) {
            // DefaultNibblesPerMessage is uint.
            return access.DataAspect.GetDataAccessor<uint>("DefaultNibblesPerMessage");
        }

        /// <summary>
        /// Property extension for TickPeriod property of SentInProperty Class
        /// </summary>
        /// <returns name="returnValue">data access object</returns>
        public static global::TorneTec.Hbc.Data.IDataAccessor<Tuple<double,double>> TickPeriod(this SentInProperty dummy, global::TorneTec.Hbc.Data.Access access) {
            // TickPeriod is a pair of doubles with a scalar default.
            return access.DataAspect.GetDataAccessor<Tuple<double,double>>("TickPeriod");
        }

        /// <summary>
        /// Property extension for DefaultTickPeriod property of SentInProperty Class
        /// </summary>
        /// <returns name="returnValue">data access object</returns>
        public static global::TorneTec.Hbc.Data.IDataAccessor<double> DefaultTickPeriod(this SentInProperty dummy, global::TorneTec.Hbc.Data.Access access) {
            // DefaultTickPeriod is a double scalar.
            return access.DataAspect.GetDataAccessor<double>("DefaultTickPeriod");
        }

        /// <summary>
        /// Property extension for TickPeriodNominal property of SentInProperty Class
        /// </summary>
        /// <returns name="returnValue">data access object</returns>
        public static global::TorneTec.Hbc.Data.IDataAccessor<Tuple<double,double>> TickPeriodNominal(this SentInProperty dummy, global::TorneTec.Hbc.Data.Access access) {
            // TickPeriodNominal is a pair of doubles but has no default key, and only SentIn has
            // it.
            return access.DataAspect.GetDataAccessor<Tuple<double,double>>("TickPeriodNominal");
        }

        /// <summary>
        /// Property extension for TickPeriodTolerance property of SentInProperty Class
        /// </summary>
        /// <returns name="returnValue">data access object</returns>
        public static global::TorneTec.Hbc.Data.IDataAccessor<Tuple<double,double>> TickPeriodTolerance(this SentInProperty dummy, global::TorneTec.Hbc.Data.Access access) {
            // TickPeriodTolerance is a pair of doubles. Its default follows on the next accessor,
            // and only SentIn has these.
            return access.DataAspect.GetDataAccessor<Tuple<double,double>>("TickPeriodTolerance");
        }

        /// <summary>
        /// Property extension for DefaultTickPeriodTolerance property of SentInProperty Class
        /// </summary>
        /// <returns name="returnValue">data access object</returns>
        public static global::TorneTec.Hbc.Data.IDataAccessor<double> DefaultTickPeriodTolerance(this SentInProperty dummy, global::TorneTec.Hbc.Data.Access access) {
            // DefaultTickPeriodTolerance is a double scalar.
            return access.DataAspect.GetDataAccessor<double>("DefaultTickPeriodTolerance");
        }

        /// <summary>
        /// Property extension for PauseValue property of SentInProperty Class
        /// </summary>
        /// <returns name="returnValue">data access object</returns>
        public static global::TorneTec.Hbc.Data.IDataAccessor<Tuple<int,int>> PauseValue(this SentInProperty dummy, global::TorneTec.Hbc.Data.Access access) {
            // PauseValue is an int pair with no default accessor.
            return access.DataAspect.GetDataAccessor<Tuple<int,int>>("PauseValue");
        }

        /// <summary>
        /// Property extension for MaximumMessageCount property of SentInProperty Class
        /// </summary>
        /// <returns name="returnValue">data access object</returns>
        public static global::TorneTec.Hbc.Data.IDataAccessor<Tuple<uint,uint>> MaximumMessageCount(this SentInProperty dummy, global::TorneTec.Hbc.Data.Access access) {
            // MaximumMessageCount is a uint pair, not a single maximum. Callers pick an element by
            // position.
            return access.DataAspect.GetDataAccessor<Tuple<uint,uint>>("MaximumMessageCount");
        }

        /// <summary>
        /// Property extension for PulseCount property of SentInProperty Class
        /// </summary>
        /// <returns name="returnValue">data access object</returns>
        public static global::TorneTec.Hbc.Data.IDataAccessor<uint> PulseCount(this SentInProperty dummy, global::TorneTec.Hbc.Data.Access access) {
            // PulseCount is a single uint here, not a pair.
            return access.DataAspect.GetDataAccessor<uint>("PulseCount");
        }

        /// <summary>
        /// Property extension for TimeoutMax property of SentInProperty Class
        /// </summary>
        /// <returns name="returnValue">data access object</returns>
        public static global::TorneTec.Hbc.Data.IDataAccessor<double> TimeoutMax(this SentInProperty dummy, global::TorneTec.Hbc.Data.Access access) {
            // TimeoutMax is a double, and only SentIn exposes it among the roles in this file.
            return access.DataAspect.GetDataAccessor<double>("TimeoutMax");
        }


        /// <summary>
        /// Checks if object is of role SentInProperty
        /// </summary>
        /// <returns name="returnValue">data access object</returns>
        public static global::TorneTec.Hbc.Data.IDataAccessor<bool> IsOfRole(this Implementation.SentIn dummy, global::TorneTec.Hbc.Data.Access access) {
            // The SentIn role check uses the key "SentIn". Renaming the Implementation.SentIn type
            // does not change the string, so the two can drift apart unnoticed.
            return access.DataAspect.GetDataAccessor<bool>("IsOfRole", "SentIn");
        }


        #endregion // extensions for SentInProperty


        #region Class extensions for SentOutProperty

       
        /// <summary>
        /// Property extension for Name property of SentOutProperty Class
        /// </summary>
        /// <returns name="returnValue">data access object</returns>
        public static global::TorneTec.Hbc.Data.IDataAccessor<string> Name(this SentOutProperty dummy, global::TorneTec.Hbc.Data.Access access) {
            // The SentOut "Name" uses the shared key, as on the other roles.
            return access.DataAspect.GetDataAccessor<string>("Name");
        }

        /// <summary>
        /// Property extension for HardwareFunctionalityType property of SentOutProperty Class
        /// </summary>
        /// <returns name="returnValue">data access object</returns>
        public static global::TorneTec.Hbc.Data.IDataAccessor<int> HardwareFunctionalityType(this SentOutProperty dummy, global::TorneTec.Hbc.Data.Access access) {
            // HardwareFunctionalityType is int-typed here as well.
            return access.DataAspect.GetDataAccessor<int>("HardwareFunctionalityType");
        }

        /// <summary>
        /// Property extension for HighTicksSync property of SentOutProperty Class
        /// </summary>
        /// <returns name="returnValue">data access object</returns>
        public static global::TorneTec.Hbc.Data.IDataAccessor<Tuple<uint,uint>> HighTicksSync(this SentOutProperty dummy, global::TorneTec.Hbc.Data.Access access) {
            // The SentOut tick accessors reuse the SentIn key strings exactly. Only the receiver
            // type differs.
            return access.DataAspect.GetDataAccessor<Tuple<uint,uint>>("HighTicksSync");
        }

        /// <summary>
        /// Property extension for DefaultHighTicksSync property of SentOutProperty Class
        /// </summary>
        /// <returns name="returnValue">data access object</returns>
        public static global::TorneTec.Hbc.Data.IDataAccessor<uint> DefaultHighTicksSync(this SentOutProperty dummy, global::TorneTec.Hbc.Data.Access access) {
            return access.DataAspect.GetDataAccessor<uint>("DefaultHighTicksSync");
        }

        /// <summary>
        /// Property extension for HighTicksZeroNibble property of SentOutProperty Class
        /// </summary>
        /// <returns name="returnValue">data access object</returns>
        public static global::TorneTec.Hbc.Data.IDataAccessor<Tuple<uint,uint>> HighTicksZeroNibble(this SentOutProperty dummy, global::TorneTec.Hbc.Data.Access access) {
            return access.DataAspect.GetDataAccessor<Tuple<uint,uint>>("HighTicksZeroNibble");
        }

        /// <summary>
        /// Property extension for DefaultHighTicksZeroNibble property of SentOutProperty Class
        /// </summary>
        /// <returns name="returnValue">data access object</returns>
        public static global::TorneTec.Hbc.Data.IDataAccessor<uint> DefaultHighTicksZeroNibble(this SentOutProperty dummy, global::TorneTec.Hbc.Data.Access access) {
            return access.DataAspect.GetDataAccessor<uint>("DefaultHighTicksZeroNibble");
        }

        /// <summary>
        /// Property extension for LowTicks property of SentOutProperty Class
        /// </summary>
        /// <returns name="returnValue">data access object</returns>
        public static global::TorneTec.Hbc.Data.IDataAccessor<Tuple<uint,uint>> LowTicks(this SentOutProperty dummy, global::TorneTec.Hbc.Data.Access access) {
            // LowTicks is a uint pair, the same as on SentIn.
            return access.DataAspect.GetDataAccessor<Tuple<uint,uint>>("LowTicks");
        }

        /// <summary>
        /// Property extension for DefaultLowTicks property of SentOutProperty Class
        /// </summary>
        /// <returns name="returnValue">data access object</returns>
        public static global::TorneTec.Hbc.Data.IDataAccessor<uint> DefaultLowTicks(this SentOutProperty dummy, global::TorneTec.Hbc.Data.Access access) {
            return access.DataAspect.GetDataAccessor<uint>("DefaultLowTicks");
        }

        /// <summary>
        /// Property extension for Nibble property of SentOutProperty Class
        /// </summary>
        /// <returns name="returnValue">data access object</returns>
        public static global::TorneTec.Hbc.Data.IDataAccessor<Tuple<int,int>> Nibble(this SentOutProperty dummy, global::TorneTec.Hbc.Data.Access access) {
            // Nibble is a signed int pair, the same as on SentIn.
            return access.DataAspect.GetDataAccessor<Tuple<int,int>>("Nibble");
        }

        /// <summary>
        /// Property extension for DefaultNibble property of SentOutProperty Class
        /// </summary>
        /// <returns name="returnValue">data access object</returns>
        public static global::TorneTec.Hbc.Data.IDataAccessor<int> DefaultNibble(this SentOutProperty dummy, global::TorneTec.Hbc.Data.Access access) {
            return access.DataAspect.GetDataAccessor<int>("DefaultNibble");
        }

        /// <summary>
        /// Property extension for NibblesPerMessage property of SentOutProperty Class
        /// </summary>
        /// <returns name="returnValue">data access object</returns>
        public static global::TorneTec.Hbc.Data.IDataAccessor<Tuple<uint,uint>> NibblesPerMessage(this SentOutProperty dummy, global::TorneTec.Hbc.Data.Access access) {
            return access.DataAspect.GetDataAccessor<Tuple<uint,uint>>("NibblesPerMessage");
        }

        /// <summary>
        /// Property extension for DefaultNibblesPerMessage property of SentOutProperty Class
        /// </summary>
        /// <returns name="returnValue">data access object</returns>
        public static global::TorneTec.Hbc.Data.IDataAccessor<uint> DefaultNibblesPerMessage(this SentOutProperty dummy, global::TorneTec.Hbc.Data.Access access) {
            return access.DataAspect.GetDataAccessor<uint>("DefaultNibblesPerMessage");
        }

        /// <summary>
        /// Property extension for TickPeriod property of SentOutProperty Class
        /// </summary>
        /// <returns name="returnValue">data access object</returns>
        public static global::TorneTec.Hbc.Data.IDataAccessor<Tuple<double,double>> TickPeriod(this SentOutProperty dummy, global::TorneTec.Hbc.Data.Access access) {
            // TickPeriod is a pair of doubles. SentOut has no Nominal, Tolerance or TimeoutMax
            // keys.
            return access.DataAspect.GetDataAccessor<Tuple<double,double>>("TickPeriod");
        }

        /// <summary>
        /// Property extension for DefaultTickPeriod property of SentOutProperty Class
        /// </summary>
        /// <returns name="returnValue">data access object</returns>
        public static global::TorneTec.Hbc.Data.IDataAccessor<double> DefaultTickPeriod(this SentOutProperty dummy, global::TorneTec.Hbc.Data.Access access) {
            return access.DataAspect.GetDataAccessor<double>("DefaultTickPeriod");
        }

        /// <summary>
        /// Property extension for PauseValue property of SentOutProperty Class
        /// </summary>
        /// <returns name="returnValue">data access object</returns>
        public static global::TorneTec.Hbc.Data.IDataAccessor<Tuple<int,int>> PauseValue(this SentOutProperty dummy, global::TorneTec.Hbc.Data.Access access) {
            // PauseValue is an int pair with no default.
            return access.DataAspect.GetDataAccessor<Tuple<int,int>>("PauseValue");
        }

        /// <summary>
        /// Property extension for MaximumMessageCount property of SentOutProperty Class
        /// </summary>
        /// <returns name="returnValue">data access object</returns>
        public static global::TorneTec.Hbc.Data.IDataAccessor<Tuple<uint,uint>> MaximumMessageCount(this SentOutProperty dummy, global::TorneTec.Hbc.Data.Access access) {
            // MaximumMessageCount is a uint pair.
            return access.DataAspect.GetDataAccessor<Tuple<uint,uint>>("MaximumMessageCount");
        }

        /// <summary>
        /// Property extension for PulseCount property of SentOutProperty Class
        /// </summary>
        /// <returns name="returnValue">data access object</returns>
        public static global::TorneTec.Hbc.Data.IDataAccessor<uint> PulseCount(this SentOutProperty dummy, global::TorneTec.Hbc.Data.Access access) {
            // PulseCount is a single uint.
            return access.DataAspect.GetDataAccessor<uint>("PulseCount");
        }


        /// <summary>
        /// Checks if object is of role SentOutProperty
        /// </summary>
        /// <returns name="returnValue">data access object</returns>
        public static global::TorneTec.Hbc.Data.IDataAccessor<bool> IsOfRole(this Implementation.SentOut dummy, global::TorneTec.Hbc.Data.Access access) {
            // The SentOut role check passes "SentOut". Only the static receiver type separates
            // this overload from the other IsOfRole methods, because all of them share one name
            // and one access parameter.
            return access.DataAspect.GetDataAccessor<bool>("IsOfRole", "SentOut");
        }


        #endregion // extensions for SentOutProperty


        #region Class extensions for ThresholdProperty

       
        /// <summary>
        /// Property extension for Name property of ThresholdProperty Class
        /// </summary>
        /// <returns name="returnValue">data access object</returns>
        public static global::TorneTec.Hbc.Data.IDataAccessor<string> Name(this ThresholdProperty dummy, global::TorneTec.Hbc.Data.Access access) {
            // ThresholdProperty has only Name and HardwareFunctionalityType, and this code gives
            // it no IsOfRole overload.
            return access.DataAspect.GetDataAccessor<string>("Name");
        }

        /// <summary>
        /// Property extension for HardwareFunctionalityType property of ThresholdProperty Class
        /// </summary>
        /// <returns name="returnValue">data access object</returns>
        public static global::TorneTec.Hbc.Data.IDataAccessor<int> HardwareFunctionalityType(this ThresholdProperty dummy, global::TorneTec.Hbc.Data.Access access) {
            // HardwareFunctionalityType is a raw int.
            return access.DataAspect.GetDataAccessor<int>("HardwareFunctionalityType");
        }


        #endregion // extensions for ThresholdProperty

    }
}
