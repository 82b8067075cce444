/*
 * Gives relation accessors default answers built only on TopNodes and Children: leaf, top-node and
 * child tests, plus the IRelation view. There, a forward step is Children and a backward step is
 * Children of InverseRelation. Every change member answers Result.Error here. The single-object
 * Add and Remove are not virtual and call the list forms, so a subclass that supports changes
 * overrides those list forms. The debug text walks only the top nodes and their direct children.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using torneTec.Common.Foundation.BasicDataStructureInterfaces;
using torneTec.Common.Foundation.BasicDataStructures.Misc;
using torneTec.Common.Foundation.FundamentalTypes;
using TorneTec.Hbc.Data.Helpers.Misc;

namespace TorneTec.Hbc.Data.Helpers.RelationAccessor
{
    /// <summary>
    /// Base of the relation accessors: TopNodes and Children are to be written. It can't be
    /// changed unless the changing members are overridden; they answer Error here.
    /// </summary>
    public abstract class RelationAccessorBase : IRelationAccessor
    {
        private EventWrapper<object, ForestChangedEventArgs<IObjectBase>> changedWrapper;

        public abstract IEnumerable<IObjectBase> TopNodes { get; }

        public abstract IEnumerable<IObjectBase> Children(IObjectBase t);

        /// <summary>
        /// Null means there is no inverse; GetRelatedBackward then answers null.
        /// </summary>
        public virtual IRelationAccessor InverseRelation => null;

        public virtual bool IsLeaf(IObjectBase t)
        {
            // Starts enumerating Children and stops at the first child, so a node with no children
            // is a leaf.
            return !Children(t).Any();
        }

        public virtual bool IsTopNode(IObjectBase node)
        {
            // Linear scan of TopNodes using the default equality of the objects.
            return TopNodes.Contains(node);
        }

        public virtual bool IsChild(IObjectBase parent, IObjectBase node)
        {
            return Children(parent).Contains(node);
        }

        public virtual IResult CanAdd(IEnumerable<IObjectBase> eN)
        {
            return Result.Error;
        }

        public virtual IResult CanAdd(IEnumerable<IObjectBase> eN, IObjectBase parent, IObjectBase follower)
        {
            return Result.Error;
        }

        public virtual IResult Add(IEnumerable<IObjectBase> eN, IObjectBase parent, IObjectBase follower)
        {
            return Result.Error;
        }

        public IResult Add(IObjectBase child, IObjectBase parent)
        {
            // A follower of null means the child goes at the end under parent.
            return Add(new[] { child }, parent, null);
        }

        public virtual IResult CanRemove(IEnumerable<IObjectBase> eN)
        {
            return Result.Error;
        }

        public virtual IResult CanRemove(IEnumerable<IObjectBase> eN, IObjectBase parent)
        {
            return Result.Error;
        }

        public virtual IResult Remove(IEnumerable<IObjectBase> eN, IObjectBase parent)
        {
            return Result.Error;
        }

        public IResult Remove(IObjectBase child, IObjectBase parent)
        {
            // Fails as long as the list form of Remove is not overridden.
            return Remove(new[] { child }, parent);
        }

        public virtual IResult CanClear(IObjectBase parent)
        {
            return Result.Error;
        }

        public virtual IResult Clear(IObjectBase parent)
        {
            return Result.Error;
        }

        public virtual IResult CanSet(IObjectBase parent, IEnumerable<IObjectBase> children)
        {
            return Result.Error;
        }

        public virtual IResult Set(IObjectBase parent, IEnumerable<IObjectBase> children)
        {
            return Result.Error;
        }

        #region IRelation

        /// <summary>Unknown (null) unless overridden.</summary>
        public virtual IEnumerable<IObjectBase> PreSet => null;

        public virtual IEnumerable<IObjectBase> PostSet => null;

        public Bool3 IsIn(IObjectBase a, IObjectBase b)
        {
            // Never answers unknown: a is read as parent and b as child, so IsIn(a, b) is true
            // only when b is among Children(a).
            return new Bool3(IsChild(a, b));
        }

        public IEnumerable<IObjectBase> GetRelatedForward(IObjectBase a)
        {
            return Children(a);
        }

        /// <summary>Walks the inverse relation; null (unknown) when there is none.</summary>
        public IEnumerable<IObjectBase> GetRelatedBackward(IObjectBase b)
        {
            IRelationAccessor inverse = InverseRelation;
            return inverse == null ? null : inverse.Children(b);
        }

        #endregion

        public event VoidFunctor<object, ForestChangedEventArgs<IObjectBase>> Changed
        {
            add { changedWrapper.Event += value; }
            remove { changedWrapper.Event -= value; }
        }

        protected void RaiseEvent(ForestChangedEventArgs<IObjectBase> e)
        {
            changedWrapper.RaiseEvent(this, e);
        }

        /// <summary>Appends the top nodes and, when withChildren, the children of each.</summary>
        protected void AppendDebugInfo(StringBuilder sb, bool withChildren)
        {
            bool first = true;
            // For top nodes A and B, where A has children x and y, with children this appends A ->
            // [x, y], B; children of children are not shown.
            foreach (IObjectBase node in TopNodes)
            {
                sb.Append(first ? "" : ", ").Append(node);
                first = false;
                if (withChildren && !IsLeaf(node))
                {
                    // Children is enumerated a second time here after IsLeaf; each child is
                    // written through its ToString.
                    sb.Append(" -> [").Append(string.Join(", ", Children(node))).Append("]");
                }
            }
        }
    }
}
