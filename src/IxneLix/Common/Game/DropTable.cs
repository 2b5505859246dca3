/*
 * Holds the chips a spawn pattern can produce and picks the next one. For loop patterns every chip
 * gets weight 100 and NextChipId cycles through them in order. Otherwise it draws a weighted
 * random pick using the configured weights, with _maxValue kept equal to their sum. Push snapshots
 * the list so RemoveChipId can drop entries temporarily, and Pop restores the snapshot.
 */
using System;
using System.Collections.Generic;
using IxneLix.Common.Config;

namespace IxneLix.Common.Game
{
	public class DropTable : PBDataHandler<PBBirthPattern>
	{
		private const int DEFAULT_WEIGHT = 100;

		private LinkedList<DropTableWeight>               _cached       = null;
		private LinkedList<DropTableWeight>               _weights      = null;
		private uint                                      _cachedMaxValue = 0U;
		private uint                                      _maxValue       = 0U;
		private LinkedListNode<DropTableWeight>           _currentLoop    = null;
		
		public DropTable(PBBirthPattern data) : base(data)
		{
			_weights = new LinkedList<DropTableWeight>();
			_maxValue = 0;
			_currentLoop = null;
		}

		public bool HasChipId
		{
			get
			{
				return this._weights.First != null;
			}
		}

		public LinkedList<DropTableWeight> Weights
		{
			get { return _weights; }
		}

		public uint MaxValue
		{
			get { return _maxValue; }
		}

		public void Setup()
		{
			if(this.Data.pattern_type == IxneLix.Common.Config.EChipType.CT_BirthPointLoop)
			{
				if(this.Data.chips != null && this.Data.chips.Count > 0)               
				{
					uint totalWeight = 0;
					for(int i = 0; i < this.Data.chips.Count; i++)
					{
						var w = new DropTableWeight() {Weight = DEFAULT_WEIGHT, ChipId = this.Data.chips[i].chip_id, Grade = this.Data.chips[i].grade};
						_weights.AddLast(w);

						totalWeight += w.Weight;
					}

					_maxValue = totalWeight;
				}
			}
			else if(this.Data.chips != null && this.Data.chips.Count > 0)               
			{
				uint totalWeight = 0;
				for(int i = 0; i < this.Data.chips.Count; i++)
				{
					var w = new DropTableWeight() {Weight = this.Data.chips[i].weight, ChipId = this.Data.chips[i].chip_id, Grade = this.Data.chips[i].grade};
					_weights.AddLast(w);
					
					totalWeight += w.Weight;
				}
				
				_maxValue = totalWeight;
			}
		}

		public void Combine(DropTable dt)
		{
			foreach(var wcurr in dt.Weights)
			{
				_weights.AddLast(wcurr);
			}

			_maxValue += dt._maxValue;
		}

		public void Push()
		{
			if(_cached != null)
			{
				return;
			}

			// Copies into a new list so later removals from _weights leave the snapshot intact; a
			// second Push before Pop is ignored, keeping the first snapshot.
			_cached = new LinkedList<DropTableWeight>(_weights);
			_cachedMaxValue = _maxValue;
		}

		public void RemoveChipId(uint chipId)
		{
			for(var i = _weights.First; i != null;)
			{
				// Next is read before Remove because removal detaches the node. Every entry with a
				// matching id is removed and its weight subtracted from _maxValue.
				var next = i.Next;
				if(i.Value.ChipId == chipId)
				{
					_weights.Remove(i);
					_maxValue -= i.Value.Weight;
				}
				i = next;
			}
		}
		
		public void Pop()
		{
			if(_cached == null)
			{
				return;
			}

			_weights = _cached;
			_maxValue = _cachedMaxValue;
			_cached = null;
		}
		
		public bool NextChipId(out uint chipId)
		{
			if(this.Data.pattern_type == IxneLix.Common.Config.EChipType.CT_BirthPointLoop)
			{
				if(_currentLoop == null)
				{
					// After the last entry _currentLoop becomes null, so the next call wraps back
					// to First; it stays null only for an empty list.
					_currentLoop = _weights.First;
				}

				if(_currentLoop == null)
				{
					chipId = 0U;
					return false;
				}

				chipId = _currentLoop.Value.ChipId;
				_currentLoop = _currentLoop.Next;

				return true;
			}

			// Walks the running sum of weights and returns the first entry whose sum exceeds n.
			// For example, weights 50, 30, 20 with n = 65 give sums 50 then 80, so the second chip
			// is picked.
			var n = SingletonDestroyOnLoad<LevelController>.Inst.Random.NextInt(_maxValue);
			chipId = 0U;

			uint value = 0U;

			for(var i = _weights.First; i != null; i = i.Next)
			{
				value += i.Value.Weight;
				if(n < value)
				{
					chipId = i.Value.ChipId;
					return true;
				}
			}
			
			// Reached when n is not below the total of the weights, including when the list is
			// empty.
			return false;
		}
	}
}
