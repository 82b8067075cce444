using System.Collections.Generic;
using torneTec.Common.Foundation.BasicDataStructureInterfaces;
using torneTec.Common.Foundation.FundamentalTypes;
using TorneTec.Hbc.Data;
using TorneTec.Hbc.Data.Helpers.DataAccessor;
using ExceptionText = torneTec.Common.DataFramework.DataKernelBase.Properties.Exception;

namespace torneTec.Common.DataFramework.DataKernelBase.DataAccessors
{
    /// <summary>A dispatching accessor, to which the kernel connects the accessor of each entity type that has its property.</summary>
    internal interface IDispatching
    {
        void Connect(IKernelDataAccessor accessor);
    }

    /// <summary>
    /// The accessor of a property name for all entity types: each call goes to the accessor of
    /// the object's entity type, and their change events are raised here too.
    /// </summary>
    public class DispatchingPropertyAccessor<T> : DataAccessorBase<T>, IDispatching
    {
        private readonly DataKernel kernel;
        private readonly string name;
        private readonly HashSet<IDataAccessor<T>> connected = new HashSet<IDataAccessor<T>>();

        public DispatchingPropertyAccessor(DataKernel kernel, string name)
        {
            this.kernel = kernel;
            this.name = name;
        }

        public string Name => name;

        void IDispatching.Connect(IKernelDataAccessor accessor)
        {
            Connect(accessor);
        }

        internal void Connect(IKernelDataAccessor accessor)
        {
            IDataAccessor<T> typed = accessor as IDataAccessor<T>;
            if (typed != null && connected.Add(typed))
            {
                typed.Changed += (sender, e) => RaiseEvent(e);
            }
        }

        public override T GetValue(IObjectBase t)
        {
            return Get(t).GetValue(t);
        }

        public override IResult SetValue(IObjectBase t, T v)
        {
            return Get(t).SetValue(t, v);
        }

        public override IFunction<IObjectBase, Bool3> SettableFunction =>
            new Foundation.BasicDataStructures.Function.SimpleFunction<IObjectBase, Bool3>(o => Get(o).SettableFunction.Apply(o));

        /// <exception cref="AccessException">The object is no entity of this kernel or its type lacks the property.</exception>
        private IDataAccessor<T> Get(IObjectBase t)
        {
            IObjectBase type = kernel.GetAssociatedEntityType(t);
            if (type == null)
            {
                throw new AccessException(ExceptionText.InvalidEntity, t == null ? "null" : t.ToString());
            }
            return kernel.GetDataAccessor<T>(name, type);
        }

        public override string ToString()
        {
            return "DataKernel.DispatchingPropertyAccessor<" + typeof(T).Name + ">(" + name + ")";
        }
    }
}
