/*
 * Declares two data holders with private fields only, plus an editor manager whose four methods
 * are all empty.
 */
using UnityEngine;

public class LevelCollection
{
    private int chip_id;
    private int number;
}

public class LevelSeedInfo
{
    private int seed;
    private string seed_name;
}

namespace MatchGame.MatchEditor
{
    public class EditorChipEventManager : SingletonBase<EditorChipEventManager>, IEditorManagerBase
    {
        public void Clear()
        {
        }

        public void Initialize()
        {
        }

        public void LoadDefault()
        {
        }

        public void Update()
        {
        }
    }

}
