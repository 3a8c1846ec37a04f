// Stand-in for the Wire Builder asset's manager: keeps the list of live connectors.
using System.Collections.Generic;

namespace WireBuilder
{
    public static class WireManager
    {
        public static List<WireConnector> connectors = new List<WireConnector>();

        public static void AddConnector(WireConnector connector)
        {
            if (!connectors.Contains(connector)) connectors.Add(connector);
        }

        public static void RemoveConnector(WireConnector connector) => connectors.Remove(connector);
    }
}
