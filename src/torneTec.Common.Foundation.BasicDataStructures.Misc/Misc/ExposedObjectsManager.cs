using System.Collections;
using System.Collections.Generic;

using torneTec.Common.Foundation.BasicDataStructures.Containers;
using torneTec.Common.Foundation.BasicDataStructureInterfaces;

namespace torneTec.Common.Foundation.BasicDataStructures.Misc
{
    /// <summary>
    /// Manages a set of objects that are exposed by means of a mechanism like VDM.
    /// </summary>
    public class ExposedObjectsManager<T> : System.IDisposable
    {
        /// <summary>
        /// If this is true, Expose does nothing.
        /// </summary>
        private bool m_IgnoreExpose;
        /// <summary>
        /// If this is true, Expose does nothing.
        /// </summary>
        public bool IgnoreExpose
        {
            get { return m_IgnoreExpose; }
            set { m_IgnoreExpose = value; }
        }

        private Set<T> m_ExposedObjects;
        /// <summary>
        /// Default constructor
        /// </summary>
        public ExposedObjectsManager ()
        {
            m_ExposedObjects = new Set<T>();
        }

        /// <summary>
        /// Constructor with exposed objects provided
        /// </summary>
        /// <param name="exposedObjects"></param>
        public ExposedObjectsManager (Set<T> exposedObjects)
        {
            // The given set is used as it is, not copied, so changes through this manager show up
            // in the caller's set.
            m_ExposedObjects = exposedObjects;
        }

        /// <summary>
        /// Functor for checking if an object is relevant. Need not be defined.
        /// </summary>
        public Functor<T, bool> IsRelevantFunctor
        {
            get { return m_IsRelevantFunctor; }
            set { m_IsRelevantFunctor = value; }
        }
        private Functor<T, bool> m_IsRelevantFunctor;

        /// <summary>
        /// Functor for exposing an object. Need not be defined.
        /// </summary>
        public VoidFunctor<T> ExposeFunctor
        {
            get { return m_ExposeFunctor; }
            set { m_ExposeFunctor = value; }
        }
        private VoidFunctor<T> m_ExposeFunctor;

        /// <summary>
        /// Functor for unexposing an object. Need not be defined.
        /// </summary>
        public VoidFunctor<T> UnExposeFunctor
        {
            get { return m_UnExposeFunctor; }
            set { m_UnExposeFunctor = value; }
        }
        private VoidFunctor<T> m_UnExposeFunctor;

        /// <summary>
        /// Exposes all elements of eN, if relevant functor applies.
        /// </summary>
        public void Expose(IEnumerable<T> eN)
        {
            if (IgnoreExpose)
            {
                return;
            }

            // A null sequence throws here; null elements are skipped by the single-item overload.
            foreach (T t in eN)
            {
                Expose(t);
            }
        }

        /// <summary>
        /// Exposes an object, if relevant functor applies.
        /// </summary>
        public void Expose(T t)
        {
            if (IgnoreExpose)
            {
                return;
            }
            if (t == null)
            {
                return;
            }

            Functor<T, bool> isRelevantFunctor = this.IsRelevantFunctor;
            if (isRelevantFunctor != null)
            {
                if (!isRelevantFunctor(t))
                {
                    return;
                }
            }

            bool alreadyInSet;
            // Only the thread that adds the object calls ExposeFunctor, so concurrent Expose calls
            // expose it once.
            lock(this.m_ExposedObjects)
            {
                // Check, if already in set
                alreadyInSet = this.m_ExposedObjects.IsIn(t);
                if (!alreadyInSet)
                {
                    // add if not
                    this.m_ExposedObjects.Add(t);
                }

                if (!alreadyInSet)
                {
                    // expose if not
                    if (ExposeFunctor != null)
                    {
                        // Called under the lock, so an UnExpose of the object on another thread
                        // waits until it is exposed; the functor may call back into this manager
                        // on this thread.
                        ExposeFunctor(t);
                    }
                }
            }
        }

        public void UnExpose(IEnumerable<T> eN)
        {
            UnExpose((System.Collections.IEnumerable)eN);
        }

        /// <summary>
        /// Unlike Expose, this runs even when IgnoreExpose is set; each element is cast to T and
        /// throws if it is not one.
        /// </summary>
        public void UnExpose(System.Collections.IEnumerable eN)
        {
            foreach (T t in eN)
            {
                UnExpose(t);
            }
        }

        /// <summary>
        /// Unexposes an element that is in the set of exposed objects, if relevant functor applies.
        /// </summary>
        public void UnExpose(T t)
        {
            if (t == null)
            {
                return;
            }

            Functor<T, bool> isRelevantFunctor = this.IsRelevantFunctor;
            if (isRelevantFunctor != null)
            {
                // An object that was exposed but is no longer relevant stays in the set and is not
                // unexposed here; UnExposeAll still reaches it.
                if (!isRelevantFunctor(t))
                {
                    return;
                }
            }

            bool wasInSet;
            lock(this.m_ExposedObjects)
            {
                // Check, if still in set
                wasInSet = this.m_ExposedObjects.IsIn(t);
                if (wasInSet)
                {
                    // remove if so
                    this.m_ExposedObjects.Remove(t);
                }

                if (wasInSet)
                {
                    // unexpose if so
                    if (this.UnExposeFunctor != null)
                    {
                        UnExposeFunctor(t);
                    }
                }
            }
        }

        /// <summary>
        /// Unexposes all elements that are in the set of exposed objects.
        /// </summary>
        public void UnExposeAll()
        {
            lock(this.m_ExposedObjects)
            {
                // call unexpose for all objects that are still exposed
                if (UnExposeFunctor != null)
                {
                    foreach (T t in this.m_ExposedObjects)
                    {
                        // Runs under the set's lock, so an unexpose functor that calls UnExpose on
                        // another thread waits until this returns.
                        this.UnExposeFunctor(t);
                    }
                }

                // remove all elements
                this.m_ExposedObjects.Clear();
            }
        }

        #region IDisposable Member

        public void Dispose()
        {
            // After Dispose, any Expose or UnExpose call throws because the set is gone; exposed
            // objects are not unexposed here.
            this.m_ExposedObjects = null;
            this.m_ExposeFunctor = null;
            this.m_UnExposeFunctor = null;
        }

        #endregion
    }

}
