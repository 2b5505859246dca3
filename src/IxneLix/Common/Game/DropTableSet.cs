/*
 * Stores spawn tables built from the configured birth patterns, keyed by pattern id and pattern
 * type, and looks them up by that pair, returning null when no table matches.
 */
using System;
using System.Collections.Generic;
using IxneLix.Common.Config;

namespace IxneLix.Common.Game
{
	/// <summary>
	/// Key equality needs both ID and Type to match; == and != go through the same Equals.
	/// </summary>
	public struct DropTableKey
	{
		public uint             ID;
		public EChipType     Type;

		public static bool operator ==(DropTableKey lhs, DropTableKey rhs)
		{
			return lhs.Equals(rhs);
		}

		public static bool operator !=(DropTableKey lhs, DropTableKey rhs)
		{
			return !lhs.Equals(rhs);
		}
		
		public override bool Equals (object obj)
		{
			if(obj == null)
			{
				return false;
			}
			
			if(obj is DropTableKey)
			{
				return Equals((DropTableKey)obj);
			}
			
			return false;
		}

		public bool Equals(DropTableKey rhs)
		{
			return ID == rhs.ID && Type == rhs.Type;
		}

		public override int GetHashCode ()
		{
			return base.GetHashCode ();
		}
	}

	public class DropTableSet
	{
		private Dictionary<DropTableKey, DropTable>               _dropTables = new Dictionary<DropTableKey, DropTable>();

		public DropTableSet()
		{
		}
		
		public void SetupDropTables(List<PBBirthPattern> pbs)
		{
			for(int i = 0; i < pbs.Count; i++)
			{
				var dt = new DropTable(pbs[i]);
				dt.Setup();
				// Dictionary.Add throws if two patterns share the same id and type.
				_dropTables.Add(new DropTableKey(){ID = dt.Data.pattern_id, Type = dt.Data.pattern_type}, dt);
			}
		}
        
		public DropTable GetDropTable(uint id, EChipType birthPointType)
		{
			var key = new DropTableKey(){ID = id, Type = birthPointType};
			DropTable dt;
			
			if(_dropTables.TryGetValue(key, out dt))
			{
				return dt;
			}

			return null;
		}
	}
}
