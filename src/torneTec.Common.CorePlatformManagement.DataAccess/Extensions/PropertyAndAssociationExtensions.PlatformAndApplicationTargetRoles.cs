using TorneTec.Hbc.Data;
using System.CodeDom.Compiler;

namespace torneTec.Common.CorePlatformManagement.DataAccess.Extensions
{
	public static partial class PropertyAndAssociationExtensions
	{
		/// <summary>
		/// The dummy is never read. Its role type only picks the overload. The inverse target role
		/// yields the forward accessor.
		/// </summary>
		public static IRelationAccessor ToHardwareTopology(this RoleInterface.ToHardwareTopologyInverseTargetRole dummy, Access access)
		{
			// nameof ties the lookup key to the method name, so renaming a method changes which
			// accessor is fetched.
			return ((IAccessorAccess)access.DataAspect).GetRelationAccessor(nameof(ToHardwareTopology));
		}
		/// <summary>
		/// The target role yields the accessor named with the Inverse suffix.
		/// </summary>
		public static IRelationAccessor ToHardwareTopologyInverse(this RoleInterface.ToHardwareTopologyTargetRole dummy, Access access)
		{
			// The cast throws InvalidCastException when DataAspect doesn't implement
			// IAccessorAccess.
			return ((IAccessorAccess)access.DataAspect).GetRelationAccessor(nameof(ToHardwareTopologyInverse));
		}
		public static IRelationAccessor ToProcessingUnits(this RoleInterface.ToProcessingUnitsInverseTargetRole dummy, Access access)
		{
			return ((IAccessorAccess)access.DataAspect).GetRelationAccessor(nameof(ToProcessingUnits));
		}
		public static IRelationAccessor ToProcessingUnitsInverse(this RoleInterface.ToProcessingUnitsTargetRole dummy, Access access)
		{
			return ((IAccessorAccess)access.DataAspect).GetRelationAccessor(nameof(ToProcessingUnitsInverse));
		}
		public static IRelationAccessor ToConnectedProcessingUnits(this RoleInterface.ToConnectedProcessingUnitsInverseTargetRole dummy, Access access)
		{
			return ((IAccessorAccess)access.DataAspect).GetRelationAccessor(nameof(ToConnectedProcessingUnits));
		}
		public static IRelationAccessor ToConnectedProcessingUnitsInverse(this RoleInterface.ToConnectedProcessingUnitsTargetRole dummy, Access access)
		{
			return ((IAccessorAccess)access.DataAspect).GetRelationAccessor(nameof(ToConnectedProcessingUnitsInverse));
		}
		public static IRelationAccessor ToRealTimeApplicationPartInstances(this RoleInterface.ToRealTimeApplicationPartInstancesInverseTargetRole dummy, Access access)
		{
			return ((IAccessorAccess)access.DataAspect).GetRelationAccessor(nameof(ToRealTimeApplicationPartInstances));
		}
		public static IRelationAccessor ToRealTimeApplicationPartInstancesInverse(this RoleInterface.ToRealTimeApplicationPartInstancesTargetRole dummy, Access access)
		{
			return ((IAccessorAccess)access.DataAspect).GetRelationAccessor(nameof(ToRealTimeApplicationPartInstancesInverse));
		}
		public static IRelationAccessor ToRealTimeApplicationInstances(this RoleInterface.ToRealTimeApplicationInstancesInverseTargetRole dummy, Access access)
		{
			return ((IAccessorAccess)access.DataAspect).GetRelationAccessor(nameof(ToRealTimeApplicationInstances));
		}
		public static IRelationAccessor ToRealTimeApplicationInstancesInverse(this RoleInterface.ToRealTimeApplicationInstancesTargetRole dummy, Access access)
		{
			return ((IAccessorAccess)access.DataAspect).GetRelationAccessor(nameof(ToRealTimeApplicationInstancesInverse));
		}
		public static IRelationAccessor ToAssociatedRealTimeApplicationParts(this RoleInterface.ToAssociatedRealTimeApplicationPartsInverseTargetRole dummy, Access access)
		{
			return ((IAccessorAccess)access.DataAspect).GetRelationAccessor(nameof(ToAssociatedRealTimeApplicationParts));
		}
		public static IRelationAccessor ToAssociatedRealTimeApplicationPartsInverse(this RoleInterface.ToAssociatedRealTimeApplicationPartsTargetRole dummy, Access access)
		{
			return ((IAccessorAccess)access.DataAspect).GetRelationAccessor(nameof(ToAssociatedRealTimeApplicationPartsInverse));
		}
	}
}
