/*
 * Defines a cell's falling movement: the chips in flight, integer speed and acceleration with
 * their previous values, and distance counters. It also holds previous and next links so processes
 * can form a chain. Extending IMoveProgress adds the completion percent and done flag.
 */
using UnityEngine;
using System.Collections.Generic;

namespace IxneLix.Common.Game
{
    public interface ICellFallingProcess : IMoveProgress
    {
        bool HasChips { get; }
        ICellChip[] Chips { get; }
        ICellFallingParam Param { get; set; }
        int Speed { get; set; }
        int LastSpeed { get; set; }
        int LastAcceleration { get; set; }
        ICellFallingProcess PreFalling { get; set; }
        ICellFallingProcess NextFalling { get; set; }
        int FallingDist { get; set; }
        int FallingOverDist { get; set; }

        LinkedListNode<ICellChip> Add(ICellChip chip);
        void Remove(ICellChip chip);

        //特殊下落处理
        void FallingFrom(ICellFallingProcess falling, bool diagonal);

        //重置下落状态
        void ResetFallingState();
    }

}
