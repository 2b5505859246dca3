/*
 * Tracks running bonus triggers in a linked list. The controller builds a trigger from a per-type
 * factory, links it into the list, runs it and adds score. Each trigger unlinks itself through
 * EndTrigger, so HasTrigger reports whether any started trigger is still running.
 */
using IxneLix.Common.Config;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace IxneLix.Common.Game
{
    /// <summary>
    /// Default Trigger and TriggerEffect do nothing; subclasses supply the behavior for their bonus
    /// type.
    /// </summary>
    public class BonusTrigger : ILinkedListNode<BonusTrigger>
    {
        /// <summary>
        /// Set by the controller before the trigger runs; EndTrigger removes this node from that
        /// list.
        /// </summary>
        public LinkedList<BonusTrigger> List;

        public BonusTrigger()
        {
        }

        public LinkedListNode<BonusTrigger> Node { get; set; }

        public LinkedListNode<BonusTrigger> NodeEx { get; set; }


        public virtual void Trigger(ICellContainer container, Position pos, ICellChip chip, ICellChip swapChip, BonusTriggerList triggerList)
        {
        }

        public virtual void TriggerEffect(ICellContainer container, Position pos, EBonusType bonusType, BonusTriggerList triggerList)
        {
        }

        public void EndTrigger()
        {
            LinkedListExtend.RemoveNode(List, this);
        }
    }

    public class BonusTriggerController : SingletonDestroyOnLoad<BonusTriggerController>
    {
        private ICellContainer _container;

        /// <summary>
        /// Both rocket types map to BonusTriggerRocket. A bonus type that is missing from the table
        /// makes StartBonus and StartBonusEffect do nothing at all.
        /// </summary>
        private static Dictionary<EBonusType, Func<BonusTrigger>> _triggerFuncs;

        private LinkedList<BonusTrigger> _triggers = new LinkedList<BonusTrigger>();

        static BonusTriggerController()
        {
            Dictionary<EBonusType, Func<BonusTrigger>> funcs = new Dictionary<EBonusType, Func<BonusTrigger>>();
            funcs.Add(EBonusType.Bonus_Kite, delegate ()
            {
                return new BonusTriggerKite();
            });
            funcs.Add(EBonusType.Bonus_Bomb, delegate ()
            {
                return new BonusTriggerBomb();
            });
            funcs.Add(EBonusType.Bonus_HRocket, delegate ()
            {
                return new BonusTriggerRocket();
            });
            funcs.Add(EBonusType.Bonus_VRocket, delegate ()
            {
                return new BonusTriggerRocket();
            });
            funcs.Add(EBonusType.Bonus_Rainbow, delegate ()
            {
                return new BonusTriggerRainbow();
            });
            _triggerFuncs = funcs;
        }

        public BonusTriggerController()
        {
        }

        /// <summary>
        /// Stays true until every started trigger has called EndTrigger.
        /// </summary>
        public bool HasTrigger
        {
            get
            {
                return _triggers.First != null;
            }
        }
        public void StartBonus(Position pos, ICellChip chip, ICellChip swapChip, BonusTriggerList triggerList = null)
        {
            // The board is looked up from LevelController on first use and reused for every later
            // call.
            if (_container == null)
            {
                _container = SingletonDestroyOnLoad<LevelController>.Inst.Level.ChessBoard;
            }
            Func<BonusTrigger> func;
            if (_triggerFuncs.TryGetValue(chip.Data.bonus_type, out func))
            {
                SingletonDestroyOnLoad<BonusLogicDelegate>.Inst.RaiseBonusTrigger(pos, triggerList);
                BonusTrigger bonusTrigger = func.Invoke();
                // List is set and the node is linked before Trigger runs, so a trigger that ends
                // inside Trigger can unlink itself. Score is added after Trigger returns.
                bonusTrigger.List = _triggers;
                LinkedListExtend.AddNode(_triggers, bonusTrigger);
                bonusTrigger.Trigger(_container, pos, chip, swapChip, triggerList);
                SingletonDestroyOnLoad<LevelController>.Inst.Level.LevelGoal.AddScore(pos, Match3Config.BonusScore);
            }
        }

        /// <summary>
        /// Works like StartBonus, but without a chip or the RaiseBonusTrigger event; it passes the
        /// bonus type to TriggerEffect. The kite-rocket combine uses it to fire a rocket from a
        /// cell that has no rocket chip.
        /// </summary>
        public void StartBonusEffect(Position pos, EBonusType bonusType, BonusTriggerList triggerList)
        {
            if (this._container == null)
            {
                this._container = SingletonDestroyOnLoad<LevelController>.Inst.Level.ChessBoard;
            }
            Func<BonusTrigger> func;
            if (_triggerFuncs.TryGetValue(bonusType, out func))
            {
                BonusTrigger bonusTrigger = func();
                bonusTrigger.List = this._triggers;
                LinkedListExtend.AddNode(_triggers, bonusTrigger);
                bonusTrigger.TriggerEffect(_container, pos, bonusType, triggerList);
                SingletonDestroyOnLoad<LevelController>.Inst.Level.LevelGoal.AddScore(pos, Match3Config.BonusScore);
            }
        }
    }
}
