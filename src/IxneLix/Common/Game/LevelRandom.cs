/*
 * Seeded random source for one level: Setup picks a seed and creates the MtRandom that NextInt
 * draws from, so Setup must run before any call to NextInt.
 */
using IxneLix.Common.Config;
using System;
using UnityEngine;

namespace IxneLix.Common.Game
{
    public class LevelRandom : LevelListenerBindPBData<PBSeedInfo>
    {
        private MtRandom _random;
        private uint _seed;

        public LevelRandom(PBSeedInfo data) : base(data)
        {
        }

        public uint Seed
        {
            get { return _seed; }
        }

        public override void Setup()
        {
            // 开发阶段
            _seed = 10034;

            // 录像播放检查
            if (LevelController.Inst.ReplayData != null)
            {
                // A replay's seed comes before any config seed, so ReplayData must be set on
                // LevelController before Setup runs.
                _seed = LevelController.Inst.ReplayData.seed;
            }
            else
            {
                if (Data.fixed_seed > 0)
                {
                    _seed = Data.fixed_seed;
                }
                else if (Data.alternative_seed != null && Data.alternative_seed.Count > 0)
                {
                    // Without a replay, a fixed seed above 0 wins, then an alternative seed picked
                    // uniformly, then a random value; both random picks draw on Unity's shared
                    // random state.
                    int index = UnityEngine.Random.Range(0, Data.alternative_seed.Count);
                    _seed =  Data.alternative_seed[index].seed;
                }
                else
                {
                    _seed = (uint)UnityEngine.Random.Range(0, Int32.MaxValue);
                }

                // A zero seed from config or from Unity's random is replaced by the current
                // millisecond, 0 to 999; a replay seed skips this check.
                if (_seed == 0)
                {
                    DateTime dateTime = DateTime.Now;
                    _seed = (uint)dateTime.Millisecond;
                }
            }
            _random = new MtRandom(_seed);

            Debug.LogWarning("--------------------current level seed = " + _seed);
        }

        public uint NextInt(uint val)
        {

            return _random.nextInt(val);
        }
    }
}
