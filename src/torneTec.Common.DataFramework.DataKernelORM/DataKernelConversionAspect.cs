/*
 * Converts objects arriving from outside the data kernel into kernel objects by accepting only
 * EntityId instances and passing them through unchanged. ConvertFrom ignores the source
 * application and goes through the same check.
 */
using System;
using TorneTec.Hbc.Data;
using torneTec.Common.DataFramework.DataKernelORM;
using torneTec.Common.DataFramework.DataKernelORM.Entities;
using torneTec.Common.Foundation.BasicDataStructureInterfaces;
using torneTec.Common.Foundation.FundamentalTypes;

namespace torneTec.Common.DataFramework.DataKernelORM
{
    class DataKernelConversionAspect : ConversionAspect
    {
        public override bool ConvertFrom(ref IObjectBase converted, Access fromApp, IObjectBase fromObj)
        {
            return ConvertFromOutside(ref converted, fromObj);
        }

        public override bool ConvertTo(Access toApp, ref IObjectBase converted, IObjectBase fromObj)
        {
            throw new NotImplementedException();
        }

        public override bool ConvertFromOutside(ref IObjectBase converted, object fromObj)
        {
            // The as cast yields null both for null input and for any object that is not an
            // EntityId. In both cases the method returns false and leaves converted as it was.
            var fromScalar = fromObj as EntityId;
            if (fromScalar == null)
            {
                return false;
            }

            converted = fromScalar;
            return true;
        }

        public override bool ConvertToOutside(IObjectBase fromObj, ref object converted)
        {
            throw new NotImplementedException();
        }
    }
}
