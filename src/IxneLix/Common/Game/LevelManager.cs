/*
 * Looks up level setup records by index in the levels_setup config, building a table keyed by
 * index on first use.
 */
using System.Collections.Generic;
using IxneLix.Common.Config;

namespace IxneLix.Common.Game
{
    public class LevelManager : SingletonBase<LevelManager>
    {
        private PBLevelSetupList _list;
        private Dictionary<int, PBLevelSetup> _levels = new Dictionary<int, PBLevelSetup>();

        public PBLevelSetup GetLevelSetup(int levelIdx)
        {
            // The config is loaded on the first call; if it is missing, _list stays null and the
            // next call tries again.
            if (_list == null)
            {
                _list = AppFacade.Instance.gameConfigManager.GetXmlByName<PBLevelSetupList>("levels_setup");
                if (_list != null)
                {
                    for (int i = 0; i < _list.main_levels.Count; ++i)
                    {
                        // A repeated idx keeps its first record, and an unknown index returns
                        // null.
                        if (!_levels.ContainsKey(_list.main_levels[i].idx))
                        {
                            _levels.Add(_list.main_levels[i].idx, _list.main_levels[i]);
                        }
                    }
                }
            }
            
            PBLevelSetup setup;
            if (_levels.TryGetValue(levelIdx, out setup))
            {
                return setup;
            }
            return null;
        }
    }
}
