/*
 * Maps a swapped pair of bonus types to the combine that resolves it, and tracks the combines
 * still running. StartCombine looks the pair up in a table built once in the static constructor
 * and creates a fresh combine. It links the combine into the shared list before calling Combine,
 * then adds score. Each combine unlinks itself through EndTrigger, so HasTrigger stays true while
 * any combine is still scheduled.
 */
using IxneLix.Common.Config;
using System;
using System.Collections.Generic;

namespace IxneLix.Common.Game
{
    public class BonusCombineController : SingletonDestroyOnLoad< BonusCombineController >
    {
		struct Key
		{
			public EBonusType BonusType0;
			public EBonusType BonusType1;

			public Key(EBonusType t0, EBonusType t1)
			{
				BonusType0 = t0;
				BonusType1 = t1;
			}

			public override bool Equals(Object obj)
			{
				if (obj == null)
				{
					return false;
				}
				if (obj is Key)
				{
					return Equals((Key)obj);
				}
				else
				{
					return false;
				}
			}

			/// <summary>
			/// A pair equals the same pair in either order, so Key(Bomb, HRocket) equals
			/// Key(HRocket, Bomb).
			/// </summary>
			public bool Equals(Key rhs)
			{
				return (BonusType0 == rhs.BonusType0 && BonusType1 == rhs.BonusType1) ||
					(BonusType1 == rhs.BonusType0 && BonusType0 == rhs.BonusType1);
			}

			public override int GetHashCode()
			{
				return base.GetHashCode();
			}
		}

		private static Dictionary<Key, System.Func< BonusCombine >> _combineFuncs;
		static BonusCombineController()
		{
			// Stores factories, so each swap gets its own combine with its own state; StartCombine
			// ignores any pair without an entry.
			Dictionary<Key, System.Func< BonusCombine >> _combineFuncsTmp = new Dictionary<Key, System.Func< BonusCombine >>();

			// 炸弹
			_combineFuncsTmp.Add(new Key(EBonusType.Bonus_Bomb, EBonusType.Bonus_Bomb), () => new BonusBombBomb());
			// Both rocket orientations share BonusBombRocket, just as kite with either rocket
			// shares BonusRocketKite and rainbow with any single bonus shares BonusRainbowBonus.
			_combineFuncsTmp.Add(new Key(EBonusType.Bonus_Bomb, EBonusType.Bonus_HRocket), () => new BonusBombRocket());
			_combineFuncsTmp.Add(new Key(EBonusType.Bonus_Bomb, EBonusType.Bonus_VRocket), () => new BonusBombRocket());
			_combineFuncsTmp.Add(new Key(EBonusType.Bonus_Kite, EBonusType.Bonus_Bomb), () => new BonusBombKite());
			_combineFuncsTmp.Add(new Key(EBonusType.Bonus_Kite, EBonusType.Bonus_Kite), () => new BonusKiteKite());

			// 火箭
			_combineFuncsTmp.Add(new Key(EBonusType.Bonus_Kite, EBonusType.Bonus_HRocket), () => new BonusRocketKite());
			_combineFuncsTmp.Add(new Key(EBonusType.Bonus_Kite, EBonusType.Bonus_VRocket), () => new BonusRocketKite());

			// 彩蛋
			_combineFuncsTmp.Add(new Key(EBonusType.Bonus_Rainbow, EBonusType.Bonus_Bomb), () => new BonusRainbowBonus());
			_combineFuncsTmp.Add(new Key(EBonusType.Bonus_Rainbow, EBonusType.Bonus_Kite), () => new BonusRainbowBonus());
			_combineFuncsTmp.Add(new Key(EBonusType.Bonus_Rainbow, EBonusType.Bonus_Rainbow), () => new BonusRainbowRainbow());
			_combineFuncsTmp.Add(new Key(EBonusType.Bonus_Rainbow, EBonusType.Bonus_HRocket), () => new BonusRainbowBonus());
			_combineFuncsTmp.Add(new Key(EBonusType.Bonus_Rainbow, EBonusType.Bonus_VRocket), () => new BonusRainbowBonus());

			// 火箭
			_combineFuncsTmp.Add(new Key(EBonusType.Bonus_HRocket, EBonusType.Bonus_HRocket), () => new BonusRocketRocket());
			_combineFuncsTmp.Add(new Key(EBonusType.Bonus_HRocket, EBonusType.Bonus_VRocket), () => new BonusRocketRocket());
			_combineFuncsTmp.Add(new Key(EBonusType.Bonus_VRocket, EBonusType.Bonus_VRocket), () => new BonusRocketRocket());

			_combineFuncs = _combineFuncsTmp;
		}

		private ICellContainer _container;

		private readonly LinkedList<BonusCombine> _triggers = new LinkedList<BonusCombine>();

		public bool HasTrigger
		{
			get { return _triggers.First != null; }
		}

		public void StartCombine(Position pos, ICellChip chip1, ICellChip chip2, ICell cell1, ICell cell2)
		{
			// The container is taken from the current level on the first call and reused
			// afterwards.
			if (_container == null)
				_container = LevelController.Inst.Level.ChessBoard;

			Func<BonusCombine> func;
			if (_combineFuncs.TryGetValue(new Key(chip1.Data.bonus_type, chip2.Data.bonus_type), out func))
			{
				// Linked before Combine runs, so HasTrigger is already true while Combine's
				// delayed steps are pending, and EndTrigger can find the node.
				var combine = func();
				combine.List = _triggers;
				_triggers.AddNode(combine);
				combine.Combine(_container, pos, chip1, chip2, cell1, cell2);
				// Score is added only for pairs found in the table.
				LevelController.Inst.Level.LevelGoal.AddScore(pos, Match3Config.BonusScore);
			}
		}
	}
}
