/*
 * Picks and runs the swap animation for a pair of bonus pieces. A static table maps each pair of
 * bonus types to a factory that builds a fresh SwapEffect. DoSwap reads the bonus type of the
 * first chip in each swapped cell and looks up that pair. If an entry exists, it creates the
 * effect, initializes it and hands over both cells, their chip arrays and the frame window. Pairs
 * with no entry, and cells with no chips, produce no effect.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;

namespace IxneLix.Common.Game.Display
{
	public class SwapEffectController : SingletonDestroyOnLoad<SwapEffectController> 
	{
		#region InnerDataStruct

		/// <summary>
		/// Lookup key for a pair of bonus types; Equals treats (A, B) and (B, A) as the same pair.
		/// </summary>
		private struct Key
		{
			public IxneLix.Common.Config.EBonusType BonusType0;
			public IxneLix.Common.Config.EBonusType BonusType1;
			
			public Key (IxneLix.Common.Config.EBonusType t0, IxneLix.Common.Config.EBonusType t1)
			{
				BonusType0 = t0;
				BonusType1 = t1;
			}

			public override bool Equals (object obj)
			{
				if(obj == null)
				{
					return false;
				}

				if(obj is Key)
				{
					return Equals((Key)obj);
				}

				return false;
			}

			public bool Equals(Key rhs)
			{
				return (BonusType0 == rhs.BonusType0 && BonusType1 == rhs.BonusType1) ||
				(BonusType1 == rhs.BonusType0 && BonusType0 == rhs.BonusType1);
			}

			public override int GetHashCode ()
			{
				return base.GetHashCode ();
			}
		}

		#endregion

		#region Define

		/// <summary>
		/// Each entry returns a new effect instance on every call, so no two swaps share one effect
		/// object. Several pairs share an effect type: bomb with bomb or with either rocket, and
		/// any two rockets, use SwapEffectBonusBonus, as does rainbow with rainbow. Kite with bomb,
		/// kite or a rocket uses SwapEffectKiteBonus. Rainbow with bomb, kite or a rocket uses
		/// SwapEffectRainbowBonus.
		/// </summary>
		private static Dictionary<Key, Func<SwapEffect>> _effects = new Dictionary<Key, Func<SwapEffect>>
		{
			{new Key(IxneLix.Common.Config.EBonusType.Bonus_Bomb, IxneLix.Common.Config.EBonusType.Bonus_Bomb) , ()=>{return new SwapEffectBonusBonus();}},
			{new Key(IxneLix.Common.Config.EBonusType.Bonus_Bomb, IxneLix.Common.Config.EBonusType.Bonus_HRocket) , ()=>{return new SwapEffectBonusBonus();}},
			{new Key(IxneLix.Common.Config.EBonusType.Bonus_Bomb, IxneLix.Common.Config.EBonusType.Bonus_VRocket) , ()=>{return new SwapEffectBonusBonus();}},
			{new Key(IxneLix.Common.Config.EBonusType.Bonus_Kite, IxneLix.Common.Config.EBonusType.Bonus_Bomb) , ()=>{return new SwapEffectKiteBonus();}},
			{new Key(IxneLix.Common.Config.EBonusType.Bonus_Kite, IxneLix.Common.Config.EBonusType.Bonus_Kite) , ()=>{return new SwapEffectKiteBonus();}},
			{new Key(IxneLix.Common.Config.EBonusType.Bonus_Kite, IxneLix.Common.Config.EBonusType.Bonus_HRocket) , ()=>{return new SwapEffectKiteBonus();}},
			{new Key(IxneLix.Common.Config.EBonusType.Bonus_Kite, IxneLix.Common.Config.EBonusType.Bonus_VRocket) , ()=>{return new SwapEffectKiteBonus();}},
			{new Key(IxneLix.Common.Config.EBonusType.Bonus_Rainbow, IxneLix.Common.Config.EBonusType.Bonus_Bomb) , ()=>{return new SwapEffectRainbowBonus();}},
			{new Key(IxneLix.Common.Config.EBonusType.Bonus_Rainbow, IxneLix.Common.Config.EBonusType.Bonus_Kite) , ()=>{return new SwapEffectRainbowBonus();}},
			{new Key(IxneLix.Common.Config.EBonusType.Bonus_Rainbow, IxneLix.Common.Config.EBonusType.Bonus_Rainbow) , ()=>{return new SwapEffectBonusBonus();}},
			{new Key(IxneLix.Common.Config.EBonusType.Bonus_Rainbow, IxneLix.Common.Config.EBonusType.Bonus_HRocket) , ()=>{return new SwapEffectRainbowBonus();}},
			{new Key(IxneLix.Common.Config.EBonusType.Bonus_Rainbow, IxneLix.Common.Config.EBonusType.Bonus_VRocket) , ()=>{return new SwapEffectRainbowBonus();}},
			{new Key(IxneLix.Common.Config.EBonusType.Bonus_HRocket, IxneLix.Common.Config.EBonusType.Bonus_HRocket) , ()=>{return new SwapEffectBonusBonus();}},
			{new Key(IxneLix.Common.Config.EBonusType.Bonus_HRocket, IxneLix.Common.Config.EBonusType.Bonus_VRocket) , ()=>{return new SwapEffectBonusBonus();}},
			{new Key(IxneLix.Common.Config.EBonusType.Bonus_VRocket, IxneLix.Common.Config.EBonusType.Bonus_VRocket) , ()=>{return new SwapEffectBonusBonus();}},
		};

		#endregion

		//---------------------------------------------
		public void DoSwap(ICell cell0, ICellChip[] chips0, ICell cell1, ICellChip[] chips1, int beginFrame, int dueFrame)
		{
			// Both cells must hold at least one chip, because the bonus type is read from index 0
			// of each array.
			if(chips0 == null || chips0.Length < 1)
			{
				return;
			}

			if(chips1 == null || chips1.Length < 1)
			{
				return;
			}

			// Only the first chip of each cell decides which effect runs, but the effect still
			// receives every chip in both arrays.
			var type1 = chips0[0].Data.bonus_type;
			var type2 = chips1[0].Data.bonus_type;
			Func<SwapEffect> creator;

			if(_effects.TryGetValue(new Key(type1, type2),out creator))
			{
				var effect = creator();

				if(effect != null)
				{
					// Initialize always runs before DoSwap on each newly created effect.
					effect.Initialize();
					effect.DoSwap(cell0, chips0, cell1, chips1, beginFrame, dueFrame);
				}
			}
		}
	}
}
