using System.Collections.Generic;
using System.Linq;

namespace Scan.Model
{
    /// <summary>The graphs of a page keyed by graph name.</summary>
    public class GraphCollection : Dictionary<string, Graph>
    {
        /// <summary>Adds the graph under its Name (replacing one of the same name).</summary>
        public void Add(Graph graph)
        {
            this[graph.Name] = graph;
        }

        /// <summary>Removes the graph stored under its Name; nothing when it is absent.</summary>
        public void Remove(Graph graph)
        {
            if (graph?.Name != null)
                Remove(graph.Name);
        }

        /// <summary>The graphs of one type ordered by Property.Index; empty when there are none.</summary>
        public Graph[] GetGraphsByType(string type)
        {
            return Values.Where(x => x.Type == type).OrderBy(x => x.Property.Index).ToArray();
        }
    }
}
