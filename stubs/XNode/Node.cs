// Stand-in for XNode: a node of a graph. Its ports are its fields marked [Input]/[Output], plus the dynamic ports a
// graph file connects by other names; an output port's value is the node's GetValue(port).
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace XNode
{
    public abstract class Node : ScriptableObject
    {
        public enum ShowBackingValue { Never, Unconnected, Always }
        public enum ConnectionType { Multiple, Override }

        public NodeGraph graph;

        Dictionary<string, NodePort> ports;

        protected virtual void Init() { }

        public virtual object GetValue(NodePort port) => null;
        public virtual void OnCreateConnection(NodePort from, NodePort to) { }
        public virtual void OnRemoveConnection(NodePort port) { }

        public NodePort GetPort(string fieldName)
        {
            if (ports == null) Setup();
            return fieldName != null && ports.TryGetValue(fieldName, out var port) ? port : null;
        }

        public NodePort GetInputPort(string fieldName)
        {
            var port = GetPort(fieldName);
            return port != null && port.IsInput ? port : null;
        }

        public NodePort GetOutputPort(string fieldName)
        {
            var port = GetPort(fieldName);
            return port != null && port.IsOutput ? port : null;
        }

        /// <summary>The value of the output connected to the input port, else the fallback.</summary>
        public T GetInputValue<T>(string fieldName, T fallback = default(T))
        {
            var port = GetInputPort(fieldName);
            if (port == null || !port.IsConnected) return fallback;
            return port.Connection.GetOutputValue() is T value ? value : fallback;
        }

        void OnEnable() { if (ports == null) Setup(); }

        /// <summary>Builds the ports from the [Input]/[Output] fields and runs Init.</summary>
        internal void Setup()
        {
            ports = new Dictionary<string, NodePort>();
            for (var t = GetType(); t != typeof(Node); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (ports.ContainsKey(f.Name)) continue;
                    var input = f.GetCustomAttribute<InputAttribute>(true);
                    var output = f.GetCustomAttribute<OutputAttribute>(true);
                    if (input != null) ports[f.Name] = new NodePort(f.Name, this, NodePort.IO.Input, input.connectionType);
                    else if (output != null) ports[f.Name] = new NodePort(f.Name, this, NodePort.IO.Output, output.connectionType);
                }
            Init();
        }

        /// <summary>The port of that name; one is added with the given direction when the fields declare none.</summary>
        internal NodePort PortOrDynamic(string fieldName, NodePort.IO direction)
        {
            var port = GetPort(fieldName);
            if (port == null) ports[fieldName] = port = new NodePort(fieldName, this, direction, ConnectionType.Multiple);
            return port;
        }

        [AttributeUsage(AttributeTargets.Field)]
        public class InputAttribute : Attribute
        {
            public ShowBackingValue backingValue;
            public ConnectionType connectionType;
            public InputAttribute(ShowBackingValue backingValue = ShowBackingValue.Unconnected, ConnectionType connectionType = ConnectionType.Multiple)
            {
                this.backingValue = backingValue;
                this.connectionType = connectionType;
            }
        }

        [AttributeUsage(AttributeTargets.Field)]
        public class OutputAttribute : Attribute
        {
            public ShowBackingValue backingValue;
            public ConnectionType connectionType;
            public OutputAttribute(ShowBackingValue backingValue = ShowBackingValue.Never, ConnectionType connectionType = ConnectionType.Multiple)
            {
                this.backingValue = backingValue;
                this.connectionType = connectionType;
            }
        }

        [AttributeUsage(AttributeTargets.Class)]
        public class CreateNodeMenuAttribute : Attribute
        {
            public string menuName;
            public CreateNodeMenuAttribute(string menuName) { this.menuName = menuName; }
        }

        [AttributeUsage(AttributeTargets.Class)]
        public class NodeTintAttribute : Attribute
        {
            public Color color;
            public NodeTintAttribute(string hex) { ColorUtility.TryParseHtmlString(hex, out color); }
        }

        [AttributeUsage(AttributeTargets.Class)]
        public class NodeWidthAttribute : Attribute
        {
            public int width;
            public NodeWidthAttribute(int width) { this.width = width; }
        }
    }
}
