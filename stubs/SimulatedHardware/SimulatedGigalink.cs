// Stand-in: the Gigalink cables between the simulated processor boards (stubs/SimulatedHardware),
// which link the members of a multiprocessor system.
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace torneTec.Simulation
{
    /// <summary>
    /// The Gigalink links of the simulated-hardware file: a board with a Gigalink module has
    /// GigalinkPorts="N" (ports 0..N-1); a cable is &lt;GigalinkCable From="board:port" To="board:port"/&gt;
    /// under the root, its ends named by the boards' Name.
    /// </summary>
    public static class SimulatedGigalink
    {
        public static bool HasGigalinkModule(XElement board) => PortCount(board) > 0;

        public static int PortCount(XElement board) => (int?)board.Attribute("GigalinkPorts") ?? 0;

        /// <summary>
        /// Per port of the board, in port order, the neighbour's port (key) and the neighbour's
        /// serial number (value), or (0, 0) where the port is not connected or the neighbour does
        /// not answer. Null where a cable names a missing board or port, or a port carries two cables.
        /// </summary>
        public static IList<KeyValuePair<int, int>> Neighbours(XDocument document, XElement board)
        {
            var cables = document.Root.Elements("GigalinkCable").Select(c => new[] { End((string)c.Attribute("From")), End((string)c.Attribute("To")) }).ToList();
            var boards = document.Root.Elements("Board").ToList();
            foreach (var end in cables.SelectMany(c => c))
            {
                var other = boards.FirstOrDefault(b => (string)b.Attribute("Name") == end.Key);
                if (other == null || end.Value < 0 || end.Value >= PortCount(other) || cables.SelectMany(c => c).Count(e => e.Equals(end)) > 1)
                {
                    return null;
                }
            }
            var name = (string)board.Attribute("Name");
            var result = new List<KeyValuePair<int, int>>();
            for (int port = 0; port < PortCount(board); port++)
            {
                var own = new KeyValuePair<string, int>(name, port);
                var cable = cables.FirstOrDefault(c => c[0].Equals(own) || c[1].Equals(own));
                var far = cable == null ? default(KeyValuePair<string, int>) : cable[0].Equals(own) ? cable[1] : cable[0];
                var neighbour = cable == null ? null : boards.First(b => (string)b.Attribute("Name") == far.Key);
                result.Add(neighbour == null || (string)neighbour.Attribute("Plugged") == "false"
                    ? new KeyValuePair<int, int>(0, 0)
                    : new KeyValuePair<int, int>(far.Value, (int?)neighbour.Attribute("SerialNumber") ?? 0));
            }
            return result;
        }

        /// <summary>The boards linked to the board by cables, directly or through others (itself included), in file order.</summary>
        public static IList<XElement> LinkedBoards(XDocument document, XElement board)
        {
            var boards = document.Root.Elements("Board").ToList();
            var links = document.Root.Elements("GigalinkCable").Select(c => new[] { End((string)c.Attribute("From")).Key, End((string)c.Attribute("To")).Key }).ToList();
            var names = new HashSet<string> { (string)board.Attribute("Name") };
            for (int count = 0; count != names.Count;)
            {
                count = names.Count;
                foreach (var link in links.Where(l => names.Contains(l[0]) || names.Contains(l[1])))
                {
                    names.UnionWith(link);
                }
            }
            return boards.Where(b => names.Contains((string)b.Attribute("Name"))).ToList();
        }

        private static KeyValuePair<string, int> End(string end)
        {
            int colon = (end ?? string.Empty).LastIndexOf(':');
            return colon < 0 || !int.TryParse(end.Substring(colon + 1), out int port)
                ? new KeyValuePair<string, int>(end, -1)
                : new KeyValuePair<string, int>(end.Substring(0, colon), port);
        }
    }
}
