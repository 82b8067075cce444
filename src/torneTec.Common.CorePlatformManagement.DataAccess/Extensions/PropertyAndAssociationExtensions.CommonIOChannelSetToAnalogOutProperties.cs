/*
 * Exposes typed accessors for the role properties of IO channel sets, channels, potentials and
 * analog hardware functions through extension methods. Each method ignores its receiver and
 * forwards a fixed key string and value type to access.DataAspect.GetDataAccessor, then returns
 * whatever accessor comes back. The receiver's static type only selects the overload and gives
 * call sites a property-like syntax, such as marker.PSVoltageRange(access). The IsOfRole overloads
 * differ: they share one key and pass a one-element argument array that holds a role name. Nothing
 * is cached or stored here, so every call goes to GetDataAccessor again on the Access the caller
 * supplies.
 */
namespace torneTec.Common.CorePlatformManagement.DataAccess.Extensions
{
    using System;
    using System.CodeDom.Compiler;
    using System.Collections.Generic;
    using TorneTec.Hbc.Data;
    using torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface;
    
    
    /// <summary>
    /// Provides easy accessors for properties, associations, methods, and events provided by the involved roles and entity types.
    /// </summary>
    public static partial class PropertyAndAssociationExtensions
    {
		#region Accessors for the properties of role CommonIOChannelSet
		
		/// <summary>
		/// The receiver named dummy is never read; only its static type, the CommonIOChannelSet
		/// property marker, makes this overload apply. The value type is bool?, so the accessor can
		/// carry "no value" as well as true or false.
		/// </summary>
		public static TorneTec.Hbc.Data.IDataAccessor<System.Nullable<bool>> IsPSEnabled(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.CommonIOChannelSetProperty dummy, TorneTec.Hbc.Data.Access access)
		{
			// The key string and the type argument together pick the accessor, and both must match
			// what the data aspect holds under that key. A null access throws
			// NullReferenceException here, before any lookup, because DataAspect is read from it
			// without a check.
			return access.DataAspect.GetDataAccessor<System.Nullable<bool>>("IsPSEnabled");
		}
		
		/// <summary>
		/// Unlike IsPSEnabled, the range accessors are typed as plain double, so they have no "no
		/// value" state at this level.
		/// </summary>
		public static TorneTec.Hbc.Data.IDataAccessor<double> PSVoltageRange(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.CommonIOChannelSetProperty dummy, TorneTec.Hbc.Data.Access access)
		{
			return access.DataAspect.GetDataAccessor<double>("PSVoltageRange");
		}
		
		/// <summary>
		/// Same pattern as PSVoltageRange but with its own key; the two ranges are separate
		/// properties, and this code does not relate them.
		/// </summary>
		public static TorneTec.Hbc.Data.IDataAccessor<double> PSCurrentRange(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.CommonIOChannelSetProperty dummy, TorneTec.Hbc.Data.Access access)
		{
			return access.DataAspect.GetDataAccessor<double>("PSCurrentRange");
		}
		
		/// <summary>
		/// A string-typed accessor; an empty or null string is passed through as stored, with no
		/// checks here.
		/// </summary>
		public static TorneTec.Hbc.Data.IDataAccessor<string> PSModelType(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.CommonIOChannelSetProperty dummy, TorneTec.Hbc.Data.Access access)
		{
			return access.DataAspect.GetDataAccessor<string>("PSModelType");
		}
		
		/// <summary>
		/// IsOfRole takes an Implementation type as its receiver instead of a property marker. Each
		/// implementation type has its own overload, so extension-method resolution picks the role
		/// name from the receiver's static type.
		/// </summary>
		public static TorneTec.Hbc.Data.IDataAccessor<bool> IsOfRole(this Implementation.CommonIOChannelSet dummy, TorneTec.Hbc.Data.Access access)
		{
			// Every IsOfRole overload uses the same key, IsOfRole, so the one-element object array
			// is the only thing that tells these lookups apart. For a CommonIOChannelSet receiver
			// the argument is the string CommonIOChannelSet.
			return access.DataAspect.GetDataAccessor<bool>("IsOfRole", new object[] {
                        "CommonIOChannelSet"});
		}
		
		/// <summary>
		/// Placed in the CommonIOChannelSet region but keyed by its own type name. An
		/// IOModuleChannelSet receiver sends IOModuleChannelSet, not CommonIOChannelSet, as the
		/// role argument.
		/// </summary>
		public static TorneTec.Hbc.Data.IDataAccessor<bool> IsOfRole(this Implementation.IOModuleChannelSet dummy, TorneTec.Hbc.Data.Access access)
		{
			return access.DataAspect.GetDataAccessor<bool>("IsOfRole", new object[] {
                        "IOModuleChannelSet"});
        }
        
		
		#endregion
		#region Accessors for the properties of role IOChannel
		
		/// <summary>
		/// Name is declared for the IOChannel, Potential, AnalogIn, AnalogInOut and AnalogOut
		/// markers. Every one of them makes the identical call
		/// GetDataAccessor&lt;string&gt;("Name"), so the chosen overload does not change what is
		/// requested; only the Access decides the result.
		/// </summary>
		public static TorneTec.Hbc.Data.IDataAccessor<string> Name(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.IOChannelProperty dummy, TorneTec.Hbc.Data.Access access)
		{
			return access.DataAspect.GetDataAccessor<string>("Name");
		}
		
		/// <summary>
		/// Id and Name are both strings under separate keys. This code does not derive one from the
		/// other or keep the two consistent.
		/// </summary>
		public static TorneTec.Hbc.Data.IDataAccessor<string> Id(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.IOChannelProperty dummy, TorneTec.Hbc.Data.Access access)
		{
			return access.DataAspect.GetDataAccessor<string>("Id");
		}
		
		/// <summary>
		/// Number is a non-nullable int, so this accessor has no "no value" state. That differs
		/// from the bool? accessors in the same class.
		/// </summary>
		public static TorneTec.Hbc.Data.IDataAccessor<int> Number(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.IOChannelProperty dummy, TorneTec.Hbc.Data.Access access)
		{
			return access.DataAspect.GetDataAccessor<int>("Number");
		}
		
		/// <summary>
		/// Passes IOChannel as the role argument; the receiver must be statically typed as
		/// Implementation.IOChannel for this overload to apply.
		/// </summary>
		public static TorneTec.Hbc.Data.IDataAccessor<bool> IsOfRole(this Implementation.IOChannel dummy, TorneTec.Hbc.Data.Access access)
		{
			return access.DataAspect.GetDataAccessor<bool>("IsOfRole", new object[] {
                        "IOChannel"});
        }
        
		
		#endregion
		#region Accessors for the properties of role CommonIOChannel
		
		/// <summary>
		/// IOAddress is typed as a plain string. Any format it follows is not parsed or checked
		/// here.
		/// </summary>
		public static TorneTec.Hbc.Data.IDataAccessor<string> IOAddress(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.CommonIOChannelProperty dummy, TorneTec.Hbc.Data.Access access)
		{
			return access.DataAspect.GetDataAccessor<string>("IOAddress");
		}
		
		public static TorneTec.Hbc.Data.IDataAccessor<string> InternalLoadDescription(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.CommonIOChannelProperty dummy, TorneTec.Hbc.Data.Access access)
		{
			return access.DataAspect.GetDataAccessor<string>("InternalLoadDescription");
		}
		
		/// <summary>
		/// bool?, like IsPSEnabled, so the accessor can report an unset state in addition to true
		/// or false.
		/// </summary>
		public static TorneTec.Hbc.Data.IDataAccessor<System.Nullable<bool>> IsLoadRejectionEnabled(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.CommonIOChannelProperty dummy, TorneTec.Hbc.Data.Access access)
		{
			return access.DataAspect.GetDataAccessor<System.Nullable<bool>>("IsLoadRejectionEnabled");
		}
		
		public static TorneTec.Hbc.Data.IDataAccessor<bool> IsOfRole(this Implementation.CommonIOChannel dummy, TorneTec.Hbc.Data.Access access)
		{
			return access.DataAspect.GetDataAccessor<bool>("IsOfRole", new object[] {
                        "CommonIOChannel"});
        }
        
		
		#endregion
		#region Accessors for the properties of role BusIOChannel
		
		/// <summary>
		/// The BusIOChannel accessors below are all plain key lookups. Four are strings and one,
		/// LoopbackMask, is a uint.
		/// </summary>
		public static TorneTec.Hbc.Data.IDataAccessor<string> FpgaType(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.BusIOChannelProperty dummy, TorneTec.Hbc.Data.Access access)
		{
			return access.DataAspect.GetDataAccessor<string>("FpgaType");
		}
		
		public static TorneTec.Hbc.Data.IDataAccessor<string> FpgaVersion(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.BusIOChannelProperty dummy, TorneTec.Hbc.Data.Access access)
		{
			return access.DataAspect.GetDataAccessor<string>("FpgaVersion");
		}
		
		public static TorneTec.Hbc.Data.IDataAccessor<string> PllIC(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.BusIOChannelProperty dummy, TorneTec.Hbc.Data.Access access)
		{
			return access.DataAspect.GetDataAccessor<string>("PllIC");
		}
		
		public static TorneTec.Hbc.Data.IDataAccessor<string> PiggybackType(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.BusIOChannelProperty dummy, TorneTec.Hbc.Data.Access access)
		{
			return access.DataAspect.GetDataAccessor<string>("PiggybackType");
		}
		
		/// <summary>
		/// Typed as a 32-bit unsigned value. Any bitwise meaning is left to the caller, because the
		/// accessor only carries the number.
		/// </summary>
		public static TorneTec.Hbc.Data.IDataAccessor<uint> LoopbackMask(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.BusIOChannelProperty dummy, TorneTec.Hbc.Data.Access access)
		{
			return access.DataAspect.GetDataAccessor<uint>("LoopbackMask");
		}
		
		public static TorneTec.Hbc.Data.IDataAccessor<bool> IsOfRole(this Implementation.BusIOChannel dummy, TorneTec.Hbc.Data.Access access)
		{
			return access.DataAspect.GetDataAccessor<bool>("IsOfRole", new object[] {
                        "BusIOChannel"});
        }
        
		
		#endregion
		#region Accessors for the properties of role IOModuleChannel
		
		/// <summary>
		/// ChannelType is a string here, not an enum or int. Callers compare raw text.
		/// </summary>
		public static TorneTec.Hbc.Data.IDataAccessor<string> ChannelType(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.IOModuleChannelProperty dummy, TorneTec.Hbc.Data.Access access)
		{
			return access.DataAspect.GetDataAccessor<string>("ChannelType");
		}
		
		/// <summary>
		/// FruAvailable is nullable, so it can report no value as well as true or false.
		/// </summary>
		public static TorneTec.Hbc.Data.IDataAccessor<System.Nullable<bool>> FruAvailable(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.IOModuleChannelProperty dummy, TorneTec.Hbc.Data.Access access)
		{
			return access.DataAspect.GetDataAccessor<System.Nullable<bool>>("FruAvailable");
		}
		
		public static TorneTec.Hbc.Data.IDataAccessor<bool> IsOfRole(this Implementation.IOModuleChannel dummy, TorneTec.Hbc.Data.Access access)
		{
			return access.DataAspect.GetDataAccessor<bool>("IsOfRole", new object[] {
                        "IOModuleChannel"});
        }
        
		
		#endregion
		#region Accessors for the properties of role PotentialProvider
		
		/// <summary>
		/// The stored value is a delegate from string to string. The accessor hands that delegate
		/// to the caller, who must invoke it; nothing in this method calls it or checks it for
		/// null.
		/// </summary>
		public static TorneTec.Hbc.Data.IDataAccessor<System.Func<string, string>> GetConnectorNameFunctor(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.PotentialProviderProperty dummy, TorneTec.Hbc.Data.Access access)
		{
			return access.DataAspect.GetDataAccessor<System.Func<string, string>>("GetConnectorNameFunctor");
		}
		
		public static TorneTec.Hbc.Data.IDataAccessor<bool> IsOfRole(this Implementation.PotentialProvider dummy, TorneTec.Hbc.Data.Access access)
		{
			return access.DataAspect.GetDataAccessor<bool>("IsOfRole", new object[] {
                        "PotentialProvider"});
        }
        
		
		#endregion
		#region Accessors for the properties of role Potential
		
		public static TorneTec.Hbc.Data.IDataAccessor<string> Name(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.PotentialProperty dummy, TorneTec.Hbc.Data.Access access)
		{
			return access.DataAspect.GetDataAccessor<string>("Name");
		}
		
		/// <summary>
		/// PotentialRoles is a list of ints exposed through the IList interface. Whether the caller
		/// gets a copy or shared storage depends on the data aspect, not on this method.
		/// </summary>
		public static TorneTec.Hbc.Data.IDataAccessor<System.Collections.Generic.IList<int>> PotentialRoles(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.PotentialProperty dummy, TorneTec.Hbc.Data.Access access)
		{
			return access.DataAspect.GetDataAccessor<System.Collections.Generic.IList<int>>("PotentialRoles");
		}
		
		/// <summary>
		/// Each entry is a pair of uint values carried as System.Tuple. The list can hold any
		/// number of pairs, and this code puts no rule on order or duplicates.
		/// </summary>
		public static TorneTec.Hbc.Data.IDataAccessor<System.Collections.Generic.IList<System.Tuple<uint, uint>>> SignalPins(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.PotentialProperty dummy, TorneTec.Hbc.Data.Access access)
		{
			return access.DataAspect.GetDataAccessor<System.Collections.Generic.IList<System.Tuple<uint, uint>>>("SignalPins");
		}
		
		/// <summary>
		/// IsShared is nullable, matching the other optional flags in this class.
		/// </summary>
		public static TorneTec.Hbc.Data.IDataAccessor<System.Nullable<bool>> IsShared(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.PotentialProperty dummy, TorneTec.Hbc.Data.Access access)
		{
			return access.DataAspect.GetDataAccessor<System.Nullable<bool>>("IsShared");
		}
		
		/// <summary>
		/// Potential and Potential2 each get an IsOfRole overload. The role argument follows the
		/// receiver type, so a Potential receiver sends Potential.
		/// </summary>
		public static TorneTec.Hbc.Data.IDataAccessor<bool> IsOfRole(this Implementation.Potential dummy, TorneTec.Hbc.Data.Access access)
		{
			return access.DataAspect.GetDataAccessor<bool>("IsOfRole", new object[] {
                        "Potential"});
		}
		
		/// <summary>
		/// Grouped under the Potential region but sends Potential2 as the role name. The receiver
		/// type, not the region, decides which string is passed.
		/// </summary>
		public static TorneTec.Hbc.Data.IDataAccessor<bool> IsOfRole(this Implementation.Potential2 dummy, TorneTec.Hbc.Data.Access access)
		{
			return access.DataAspect.GetDataAccessor<bool>("IsOfRole", new object[] {
                        "Potential2"});
        }
        
		
		#endregion
		#region Accessors for the properties of role HardwareFunctionality
		
		/// <summary>
		/// IOResourceId is a plain int with no nullable form here.
		/// </summary>
		public static TorneTec.Hbc.Data.IDataAccessor<int> IOResourceId(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.HardwareFunctionalityProperty dummy, TorneTec.Hbc.Data.Access access)
		{
			return access.DataAspect.GetDataAccessor<int>("IOResourceId");
		}
		
		public static TorneTec.Hbc.Data.IDataAccessor<bool> IsOfRole(this Implementation.HardwareFunctionality dummy, TorneTec.Hbc.Data.Access access)
		{
			return access.DataAspect.GetDataAccessor<bool>("IsOfRole", new object[] {
                        "HardwareFunctionality"});
        }
        
		
		#endregion
		#region Accessors for the properties of role AnalogIn
		
		public static TorneTec.Hbc.Data.IDataAccessor<string> Name(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.AnalogInProperty dummy, TorneTec.Hbc.Data.Access access)
		{
			return access.DataAspect.GetDataAccessor<string>("Name");
		}
		
		/// <summary>
		/// The key HardwareFunctionalityType is also used by the AnalogInOut overload. As with
		/// Name, the receiver type selects the overload but not a different key.
		/// </summary>
		public static TorneTec.Hbc.Data.IDataAccessor<int> HardwareFunctionalityType(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.AnalogInProperty dummy, TorneTec.Hbc.Data.Access access)
		{
			return access.DataAspect.GetDataAccessor<int>("HardwareFunctionalityType");
		}
		
		public static TorneTec.Hbc.Data.IDataAccessor<int> ElectricalInterfaceType(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.AnalogInProperty dummy, TorneTec.Hbc.Data.Access access)
		{
			return access.DataAspect.GetDataAccessor<int>("ElectricalInterfaceType");
		}
		
		/// <summary>
		/// BitWidth is an int. This code does not check its range or tie it to Value or
		/// ValuePrecise.
		/// </summary>
		public static TorneTec.Hbc.Data.IDataAccessor<int> BitWidth(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.AnalogInProperty dummy, TorneTec.Hbc.Data.Access access)
		{
			return access.DataAspect.GetDataAccessor<int>("BitWidth");
		}
		
		/// <summary>
		/// Value and ValuePrecise both return a pair of doubles as System.Tuple. What each element
		/// holds is defined by the data aspect, not here.
		/// </summary>
		public static TorneTec.Hbc.Data.IDataAccessor<System.Tuple<double, double>> Value(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.AnalogInProperty dummy, TorneTec.Hbc.Data.Access access)
		{
			return access.DataAspect.GetDataAccessor<System.Tuple<double, double>>("Value");
		}
		
		public static TorneTec.Hbc.Data.IDataAccessor<double> SampleTime(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.AnalogInProperty dummy, TorneTec.Hbc.Data.Access access)
		{
			return access.DataAspect.GetDataAccessor<double>("SampleTime");
		}
		
		/// <summary>
		/// CoeffEntriesPerDigFilter is an unsigned int. A zero count is passed through unchanged.
		/// </summary>
		public static TorneTec.Hbc.Data.IDataAccessor<uint> CoeffEntriesPerDigFilter(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.AnalogInProperty dummy, TorneTec.Hbc.Data.Access access)
		{
			return access.DataAspect.GetDataAccessor<uint>("CoeffEntriesPerDigFilter");
		}
		
		public static TorneTec.Hbc.Data.IDataAccessor<int> MeasurementMode(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.AnalogInProperty dummy, TorneTec.Hbc.Data.Access access)
		{
			return access.DataAspect.GetDataAccessor<int>("MeasurementMode");
		}
		
		/// <summary>
		/// ValuePrecise has the same tuple shape as Value but a separate key. Reading one does not
		/// read or update the other through this code.
		/// </summary>
		public static TorneTec.Hbc.Data.IDataAccessor<System.Tuple<double, double>> ValuePrecise(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.AnalogInProperty dummy, TorneTec.Hbc.Data.Access access)
		{
			return access.DataAspect.GetDataAccessor<System.Tuple<double, double>>("ValuePrecise");
		}
		
		/// <summary>
		/// SampleRate and SampleTime are two independent double keys. Nothing here computes one
		/// from the other, so the data aspect alone keeps them consistent.
		/// </summary>
		public static TorneTec.Hbc.Data.IDataAccessor<double> SampleRate(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.AnalogInProperty dummy, TorneTec.Hbc.Data.Access access)
		{
			return access.DataAspect.GetDataAccessor<double>("SampleRate");
		}
		
		/// <summary>
		/// Passes AnalogIn as the role argument, for receivers typed as Implementation.AnalogIn.
		/// </summary>
		public static TorneTec.Hbc.Data.IDataAccessor<bool> IsOfRole(this Implementation.AnalogIn dummy, TorneTec.Hbc.Data.Access access)
		{
			return access.DataAspect.GetDataAccessor<bool>("IsOfRole", new object[] {
                        "AnalogIn"});
        }
        
		
		#endregion
		#region Accessors for the properties of role AnalogInOut
		
		public static TorneTec.Hbc.Data.IDataAccessor<string> Name(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.AnalogInOutProperty dummy, TorneTec.Hbc.Data.Access access)
		{
			return access.DataAspect.GetDataAccessor<string>("Name");
		}
		
		public static TorneTec.Hbc.Data.IDataAccessor<int> HardwareFunctionalityType(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.AnalogInOutProperty dummy, TorneTec.Hbc.Data.Access access)
		{
			return access.DataAspect.GetDataAccessor<int>("HardwareFunctionalityType");
		}
		
		/// <summary>
		/// From here the AnalogInOut accessors come in pairs. A tuple-typed accessor such as
		/// MustVoltage is followed by a double-typed Default accessor such as DefaultMustVoltage.
		/// Each member of a pair has its own key, and this code does not link them.
		/// </summary>
		public static TorneTec.Hbc.Data.IDataAccessor<System.Tuple<double, double>> MustVoltage(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.AnalogInOutProperty dummy, TorneTec.Hbc.Data.Access access)
		{
			return access.DataAspect.GetDataAccessor<System.Tuple<double, double>>("MustVoltage");
		}
		
		public static TorneTec.Hbc.Data.IDataAccessor<double> DefaultMustVoltage(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.AnalogInOutProperty dummy, TorneTec.Hbc.Data.Access access)
		{
			return access.DataAspect.GetDataAccessor<double>("DefaultMustVoltage");
		}
		
		public static TorneTec.Hbc.Data.IDataAccessor<System.Tuple<double, double>> ProportionalFactor(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.AnalogInOutProperty dummy, TorneTec.Hbc.Data.Access access)
		{
			return access.DataAspect.GetDataAccessor<System.Tuple<double, double>>("ProportionalFactor");
		}
		
		public static TorneTec.Hbc.Data.IDataAccessor<double> DefaultProportionalFactor(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.AnalogInOutProperty dummy, TorneTec.Hbc.Data.Access access)
		{
			return access.DataAspect.GetDataAccessor<double>("DefaultProportionalFactor");
		}
		
		public static TorneTec.Hbc.Data.IDataAccessor<System.Tuple<double, double>> IntegralFactor(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.AnalogInOutProperty dummy, TorneTec.Hbc.Data.Access access)
		{
			return access.DataAspect.GetDataAccessor<System.Tuple<double, double>>("IntegralFactor");
		}
		
		public static TorneTec.Hbc.Data.IDataAccessor<double> DefaultIntegralFactor(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.AnalogInOutProperty dummy, TorneTec.Hbc.Data.Access access)
		{
			return access.DataAspect.GetDataAccessor<double>("DefaultIntegralFactor");
		}
		
		public static TorneTec.Hbc.Data.IDataAccessor<System.Tuple<double, double>> OutputVoltageOffset(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.AnalogInOutProperty dummy, TorneTec.Hbc.Data.Access access)
		{
			return access.DataAspect.GetDataAccessor<System.Tuple<double, double>>("OutputVoltageOffset");
		}
		
		public static TorneTec.Hbc.Data.IDataAccessor<double> DefaultOutputVoltageOffset(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.AnalogInOutProperty dummy, TorneTec.Hbc.Data.Access access)
		{
			return access.DataAspect.GetDataAccessor<double>("DefaultOutputVoltageOffset");
		}
		
		/// <summary>
		/// Lookup is by the exact key text, so the string OutputVoltagMinimumSaturation must stay
		/// as written even if the method is renamed. Otherwise the key will not match what the data
		/// aspect holds.
		/// </summary>
		public static TorneTec.Hbc.Data.IDataAccessor<System.Tuple<double, double>> OutputVoltagMinimumSaturation(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.AnalogInOutProperty dummy, TorneTec.Hbc.Data.Access access)
		{
			return access.DataAspect.GetDataAccessor<System.Tuple<double, double>>("OutputVoltagMinimumSaturation");
		}
		
		/// <summary>
		/// The Default accessor repeats the key text of its tuple partner with a Default prefix.
		/// Both strings must stay matched to the data aspect.
		/// </summary>
		public static TorneTec.Hbc.Data.IDataAccessor<double> DefaultOutputVoltagMinimumSaturation(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.AnalogInOutProperty dummy, TorneTec.Hbc.Data.Access access)
		{
			return access.DataAspect.GetDataAccessor<double>("DefaultOutputVoltagMinimumSaturation");
		}
		
		/// <summary>
		/// Same key-text rule as the minimum saturation accessor. The method name and the key
		/// string are identical here, so renaming one alone breaks the lookup.
		/// </summary>
		public static TorneTec.Hbc.Data.IDataAccessor<System.Tuple<double, double>> OutputVoltagMaximumSaturation(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.AnalogInOutProperty dummy, TorneTec.Hbc.Data.Access access)
		{
			return access.DataAspect.GetDataAccessor<System.Tuple<double, double>>("OutputVoltagMaximumSaturation");
		}
		
		public static TorneTec.Hbc.Data.IDataAccessor<double> DefaultOutputVoltagMaximumSaturation(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.AnalogInOutProperty dummy, TorneTec.Hbc.Data.Access access)
		{
			return access.DataAspect.GetDataAccessor<double>("DefaultOutputVoltagMaximumSaturation");
		}
		
		/// <summary>
		/// The integrator saturation accessors follow the same tuple and default pattern under
		/// their own keys.
		/// </summary>
		public static TorneTec.Hbc.Data.IDataAccessor<System.Tuple<double, double>> IntegratorMinimumSaturation(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.AnalogInOutProperty dummy, TorneTec.Hbc.Data.Access access)
		{
			return access.DataAspect.GetDataAccessor<System.Tuple<double, double>>("IntegratorMinimumSaturation");
		}
		
		public static TorneTec.Hbc.Data.IDataAccessor<double> DefaultIntegratorMinimumSaturation(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.AnalogInOutProperty dummy, TorneTec.Hbc.Data.Access access)
		{
			return access.DataAspect.GetDataAccessor<double>("DefaultIntegratorMinimumSaturation");
		}
		
		public static TorneTec.Hbc.Data.IDataAccessor<System.Tuple<double, double>> IntegratorMaximumSaturation(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.AnalogInOutProperty dummy, TorneTec.Hbc.Data.Access access)
		{
			return access.DataAspect.GetDataAccessor<System.Tuple<double, double>>("IntegratorMaximumSaturation");
		}
		
		public static TorneTec.Hbc.Data.IDataAccessor<double> DefaultIntegratorMaximumSaturation(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.AnalogInOutProperty dummy, TorneTec.Hbc.Data.Access access)
		{
			return access.DataAspect.GetDataAccessor<double>("DefaultIntegratorMaximumSaturation");
		}
		
		/// <summary>
		/// GalvanicIsolation is read as a uint. It is the only non-tuple, non-default value among
		/// the AnalogInOut accessors.
		/// </summary>
		public static TorneTec.Hbc.Data.IDataAccessor<uint> GalvanicIsolation(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.AnalogInOutProperty dummy, TorneTec.Hbc.Data.Access access)
		{
			return access.DataAspect.GetDataAccessor<uint>("GalvanicIsolation");
		}
		
		/// <summary>
		/// Passes AnalogInOut as the role argument, for receivers typed as
		/// Implementation.AnalogInOut.
		/// </summary>
		public static TorneTec.Hbc.Data.IDataAccessor<bool> IsOfRole(this Implementation.AnalogInOut dummy, TorneTec.Hbc.Data.Access access)
		{
			return access.DataAspect.GetDataAccessor<bool>("IsOfRole", new object[] {
                        "AnalogInOut"});
        }
        
		
		#endregion
		#region Accessors for the properties of role AnalogOut
		
		/// <summary>
		/// The AnalogOut region holds only a Name accessor and no IsOfRole overload. It uses the
		/// shared Name key like the other roles.
		/// </summary>
		public static TorneTec.Hbc.Data.IDataAccessor<string> Name(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.AnalogOutProperty dummy, TorneTec.Hbc.Data.Access access)
		{
			return access.DataAspect.GetDataAccessor<string>("Name");
		}
		#endregion
    }
}
