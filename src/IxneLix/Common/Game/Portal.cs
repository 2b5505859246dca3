/*
 * Holds a destination position fixed at construction and a cell assigned later, as a level
 * listener whose Setup does nothing.
 */
namespace IxneLix.Common.Game
{
    public class Portal : LevelListener
    {
        public Portal(Position pos)
        {
            this.DestPos = pos;
        }

        public ICell Cell
        {
            get;
            set;
        }

        public Position DestPos
        {
            get;
            private set;
        }

        public override void Setup()
        {
        }
    }
}
