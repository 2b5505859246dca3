/*
 * Constructing Cheats creates a CheatsHelper GameObject and links it back to this instance.
 */
using UnityEngine;

namespace IxneLix.Common.Game
{
    public class Cheats
    {
        private CheatsHelper cheatsHelper;

        public Cheats()
        {
            cheatsHelper = new GameObject("CheatsHelper").AddComponent<CheatsHelper>();
            cheatsHelper.cheats = this;
        }
    }
}
