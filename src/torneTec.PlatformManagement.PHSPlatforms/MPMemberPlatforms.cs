/*
 * Keeps the member platforms of a multiprocessor configuration in a set, so a platform that is
 * already present is not added twice. Inserting into an empty set copies that platform's type into
 * the configuration as its SystemType. Members that are added are flagged as MP members, and
 * removed members are unflagged with their processor name cleared. Most notifications go through
 * FireEvent, which calls each subscriber separately and ignores its exceptions. The same data is
 * reached through IPlatformObjectGroup and IPlatformCollection, which differ in how non-string
 * indexes are handled.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using torneTec.Common.Automation;
using torneTec.InterfaceDefinitions.PlatformManagement;
using torneTec.InterfaceDefinitions.PlatformManagement.MPPlatformInterfaces;
using torneTec.InterfaceDefinitions.PlatformManagement.PlatformInterfaces;
using torneTec.PlatformManagement.Automation;
using torneTec.PlatformManagement.Foundation;

namespace torneTec.PlatformManagement.Platforms
{
    internal class MPMemberPlatforms : IPlatformObjectGroup, IPlatformCollection, IDisposable
    {
        /// <summary>
        /// Positional access walks this set's enumeration order, so an index is a position in that
        /// order and not a stored key.
        /// </summary>
        private HashSet<IPlatformObject> platforms;
        private IMPConfiguration mpConfiguration;
        private bool disposed = false;
        /// <summary>
        /// Supplies the STA invoker used when the collection is enumerated through
        /// IPlatformCollection.
        /// </summary>
        private IFeatureManager featureManager;

        public event EventHandler<CollectionEventArgs> PlatformInserted;

        public event EventHandler<CollectionEventArgs> PlatformRemoved;

        public event EventHandler<CollectionEventArgs> PlatformTypeChanged;

        /// <summary>
        /// The empty accessors drop every subscription, so this event never reaches a handler.
        /// </summary>
        public event EventHandler<SetVisibilityEventArgs> SetPlatformVisibility { add { } remove { } }

        public MPMemberPlatforms(IMPConfiguration parent, IFeatureManager featureMgr)
        {
            platforms = new HashSet<IPlatformObject>();
            mpConfiguration = parent;
            featureManager = featureMgr;
        }

        private MPMemberPlatforms()
        {
        }

        IPlatformObject IPlatformObjectGroup.Add(PlatformType PlatformType)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Looks a member up by PoName through ItemByName.
        /// </summary>
        public bool ContainsKey(string key)
        {
            if (ItemByName(key) != null)
            {
                return true;
            }

            return false;
        }

        public int Count
        {
            get
            {
                return platforms.Count;
            }
        }

        IPlatformObject IPlatformObjectGroup.Find(Predicate<IPlatformObject> match)
        {
            // Returns the first member in set order that matches, or null when none matches.
            return platforms.FirstOrDefault(x => match(x));
        }

        IEnumerable<IPlatformObject> IPlatformObjectGroup.FindAll(Predicate<IPlatformObject> match)
        {
            // The query is lazy: it runs when enumerated and sees the set as it is then. Changing
            // the set during that enumeration throws InvalidOperationException.
            return platforms.Where(x => match(x));
        }

        public IEnumerator<IPlatformObject> GetEnumerator()
        {
             return platforms.GetEnumerator();
        }

        public void Insert(IPlatformObject platform)
        {
            // SystemType is taken from the first member only. This handler is invoked directly, so
            // unlike FireEvent an exception thrown by a subscriber reaches the caller.
            if (platforms.Count == 0)
            {
                mpConfiguration.SystemType = platform.ProvidedPlatformType;
                PlatformTypeChanged?.Invoke(this, new CollectionEventArgs(platform));
            }

            PrepareAddMember(platform);
            // Add returns false for a platform already in the set, and then no flag is set and no
            // PlatformInserted event is raised.
            bool insertFired = platforms.Add(platform);
            if(insertFired)
            {
                IMultiprocessorMember mpmem = platform as IMultiprocessorMember;
                if (mpmem != null)
                {
                    mpmem.IsMpMember = true;
                }

                FireEvent(PlatformInserted, new CollectionEventArgs(platform));
            }
        }

        /// <summary>
        /// Same steps as Insert, except that no PlatformInserted event is raised and the type
        /// change goes through FireEvent.
        /// </summary>
        void IPlatformObjectGroup.InsertNoAddChildEvent(IPlatformObject platform)
        {
            if (platforms.Count == 0)
            {
                mpConfiguration.SystemType = platform.ProvidedPlatformType;
                FireEvent(PlatformTypeChanged, new CollectionEventArgs(platform));
            }

            PrepareAddMember(platform);
            bool insertFired = platforms.Add(platform);
            if (insertFired)
            {
                IMultiprocessorMember mpmem = platform as IMultiprocessorMember;
                if (mpmem != null)
                {
                    mpmem.IsMpMember = true;
                }
            }
        }

        public IPlatformObject Item(object index)
        {
            IPlatformObject platform = null;
            // A string index is treated as a name. Any other value is unboxed to int as a
            // position. For example, Item(1L) with two members fails the cast, which is caught,
            // and returns null. Item(5) with two members throws ArgumentOutOfRangeException, which
            // is also caught and returns null.
            TypeCode ic = Convert.GetTypeCode(index);

            if (TypeCode.String == ic)
            {
                platform = ItemByName(index as string);
            }
            else
            {
                try
                {
                    platform = platforms.ElementAt((int)index);
                }
                catch (InvalidCastException) { }
                catch (IndexOutOfRangeException) { }
                catch (ArgumentOutOfRangeException) { }
            }
            return platform;
        }

        /*********************************************************************/
        /// <summary>
        /// Children requested event
        /// </summary>
        public event EventHandler<CollectionEventArgs> ChildrenRequested { add { } remove { } }

        bool IPlatformObjectGroup.Remove(object Index)
        {
            // The result is true whenever a member was found for the index, since that member then
            // comes from the set and is removed.
            IPlatformObject memberPlatformToRemove = Item(Index);

            if ((memberPlatformToRemove != null) && (platforms.Remove(memberPlatformToRemove)))
            {
                IMultiprocessorMember mpmem = memberPlatformToRemove as IMultiprocessorMember;
                if (mpmem != null)
                {
                    mpmem.IsMpMember = false;
                    mpmem.ProcessorName = String.Empty;
                }

                FireEvent(PlatformRemoved, new CollectionEventArgs(memberPlatformToRemove));
            }

            return memberPlatformToRemove != null ? true : false;
        }

        bool IPlatformObjectGroup.RemoveAll()
        {
            // Subscribers are told of every member before the set is cleared. Members are neither
            // unflagged nor disposed here, and the result is true once Clear has emptied the set.
            foreach (IPlatformObject platform in platforms)
            {
                FireEvent(PlatformRemoved, new CollectionEventArgs(platform));
            }
            platforms.Clear();

            return platforms.Count == 0 ? true : false;
        }
        /*********************************************************************/

        /// <summary>
        /// Replaces a member Platform by a new MemberPlatform
        /// </summary>
        /// <param name="key">Specifies the name of the platform to remove</param>
        /// <param name="NewPlatform">Specifies the platform to insert</param>
        /// <returns>boolean, true if key was matching the existent MemberPlatform</returns>
        public bool Replace(string key, IPlatformObject NewPlatform)
        {
            if (!ContainsKey(key))
            {
                return false;
            }

            IPlatformObject memberPlatformToRemove = ItemByName(key);
            // The old member is disposed after PlatformRemoved has been raised for it. If the new
            // platform is already in the set, Add fails and no insert event is raised, yet the
            // method still returns true because the key matched.
            if (platforms.Remove(memberPlatformToRemove))
            {
                FireEvent(PlatformRemoved, new CollectionEventArgs(memberPlatformToRemove));
                memberPlatformToRemove.Dispose();
                PrepareAddMember(NewPlatform);

                if (platforms.Add(NewPlatform))
                {
                    IMultiprocessorMember mpmem = NewPlatform as IMultiprocessorMember;
                    if (mpmem != null)
                    {
                        mpmem.IsMpMember = true;
                    }

                    FireEvent(PlatformInserted, new CollectionEventArgs(NewPlatform));
                }
            }
            return true;
        }

        bool IPlatformObjectGroup.UpdateKey(IPlatformObject ExistingPlatform, string NewKey)
        {
            throw new NotSupportedException();
        }

        private IPlatformObject ItemByName(string name)
        {
            return platforms.FirstOrDefault(x => x.PoName == name);
        }

        /// <summary>
        /// Called before every add; it has no effect.
        /// </summary>
        public void PrepareAddMember(IPlatformObject MemberToAdd)
        {
        }

        private void FireEvent(EventHandler<CollectionEventArgs> handler, CollectionEventArgs args)
        {
            if (handler != null)
            {
                // Each subscriber in the invocation list is called on its own, so an exception in
                // one handler is discarded and the remaining handlers still run.
                Delegate[] invocationList = handler.GetInvocationList();
                foreach (EventHandler<CollectionEventArgs> targetHandler in invocationList)
                {
                    try
                    {
                        targetHandler(this, args);
                    }
                    catch
                    { }
                }
            }
        }


        /// <summary>
        /// Check if the Index exists
        /// </summary>
        /// <param name="Index">Specifies the index to check. May be of type int or string</param>
        public bool Contains(object index)
        {
            bool containedFlag = false;
            // A string is matched against PoName, so "2" is looked up as a name and not as a
            // position. Other values are converted with Convert.ToInt32, and an out-of-range
            // position such as 3 with two members yields null from ElementAtOrDefault and
            // therefore false.
            if (index is string)
            {
                containedFlag = platforms.Any(x => x.PoName.Equals(index as string));//has the key
            }
            else
            {
                int position = Convert.ToInt32(index);
                containedFlag = platforms.ElementAtOrDefault(position) != null ? true : false;
            }
            return containedFlag;
        }

        /********* IPlatformCollection implementation *************************/

        System.Collections.IEnumerator IPlatformCollection.GetEnumerator()
        {
            // The enumerator is wrapped together with the feature manager's STA invoker for
            // callers using this interface.
            return new GenericEnumeratorWrapper(platforms.GetEnumerator(), featureManager.GetSTAInvoker() as torneTec.Common.Automation.STAInvoker);
        }

        ICommonPlatform IPlatformCollection.Item(object index)
        {
            // Unlike Item(object), non-string indexes go through Convert.ToInt32, so a long of 1
            // finds position 1 here. Null is returned for a position out of range or for a member
            // that is not an ICommonPlatform.
            ICommonPlatform ret = null;
            if (index is string)
            {
                ret = platforms.FirstOrDefault(x => x.PoName.Equals(index as string)) as ICommonPlatform;
            }
            else
            {
                int position = Convert.ToInt32(index);
                ret = platforms.ElementAtOrDefault(position) as ICommonPlatform;
            }
            return ret;
        }

        public IEnumerable<IPlatformObjectBase> FindAll(Predicate<IPlatformObjectBase> match)
        {
            // Builds the result eagerly, skips null entries, and returns an empty list when match
            // is null.
            List<IPlatformObjectBase> result = new List<IPlatformObjectBase>();
            if (match != null)
            {
                foreach (IPlatformObjectBase entry in platforms)
                {
                    if (entry != null && match(entry))
                    {
                        result.Add(entry);
                    }
                }
            }
            return result;
        }

        public IEnumerable<IPlatformObject> Platforms
        {
            get
            {
                // Returns the backing set itself, so callers see later changes, and an enumeration
                // fails if the set changes during it.
                return platforms;
            }
        }

        public void Dispose()
        {
            if (!disposed)
            {
                // PlatformRemoved is raised before each member is disposed, so handlers still get
                // a live platform. The disposed flag turns later calls into no-ops.
                foreach (IPlatformObject platform in platforms)
                {
                    FireEvent(PlatformRemoved, new CollectionEventArgs(platform));
                    platform.Dispose();
                }
                platforms.Clear();
                mpConfiguration = null;

                disposed = true;
            }
        }
        /********* IPlatformCollection implementation *************************/
    }
}
