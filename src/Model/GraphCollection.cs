using System;
using System.Collections.Generic;

namespace Scan.Model
{
    /// <summary>The graphs of a page keyed by graph name.</summary>
    public class GraphCollection : Dictionary<string, Graph>
    {
        public void Add(Graph graph)
        {
            throw new NotImplementedException();
        }

        public void Remove(Graph graph)
        {
            throw new NotImplementedException();
        }

        public Graph[] GetGraphsByType(string type)
        {
            throw new NotImplementedException();
        }
    }
}
