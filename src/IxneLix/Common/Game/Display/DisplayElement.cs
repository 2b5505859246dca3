/*
 * Abstract base for board views. Each public action simply forwards to a matching protected hook
 * that subclasses implement, so callers use one API while each chip type chooses its own visuals
 * and timing.
 */
using UnityEngine;

namespace IxneLix.Common.Game.Display
{
    public abstract class DisplayElement : DisplayObject
    {
        protected abstract void OnSpawn();

        protected abstract void OnSpawnFromBirthPoint();

        public abstract void OnLoadSpineCompleted();

        protected abstract void OnDestroyed(float delay = 0, ICellDestroyParam param = null);

        protected abstract void OnMove(Vector3 pos);

        /// <summary>
        /// Returns the view that represents the chip afterwards, which may be a different object
        /// from this one.
        /// </summary>
        protected abstract DisplayElement OnDamage();

        protected abstract void OnDrop(Vector2 from, Vector2 to);

        protected abstract void OnPress(Vector2 pos, int? idx);

        protected abstract void OnSwap(Vector2 from, Vector2 to, bool successful);

        protected abstract void OnCollect(uint chipId, Vector3 to);

        public void Move(Vector3 pos)
        {
            OnMove(pos);
        }

        public DisplayElement Damage()
        {
            return OnDamage();
        }

        public void Destroy(float delay = 0, ICellDestroyParam param = null)
        {
            OnDestroyed(delay, param);
        }

        public void Spawn()
        {
            OnSpawn();
        }

        public void SpawnFromBirthPoint()
        {
            OnSpawnFromBirthPoint();
        }

        public void Drop(Vector2 from, Vector2 to)
        {
            OnDrop(from, to);
        }

        /// <summary>
        /// Passes no index, so DisplayChip falls back to the chip's grade.
        /// </summary>
        public void Press(Vector2 pos)
        {
            OnPress(pos, null);
        }
        /// <summary>
        /// The Vector3 target converts implicitly to Vector2, dropping z. Collect likewise takes a
        /// Vector2, which widens to a Vector3 with z zero.
        /// </summary>
        public void Swap(Vector2 from, Vector3 to, bool successful)
        {
            OnSwap(from, to, successful);
        }

        public void Collect(uint chipId, Vector2 to)
        {
            OnCollect(chipId, to);
        }
    }
}
