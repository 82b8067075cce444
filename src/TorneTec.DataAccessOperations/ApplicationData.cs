using System;
using System.Collections.Generic;
using System.Linq;
using torneTec.Common.Foundation.BasicDataStructureInterfaces;
using torneTec.Common.Foundation.FundamentalTypes;
using TorneTec.Hbc.Data;
using TorneTec.Hbc.Data.Helpers.Misc;

namespace TorneTec.DataAccessOperations
{
    /// <summary>Operations on the entities of a data kernel, through its Access only.</summary>
    public static class ApplicationData
    {
        /// <summary>
        /// Copies the entities quantity times, in a write transaction of the caller. In each round
        /// every entity is copied by the generator of its entity type with itself as template;
        /// the relations among the given entities are made again among their copies, and those to
        /// other entities are kept for the copies. generatedTopEntities gets, per round, the
        /// copies of the entities that no other given entity relates to. A failure gives a failed
        /// result with its message, and no further round.
        /// </summary>
        public static IResult Copy(Access access, IEnumerable<IObjectBase> entities, int quantity, out ICollection<ICollection<IObjectBase>> generatedTopEntities)
        {
            generatedTopEntities = new List<ICollection<IObjectBase>>();
            try
            {
                List<IObjectBase> originals = entities.ToList();
                DataAspect data = access.DataAspect;
                IDataAccessor<string> typeName = data.GetDataAccessor<string>("EntityTypeName");
                List<string> types = originals.Select(entity => OwnTypeName(data, typeName, entity)).ToList();
                List<IRelationAccessor> relations = MainRelations(data).ToList();
                HashSet<IObjectBase> related = new HashSet<IObjectBase>(relations.SelectMany(r => originals.SelectMany(r.Children)).Where(originals.Contains));

                for (int round = 0; round < quantity; round++)
                {
                    var copies = new Dictionary<IObjectBase, IObjectBase>();
                    for (int i = 0; i < originals.Count; i++)
                    {
                        copies[originals[i]] = data.GetGenerator<IObjectBase>(types[i]).Generate(originals[i]);
                    }
                    foreach (IRelationAccessor relation in relations)
                    {
                        foreach (IObjectBase original in originals)
                        {
                            foreach (IObjectBase child in relation.Children(original).ToList())
                            {
                                IObjectBase childCopy;
                                Check(relation.Add(copies.TryGetValue(child, out childCopy) ? childCopy : child, copies[original]), relation);
                            }
                            foreach (IObjectBase parent in (relation.GetRelatedBackward(original) ?? Enumerable.Empty<IObjectBase>()).Where(p => !copies.ContainsKey(p)).ToList())
                            {
                                Check(relation.Add(copies[original], parent), relation);
                            }
                        }
                    }
                    generatedTopEntities.Add(originals.Where(o => !related.Contains(o)).Select(o => copies[o]).ToList());
                }
                return Result.Success;
            }
            catch (Exception e)
            {
                return new Result(false, FTuple.Get<string, string, IList<Pair<string, object>>>("Copy", e.Message, new List<Pair<string, object>>()));
            }
        }

        /// <summary>The entity type name of the entity, which must be one of the kernel's own entities.</summary>
        /// <exception cref="AccessException">The entity is one of another kernel.</exception>
        private static string OwnTypeName(DataAspect data, IDataAccessor<string> typeName, IObjectBase entity)
        {
            string name = typeName.GetValue(entity);
            // A kernel hands out one handle per entity, so the handle of an entity of another
            // kernel is none of its entity set's.
            if (name == null || !data.GetRelationAccessor(name + "Entities").TopNodes.Any(node => ReferenceEquals(node, entity)))
            {
                throw new AccessException("'{0}' is no entity of this data kernel.", entity);
            }
            return name;
        }

        /// <summary>The accessors of the kernel's relations between entities, in their main direction.</summary>
        private static IEnumerable<IRelationAccessor> MainRelations(DataAspect data)
        {
            IDataAccessor<string> name = data.GetDataAccessor<string>("Name");
            IDataAccessor<bool> isMainDirection = data.GetDataAccessor<bool>("IsMainDirection");
            IDataAccessor<bool> isMetaEntity = data.GetDataAccessor<bool>("IsMetaEntity");
            return data.GetRelationAccessor("RelationEntities").TopNodes
                .Where(r => isMainDirection.GetValue(r) && !isMetaEntity.GetValue(r))
                .Select(r => data.GetRelationAccessor(name.GetValue(r)));
        }

        private static void Check(IResult result, IRelationAccessor relation)
        {
            if (!result.Succeeded)
            {
                throw new AccessException("The relation {0} can't be made for the copies.", relation);
            }
        }
    }
}
