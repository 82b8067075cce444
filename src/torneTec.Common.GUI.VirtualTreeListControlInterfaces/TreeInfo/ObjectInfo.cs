using System.Diagnostics;

namespace torneTec.Common.GUI.VirtualTreeListControlInterfaces.TreeInfo
{
    //-----------------------------------------

    /// <summary>
    /// 
    /// </summary>
    /// <typeparam name="T"></typeparam>
    [DebuggerDisplay("Data = {Tag}")]
    public class ObjectInfo<T>
    {
        /// <summary>
        /// Constructs a representation of a node of a TreeView
        /// </summary>
        public ObjectInfo(T tag)
        {
            // Tag is used for equality and hashing, so a null tag makes Equals and GetHashCode
            // throw.
            Tag = tag;
        }

        /// <summary>
        /// Gets the tag.
        /// </summary>
        public T Tag { get; }

        //------------------------
        //	method Equals of ObjectInfo<T>

        /// <summary>
        /// Compares the specified object to the instance.
        /// </summary>
        /// <param name="obj">The Object to compare to the instance.</param>
        /// <returns>true if the parameter references the instance; otherwise, false.</returns>
        public bool Equals(INodeInfo obj)
        {
            if (obj != null)
            {
                if (obj is INodeInfoEx<T> objectInfo)
                {
                    // Only the other object's tag is tested, so an INodeInfoEx of another class
                    // with an equal tag also counts as equal.
                    return objectInfo.Tag.Equals(Tag);
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Determines whether the specified <see cref="T:System.Object" /> is equal to the current <see cref="T:System.Object" />.
        /// </summary>
        /// <param name="obj">The object  to compare with the current object.</param>
        /// <returns>
        /// <c>true</c> if the specified object  is equal to the current object; otherwise, <c>false</c>.
        /// </returns>
        public override bool Equals(object obj)
        {
            // Equality and hash both depend only on Tag, which keeps instances with equal tags in
            // the same hash bucket.
            if (obj is ObjectInfo<T> objectInfo)
            {
                return Tag.Equals(objectInfo.Tag);
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Serves as a hash function for a particular type.
        /// </summary>
        /// <returns>
        /// A hash code for the current <see cref="T:System.Object" />.
        /// </returns>
        public override int GetHashCode()
        {
            return this.Tag.GetHashCode();
        }
    }
}
