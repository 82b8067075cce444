using TorneTec.Hbc.Data;

namespace torneTec.Common.CorePlatformManagement.DataAccess.Extensions
{
    /// <summary>
    /// Extension methods for all properties and associations of the roles in the role model.
    /// </summary>
    public static partial class PropertyAndAssociationExtensions
    {
        /// <summary>
        /// Method to access default value of the nominal frequency of the clock source.
        /// </summary>
        public static IDataAccessor<double> ClockFrequency2Default(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.SsiMasterProperty dummy, TorneTec.Hbc.Data.Access access)
        {
            // Only the string key and the type argument reach the data aspect. The receiver type
            // just selects this overload at compile time. Renaming the method leaves the lookup
            // unchanged, but editing the key changes which property is read.
            return access.DataAspect.GetDataAccessor<double>("ClockFrequency2Default");
        }

        /// <summary>
        /// Method to access MinMax values for the supported pause time
        /// </summary>
        public static IDataAccessor<System.Tuple<double, double>> ClockPause(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.SsiMasterProperty dummy, TorneTec.Hbc.Data.Access access)
        {
            // The tuple type argument has to match how the property is stored. By the wording of
            // the summary, Item1 is the minimum and Item2 the maximum.
            return access.DataAspect.GetDataAccessor<System.Tuple<double, double>>("ClockPause");
        }

        /// <summary>
        /// Method to access default value of the pause time of the clock divider
        /// </summary>
        public static IDataAccessor<double> ClockPauseDefault(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.SsiMasterProperty dummy, TorneTec.Hbc.Data.Access access)
        {
            return access.DataAspect.GetDataAccessor<double>("ClockPauseDefault");
        }

        /// <summary>
        /// Method to check if the element is of role SsiMaster.
        /// </summary>
        public static IDataAccessor<bool> IsOfRole(this PropertyAndAssociationExtensions.Implementation.SsiMaster dummy, TorneTec.Hbc.Data.Access access)
        {
            // The receiver is never read, so the call can be made on a null value of the marker
            // type. Overload resolution on that type picks this method. The role name goes to the
            // data aspect as a second argument, after the fixed key "IsOfRole".
            return access.DataAspect.GetDataAccessor<bool>("IsOfRole", "SsiMaster");
        }

       /// <summary>
       /// Method to access Name
       /// </summary>
       public static IDataAccessor<string> Name(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.PolarityProperty dummy, TorneTec.Hbc.Data.Access access)
       {
           // Several roles in this class ask for the same key "Name". Which element answers
           // depends only on the passed access, not on the receiver type.
           return access.DataAspect.GetDataAccessor<string>("Name");
       }

       /// <summary>
       /// Method to access HardwareFunctionalityType
       /// </summary>
       public static IDataAccessor<int> HardwareFunctionalityType(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.PolarityProperty dummy, TorneTec.Hbc.Data.Access access)
       {
           return access.DataAspect.GetDataAccessor<int>("HardwareFunctionalityType");
       }

       /// <summary>
       /// Method to access minimum and maximum values for VoltageLower: If only one value is returned in the tuple, the Lower Threshold is fixed. 
       /// </summary>
       public static IDataAccessor<System.Tuple<double, double>> VoltageLower(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.PolarityProperty dummy, TorneTec.Hbc.Data.Access access)
       {
           // The summary allows a single fixed threshold. A caller therefore cannot assume that
           // Item1 and Item2 differ or form a real span.
           return access.DataAspect.GetDataAccessor<System.Tuple<double, double>>("VoltageLower");
       }

       /// <summary>
       /// Method to access minimum and maximum values for VoltageUpper: If only one value is returned in the tuple, the Upper Threshold is fixed. 
       /// </summary>
       public static IDataAccessor<System.Tuple<double, double>> VoltageUpper(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.PolarityProperty dummy, TorneTec.Hbc.Data.Access access)
       {
           // This matches the lower threshold: when only one value is present, the upper threshold
           // is fixed, and callers must not treat the pair as a range.
           return access.DataAspect.GetDataAccessor<System.Tuple<double, double>>("VoltageUpper");
       }
		
		/// <summary>
		/// Method to access a flag whether polarity is configurable. Value of 0: polarity is not configurable (fixed to negative). Value of 1: polarity is configurable.
		/// </summary>
		public static IDataAccessor<uint> PolarityConfigurable(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.PolarityProperty dummy, TorneTec.Hbc.Data.Access access)
        {
            // This is read as uint, but the summary defines only 0 and 1. Any other value has no
            // meaning given here.
            return access.DataAspect.GetDataAccessor<uint>("PolarityConfigurable");
        }

        /// <summary>
        /// Method to check if the element is of role Polarity.
        /// </summary>
        public static IDataAccessor<bool> IsOfRole(this PropertyAndAssociationExtensions.Implementation.Polarity dummy, TorneTec.Hbc.Data.Access access)
        {
            // The receiver type differs from the one used by the Polarity property accessors. Both
            // type families reach the same data aspect.
            return access.DataAspect.GetDataAccessor<bool>("IsOfRole", "Polarity");
        }

       /// <summary>
       /// Method to access Name
       /// </summary>
       public static IDataAccessor<string> Name(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.ResolverInProperty dummy, TorneTec.Hbc.Data.Access access)
       {
           return access.DataAspect.GetDataAccessor<string>("Name");
       }

       /// <summary>
       /// Method to access HardwareFunctionalityType
       /// </summary>
       public static IDataAccessor<int> HardwareFunctionalityType(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.ResolverInProperty dummy, TorneTec.Hbc.Data.Access access)
       {
           return access.DataAspect.GetDataAccessor<int>("HardwareFunctionalityType");
       }

       /// <summary>
       /// Method to access frequency range
       /// </summary>
       public static IDataAccessor<System.Tuple<double, double>> Frequency(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.ResolverInProperty dummy, TorneTec.Hbc.Data.Access access)
       {
           // This is a frequency range held as a pair of doubles. DefaultFrequency is a separate
           // key, and nothing in this file checks that it lies inside the range.
           return access.DataAspect.GetDataAccessor<System.Tuple<double, double>>("Frequency");
       }
		
		/// <summary>
		/// Method to access the default frequency when the master or slave clock is activated
		/// </summary>
		public static IDataAccessor<double> DefaultFrequency(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.ResolverInProperty dummy, TorneTec.Hbc.Data.Access access)
        {
            // The summary ties this default to an activated master or slave clock. The accessor
            // reads the value whatever the clock state is.
            return access.DataAspect.GetDataAccessor<double>("DefaultFrequency");
        }

        /// <summary>
        /// Method to check if the element is of role ResolverIn.
        /// </summary>
        public static IDataAccessor<bool> IsOfRole(this PropertyAndAssociationExtensions.Implementation.ResolverIn dummy, TorneTec.Hbc.Data.Access access)
        {
            return access.DataAspect.GetDataAccessor<bool>("IsOfRole", "ResolverIn");
        }

       /// <summary>
       /// Method to access Name
       /// </summary>
       public static IDataAccessor<string> Name(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.SwitchPortProperty dummy, TorneTec.Hbc.Data.Access access)
       {
           return access.DataAspect.GetDataAccessor<string>("Name");
       }

       /// <summary>
       /// Method to access HardwareFunctionalityType
       /// </summary>
       public static IDataAccessor<int> HardwareFunctionalityType(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.SwitchPortProperty dummy, TorneTec.Hbc.Data.Access access)
       {
           return access.DataAspect.GetDataAccessor<int>("HardwareFunctionalityType");
       }

		/// <summary>
		/// Method to access type of port
		/// </summary>
		public static IDataAccessor<string> Type(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.SwitchPortProperty dummy, TorneTec.Hbc.Data.Access access)
        {
            return access.DataAspect.GetDataAccessor<string>("Type");
        }

		/// <summary>
		/// Method to access physical number of port as printed on device case
		/// </summary>
		public static IDataAccessor<int> Number(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.SwitchPortProperty dummy, TorneTec.Hbc.Data.Access access)
        {
            // This is the printed port number. It is a separate key from the 0 based IOModuleSlot
            // and IOModulePort values and need not equal either of them.
            return access.DataAspect.GetDataAccessor<int>("Number");
        }

		/// <summary>
		/// Method to access Displayname of port
		/// </summary>
		public static IDataAccessor<string> DisplayName(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.SwitchPortProperty dummy, TorneTec.Hbc.Data.Access access)
        {
            return access.DataAspect.GetDataAccessor<string>("DisplayName");
        }

		/// <summary>
		/// Method to access type of connection
		/// </summary>
		public static IDataAccessor<string> ConnectionType(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.SwitchPortProperty dummy, TorneTec.Hbc.Data.Access access)
        {
            return access.DataAspect.GetDataAccessor<string>("ConnectionType");
        }

		/// <summary>
		/// Method to access features implemented on port. If featurelist is empty no functionality could be enabled/disabled.
		/// </summary>
		public static IDataAccessor<System.Collections.Generic.IList<int>> Features(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.SwitchPortProperty dummy, TorneTec.Hbc.Data.Access access)
        {
            // The value is read as a list of ints. Per the summary, an empty list means no port
            // feature can be switched, so callers should test for emptiness rather than assume at
            // least one entry.
            return access.DataAspect.GetDataAccessor<System.Collections.Generic.IList<int>>("Features");
        }

		/// <summary>
		/// Method to access physical number of I/O module slot and port as mirrored in bitstream (0 based). Only relevant for MicroLabBox with changeable I/O modules.
		/// </summary>
		public static IDataAccessor<uint> IOModuleSlot(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.SwitchPortProperty dummy, TorneTec.Hbc.Data.Access access)
        {
            // The value is 0 based, so 0 is the first slot and not "unset". The summary restricts
            // its relevance to devices with changeable I/O modules.
            return access.DataAspect.GetDataAccessor<uint>("IOModuleSlot");
        }

		/// <summary>
		/// Method to access physical number of I/O module port as mirrored in bitstream (0 based). Only relevant for MicroLabBox with changeable I/O modules.
		/// </summary>
		public static IDataAccessor<uint> IOModulePort(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.SwitchPortProperty dummy, TorneTec.Hbc.Data.Access access)
        {
            // The port is also 0 based, so slot 0 with port 0 names the first port of the first
            // slot.
            return access.DataAspect.GetDataAccessor<uint>("IOModulePort");
        }

        /// <summary>
        /// Method to check if the element is of role SwitchPort.
        /// </summary>
        public static IDataAccessor<bool> IsOfRole(this PropertyAndAssociationExtensions.Implementation.SwitchPort dummy, TorneTec.Hbc.Data.Access access)
        {
            return access.DataAspect.GetDataAccessor<bool>("IsOfRole", "SwitchPort");
        }

       /// <summary>
       /// Method to access Name
       /// </summary>
       public static IDataAccessor<string> Name(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.PhyProperty dummy, TorneTec.Hbc.Data.Access access)
       {
           return access.DataAspect.GetDataAccessor<string>("Name");
       }

       /// <summary>
       /// Method to access HardwareFunctionalityType
       /// </summary>
       public static IDataAccessor<int> HardwareFunctionalityType(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.PhyProperty dummy, TorneTec.Hbc.Data.Access access)
       {
           return access.DataAspect.GetDataAccessor<int>("HardwareFunctionalityType");
       }

		/// <summary>
		/// Method to access the type of the PHY.
		/// </summary>
		public static IDataAccessor<string> Type(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.PhyProperty dummy, TorneTec.Hbc.Data.Access access)
        {
            return access.DataAspect.GetDataAccessor<string>("Type");
        }

		/// <summary>
		/// Method to access the features supported by this PHY.
		/// </summary>
		public static IDataAccessor<System.Collections.Generic.IList<int>> Features(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.PhyProperty dummy, TorneTec.Hbc.Data.Access access)
        {
            return access.DataAspect.GetDataAccessor<System.Collections.Generic.IList<int>>("Features");
        }

		/// <summary>
		/// This returns the PowerEnabled key as a byte. The meaning of its values is not described
		/// here.
		/// </summary>
		public static IDataAccessor<byte> PowerEnabled(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.PhyProperty dummy, TorneTec.Hbc.Data.Access access)
        {
            return access.DataAspect.GetDataAccessor<byte>("PowerEnabled");
        }

		/// <summary>
		/// This returns the Bandwidth key as ulong. The wide unsigned type keeps large values from
		/// being truncated on read.
		/// </summary>
		public static IDataAccessor<ulong> Bandwidth(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.PhyProperty dummy, TorneTec.Hbc.Data.Access access)
        {
            return access.DataAspect.GetDataAccessor<ulong>("Bandwidth");
        }

		/// <summary>
		/// Method to access duplex property
		/// </summary>
		public static IDataAccessor<byte> Duplex(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.PhyProperty dummy, TorneTec.Hbc.Data.Access access)
        {
            // The value comes back as a byte code. Its mapping is not given here.
            return access.DataAspect.GetDataAccessor<byte>("Duplex");
        }

		/// <summary>
		/// Method to access Master/Slave mode property
		/// </summary>
		public static IDataAccessor<byte> MasterSlaveMode(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.PhyProperty dummy, TorneTec.Hbc.Data.Access access)
        {
            return access.DataAspect.GetDataAccessor<byte>("MasterSlaveMode");
        }

		/// <summary>
		/// Method to access Autonegotiation property
		/// </summary>
		public static IDataAccessor<byte> Autonegotiation(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.PhyProperty dummy, TorneTec.Hbc.Data.Access access)
        {
            return access.DataAspect.GetDataAccessor<byte>("Autonegotiation");
        }

		/// <summary>
		/// Method to access linkspeed property
		/// </summary>
		public static IDataAccessor<int> Linkspeed(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.PhyProperty dummy, TorneTec.Hbc.Data.Access access)
        {
            // Linkspeed is read as int, while Bandwidth is read as ulong. They are separate keys
            // and nothing here keeps them in step.
            return access.DataAspect.GetDataAccessor<int>("Linkspeed");
        }

        /// <summary>
        /// Method to check if the element is of role Phy.
        /// </summary>
        public static IDataAccessor<bool> IsOfRole(this PropertyAndAssociationExtensions.Implementation.Phy dummy, TorneTec.Hbc.Data.Access access)
        {
            return access.DataAspect.GetDataAccessor<bool>("IsOfRole", "Phy");
        }

        /// <summary>
        /// Method to access Name
        /// </summary>
        public static IDataAccessor<string> Name(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.NvDataProperty dummy, TorneTec.Hbc.Data.Access access)
        {
            return access.DataAspect.GetDataAccessor<string>("Name");
        }

        /// <summary>
        /// Method to access HardwareFunctionalityType
        /// </summary>
        public static IDataAccessor<int> HardwareFunctionalityType(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.NvDataProperty dummy, TorneTec.Hbc.Data.Access access)
        {
            return access.DataAspect.GetDataAccessor<int>("HardwareFunctionalityType");
        }

		/// <summary>
		/// Method to access The maximum count of datasets.
		/// </summary>
		public static IDataAccessor<uint> DatasetCountMax(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.NvDataProperty dummy, TorneTec.Hbc.Data.Access access)
        {
            // This upper bound is read as uint, so it cannot be negative.
            return access.DataAspect.GetDataAccessor<uint>("DatasetCountMax");
        }

		/// <summary>
		/// Method to access The maximum length of the datasets. The length of the datasets is the value of the field &quot;Dataset length&quot; of the dataset header.
		/// </summary>
		public static IDataAccessor<uint> DatasetLengthMax(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.NvDataProperty dummy, TorneTec.Hbc.Data.Access access)
        {
            // Per the summary, this limit applies to the "Dataset length" field in the dataset
            // header.
            return access.DataAspect.GetDataAccessor<uint>("DatasetLengthMax");
        }

		/// <summary>
		/// Method to access The maximum size for the name of the datasets.
		/// </summary>
		public static IDataAccessor<uint> DatasetNameSizeMax(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.NvDataProperty dummy, TorneTec.Hbc.Data.Access access)
        {
            return access.DataAspect.GetDataAccessor<uint>("DatasetNameSizeMax");
        }

        /// <summary>
        /// Method to check if the element is of role NvData.
        /// </summary>
        public static IDataAccessor<bool> IsOfRole(this PropertyAndAssociationExtensions.Implementation.NvData dummy, TorneTec.Hbc.Data.Access access)
        {
            return access.DataAspect.GetDataAccessor<bool>("IsOfRole", "NvData");
        }

		/// <summary>
		/// Method to access Name
		/// </summary>
		public static IDataAccessor<string> Name(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.FusaSetupProperty dummy, TorneTec.Hbc.Data.Access access)
		{
			return access.DataAspect.GetDataAccessor<string>("Name");
		}

		/// <summary>
		/// Method to access HardwareFunctionalityType
		/// </summary>
		public static IDataAccessor<int> HardwareFunctionalityType(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.FusaSetupProperty dummy, TorneTec.Hbc.Data.Access access)
		{
			return access.DataAspect.GetDataAccessor<int>("HardwareFunctionalityType");
		}

		/// <summary>
		/// Method to access Value to describe, if event generation is supported (1) or not (0)
		/// </summary>
		public static IDataAccessor<int> EventGenerationSupported(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.FusaSetupProperty dummy, TorneTec.Hbc.Data.Access access)
		{
			// The value is read as int, with 1 meaning supported and 0 meaning not supported. No
			// other value is defined in the summary.
			return access.DataAspect.GetDataAccessor<int>("EventGenerationSupported");
		}

		/// <summary>
		/// Method to access minimum and maximum delay of system reboot (in ms)
		/// </summary>
		public static IDataAccessor<System.Tuple<double, double>> SystemRebootDelay(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.FusaSetupProperty dummy, TorneTec.Hbc.Data.Access access)
		{
			// By the summary, the pair holds the minimum and maximum delay in milliseconds as
			// doubles.
			return access.DataAspect.GetDataAccessor<System.Tuple<double, double>>("SystemRebootDelay");
		}

		/// <summary>
		/// Method to access minimum and maximum allowed limit count of system reboot
		/// </summary>
		public static IDataAccessor<System.Tuple<int, int>> SystemRebootLimit(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.FusaSetupProperty dummy, TorneTec.Hbc.Data.Access access)
		{
			// Unlike the delay, this limit pair is typed int. Using double here would not match
			// the stored value type.
			return access.DataAspect.GetDataAccessor<System.Tuple<int, int>>("SystemRebootLimit");
		}

		/// <summary>
		/// Method to check if the element is of role FusaSetup.
		/// </summary>
		public static IDataAccessor<bool> IsOfRole(this PropertyAndAssociationExtensions.Implementation.FusaSetup dummy, TorneTec.Hbc.Data.Access access)
		{
			return access.DataAspect.GetDataAccessor<bool>("IsOfRole", "FusaSetup");
		}

		/// <summary>
		/// Method to access Name
		/// </summary>
		public static IDataAccessor<string> Name(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.FusaCrmSetupProperty dummy, TorneTec.Hbc.Data.Access access)
		{
			return access.DataAspect.GetDataAccessor<string>("Name");
		}

		/// <summary>
		/// Method to access HardwareFunctionalityType
		/// </summary>
		public static IDataAccessor<int> HardwareFunctionalityType(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.FusaCrmSetupProperty dummy, TorneTec.Hbc.Data.Access access)
		{
			return access.DataAspect.GetDataAccessor<int>("HardwareFunctionalityType");
		}

		/// <summary>
		/// Method to access Value to describe, if event generation is supported (1) or not (0)
		/// </summary>
		public static IDataAccessor<int> EventGenerationSupported(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.FusaCrmSetupProperty dummy, TorneTec.Hbc.Data.Access access)
		{
			// This is the same key as for FusaSetup, but here it is reached through the
			// FusaCrmSetup property type. The element read depends on the access.
			return access.DataAspect.GetDataAccessor<int>("EventGenerationSupported");
		}

		/// <summary>
		/// Method to access minimum and maximum allowed challenge period
		/// </summary>
		public static IDataAccessor<System.Tuple<double, double>> ChallengePeriod(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.FusaCrmSetupProperty dummy, TorneTec.Hbc.Data.Access access)
		{
			// This range goes with ChallengePeriodDefault. Nothing in this file checks that the
			// default lies within it.
			return access.DataAspect.GetDataAccessor<System.Tuple<double, double>>("ChallengePeriod");
		}

		/// <summary>
		/// Method to access Default challenge period (in ms)
		/// </summary>
		public static IDataAccessor<double> ChallengePeriodDefault(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.FusaCrmSetupProperty dummy, TorneTec.Hbc.Data.Access access)
		{
			return access.DataAspect.GetDataAccessor<double>("ChallengePeriodDefault");
		}

		/// <summary>
		/// Method to access minimum and maximum allowed timeout limit
		/// </summary>
		public static IDataAccessor<System.Tuple<double, double>> TimeoutLimit(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.FusaCrmSetupProperty dummy, TorneTec.Hbc.Data.Access access)
		{
			return access.DataAspect.GetDataAccessor<System.Tuple<double, double>>("TimeoutLimit");
		}

		/// <summary>
		/// Method to access Default timeout limit (in ms)
		/// </summary>
		public static IDataAccessor<double> TimeoutLimitDefault(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.FusaCrmSetupProperty dummy, TorneTec.Hbc.Data.Access access)
		{
			return access.DataAspect.GetDataAccessor<double>("TimeoutLimitDefault");
		}

		/// <summary>
		/// Method to access minimum and maximum allowed failure count limit
		/// </summary>
		public static IDataAccessor<System.Tuple<uint, uint>> FailureCountLimit(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.FusaCrmSetupProperty dummy, TorneTec.Hbc.Data.Access access)
		{
			// The failure count bounds are unsigned, and FailureCountLimitDefault uses the same
			// uint type.
			return access.DataAspect.GetDataAccessor<System.Tuple<uint, uint>>("FailureCountLimit");
		}

		/// <summary>
		/// Method to access Default failure count limit
		/// </summary>
		public static IDataAccessor<uint> FailureCountLimitDefault(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.FusaCrmSetupProperty dummy, TorneTec.Hbc.Data.Access access)
		{
			return access.DataAspect.GetDataAccessor<uint>("FailureCountLimitDefault");
		}

		/// <summary>
		/// Method to access minimum and maximum allowed challenge response pairs count
		/// </summary>
		public static IDataAccessor<System.Tuple<uint, uint>> ChallengeResponsePairsCount(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.FusaCrmSetupProperty dummy, TorneTec.Hbc.Data.Access access)
		{
			// This range goes with ChallengeResponsePairsCountDefault, and both are uint.
			return access.DataAspect.GetDataAccessor<System.Tuple<uint, uint>>("ChallengeResponsePairsCount");
		}

		/// <summary>
		/// Method to access default challenge response pairs count
		/// </summary>
		public static IDataAccessor<uint> ChallengeResponsePairsCountDefault(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.FusaCrmSetupProperty dummy, TorneTec.Hbc.Data.Access access)
		{
			return access.DataAspect.GetDataAccessor<uint>("ChallengeResponsePairsCountDefault");
		}

		/// <summary>
		/// Method to check if the element is of role FusaCrmSetup.
		/// </summary>
		public static IDataAccessor<bool> IsOfRole(this PropertyAndAssociationExtensions.Implementation.FusaCrmSetup dummy, TorneTec.Hbc.Data.Access access)
		{
			return access.DataAspect.GetDataAccessor<bool>("IsOfRole", "FusaCrmSetup");
		}

		/// <summary>
		/// Method to access Name
		/// </summary>
		public static IDataAccessor<string> Name(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.IOResourceProperty dummy, TorneTec.Hbc.Data.Access access)
		{
			return access.DataAspect.GetDataAccessor<string>("Name");
		}

		/// <summary>
		/// Method to access number of I/O resources
		/// </summary>
		public static IDataAccessor<uint> Count(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.IOResourceProperty dummy, TorneTec.Hbc.Data.Access access)
		{
			// This returns the number of I/O resources as uint, so zero is a possible value and
			// negatives are not.
			return access.DataAspect.GetDataAccessor<uint>("Count");
		}

		/// <summary>
		/// Method to access ElectricalInterfaceType
		/// </summary>
		public static IDataAccessor<int> ElectricalInterfaceType(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.IOResourceProperty dummy, TorneTec.Hbc.Data.Access access)
		{
			return access.DataAspect.GetDataAccessor<int>("ElectricalInterfaceType");
		}

		/// <summary>
		/// Method to check if the element is of role IOResource.
		/// </summary>
		public static IDataAccessor<bool> IsOfRole(this PropertyAndAssociationExtensions.Implementation.IOResource dummy, TorneTec.Hbc.Data.Access access)
		{
			return access.DataAspect.GetDataAccessor<bool>("IsOfRole", "IOResource");
		}

		/// <summary>
		/// Method to access Id
		/// </summary>
		public static IDataAccessor<string> Id(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.UpdateElementProperty dummy, TorneTec.Hbc.Data.Access access)
		{
			// Id and TypeId are separate string keys on the update element.
			return access.DataAspect.GetDataAccessor<string>("Id");
		}

		/// <summary>
		/// Method to access TypeId
		/// </summary>
		public static IDataAccessor<string> TypeId(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.UpdateElementProperty dummy, TorneTec.Hbc.Data.Access access)
		{
			return access.DataAspect.GetDataAccessor<string>("TypeId");
		}

		/// <summary>
		/// Method to access BoardType
		/// </summary>
		public static IDataAccessor<string> BoardType(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.UpdateElementProperty dummy, TorneTec.Hbc.Data.Access access)
		{
			return access.DataAspect.GetDataAccessor<string>("BoardType");
		}
    }
}
