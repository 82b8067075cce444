/*
 * Models a named, versioned model part as an entity that keeps a list of its elements. Two static
 * helpers walk between parts and elements. GetModelPartElements goes from a part to its elements,
 * and GetModelPart goes from an element to its part. Name and version are fixed at construction.
 * InitialVersion is the only value that can change after construction, through its accessor's
 * setter. The nested accessors reach the private fields by lambdas passed to
 * MetaModelPropertyAccessorBase.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using torneTec.Common.DataFramework.DataKernelBase;
using torneTec.Common.DataFramework.DataKernelInMemory.DataAccessors;
using TorneTec.Hbc.Data;
using TorneTec.Hbc.Data.Helpers.Misc;

namespace torneTec.Common.DataFramework.DataKernelInMemory.Entities
{
    public class ModelPart : EntityBase
    {
        private readonly string name;
        private readonly double version;
        /// <summary>
        /// Unlike name and version this field is not readonly, so InitialVersionAccessor can write
        /// it. It starts at 0 until set.
        /// </summary>
        private double initialVersion;
        private readonly List<IObjectBase> elements;

        /// <summary>
        /// Any object that is not a ModelPart, including null, yields an empty sequence instead of
        /// throwing.
        /// </summary>
        internal static IEnumerable<IObjectBase> GetModelPartElements(IObjectBase obj)
        {
            ModelPart mp = obj as ModelPart;
            if (mp == null)
                return Enumerable.Empty<IObjectBase>();

            return mp.Elements;
        }

        /// <summary>
        /// This is an iterator, so it yields zero or one item, and its checks run only when the
        /// result is enumerated. A non-element and an element without a part both give an empty
        /// sequence.
        /// </summary>
        internal static IEnumerable<IObjectBase> GetModelPart(IObjectBase obj)
        {
            IModelPartElement mpe = obj as IModelPartElement;
            if (mpe == null)
                yield break;

            if (mpe.ModelPart == null)
                yield break;

            yield return mpe.ModelPart;
        }

        public ModelPart(long id, string name, double version)
            : base(id)
        {
            this.name = name;
            this.version = version;
            this.elements = new List<IObjectBase>();
        }

        /// <summary>
        /// Returns the backing list itself rather than a copy, so later AddElement calls show up in
        /// sequences already handed out.
        /// </summary>
        public IEnumerable<IObjectBase> Elements
        {
            get { return this.elements; }
        }

        /// <summary>
        /// Appends as given. Nulls and duplicates are not rejected, and the element's own ModelPart
        /// is not set here.
        /// </summary>
        public void AddElement(IObjectBase element)
        {
            this.elements.Add(element);
        }

        /* accessors */
        public class NameAccessor : MetaModelPropertyAccessorBase<string, ModelPart>
        {
            public NameAccessor(DataKernel kernel, EntityBase entityType)
                : base
                (
                kernel,
                "Name",
                (ModelPart modelPart) => { return modelPart.name; }
                )
            {
            }
        }

        public class VersionAccessor : MetaModelPropertyAccessorBase<double, ModelPart>
        {
            public VersionAccessor(DataKernel kernel, EntityBase entityType)
                : base
                (
                kernel,
                "Version",
                (ModelPart modelPart) => { return modelPart.version; }
                )
            {
            }
        }

        public class InitialVersionAccessor : MetaModelPropertyAccessorBase<double, ModelPart>
        {
            public InitialVersionAccessor(DataKernel kernel, EntityBase entityType)
                : base
                (
                kernel,
                "InitialVersion",
                (ModelPart modelPart) => { return modelPart.initialVersion; },
                (ModelPart modelPart, double value) =>
                    {
                        // The setter stores any value and always reports Result.Success.
                        modelPart.initialVersion = value;
                        return Result.Success;
                    }
                )
            {
            }
        }
    }
}
