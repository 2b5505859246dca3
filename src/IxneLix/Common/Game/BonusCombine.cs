/*
 * Base for one running swap combination, kept as a node in the controller's list from StartCombine
 * until it calls EndTrigger.
 */
using System.Collections.Generic;

namespace IxneLix.Common.Game
{
	/// <summary>
	/// 可以理解为棋盘上的一次棋盘事件
	/// </summary>
	public class BonusCombine : ILinkedListNode<BonusCombine>
	{
		public LinkedList<BonusCombine> List;

		public BonusCombine() { }

		public virtual void Combine(ICellContainer container, Position pos, ICellChip chip1, ICellChip chip2, ICell cell1, ICell cell2)
		{
		}

		/// <summary>
		/// Needs List to be set, as StartCombine does before calling Combine; the combines shown
		/// call this from their last scheduled step.
		/// </summary>
		public void EndTrigger()
		{
			this.List.RemoveNode(this);
		}

		public LinkedListNode<BonusCombine> Node { get; set; }
		public LinkedListNode<BonusCombine> NodeEx { get; set; }
	}
}
