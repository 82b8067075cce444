/*
 * Shared, stateless function objects for accessors: a change test that answers false for every
 * object, fixed or functor-based settability, and value-type functions. ValueTypeFunctions caches
 * one function per .NET type under a lock, so every accessor of that type gets the same instance.
 */
using System;
using System.Collections.Generic;
using torneTec.Common.Foundation.BasicDataStructureInterfaces;
using torneTec.Common.Foundation.BasicDataStructures.Function;
using torneTec.Common.Foundation.BasicDataStructures.ITypeImpl;
using torneTec.Common.Foundation.FundamentalTypes;

namespace TorneTec.Hbc.Data.Helpers.Function
{
    /// <summary>The changed functions of change events that name no object.</summary>
    public static class ChangedFunctions
    {
        public static readonly IFunction<IObjectBase, bool> NothingChanged =
            new SimpleFunction<IObjectBase, bool>(o => false);
    }

    /// <summary>The settable functions of accessors that are writable or read-only for every object.</summary>
    public static class SettableFunctions
    {
        public static readonly IFunction<IObjectBase, Bool3> Writable =
            new SimpleFunction<IObjectBase, Bool3>(o => Bool3.True);

        public static readonly IFunction<IObjectBase, Bool3> ReadOnly =
            new SimpleFunction<IObjectBase, Bool3>(o => Bool3.False);

        public static IFunction<IObjectBase, Bool3> Create(Functor<IObjectBase, Bool3> settable)
        {
            return new SimpleFunction<IObjectBase, Bool3>(settable);
        }
    }

    /// <summary>The value type function of an accessor whose values are all of one .NET type.</summary>
    public static class ValueTypeFunctions
    {
        private static readonly Dictionary<Type, IFunction<IObjectBase, IType>> functions =
            new Dictionary<Type, IFunction<IObjectBase, IType>>();

        public static IFunction<IObjectBase, IType> Get(Type type)
        {
            // Locks the dictionary itself, so concurrent first calls for one type build and add
            // only one function.
            lock (functions)
            {
                IFunction<IObjectBase, IType> f;
                if (!functions.TryGetValue(type, out f))
                {
                    // Resolved once per type: a type registered at the service point after the
                    // first call for it is not picked up, since the cached function is returned
                    // from then on.
                    IType iType = ITypeServicePoint.TypeForType(type) ?? new SimpleType(type);
                    f = new SimpleFunction<IObjectBase, IType>(o => iType);
                    functions.Add(type, f);
                }
                return f;
            }
        }
    }

    public static class ValueTypeFunctions<T>
    {
        /// <summary>
        /// Not cached per T; each read goes through Get and its lock, but returns the same instance
        /// for the same T.
        /// </summary>
        public static IFunction<IObjectBase, IType> Instance => ValueTypeFunctions.Get(typeof(T));
    }
}
