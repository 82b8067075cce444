using System;
using System.Collections.Generic;
using System.Linq;

namespace torneTec.PlatformManagement.Platforms
{
    /// <summary>
    /// A member of the Gigalink topology: per own port (in port order) the neighbour's port (key)
    /// and the neighbour's serial number (value; 0 where the port is not connected).
    /// </summary>
    public class MPTopologyNode
    {
        public MPTopologyNode(int id, IEnumerable<KeyValuePair<int, int>> port2Neighbours)
        {
            Id = id;
            Port2Neighbours = port2Neighbours.ToList();
        }

        public int Id { get; }

        public IList<KeyValuePair<int, int>> Port2Neighbours { get; }

        public bool Visited { get; set; }
    }

    /// <summary>
    /// The Gigalink topology of a multiprocessor system's members, by their serial numbers.
    /// </summary>
    public class MPTopologyGraph
    {
        private readonly Func<int, string> processorNameGetter;

        public MPTopologyGraph(Func<int, string> processorNameGetter)
        {
            this.processorNameGetter = processorNameGetter;
        }

        public Dictionary<int, MPTopologyNode> Members { get; } = new Dictionary<int, MPTopologyNode>();

        public void AddMember(int id, IEnumerable<KeyValuePair<int, int>> neighbours)
        {
            Members[id] = new MPTopologyNode(id, neighbours);
        }

        /// <summary>
        /// Walks the links from the first member (depth first) and marks the members it reaches;
        /// true where a member is linked to a board that is no member.
        /// </summary>
        public bool PerformDFS()
        {
            foreach (var node in Members.Values)
            {
                node.Visited = false;
            }
            bool nonMemberFound = Members.Values.Any(n => n.Port2Neighbours.Any(p => p.Value != 0 && !Members.ContainsKey(p.Value)));
            var stack = new Stack<MPTopologyNode>(Members.Values.Take(1));
            while (stack.Count > 0)
            {
                var node = stack.Pop();
                if (node.Visited)
                {
                    continue;
                }
                node.Visited = true;
                foreach (var link in node.Port2Neighbours)
                {
                    if (link.Value != 0 && Members.TryGetValue(link.Value, out var neighbour) && !neighbour.Visited)
                    {
                        stack.Push(neighbour);
                    }
                }
            }
            return nonMemberFound;
        }

        /// <summary>True where the graph has members and the links reach every one from the first.</summary>
        public bool AllMembersConnected()
        {
            PerformDFS();
            return Members.Count > 0 && Members.Values.All(n => n.Visited);
        }

        /// <summary>
        /// The topology as text, one line per member: its processor name, then per port the
        /// neighbour's processor name and port, or NC.
        /// </summary>
        public string GetGridList()
        {
            return string.Join(Environment.NewLine, Members.Values.Select(n => processorNameGetter(n.Id) + ": " + string.Join(" ", n.Port2Neighbours.Select((p, i) => i + ":" + (p.Value == 0 ? "NC" : processorNameGetter(p.Value) + ":" + p.Key)))));
        }
    }
}
