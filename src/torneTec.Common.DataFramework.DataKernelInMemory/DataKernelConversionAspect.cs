/*
 * Lets the access layer take outside objects by converting only entity-base instances, which pass
 * through as themselves; any other object, or null, returns false and leaves the ref argument
 * unchanged.
 */
using TorneTec.Hbc.Data;
using torneTec.Common.DataFramework.DataKernelInMemory.Entities;

namespace torneTec.Common.DataFramework.DataKernelInMemory
{
	internal class DataKernelConversionAspect : ConversionAspect
	{
		#region ConversionAspect implementation

		public override bool ConvertFrom(ref IObjectBase converted, Access fromApp, IObjectBase fromObj)
		{
			return ConvertFromOutside(ref converted, fromObj);
		}

		public override bool ConvertFromOutside(ref IObjectBase converted, object fromObj)
		{
			EntityBase cast = fromObj as EntityBase;
			if (cast == null) {
				return false;
			}
			converted = cast;
			return true;
		}

		#endregion
	}
}
