/*
 * On Start, triggers the facade's one-time StartUp command, which launches the game.
 */
using UnityEngine;
using IxneLix.Match3;

namespace LuaFramework
{
    public class Main : MonoBehaviourSingleton<Main>
    {
        public bool debugMode = false;

        // Use this for initialization
        void Start()
        {
            AppFacade.Instance.StartUp();   //启动游戏
        }
    }
}
