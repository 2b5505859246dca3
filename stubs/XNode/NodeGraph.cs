// Stand-in for XNode: a graph of nodes. As data it is an asset file "<name>.asset" under Assets/Resources (values as in
// stubs/UnityEngine/Views.cs), its nodes listed by type and name with their field values, and the connections between
// their ports as "node name:port name" pairs, from an output to an input; a port name that no [Input]/[Output] field
// declares is a dynamic port of the node:
//   <CharacterGraph>
//     <field name="nodes">
//       <item type="CharacterNode" name="Bob" m_CharName="Bob" m_TmpCharId="1"/>
//       <item type="QuestNode" name="QuestNode.1"><field name="m_Data" task_id="1"/></item>
//       <item type="QuestNode" name="QuestNode.2"><field name="m_Data" task_id="2"/></item>
//     </field>
//     <field name="connections">
//       <item from="QuestNode.1:DirectOpenTasks" to="QuestNode.2:ActivePoint"/>
//     </field>
//   </CharacterGraph>
// A node is reached from another asset as "res:<graph path>#<node name>".
using System;
using System.Collections.Generic;
using UnityEngine;

namespace XNode
{
    public abstract class NodeGraph : ScriptableObject
    {
        [Serializable]
        class NodeConnection
        {
            public string from;
            public string to;
        }

        public List<Node> nodes = new List<Node>();
        [SerializeField] List<NodeConnection> connections = new List<NodeConnection>();

        public virtual Node AddNode(Type type)
        {
            var node = (Node)CreateInstance(type);
            node.graph = this;
            nodes.Add(node);
            return node;
        }

        /// <summary>Adds a copy of the node, with its field values and without its connections.</summary>
        public virtual Node CopyNode(Node original)
        {
            var node = Instantiate(original);
            node.graph = this;
            node.Setup();
            nodes.Add(node);
            return node;
        }

        /// <summary>After loading: the nodes get their graph and ports, and the listed ports are connected.</summary>
        void OnEnable()
        {
            foreach (var node in nodes)
            {
                if (node == null) continue;
                node.graph = this;
                node.Setup();
            }
            foreach (var c in connections)
            {
                var from = Port(c.from, NodePort.IO.Output);
                var to = Port(c.to, NodePort.IO.Input);
                if (from == null || to == null) { Debug.LogError($"graph {name}: cannot connect {c.from} to {c.to}"); continue; }
                from.Connect(to);
            }
        }

        NodePort Port(string nodeAndPort, NodePort.IO direction)
        {
            int colon = nodeAndPort?.LastIndexOf(':') ?? -1;
            if (colon < 0) return null;
            string nodeName = nodeAndPort.Substring(0, colon);
            var node = nodes.Find(n => n != null && n.name == nodeName);
            return node?.PortOrDynamic(nodeAndPort.Substring(colon + 1), direction);
        }
    }
}
