// Stand-in for XNode: a port of a node - an input or an output named after its field - and its connections.
using System.Collections.Generic;

namespace XNode
{
    public class NodePort
    {
        public enum IO { Input, Output }

        readonly List<NodePort> connections = new List<NodePort>();
        readonly Node.ConnectionType connectionType;

        internal NodePort(string fieldName, Node node, IO direction, Node.ConnectionType connectionType)
        {
            this.fieldName = fieldName;
            this.node = node;
            this.direction = direction;
            this.connectionType = connectionType;
        }

        public string fieldName { get; }
        public Node node { get; }
        public IO direction { get; }
        public bool IsInput => direction == IO.Input;
        public bool IsOutput => direction == IO.Output;
        public bool IsConnected => connections.Count > 0;
        public int ConnectionCount => connections.Count;
        /// <summary>The first port this one is connected to.</summary>
        public NodePort Connection => connections.Count > 0 ? connections[0] : null;

        public NodePort GetConnection(int i) => i >= 0 && i < connections.Count ? connections[i] : null;

        /// <summary>The value the node gives out on this port.</summary>
        public object GetOutputValue() => node.GetValue(this);

        /// <summary>Connects both ways; a port of ConnectionType.Override keeps only the newest connection.</summary>
        internal void Connect(NodePort port)
        {
            if (port == null || port == this || connections.Contains(port)) return;
            if (connectionType == Node.ConnectionType.Override) Clear();
            if (port.connectionType == Node.ConnectionType.Override) port.Clear();
            connections.Add(port);
            port.connections.Add(this);
        }

        void Clear()
        {
            foreach (var other in connections) other.connections.Remove(this);
            connections.Clear();
        }
    }
}
