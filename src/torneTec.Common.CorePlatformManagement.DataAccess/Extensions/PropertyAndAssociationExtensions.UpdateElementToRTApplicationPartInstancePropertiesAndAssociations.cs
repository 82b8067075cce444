using TorneTec.Hbc.Data;

namespace torneTec.Common.CorePlatformManagement.DataAccess.Extensions
{
    /// <summary>
    ///  Offers typesafe methods to access DataAccessors and RelationAccessers.
    /// </summary>
    public static partial class PropertyAndAssociationExtensions
    {
        /// <summary>
        ///  Creates an IDataAccessor&lt;string&gt; for the property HwCompatibilityId
        /// </summary>
        /// <returns>The created IDataAccessor</returns>
        /// <parameter name="dummy">Use UpdateElement.HwCompatibilityId from the RoleInterface</parameter>
        public static TorneTec.Hbc.Data.IDataAccessor<string> HwCompatibilityId(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.UpdateElementProperty dummy, TorneTec.Hbc.Data.Access access)
        {
            // The dummy receiver is never read; its type only picks this overload, so several
            // roles can expose a member with the same name. The string key must match the property
            // name in the data model exactly, and the type argument sets what callers receive.
            return access.DataAspect.GetDataAccessor<string>("HwCompatibilityId");
        }
        /// <summary>
        ///  Creates an IDataAccessor&lt;string&gt; for the property SwCompatibilityId
        /// </summary>
        /// <returns>The created IDataAccessor</returns>
        /// <parameter name="dummy">Use UpdateElement.SwCompatibilityId from the RoleInterface</parameter>
        public static TorneTec.Hbc.Data.IDataAccessor<string> SwCompatibilityId(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.UpdateElementProperty dummy, TorneTec.Hbc.Data.Access access)
        {
            return access.DataAspect.GetDataAccessor<string>("SwCompatibilityId");
        }
        /// <summary>
        ///  Creates an IDataAccessor&lt;string&gt; for the property Name
        /// </summary>
        /// <returns>The created IDataAccessor</returns>
        /// <parameter name="dummy">Use UpdateElement.Name from the RoleInterface</parameter>
        public static TorneTec.Hbc.Data.IDataAccessor<string> Name(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.UpdateElementProperty dummy, TorneTec.Hbc.Data.Access access)
        {
            // The key "Name" is also used for Platform, RTApplicationInstance and
            // RTApplicationPartInstance. Which entity's Name is read depends on the access passed
            // in, not on this string.
            return access.DataAspect.GetDataAccessor<string>("Name");
        }
        /// <summary>
        ///  Creates an IDataAccessor&lt;string&gt; for the property Configuration
        /// </summary>
        /// <returns>The created IDataAccessor</returns>
        /// <parameter name="dummy">Use UpdateElement.Configuration from the RoleInterface</parameter>
        public static TorneTec.Hbc.Data.IDataAccessor<string> Configuration(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.UpdateElementProperty dummy, TorneTec.Hbc.Data.Access access)
        {
            return access.DataAspect.GetDataAccessor<string>("Configuration");
        }
        /// <summary>
        ///  Creates an IDataAccessor&lt;string&gt; for the property Active
        /// </summary>
        /// <returns>The created IDataAccessor</returns>
        /// <parameter name="dummy">Use UpdateElement.Active from the RoleInterface</parameter>
        public static TorneTec.Hbc.Data.IDataAccessor<string> Active(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.UpdateElementProperty dummy, TorneTec.Hbc.Data.Access access)
        {
            // Active is exposed as a string, not a bool, even though the name reads like a flag.
            // Changing the type argument here changes the accessor type for every caller.
            return access.DataAspect.GetDataAccessor<string>("Active");
        }
        /// <summary>
        ///  Creates an IDataAccessor&lt;string&gt; for the property Valid
        /// </summary>
        /// <returns>The created IDataAccessor</returns>
        /// <parameter name="dummy">Use UpdateElement.Valid from the RoleInterface</parameter>
        public static TorneTec.Hbc.Data.IDataAccessor<string> Valid(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.UpdateElementProperty dummy, TorneTec.Hbc.Data.Access access)
        {
            // Valid is typed as string, like Active. Keep this type argument in step with the
            // stored property type if either one changes.
            return access.DataAspect.GetDataAccessor<string>("Valid");
        }
        /// <summary>
        ///  Creates an IDataAccessor&lt;string&gt; for the property Version
        /// </summary>
        /// <returns>The created IDataAccessor</returns>
        /// <parameter name="dummy">Use UpdateElement.Version from the RoleInterface</parameter>
        public static TorneTec.Hbc.Data.IDataAccessor<string> Version(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.UpdateElementProperty dummy, TorneTec.Hbc.Data.Access access)
        {
            return access.DataAspect.GetDataAccessor<string>("Version");
        }
        /// <summary>
        ///  Creates an IDataAccessor&lt;string&gt; for the property Timestamp
        /// </summary>
        /// <returns>The created IDataAccessor</returns>
        /// <parameter name="dummy">Use UpdateElement.Timestamp from the RoleInterface</parameter>
        public static TorneTec.Hbc.Data.IDataAccessor<string> Timestamp(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.UpdateElementProperty dummy, TorneTec.Hbc.Data.Access access)
        {
            return access.DataAspect.GetDataAccessor<string>("Timestamp");
        }
        /// <summary>
        ///  Creates an IDataAccessor&lt;string&gt; for the property Checksum
        /// </summary>
        /// <returns>The created IDataAccessor</returns>
        /// <parameter name="dummy">Use UpdateElement.Checksum from the RoleInterface</parameter>
        public static TorneTec.Hbc.Data.IDataAccessor<string> Checksum(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.UpdateElementProperty dummy, TorneTec.Hbc.Data.Access access)
        {
            return access.DataAspect.GetDataAccessor<string>("Checksum");
        }
        /// <summary>
        ///  Creates an IDataAccessor&lt;string&gt; for the property UpdateCounter
        /// </summary>
        /// <returns>The created IDataAccessor</returns>
        /// <parameter name="dummy">Use UpdateElement.UpdateCounter from the RoleInterface</parameter>
        public static TorneTec.Hbc.Data.IDataAccessor<string> UpdateCounter(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.UpdateElementProperty dummy, TorneTec.Hbc.Data.Access access)
        {
            // UpdateCounter is exposed as a string, not as a number. Callers that need arithmetic
            // must parse the value themselves.
            return access.DataAspect.GetDataAccessor<string>("UpdateCounter");
        }
        /// <summary>
        ///  Creates an IDataAccessor&lt;string&gt; for the property VersionHistory
        /// </summary>
        /// <returns>The created IDataAccessor</returns>
        /// <parameter name="dummy">Use UpdateElement.VersionHistory from the RoleInterface</parameter>
        public static TorneTec.Hbc.Data.IDataAccessor<string> VersionHistory(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.UpdateElementProperty dummy, TorneTec.Hbc.Data.Access access)
        {
            return access.DataAspect.GetDataAccessor<string>("VersionHistory");
        }
        /// <summary>
        ///  Creates an IDataAccessor&lt;string&gt; for the property Address
        /// </summary>
        /// <returns>The created IDataAccessor</returns>
        /// <parameter name="dummy">Use UpdateElement.Address from the RoleInterface</parameter>
        public static TorneTec.Hbc.Data.IDataAccessor<string> Address(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.UpdateElementProperty dummy, TorneTec.Hbc.Data.Access access)
        {
            return access.DataAspect.GetDataAccessor<string>("Address");
        }
        /// <summary>
        ///  Creates an IDataAccessor&lt;string&gt; for the property Size
        /// </summary>
        /// <returns>The created IDataAccessor</returns>
        /// <parameter name="dummy">Use UpdateElement.Size from the RoleInterface</parameter>
        public static TorneTec.Hbc.Data.IDataAccessor<string> Size(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.UpdateElementProperty dummy, TorneTec.Hbc.Data.Access access)
        {
            // Size is typed as string, unlike the numeric counts on other roles such as
            // MemberCount.
            return access.DataAspect.GetDataAccessor<string>("Size");
        }
        /// <summary>
        ///  Creates an IDataAccessor&lt;string&gt; for the property Location
        /// </summary>
        /// <returns>The created IDataAccessor</returns>
        /// <parameter name="dummy">Use UpdateElement.Location from the RoleInterface</parameter>
        public static TorneTec.Hbc.Data.IDataAccessor<string> Location(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.UpdateElementProperty dummy, TorneTec.Hbc.Data.Access access)
        {
            return access.DataAspect.GetDataAccessor<string>("Location");
        }
        /// <summary>
        ///  Creates an IDataAccessor&lt;string&gt; for the property Architecture
        /// </summary>
        /// <returns>The created IDataAccessor</returns>
        /// <parameter name="dummy">Use UpdateElement.Architecture from the RoleInterface</parameter>
        public static TorneTec.Hbc.Data.IDataAccessor<string> Architecture(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.UpdateElementProperty dummy, TorneTec.Hbc.Data.Access access)
        {
            return access.DataAspect.GetDataAccessor<string>("Architecture");
        }
        /// <summary>
        ///  Creates an IDataAccessor&lt;bool&gt; for the property IsDeleted
        /// </summary>
        /// <returns>The created IDataAccessor</returns>
        /// <parameter name="dummy">Use UpdateElement.IsDeleted from the RoleInterface</parameter>
        public static TorneTec.Hbc.Data.IDataAccessor<bool> IsDeleted(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.UpdateElementProperty dummy, TorneTec.Hbc.Data.Access access)
        {
            // IsDeleted uses the same key on all four roles shown. Only the receiver type tells
            // the overloads apart.
            return access.DataAspect.GetDataAccessor<bool>("IsDeleted");
        }
        /// <summary>
        ///  Creates an IDataAccessor&lt;bool&gt; for the role UpdateElement.
        ///  The value is true if the entity at the role instance point is an entity that can be described by the Java implementation of the role type UpdateElement.
        ///  The value is false if the entity at the role instance point is an entity that can be described by the Java implementation of a subtype of the role type UpdateElement.
        ///  The value is also false if the entity at the role instance point is not compliant and of role type UpdateElement or of any of its subtypes.
        /// </summary>
        /// <returns>The created IDataAccessor</returns>
        /// <parameter name="dummy">Use UpdateElement.IsOfRole from the Implementation</parameter>
        public static TorneTec.Hbc.Data.IDataAccessor<bool> IsOfRole(this torneTec.Common.CorePlatformManagement.DataAccess.Extensions.PropertyAndAssociationExtensions.Implementation.UpdateElement dummy, TorneTec.Hbc.Data.Access access)
        {
            // The second argument names the role being tested; it must match the role in the
            // receiver's type, here UpdateElement, because the string alone decides which role the
            // accessor checks.
            return access.DataAspect.GetDataAccessor<bool>("IsOfRole", "UpdateElement");
        }
        /// <summary>
        ///  Creates an IDataAccessor&lt;string&gt; for the property Name
        /// </summary>
        /// <returns>The created IDataAccessor</returns>
        /// <parameter name="dummy">Use Platform.Name from the RoleInterface</parameter>
        public static TorneTec.Hbc.Data.IDataAccessor<string> Name(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.PlatformProperty dummy, TorneTec.Hbc.Data.Access access)
        {
            return access.DataAspect.GetDataAccessor<string>("Name");
        }
        /// <summary>
        ///  Creates an IDataAccessor&lt;string&gt; for the property Type
        /// </summary>
        /// <returns>The created IDataAccessor</returns>
        /// <parameter name="dummy">Use Platform.Type from the RoleInterface</parameter>
        public static TorneTec.Hbc.Data.IDataAccessor<string> Type(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.PlatformProperty dummy, TorneTec.Hbc.Data.Access access)
        {
            return access.DataAspect.GetDataAccessor<string>("Type");
        }
        /// <summary>
        ///  Creates an IDataAccessor&lt;string&gt; for the property BoardName
        /// </summary>
        /// <returns>The created IDataAccessor</returns>
        /// <parameter name="dummy">Use Platform.BoardName from the RoleInterface</parameter>
        public static TorneTec.Hbc.Data.IDataAccessor<string> BoardName(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.PlatformProperty dummy, TorneTec.Hbc.Data.Access access)
        {
            return access.DataAspect.GetDataAccessor<string>("BoardName");
        }
        /// <summary>
        ///  Creates an IDataAccessor&lt;bool&gt; for the property IsConnected
        /// </summary>
        /// <returns>The created IDataAccessor</returns>
        /// <parameter name="dummy">Use Platform.IsConnected from the RoleInterface</parameter>
        public static TorneTec.Hbc.Data.IDataAccessor<bool> IsConnected(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.PlatformProperty dummy, TorneTec.Hbc.Data.Access access)
        {
            // IsConnected and the other Platform flags below are typed as bool, unlike the
            // string-typed flags on UpdateElement.
            return access.DataAspect.GetDataAccessor<bool>("IsConnected");
        }
        /// <summary>
        ///  Creates an IDataAccessor&lt;bool&gt; for the property IsApplicable
        /// </summary>
        /// <returns>The created IDataAccessor</returns>
        /// <parameter name="dummy">Use Platform.IsApplicable from the RoleInterface</parameter>
        public static TorneTec.Hbc.Data.IDataAccessor<bool> IsApplicable(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.PlatformProperty dummy, TorneTec.Hbc.Data.Access access)
        {
            return access.DataAspect.GetDataAccessor<bool>("IsApplicable");
        }
        /// <summary>
        ///  Creates an IDataAccessor&lt;bool&gt; for the property CompliantFirmware
        /// </summary>
        /// <returns>The created IDataAccessor</returns>
        /// <parameter name="dummy">Use Platform.CompliantFirmware from the RoleInterface</parameter>
        public static TorneTec.Hbc.Data.IDataAccessor<bool> CompliantFirmware(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.PlatformProperty dummy, TorneTec.Hbc.Data.Access access)
        {
            return access.DataAspect.GetDataAccessor<bool>("CompliantFirmware");
        }
        /// <summary>
        ///  Creates an IDataAccessor&lt;bool&gt; for the property IsDeleted
        /// </summary>
        /// <returns>The created IDataAccessor</returns>
        /// <parameter name="dummy">Use Platform.IsDeleted from the RoleInterface</parameter>
        public static TorneTec.Hbc.Data.IDataAccessor<bool> IsDeleted(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.PlatformProperty dummy, TorneTec.Hbc.Data.Access access)
        {
            return access.DataAspect.GetDataAccessor<bool>("IsDeleted");
        }
        /// <summary>
        ///  Creates an IDataAccessor&lt;bool&gt; for the role Platform.
        ///  The value is true if the entity at the role instance point is an entity that can be described by the Java implementation of the role type Platform.
        ///  The value is false if the entity at the role instance point is an entity that can be described by the Java implementation of a subtype of the role type Platform.
        ///  The value is also false if the entity at the role instance point is not compliant and of role type Platform or of any of its subtypes.
        /// </summary>
        /// <returns>The created IDataAccessor</returns>
        /// <parameter name="dummy">Use Platform.IsOfRole from the Implementation</parameter>
        public static TorneTec.Hbc.Data.IDataAccessor<bool> IsOfRole(this torneTec.Common.CorePlatformManagement.DataAccess.Extensions.PropertyAndAssociationExtensions.Implementation.Platform dummy, TorneTec.Hbc.Data.Access access)
        {
            // The role name passed here must stay "Platform" to match the receiver type; copying
            // this line to another role without changing the string would test the wrong role.
            return access.DataAspect.GetDataAccessor<bool>("IsOfRole", "Platform");
        }
        /// <summary>
        ///  Creates an IDataAccessor&lt;ulong&gt; for the property RuntimeId
        /// </summary>
        /// <returns>The created IDataAccessor</returns>
        /// <parameter name="dummy">Use RTApplicationInstance.RuntimeId from the RoleInterface</parameter>
        public static TorneTec.Hbc.Data.IDataAccessor<ulong> RuntimeId(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.RTApplicationInstanceProperty dummy, TorneTec.Hbc.Data.Access access)
        {
            // RuntimeId is a ulong here, but the same key is a uint on RTApplicationPartInstance.
            // Keep the two types apart when editing either one.
            return access.DataAspect.GetDataAccessor<ulong>("RuntimeId");
        }
        /// <summary>
        ///  Creates an IDataAccessor&lt;string&gt; for the property Name
        /// </summary>
        /// <returns>The created IDataAccessor</returns>
        /// <parameter name="dummy">Use RTApplicationInstance.Name from the RoleInterface</parameter>
        public static TorneTec.Hbc.Data.IDataAccessor<string> Name(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.RTApplicationInstanceProperty dummy, TorneTec.Hbc.Data.Access access)
        {
            return access.DataAspect.GetDataAccessor<string>("Name");
        }
        /// <summary>
        ///  Creates an IDataAccessor&lt;uint&gt; for the property MemberCount
        /// </summary>
        /// <returns>The created IDataAccessor</returns>
        /// <parameter name="dummy">Use RTApplicationInstance.MemberCount from the RoleInterface</parameter>
        public static TorneTec.Hbc.Data.IDataAccessor<uint> MemberCount(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.RTApplicationInstanceProperty dummy, TorneTec.Hbc.Data.Access access)
        {
            // MemberCount is a uint, so it cannot hold a negative value.
            return access.DataAspect.GetDataAccessor<uint>("MemberCount");
        }
        /// <summary>
        ///  Creates an IDataAccessor&lt;string&gt; for the property Path
        /// </summary>
        /// <returns>The created IDataAccessor</returns>
        /// <parameter name="dummy">Use RTApplicationInstance.Path from the RoleInterface</parameter>
        public static TorneTec.Hbc.Data.IDataAccessor<string> Path(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.RTApplicationInstanceProperty dummy, TorneTec.Hbc.Data.Access access)
        {
            return access.DataAspect.GetDataAccessor<string>("Path");
        }
        /// <summary>
        ///  Creates an IDataAccessor&lt;System.DateTime&gt; for the property BuildDate
        /// </summary>
        /// <returns>The created IDataAccessor</returns>
        /// <parameter name="dummy">Use RTApplicationInstance.BuildDate from the RoleInterface</parameter>
        public static TorneTec.Hbc.Data.IDataAccessor<System.DateTime> BuildDate(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.RTApplicationInstanceProperty dummy, TorneTec.Hbc.Data.Access access)
        {
            return access.DataAspect.GetDataAccessor<System.DateTime>("BuildDate");
        }
        /// <summary>
        ///  Creates an IDataAccessor&lt;System.DateTime&gt; for the property LoadDate
        /// </summary>
        /// <returns>The created IDataAccessor</returns>
        /// <parameter name="dummy">Use RTApplicationInstance.LoadDate from the RoleInterface</parameter>
        public static TorneTec.Hbc.Data.IDataAccessor<System.DateTime> LoadDate(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.RTApplicationInstanceProperty dummy, TorneTec.Hbc.Data.Access access)
        {
            return access.DataAspect.GetDataAccessor<System.DateTime>("LoadDate");
        }
        /// <summary>
        ///  Creates an IDataAccessor&lt;int&gt; for the property State
        /// </summary>
        /// <returns>The created IDataAccessor</returns>
        /// <parameter name="dummy">Use RTApplicationInstance.State from the RoleInterface</parameter>
        public static TorneTec.Hbc.Data.IDataAccessor<int> State(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.RTApplicationInstanceProperty dummy, TorneTec.Hbc.Data.Access access)
        {
            // State is a raw int. No enumeration is applied here, so callers interpret the values
            // themselves.
            return access.DataAspect.GetDataAccessor<int>("State");
        }
        /// <summary>
        ///  Creates an IDataAccessor&lt;System.Collections.Generic.IList&lt;string&gt;&gt; for the property Participants
        /// </summary>
        /// <returns>The created IDataAccessor</returns>
        /// <parameter name="dummy">Use RTApplicationInstance.Participants from the RoleInterface</parameter>
        public static TorneTec.Hbc.Data.IDataAccessor<System.Collections.Generic.IList<string>> Participants(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.RTApplicationInstanceProperty dummy, TorneTec.Hbc.Data.Access access)
        {
            // Participants is a list of strings. The accessor type is the interface IList, so
            // callers should not rely on a concrete list class.
            return access.DataAspect.GetDataAccessor<System.Collections.Generic.IList<string>>("Participants");
        }
        /// <summary>
        ///  Creates an IDataAccessor&lt;bool&gt; for the property IsDeleted
        /// </summary>
        /// <returns>The created IDataAccessor</returns>
        /// <parameter name="dummy">Use RTApplicationInstance.IsDeleted from the RoleInterface</parameter>
        public static TorneTec.Hbc.Data.IDataAccessor<bool> IsDeleted(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.RTApplicationInstanceProperty dummy, TorneTec.Hbc.Data.Access access)
        {
            return access.DataAspect.GetDataAccessor<bool>("IsDeleted");
        }
        /// <summary>
        ///  Creates an IDataAccessor&lt;bool&gt; for the role RTApplicationInstance.
        ///  The value is true if the entity at the role instance point is an entity that can be described by the Java implementation of the role type RTApplicationInstance.
        ///  The value is false if the entity at the role instance point is an entity that can be described by the Java implementation of a subtype of the role type RTApplicationInstance.
        ///  The value is also false if the entity at the role instance point is not compliant and of role type RTApplicationInstance or of any of its subtypes.
        /// </summary>
        /// <returns>The created IDataAccessor</returns>
        /// <parameter name="dummy">Use RTApplicationInstance.IsOfRole from the Implementation</parameter>
        public static TorneTec.Hbc.Data.IDataAccessor<bool> IsOfRole(this torneTec.Common.CorePlatformManagement.DataAccess.Extensions.PropertyAndAssociationExtensions.Implementation.RTApplicationInstance dummy, TorneTec.Hbc.Data.Access access)
        {
            // The role name "RTApplicationInstance" must match the receiver type exactly; the part
            // instance role below uses its own name, so the two cannot share this line.
            return access.DataAspect.GetDataAccessor<bool>("IsOfRole", "RTApplicationInstance");
        }
        /// <summary>
        ///  Creates an IDataAccessor&lt;string&gt; for the property Id
        /// </summary>
        /// <returns>The created IDataAccessor</returns>
        /// <parameter name="dummy">Use RTApplicationPartInstance.Id from the RoleInterface</parameter>
        public static TorneTec.Hbc.Data.IDataAccessor<string> Id(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.RTApplicationPartInstanceProperty dummy, TorneTec.Hbc.Data.Access access)
        {
            return access.DataAspect.GetDataAccessor<string>("Id");
        }
        /// <summary>
        ///  Creates an IDataAccessor&lt;uint&gt; for the property RuntimeId
        /// </summary>
        /// <returns>The created IDataAccessor</returns>
        /// <parameter name="dummy">Use RTApplicationPartInstance.RuntimeId from the RoleInterface</parameter>
        public static TorneTec.Hbc.Data.IDataAccessor<uint> RuntimeId(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.RTApplicationPartInstanceProperty dummy, TorneTec.Hbc.Data.Access access)
        {
            // This RuntimeId is a uint, while the instance-level RuntimeId is a ulong. Mixing the
            // two overloads would change the accessor's value type.
            return access.DataAspect.GetDataAccessor<uint>("RuntimeId");
        }
        /// <summary>
        ///  Creates an IDataAccessor&lt;string&gt; for the property Name
        /// </summary>
        /// <returns>The created IDataAccessor</returns>
        /// <parameter name="dummy">Use RTApplicationPartInstance.Name from the RoleInterface</parameter>
        public static TorneTec.Hbc.Data.IDataAccessor<string> Name(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.RTApplicationPartInstanceProperty dummy, TorneTec.Hbc.Data.Access access)
        {
            return access.DataAspect.GetDataAccessor<string>("Name");
        }
        /// <summary>
        ///  Creates an IDataAccessor&lt;string&gt; for the property Path
        /// </summary>
        /// <returns>The created IDataAccessor</returns>
        /// <parameter name="dummy">Use RTApplicationPartInstance.Path from the RoleInterface</parameter>
        public static TorneTec.Hbc.Data.IDataAccessor<string> Path(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.RTApplicationPartInstanceProperty dummy, TorneTec.Hbc.Data.Access access)
        {
            return access.DataAspect.GetDataAccessor<string>("Path");
        }
        /// <summary>
        ///  Creates an IDataAccessor&lt;System.DateTime&gt; for the property BuildDate
        /// </summary>
        /// <returns>The created IDataAccessor</returns>
        /// <parameter name="dummy">Use RTApplicationPartInstance.BuildDate from the RoleInterface</parameter>
        public static TorneTec.Hbc.Data.IDataAccessor<System.DateTime> BuildDate(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.RTApplicationPartInstanceProperty dummy, TorneTec.Hbc.Data.Access access)
        {
            return access.DataAspect.GetDataAccessor<System.DateTime>("BuildDate");
        }
        /// <summary>
        ///  Creates an IDataAccessor&lt;System.DateTime&gt; for the property LoadDate
        /// </summary>
        /// <returns>The created IDataAccessor</returns>
        /// <parameter name="dummy">Use RTApplicationPartInstance.LoadDate from the RoleInterface</parameter>
        public static TorneTec.Hbc.Data.IDataAccessor<System.DateTime> LoadDate(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.RTApplicationPartInstanceProperty dummy, TorneTec.Hbc.Data.Access access)
        {
            return access.DataAspect.GetDataAccessor<System.DateTime>("LoadDate");
        }
        /// <summary>
        ///  Creates an IDataAccessor&lt;int&gt; for the property State
        /// </summary>
        /// <returns>The created IDataAccessor</returns>
        /// <parameter name="dummy">Use RTApplicationPartInstance.State from the RoleInterface</parameter>
        public static TorneTec.Hbc.Data.IDataAccessor<int> State(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.RTApplicationPartInstanceProperty dummy, TorneTec.Hbc.Data.Access access)
        {
            return access.DataAspect.GetDataAccessor<int>("State");
        }
        /// <summary>
        ///  Creates an IDataAccessor&lt;string&gt; for the property DeviceSerial
        /// </summary>
        /// <returns>The created IDataAccessor</returns>
        /// <parameter name="dummy">Use RTApplicationPartInstance.DeviceSerial from the RoleInterface</parameter>
        public static TorneTec.Hbc.Data.IDataAccessor<string> DeviceSerial(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.RTApplicationPartInstanceProperty dummy, TorneTec.Hbc.Data.Access access)
        {
            return access.DataAspect.GetDataAccessor<string>("DeviceSerial");
        }
        /// <summary>
        ///  Creates an IDataAccessor&lt;System.Collections.Generic.IList&lt;uint&gt;&gt; for the property Core
        /// </summary>
        /// <returns>The created IDataAccessor</returns>
        /// <parameter name="dummy">Use RTApplicationPartInstance.Core from the RoleInterface</parameter>
        public static TorneTec.Hbc.Data.IDataAccessor<System.Collections.Generic.IList<uint>> Core(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.RTApplicationPartInstanceProperty dummy, TorneTec.Hbc.Data.Access access)
        {
            // Core is a list of uint values for one part instance.
            return access.DataAspect.GetDataAccessor<System.Collections.Generic.IList<uint>>("Core");
        }
        /// <summary>
        ///  Creates an IDataAccessor&lt;bool&gt; for the property IsDeleted
        /// </summary>
        /// <returns>The created IDataAccessor</returns>
        /// <parameter name="dummy">Use RTApplicationPartInstance.IsDeleted from the RoleInterface</parameter>
        public static TorneTec.Hbc.Data.IDataAccessor<bool> IsDeleted(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.RTApplicationPartInstanceProperty dummy, TorneTec.Hbc.Data.Access access)
        {
            return access.DataAspect.GetDataAccessor<bool>("IsDeleted");
        }
        /// <summary>
        ///  Creates an IDataAccessor&lt;bool&gt; for the role RTApplicationPartInstance.
        ///  The value is true if the entity at the role instance point is an entity that can be described by the Java implementation of the role type RTApplicationPartInstance.
        ///  The value is false if the entity at the role instance point is an entity that can be described by the Java implementation of a subtype of the role type RTApplicationPartInstance.
        ///  The value is also false if the entity at the role instance point is not compliant and of role type RTApplicationPartInstance or of any of its subtypes.
        /// </summary>
        /// <returns>The created IDataAccessor</returns>
        /// <parameter name="dummy">Use RTApplicationPartInstance.IsOfRole from the Implementation</parameter>
        public static TorneTec.Hbc.Data.IDataAccessor<bool> IsOfRole(this torneTec.Common.CorePlatformManagement.DataAccess.Extensions.PropertyAndAssociationExtensions.Implementation.RTApplicationPartInstance dummy, TorneTec.Hbc.Data.Access access)
        {
            // The role name "RTApplicationPartInstance" must match the receiver type; it differs
            // from "RTApplicationInstance" only by the "Part" segment, so check both strings when
            // editing either.
            return access.DataAspect.GetDataAccessor<bool>("IsOfRole", "RTApplicationPartInstance");
        }
        /// <summary>
        ///  Creates an IRelationAccessor the association ProcessingUnitAssociation
        /// </summary>
        /// <returns>The created IRelationAccessor</returns>
        /// <parameter name="dummy">Use ProcessingUnitAssociation.ToRack from the RoleInterface</parameter>
        public static TorneTec.Hbc.Data.IRelationAccessor ToRack(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.ProcessingUnitAssociation dummy, TorneTec.Hbc.Data.Access access)
        {
            // The relation key "ToRack" is shared by four association types. As with properties,
            // the key does not name the association; the receiver type only selects the overload.
            return access.DataAspect.GetRelationAccessor("ToRack");
        }
        /// <summary>
        ///  Creates an IRelationAccessor the association UnitAssociation. The connection from a unit to a rack or processor board
        /// </summary>
        /// <returns>The created IRelationAccessor</returns>
        /// <parameter name="dummy">Use UnitAssociation.ToRack from the RoleInterface</parameter>
        public static TorneTec.Hbc.Data.IRelationAccessor ToRack(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.UnitAssociation dummy, TorneTec.Hbc.Data.Access access)
        {
            return access.DataAspect.GetRelationAccessor("ToRack");
        }
        /// <summary>
        ///  Creates an IRelationAccessor the association DownlinkProviderAssociation
        /// </summary>
        /// <returns>The created IRelationAccessor</returns>
        /// <parameter name="dummy">Use DownlinkProviderAssociation.ToRack from the RoleInterface</parameter>
        public static TorneTec.Hbc.Data.IRelationAccessor ToRack(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.DownlinkProviderAssociation dummy, TorneTec.Hbc.Data.Access access)
        {
            return access.DataAspect.GetRelationAccessor("ToRack");
        }
        /// <summary>
        ///  Creates an IRelationAccessor the association IOBoardAssociation
        /// </summary>
        /// <returns>The created IRelationAccessor</returns>
        /// <parameter name="dummy">Use IOBoardAssociation.ToRack from the RoleInterface</parameter>
        public static TorneTec.Hbc.Data.IRelationAccessor ToRack(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.IOBoardAssociation dummy, TorneTec.Hbc.Data.Access access)
        {
            return access.DataAspect.GetRelationAccessor("ToRack");
        }
        /// <summary>
        ///  Creates an IRelationAccessor the association IocnetRouterAssociation
        /// </summary>
        /// <returns>The created IRelationAccessor</returns>
        /// <parameter name="dummy">Use IocnetRouterAssociation.ToUnit from the RoleInterface</parameter>
        public static TorneTec.Hbc.Data.IRelationAccessor ToUnit(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.IocnetRouterAssociation dummy, TorneTec.Hbc.Data.Access access)
        {
            // The key "ToUnit" is shared by four association types. The relation followed depends
            // on the access passed in.
            return access.DataAspect.GetRelationAccessor("ToUnit");
        }
        /// <summary>
        ///  Creates an IRelationAccessor the association ProcessorBoardVariantAssociation
        /// </summary>
        /// <returns>The created IRelationAccessor</returns>
        /// <parameter name="dummy">Use ProcessorBoardVariantAssociation.ToUnit from the RoleInterface</parameter>
        public static TorneTec.Hbc.Data.IRelationAccessor ToUnit(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.ProcessorBoardVariantAssociation dummy, TorneTec.Hbc.Data.Access access)
        {
            return access.DataAspect.GetRelationAccessor("ToUnit");
        }
        /// <summary>
        ///  Creates an IRelationAccessor the association IocnetExtensionBoardAssociation
        /// </summary>
        /// <returns>The created IRelationAccessor</returns>
        /// <parameter name="dummy">Use IocnetExtensionBoardAssociation.ToUnit from the RoleInterface</parameter>
        public static TorneTec.Hbc.Data.IRelationAccessor ToUnit(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.IocnetExtensionBoardAssociation dummy, TorneTec.Hbc.Data.Access access)
        {
            return access.DataAspect.GetRelationAccessor("ToUnit");
        }
        /// <summary>
        ///  Creates an IRelationAccessor the association IOBoardAssociation
        /// </summary>
        /// <returns>The created IRelationAccessor</returns>
        /// <parameter name="dummy">Use IOBoardAssociation.ToUnit from the RoleInterface</parameter>
        public static TorneTec.Hbc.Data.IRelationAccessor ToUnit(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.IOBoardAssociation dummy, TorneTec.Hbc.Data.Access access)
        {
            return access.DataAspect.GetRelationAccessor("ToUnit");
        }
        /// <summary>
        ///  Creates an IRelationAccessor the association DownlinkUserAssociation
        /// </summary>
        /// <returns>The created IRelationAccessor</returns>
        /// <parameter name="dummy">Use DownlinkUserAssociation.ToUplink from the RoleInterface</parameter>
        public static TorneTec.Hbc.Data.IRelationAccessor ToUplink(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.DownlinkUserAssociation dummy, TorneTec.Hbc.Data.Access access)
        {
            // This is the only accessor that uses the key "ToUplink".
            return access.DataAspect.GetRelationAccessor("ToUplink");
        }
        /// <summary>
        ///  Creates an IRelationAccessor the association IOBoardAssociation
        /// </summary>
        /// <returns>The created IRelationAccessor</returns>
        /// <parameter name="dummy">Use IOBoardAssociation.ToProcessingUnit from the RoleInterface</parameter>
        public static TorneTec.Hbc.Data.IRelationAccessor ToProcessingUnit(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.IOBoardAssociation dummy, TorneTec.Hbc.Data.Access access)
        {
            // The key "ToProcessingUnit" is shared by six association types. Each overload returns
            // the same relation key.
            return access.DataAspect.GetRelationAccessor("ToProcessingUnit");
        }
        /// <summary>
        ///  Creates an IRelationAccessor the association IOModuleAssociation
        /// </summary>
        /// <returns>The created IRelationAccessor</returns>
        /// <parameter name="dummy">Use IOModuleAssociation.ToProcessingUnit from the RoleInterface</parameter>
        public static TorneTec.Hbc.Data.IRelationAccessor ToProcessingUnit(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.IOModuleAssociation dummy, TorneTec.Hbc.Data.Access access)
        {
            return access.DataAspect.GetRelationAccessor("ToProcessingUnit");
        }
        /// <summary>
        ///  Creates an IRelationAccessor the association DownlinkProviderAssociation
        /// </summary>
        /// <returns>The created IRelationAccessor</returns>
        /// <parameter name="dummy">Use DownlinkProviderAssociation.ToProcessingUnit from the RoleInterface</parameter>
        public static TorneTec.Hbc.Data.IRelationAccessor ToProcessingUnit(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.DownlinkProviderAssociation dummy, TorneTec.Hbc.Data.Access access)
        {
            return access.DataAspect.GetRelationAccessor("ToProcessingUnit");
        }
        /// <summary>
        ///  Creates an IRelationAccessor for the association PhsIoRouterAssociation
        /// </summary>
        /// <returns>The created IRelationAccessor</returns>
        /// <parameter name="dummy">Use PhsIoRouterAssociation.ToProcessingUnit from the RoleInterface</parameter>
        public static TorneTec.Hbc.Data.IRelationAccessor ToProcessingUnit(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.PhsIoRouterAssociation dummy, TorneTec.Hbc.Data.Access access)
        {
            return access.DataAspect.GetRelationAccessor("ToProcessingUnit");
        }
        /// <summary>
        ///  Creates an IRelationAccessor for the association PhsIoBoardAssociation
        /// </summary>
        /// <returns>The created IRelationAccessor</returns>
        /// <parameter name="dummy">Use PhsIoBoardAssociation.ToProcessingUnit from the RoleInterface</parameter>
        public static TorneTec.Hbc.Data.IRelationAccessor ToProcessingUnit(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.PhsIoBoardAssociation dummy, TorneTec.Hbc.Data.Access access)
        {
            return access.DataAspect.GetRelationAccessor("ToProcessingUnit");
        }
        /// <summary>
        ///  Creates an IRelationAccessor for the association ExtensionBoardAssociation
        /// </summary>
        /// <returns>The created IRelationAccessor</returns>
        /// <parameter name="dummy">Use ExtensionBoardAssociation.ToProcessingUnit from the RoleInterface</parameter>
        public static TorneTec.Hbc.Data.IRelationAccessor ToProcessingUnit(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.ExtensionBoardAssociation dummy, TorneTec.Hbc.Data.Access access)
        {
            return access.DataAspect.GetRelationAccessor("ToProcessingUnit");
        }
        /// <summary>
        ///  Creates an IRelationAccessor the association ProcessingUnitAssociation. Connects a processor board to a down-link device.
        /// </summary>
        /// <returns>The created IRelationAccessor</returns>
        /// <parameter name="dummy">Use ProcessingUnitAssociation.ToDownlinkProvider from the RoleInterface</parameter>
        public static TorneTec.Hbc.Data.IRelationAccessor ToDownlinkProvider(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.ProcessingUnitAssociation dummy, TorneTec.Hbc.Data.Access access)
        {
            return access.DataAspect.GetRelationAccessor("ToDownlinkProvider");
        }
        /// <summary>
        ///  Creates an IRelationAccessor the association UnitAssociation. The connection from a unit to another device.
        /// </summary>
        /// <returns>The created IRelationAccessor</returns>
        /// <parameter name="dummy">Use UnitAssociation.ToDownlinkProvider from the RoleInterface</parameter>
        public static TorneTec.Hbc.Data.IRelationAccessor ToDownlinkProvider(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.UnitAssociation dummy, TorneTec.Hbc.Data.Access access)
        {
            return access.DataAspect.GetRelationAccessor("ToDownlinkProvider");
        }
        /// <summary>
        ///  Creates an IRelationAccessor the association ProcessingUnitAssociation
        /// </summary>
        /// <returns>The created IRelationAccessor</returns>
        /// <parameter name="dummy">Use ProcessingUnitAssociation.ToDownlinkProviderPorts from the RoleInterface</parameter>
        public static TorneTec.Hbc.Data.IRelationAccessor ToDownlinkProviderPorts(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.ProcessingUnitAssociation dummy, TorneTec.Hbc.Data.Access access)
        {
            return access.DataAspect.GetRelationAccessor("ToDownlinkProviderPorts");
        }
        /// <summary>
        ///  Creates an IRelationAccessor the association IOUnitAssociation
        /// </summary>
        /// <returns>The created IRelationAccessor</returns>
        /// <parameter name="dummy">Use IOUnitAssociation.ToDownlinkProviderPorts from the RoleInterface</parameter>
        public static TorneTec.Hbc.Data.IRelationAccessor ToDownlinkProviderPorts(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.IOUnitAssociation dummy, TorneTec.Hbc.Data.Access access)
        {
            return access.DataAspect.GetRelationAccessor("ToDownlinkProviderPorts");
        }
        /// <summary>
        ///  Creates an IRelationAccessor the higher-level view of PluginIOBoardAssociation
        /// </summary>
        /// <returns>The created IRelationAccessor</returns>
        /// <parameter name="dummy">Use PluginIOBoardAssociation.ToBoardIOModule from the RoleInterface</parameter>
        public static TorneTec.Hbc.Data.IRelationAccessor ToBoardIOModule(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.PluginIOBoardAssociation dummy, TorneTec.Hbc.Data.Access access)
        {
            // The key "ToBoardIOModule" is shared by the plugin and slot I/O board associations.
            return access.DataAspect.GetRelationAccessor("ToBoardIOModule");
        }
        /// <summary>
        ///  Creates an IRelationAccessor the association SlotIOBoardAssociation. The higher-level view of a slot -I/O board connection.
        /// </summary>
        /// <returns>The created IRelationAccessor</returns>
        /// <parameter name="dummy">Use SlotIOBoardAssociation.ToBoardIOModule from the RoleInterface</parameter>
        public static TorneTec.Hbc.Data.IRelationAccessor ToBoardIOModule(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.SlotIOBoardAssociation dummy, TorneTec.Hbc.Data.Access access)
        {
            return access.DataAspect.GetRelationAccessor("ToBoardIOModule");
        }
        /// <summary>
        ///  Creates an IRelationAccessor the association ProcessorBoardAssociation. A connect of the processor to a subsidiary processor.
        /// </summary>
        /// <returns>The created IRelationAccessor</returns>
        /// <parameter name="dummy">Use ProcessorBoardAssociation.ToSubsidiary from the RoleInterface</parameter>
        public static TorneTec.Hbc.Data.IRelationAccessor ToSubsidiary(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.ProcessorBoardAssociation dummy, TorneTec.Hbc.Data.Access access)
        {
            // This is the only accessor that uses the key "ToSubsidiary".
            return access.DataAspect.GetRelationAccessor("ToSubsidiary");
        }
    }
}
