/*
 * Holds one match: its bonus type, cells and bonus spawn position.
 */
using IxneLix.Common.Config;

namespace IxneLix.Common.Game
{
	public class MatchResult
	{
		public EBonusType BonusType;
		public Position[] CellPoss;
		public Position GenerateBonusPos;
	}
}
