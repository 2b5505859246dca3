/*
 * Holds the chip definition tables shared by the whole process and drives one level's setup and
 * lifecycle. Every static lookup calls Init first, which loads the game and chip definition
 * configs once and builds the tables, keyed by chip id, that the lookups read. Setup then builds
 * the per-level objects in a fixed order: replay data, the seeded LevelRandom, the goal message
 * sent to Lua, the Level, swap tips and kite rules, and finally a background change event. Objects
 * that implement ILevelListener register through Add, and Start, Pause, Resume and Stop pass each
 * call to every registered listener.
 */
using System.Collections.Generic;
using IxneLix.Common.Config;
using IxneLix.Common.Utility;
using UnityEngine;
using BelreDex;
using IxneLix.Common.ClientEvents;
namespace IxneLix.Common.Game
{
    public class LevelController : SingletonDestroyOnLoad<LevelController> 
    {
        public int EndingAwardGold;
        public bool IsSkipEnding;
        public LevelRandom Random { get; private set; }

        public int FinishLeftSteps;  // 结算[保存结束时走步 用于显示]
        /// <summary>
        /// 通关后赠送的步数
        /// </summary>
        public int AddSteps;
        /// <summary>
        /// 通关后的星数
        /// </summary>
        public int AwardStars;
        //---------GM-------------------------
        public bool IsActived;
        public bool IsPassed;

        /// <summary>
        /// Setup stamps both with the same realtime value, so their difference is zero right after
        /// setup.
        /// </summary>
        public float StartLevelTime;
        public float EndLevelTime;

        // 播放录像
        public PBMatch3Replay ReplayData { get; set; }

        /*----------------------将要弃用的数据---------------------------------*/
        public Dictionary<string, int> FrontBoosters = new Dictionary<string, int>();
        public Dictionary<string, int> LevelBoosters = new Dictionary<string, int>();
        public Dictionary<string,int> AddBoosters = new Dictionary<string, int>();
        /*------------------------------------------------------*/

        private static bool _inited = false;
        /// <summary>
        /// These static tables outlive any single level and are filled once by Init.
        /// </summary>
        private static Dictionary<uint, PBChip> _chipDefs = new Dictionary<uint, PBChip>();
        private static Dictionary<uint, int> _showLayers = new Dictionary<uint, int>(); 
        private static Dictionary<uint, PBChipCollect> _collectTypes = new Dictionary<uint, PBChipCollect>();
        /// <summary>
        /// Holds the last chip of each bonus type that Init finds in the chip list; it stays null
        /// if the list has none, and GetChipData(EBonusType) returns it.
        /// </summary>
        private static PBChip _rainbowChipDef;
        private static PBChip _bombChipDef;
        private static PBChip _hRocketChipDef;
        private static PBChip _vRocketChipDef;
        private static PBChip _kiteChipDef;

        public static PBChip GetChipData(uint chipId)
        {
            Init();
            PBChip chip = null;
            if (_chipDefs.TryGetValue(chipId, out chip))
            {
                return chip;
            }
            return null;
        }
        /// <summary>
        /// Scans every definition and returns the first match the dictionary enumeration reaches,
        /// or null if none matches.
        /// </summary>
        public static PBChip GetChipByType(EChipType p_type)
        {
            Init();
            foreach (var kv in _chipDefs)
            {
                if (kv.Value.chip_type == p_type) return kv.Value;
            }
            return null;
        }

        /// <summary>
        /// 获取当前关卡中所有chip的数据
        /// </summary>
        /// <returns></returns>
        public static Dictionary<uint, PBChip>.ValueCollection AllChipData()
        {
            // Returns a live view of the table, not a copy.
            Init();
            return _chipDefs.Values;
        }

        public static PBChip GetChipData(EBonusType bonusType)
        {
            Init();
            switch (bonusType)
            {
                case EBonusType.Bonus_Rainbow:
                    return _rainbowChipDef;
                case EBonusType.Bonus_Bomb:
                    return _bombChipDef;
                case EBonusType.Bonus_HRocket:
                    return _hRocketChipDef;
                case EBonusType.Bonus_VRocket:
                    return _vRocketChipDef;
                case EBonusType.Bonus_Kite:
                    return _kiteChipDef;
                default:
                    return null;
            }
        }
        public static PBChipCollect GetCollectType(uint chipId)
        {
            Init();
            PBChipCollect collectType;
            if (_collectTypes.TryGetValue(chipId, out collectType))
            {
                return collectType;
            }
            return null;
        }
        /// <summary>
        /// A chip missing from show_layers gets layer 0, the value TryGetValue leaves on a miss,
        /// which sorts below every listed chip because listed values start at 101.
        /// </summary>
        public static int GetLayer(uint chipId)
        {
            Init();
            int layer = 0;
            if (_showLayers.TryGetValue(chipId, out layer))
            {
                return layer;
            }
            return layer;
        }

        private Level _level;
        private SwapTips _swapTips;
        private HashSet<ILevelListener> _listeners = new HashSet<ILevelListener>();

        public Level Level
        {
            get { return _level; }
        }
        public SwapTips SwapTips
        {
            get { return _swapTips; }
        }
        public KiteTargetRule KiteTargetRule { get; private set; }
        
        /// <summary>
        /// _inited is set before loading, so the GetLayer call inside the chip loop re-enters Init
        /// and returns at once instead of recursing; the flag also means a load that throws partway
        /// is not retried.
        /// </summary>
        private static void Init()
        {
            if (!_inited)
            {
                _inited = true;
                // game_config
                var gameConfig = AppFacade.Instance.gameConfigManager.GetXmlByName<PBGameConfig>("game_config");
                Match3Config.Init(gameConfig);

                // chips_definition
                var chipDef = AppFacade.Instance.gameConfigManager.GetXmlByName<PBChipDefinition>("chips_definition");
                for (int i = 0; i < chipDef.show_layers.Count; ++i)
                {
                    // Reverses the list order and scales it: with three entries, index 0 gives
                    // layer 3 and stored value 303, index 1 gives 202 and index 2 gives 101, so
                    // earlier entries get higher values.
                    int layer = chipDef.show_layers.Count - i;
                    int tmp = layer + layer * 100;
                    // Add throws on a duplicate chip id in show_layers, and the same holds for
                    // collects below.
                    _showLayers.Add(chipDef.show_layers[i].chip_id, tmp);
                }

                for (int i = 0; i < chipDef.collects.Count; ++i)
                {
                    var c = chipDef.collects[i];
                    _collectTypes.Add(c.chip_id, c);
                }

                if (chipDef != null)
                {
                    for (int i = 0; i < chipDef.chips.Count; ++i)
                    {
                        var t = chipDef.chips[i].chip_id;
                        // A repeated chip id keeps its first definition; later duplicates are not
                        // stored but still pass through the bonus switch below.
                        if (!_chipDefs.ContainsKey(t))
                        {
                            var def = chipDef.chips[i];
                            _chipDefs.Add(t, def);

                            for (int j = 0; j < chipDef.properties.Count; ++j)
                            {
                                if (t == chipDef.properties[j].chip_id)
                                {
                                    // Attaches the first properties entry whose chip id matches; a
                                    // chip with no match keeps its existing properties.
                                    def.properties = chipDef.properties[j];
                                    break;
                                }
                            }

                            def.show_layer = (uint) GetLayer(t);

                            for (int k = 0; k < chipDef.destroy_prioritys.Count; ++k)
                            {
                                if (t == chipDef.destroy_prioritys[k].chip_id)
                                {
                                    // Priority is the chip's one-based position in
                                    // destroy_prioritys, so the first listed chip gets 1; an
                                    // unlisted chip keeps its existing value.
                                    def.destroy_priority = (uint) (k + 1);
                                    break;
                                }
                            }
                        }
                        // Runs for every chip entry, duplicates included, so the last entry of
                        // each bonus type wins.
                        switch (chipDef.chips[i].bonus_type)
                        {
                            case EBonusType.Bonus_Rainbow:
                                _rainbowChipDef = chipDef.chips[i];
                                break;
                            case EBonusType.Bonus_Bomb:
                                _bombChipDef = chipDef.chips[i];
                                break;
                            case EBonusType.Bonus_HRocket:
                                _hRocketChipDef = chipDef.chips[i];
                                break;
                            case EBonusType.Bonus_VRocket:
                                _vRocketChipDef = chipDef.chips[i];
                                break;
                            case EBonusType.Bonus_Kite:
                                _kiteChipDef = chipDef.chips[i];
                                break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Listener Setup hooks are not broadcast from here; LevelRandom.Setup is called directly.
        /// ReplayData must be assigned before Random.Setup, because that method reads
        /// LevelController.Inst.ReplayData to pick its seed.
        /// </summary>
        public void Setup()
        {
            Init();
            if (SingletonBase<GlobalProfileData>.GetInstance().GameState == GlobalProfileData.PlayState.E_Editor)
            {
                // In editor play, each of the first three UseBoosters flags adds one fixed key to
                // FrontBoosters; the array needs at least three entries, and Add throws if a key
                // is already present.
                var useBooster = SingletonBase<GlobalProfileData>.GetInstance().UseBoosters;
                if (useBooster != null)
                {
                    if (useBooster[0]) FrontBoosters.Add("11", 1);
                    if (useBooster[1]) FrontBoosters.Add("12", 1);
                    if (useBooster[2]) FrontBoosters.Add("13", 1);
                }
                new Cheats();
            }
            StartLevelTime = Time.realtimeSinceStartup;
            EndLevelTime = Time.realtimeSinceStartup;
            // level config
            ReplayData = SingletonBase<GlobalProfileData>.GetInstance().ReplayData;
            new ReplayExecute().Start(ReplayData);
            var config = SingletonBase<GlobalProfileData>.GetInstance().GetData();
            // random
            Random = new LevelRandom(config.seed_info);
            // Constructing LevelRandom registers it as a listener through its base class, and
            // Setup then picks the seed before anything draws from it.
            Random.Setup();

            var goalData = config.level_goal;
            // The goal data is written into a bit stream, Invert is called on it, and the stream
            // is passed to the Lua side under the name PBLevelGoal.
            BitMemStream ms = new BitMemStream(false);
            ms.WirtePB(goalData);
            ms.Invert();

            NetManager.GetInstance().CsToLuaDisposeMessage("PBLevelGoal", ms);

            // level
            _level = new Level(config);
            _level.Setup();

            _swapTips = new SwapTips(AppFacade.Instance.gameConfigManager.GetXmlByName<PBSwapTips>("swap_tips"),config.level_id);

            KiteTargetRule = new KiteTargetRule(AppFacade.Instance.gameConfigManager.GetXmlByName<PBKiteTargetRule>("kite_target_rule"));

            #region Project-Change background
            MonoBehaviourSingle<ClientEventManager>.GetInstance().PushEvent(NetManagertoLua.GameEventID.E_Game_ChangeBackGround,true,0.0f,new object[] {config.background});
            #endregion
        }

        public void Add(ILevelListener listener)
        {
            if (!_listeners.Contains(listener))
            {
                _listeners.Add(listener);
            }
        }

        public void Remove(ILevelListener listener)
        {
            if (_listeners.Contains(listener))
            {
                _listeners.Remove(listener);
            }
        }

        /// <summary>
        /// Listeners are called in HashSet enumeration order, not in the order they were added; a
        /// listener that adds or removes listeners during a broadcast makes the enumeration throw.
        /// </summary>
        public void Start()
        {
            foreach (var l in _listeners)
            {
                l.Start();
            }
        }

        public void Pause()
        {
            foreach (var l in _listeners)
            {
                l.Pause();
            }
        }

        public void Resume()
        {
            foreach (var l in _listeners)
            {
                l.Resume();
            }
        }

        public void Stop()
        {
            foreach (var l in _listeners)
            {
                l.Stop();
            }
        }
    }
}
