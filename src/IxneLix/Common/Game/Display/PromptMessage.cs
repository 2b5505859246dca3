/*
 * Shows short floating text prompts in response to level and bonus events: reshuffles, special
 * swap combinations, and chains of bonus triggers. Init must run first, since it subscribes the
 * handlers to the level and bonus delegate singletons. Bonus activity is counted per position in
 * dictBonusCount between swaps and the wait state, where large chains produce staggered messages.
 * Each message creates a prompt panel under Canvas0, and its text object is taken from a small
 * reuse pool.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

namespace IxneLix.Common.Game.Display
{
    public class PromptMessage
    {
        //<parentPos,numberOfTrigers> 用于统计特效提示
        private Dictionary<Position, int> dictBonusCount = new Dictionary<Position, int>();
        /// <summary>
        /// Text objects are reused once they have been deactivated, which happens after each
        /// message's display time.
        /// </summary>
        private List<GameObject> textPool = new List<GameObject>(5);

        public void Init()
        {
            SingletonDestroyOnLoad<LevelLogicDelegate>.Inst.OnReshuffle += OnReshuffle;
            SingletonDestroyOnLoad<LevelLogicDelegate>.Inst.OnWaitStateEnter += OnWaitStateEnter;
            SingletonDestroyOnLoad<BonusLogicDelegate>.Inst.OnBonusSwap += OnBonusSwap;
            SingletonDestroyOnLoad<BonusLogicDelegate>.Inst.OnBonusTrigger += OnBonusTrigger;
        }

        private void OnWaitStateEnter()
        {
            // With fewer than three tracked positions, the method returns without clearing, so the
            // counts carry over to the next wait state.
            if (dictBonusCount.Count < 3)
                return;
            int deep = 0;
            foreach (var tuple in dictBonusCount)
            {
                if (tuple.Value >= 7)
                {
                    ShowMessage("Full house", deep * 1f);
                }
                else if (tuple.Value >= 5)
                {
                    ShowMessage("Big Bang!", deep * 1f);
                }
                else if (tuple.Value >= 3)
                {
                    ShowMessage("Wonderful!", deep * 1f);
                }

                // deep advances for every entry, even one that shows no message, so delays can
                // skip seconds. Example: counts 7, 2, 5 show Full house at 0 s, nothing at 1 s,
                // and Big Bang! at 2 s.
                deep++;
            }
            
            dictBonusCount.Clear();
        }

        private void OnBonusTrigger(Position pos, BonusTriggerList triggerList)
        {
            // A null trigger list starts tracking a new source position at count 1. Otherwise, the
            // source's last position gains one, but only if it is already tracked.
            if (triggerList == null)
            {
                if (!dictBonusCount.ContainsKey(pos))
                    dictBonusCount.Add(pos, 1);
                return;
            }
            if (dictBonusCount.ContainsKey(triggerList.SourceList.LastPos))
                dictBonusCount[triggerList.SourceList.LastPos]++;
        }

        private void OnBonusSwap(eSwapType type, Position pos1, Position pos2)
        {
            // The swap's second position becomes a tracked bonus source, so later triggers from it
            // can count toward a chain message.
            if (!dictBonusCount.ContainsKey(pos2))
                dictBonusCount.Add(pos2, 1);

            switch (type)
            {
                case eSwapType.Rainbow_Rainbow:
                    ShowMessage("Spring cleaning!");
                    break;
                case eSwapType.Bomb_Bomb:
                case eSwapType.Bomb_HRocket:
                case eSwapType.Bomb_VRocket:
                case eSwapType.Bomb_Kite:
                case eSwapType.HRocket_HRocket:
                case eSwapType.HRocket_VRocket:
                case eSwapType.HRocket_Kite:
                case eSwapType.VRocket_VRocket:
                case eSwapType.VRocket_Kite:
                case eSwapType.Kite_Kite:
                    ShowMessage(RandOneMessage("Fancy!", "Sweet!", "Great!"));
                    break;
                case eSwapType.Rainbow_Bomb:
                case eSwapType.Rainbow_HRocket:
                case eSwapType.Rainbow_VRocket:
                case eSwapType.Rainbow_Kite:
                    ShowMessage(RandOneMessage("Party time!", "Fantastic!"));
                    break;
            }
        }

        private void OnReshuffle(ReshuffleState state, Cell[] cells, int[,] map)
        {
            ShowMessage("No Move!");
            ShowMessage("Reshuffle!", 1f);
        }

        /// <summary>
        /// Picks one of the given messages using the level controller's random generator, with the
        /// message count as the bound.
        /// </summary>
        private string RandOneMessage(params string[] msgs)
        {
            uint value = SingletonDestroyOnLoad<LevelController>.Inst.Random.NextInt((uint)msgs.Length);
            return msgs[value];
        }

        private void ShowMessage(string msg, float delay = 0f, float during = 1f)
        {
            Debug.Log(string.Format("ShowMessage:{0}", msg));
            if (delay > 0f)
            {
                // vp_Timer hands its argument over as an object array, so the display time is
                // boxed in and unpacked inside the callback.
                vp_Timer.In(delay, x =>
                {
                    var argss = (x as object[]);
                    InstantiatePanel(msg, (float)argss[0]);
                }, new[] { (object)during });
            }
            else
            {
                InstantiatePanel(msg, during);
            }
        }

        private void InstantiatePanel(string msg, float during = 1f)
        {
            GameObject prefab = UnityEngine.Resources.Load<GameObject>("UI/PromptMessage");
            GameObject parent = GameObject.Find("Canvas0");
            // A new panel is created for every message, whereas the text objects come from the
            // pool.
            var goPanel = Object.Instantiate(prefab, parent.transform);
            GameObject template = goPanel.transform.Find("Template").gameObject;
            GameObject goText = null;
            foreach (var go in textPool)
            {
                if (!go.activeSelf)
                {
                    goText = go;
                    break;
                }
            }

            if (goText == null)
            {
                // New pool entries are cloned from the current panel's Template under the same
                // parent as that template.
                goText = Object.Instantiate<GameObject>(template, template.transform.parent);
                textPool.Add(goText);
            }

            goText.SetActive(true);
            Text text = goText.GetComponent<Text>();
            text.text = msg;
            // The text object travels through the timer's argument array, and it is hidden after
            // during seconds, which frees it for reuse.
            vp_Timer.In(during, o =>
            {
                var go = o as object[];
                (go[0] as GameObject).SetActive(false);
            }, new[] { (object)goText });
        }
    }
}
