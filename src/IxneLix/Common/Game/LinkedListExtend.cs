/*
 * Extension methods that store each item's own LinkedList node on the item, so it can be removed
 * without a search; Node and NodeEx are separate handles, so one item can sit in two lists.
 */
using System.Collections.Generic;

namespace IxneLix.Common.Game
{
    public static class LinkedListExtend
    {
        public static T AddNode<T>(this LinkedList<T> inst, T t) where T : ILinkedListNode<T>
        {
            t.Node = inst.AddLast(t);
            return t;
        }

        public static void RemoveNode<T>(this LinkedList<T> inst, T t) where T : ILinkedListNode<T>
        {
            // The stored node must belong to this list, since LinkedList.Remove throws for a null
            // node or for one from another list.
            inst.Remove(t.Node);
            t.Node = null;
        }

        public static T AddNodeEx<T>(this LinkedList<T> inst, T t) where T : ILinkedListNode<T>
        {
            t.NodeEx = inst.AddLast(t);
            return t;
        }

        public static void RemoveNodeEx<T>(this LinkedList<T> inst, T t) where T : ILinkedListNode<T>
        {
            inst.Remove(t.NodeEx);
            t.NodeEx = null;
        }
    }
}
