/*
 * Holds the settings for one destroy request on a cell or chip: destroy type, frame delay, bonus
 * position, optional end layer, and flags for collection, destroy protection and match damage.
 * Every constructor starts from the same defaults and changes only the values it takes: lock frame
 * from Match3Config.CellDestroyLockFrame, a new Position, end layer -1, and collect and both
 * protections on. The remaining properties are left for callers to set afterwards.
 */
using IxneLix.Common.Config;

namespace IxneLix.Common.Game
{
    public class CellDestroyParam : ICellDestroyParam
    {
        //图层摧毁方式
        private eCellDestroyType _dt;
        //延时多少帧
        private int _lockFrame;
        //播放bonus时候cell的位置，如果不是播放bonus就不用关心bonusPos参数
        private Position _bonusPos;
        //摧毁endlayer，如果不是摧毁到defaultlayer，则传入需要destroy的endlayer的道具type
        private int _destroyEndLayer;
        //是否是需要收集的(map key)
        private bool _collect;
        //是否有cell destroy保护，没有完成provide item动画的情况下，不会destroy
        private bool _cellDestroyProtect;
        //是否有chip destroy保护，保护期间，优先destroy chip，然后destroy cell
        private bool _chipDestroyProtect;
        //是否受到match的伤害
        private bool _matchDamage = true;

        /// <summary>
        /// The parameterless form is a Matching destroy with every default.
        /// </summary>
        public CellDestroyParam() : this(eCellDestroyType.Matching)
        {
        }

		//摧毁指定层数,带延迟触发  
        public CellDestroyParam(eCellDestroyType dt)
        {
            _dt = dt;
            // The delay falls back to the configured cell destroy lock frame unless an overload
            // that takes lockFrame is used.
            _lockFrame = Match3Config.CellDestroyLockFrame;
            _bonusPos = new Position();
            // -1 is the end layer stored by every overload that has no destroyEndLayer argument.
            _destroyEndLayer = -1;
            _collect = true;
            _cellDestroyProtect = true;
            _chipDestroyProtect = true;
        }

        public CellDestroyParam(eCellDestroyType dt, bool collect)
        {
            _dt = dt;
            _lockFrame = Match3Config.CellDestroyLockFrame;
            _bonusPos = new Position();
            _destroyEndLayer = -1;
            _collect = collect;
            _cellDestroyProtect = true;
            _chipDestroyProtect = true;
        }
        
        public CellDestroyParam(eCellDestroyType dt, int lockFrame)
        {
            _dt = dt;
            _lockFrame = lockFrame;
            _bonusPos = new Position();
            _destroyEndLayer = -1;
            _collect = true;
            _cellDestroyProtect = true;
            _chipDestroyProtect = true;
        }
        
        // group: the layer of the chip that destroys (not read)
        public CellDestroyParam(eCellDestroyType dt, int lockFrame, int group, bool chipDestroyProtect = true) : this(dt, lockFrame)
        {
            // Chains to the (dt, lockFrame) overload for all other defaults, so chip protection is
            // the only value that differs from it.
            _chipDestroyProtect = chipDestroyProtect;
        }

        public CellDestroyParam(eCellDestroyType dt, int lockFrame, Position pos)
        {
            _dt = dt;
            _lockFrame = lockFrame;
            _bonusPos = pos;
            _destroyEndLayer = -1;
            _collect = true;
            _cellDestroyProtect = true;
            _chipDestroyProtect = true;
        }
        
        public CellDestroyParam(eCellDestroyType dt, int lockFrame, Position pos, int destroyEndLayer)
        {
            _dt = dt;
            _lockFrame = lockFrame;
            _bonusPos = pos;
            _destroyEndLayer = destroyEndLayer;
            _collect = true;
            _cellDestroyProtect = true;
            _chipDestroyProtect = true;
        }
        public CellDestroyParam(eCellDestroyType dt, int lockFrame, Position pos, int destroyEndLayer, bool collect)
        {
            _dt = dt;
            _lockFrame = lockFrame;
            _bonusPos = pos;
            _destroyEndLayer = destroyEndLayer;
            _collect = collect;
            _cellDestroyProtect = true;
            _chipDestroyProtect = true;
        }

        public int LockFrame { get { return _lockFrame; } }

        public eCellDestroyType DestroyType { get { return _dt; } set { _dt = value; } }

        public Position BonusPos { get { return _bonusPos; } }

        public int DestroyEndLayer { get { return _destroyEndLayer; } }

        public bool Collect { get { return _collect; } set { _collect = value; } }

        public bool CellDestroyProtect { get { return _cellDestroyProtect; } set { _cellDestroyProtect = value; } }

        public bool ChipDestroyProtect { get { return _chipDestroyProtect; } set { _chipDestroyProtect = value; } }
        /// <summary>
        /// Collected is separate from Collect and no constructor sets it, so it starts false.
        /// </summary>
        public bool Collected { get; set; }

        /// <summary>
        /// MatchDamage starts true through its field initializer, while the auto properties below
        /// start at their type defaults.
        /// </summary>
        public bool MatchDamage { get { return _matchDamage; } set { _matchDamage = value; } }

        public bool SelfBindDestroy { get; set; }

        public int CellWallGrade { get; set; }

        public Position CellWallExceptGrade { get; set; }
    }
}
