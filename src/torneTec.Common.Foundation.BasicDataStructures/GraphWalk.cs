using System.Collections.Generic;

namespace torneTec.Common.Foundation.BasicDataStructures
{
    /// <summary>The direction in which a relation is walked.</summary>
    public enum RelationRole
    {
        Forward,
        Backward
    }

    /// <summary>Remembers the objects already visited by a graph walk (by reference equality of the object).</summary>
    public class CheckRegister
    {
        readonly HashSet<object> visited = new HashSet<object>();

        public CheckRegister(RelationRole role)
        {
            Role = role;
        }

        public RelationRole Role { get; }

        /// <summary>Registers o; false when it was registered before.</summary>
        public bool Register(object o)
        {
            return visited.Add(o ?? visited);
        }

        public bool IsRegistered(object o)
        {
            return visited.Contains(o ?? visited);
        }
    }

    /// <summary>Dereferences objects until nothing changes any more.</summary>
    public static class DereferenceFixpoint
    {
        /// <summary>Dereferences one object; true when it has to be dereferenced again.</summary>
        public delegate bool DereferenceDelegate(object o);

        /// <summary>Dereferences each start object not registered yet, again as long as it asks for it.</summary>
        public static void Fixpoint<T>(IEnumerable<T> start, CheckRegister register, DereferenceDelegate dereference)
        {
            foreach (T t in start)
            {
                if (!register.Register(t))
                {
                    continue;
                }
                while (dereference(t))
                {
                }
            }
        }
    }
}
