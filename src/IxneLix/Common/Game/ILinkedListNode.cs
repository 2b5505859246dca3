/*
 * Gives an item two LinkedListNode slots, because a node belongs to only one list at a time.
 */
namespace IxneLix.Common.Game
{

    public interface ILinkedListNode<T>
    {
        System.Collections.Generic.LinkedListNode<T> Node { get; set; }
        System.Collections.Generic.LinkedListNode<T> NodeEx { get; set; }
    }

}
