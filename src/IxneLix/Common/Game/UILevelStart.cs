/*
 * Shows the level's collection goals when a level begins. OnShow resolves the level setup, then
 * its level file, then its goal; LoadTarget fills pooled goal icons with counts and chip sprites;
 * OnClose returns them to the pool. Unlike UILevelPreview, the level number comes from
 * GlobalProfileData.CurLevelIndex rather than from the player data.
 */
using System.Collections;
using System.Collections.Generic;
using IxneLix.Common.Config;
using LuaFramework;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace IxneLix.Common.Game
{
    public class UILevelStart : UIBase
    {
        private Transform _targetRoot;
        private GameObject _targetPrefab;
        private GameObjectPool _targetPool;

        /// <summary>
        /// Cached once, then shared by the open and close animations.
        /// </summary>
        private Animation _animation;

        public UILevelStart()
        {
        }

        public override void OnInit()
        {
            _targetRoot = transform.Find("bg/goals");
            _targetPrefab = transform.Find("bg/goals/goal_template").gameObject;
            _targetPool = GetPool("targets", _targetPrefab, 1, 10);

            _animation = GetComponent<Animation>();
        }

        public override IEnumerator PlayOpenAnim()
        {
            // The sound starts before the open animation plays.
            LuaFramework.Util.PlayEffSound("level_goal_presented");
            yield return YieldPlayAnimation(_animation, "LevelStart_open");
        }

        public override IEnumerator PlayCloseAnim()
        {
            yield return YieldPlayAnimation(_animation, "LevelStart_close");
        }

        public override void OnShow(params object[] param)
        {
            int curLevelIdx = SingletonBase<GlobalProfileData>.GetInstance().CurLevelIndex;
            
            // load targets

            PBLevelSetup setupInfo = SingletonBase<LevelManager>.GetInstance().GetLevelSetup(curLevelIdx);
            if (setupInfo != null)
            {
                PBLevelSetting levelSetting =
                    AppFacade.Instance.gameConfigManager.GetXmlByName<PBLevelSetting>(setupInfo.level_file);
                if (levelSetting != null)
                {
                    PBLevelGoal levelGoal = levelSetting.level_goal;
                    if (levelGoal != null)
                    {
                        LoadTarget(levelGoal);
                    }
                }
            }
        }

        /// <summary>
        /// Each collection with a known chip, a grade resource and a nonzero count gets one pooled
        /// icon. For example, goals {chip A ×20, chip B ×0} produce a single icon labelled 20.
        /// </summary>
        private void LoadTarget(PBLevelGoal goals)
        {
            for (int i = 0; i < goals.collections.Count; i++)
            {
                PBCollection collect = goals.collections[i];
                PBChip chip = LevelController.GetChipData(collect.chip_id);
                if (chip == null || chip.grade_resource.Count < 1)
                    continue;

                uint number = collect.number;
                if (number == 0)
                    continue;
                
                string resName = chip.grade_resource[0];

                var go = _targetPool.NextAvailableObject();
                go.transform.SetParent(_targetRoot);
                go.transform.localPosition = Vector3.zero;
                go.transform.localScale = Vector3.one;

                var text = go.transform.Find("num").GetComponent<Text>();
                text.text = "" + number;
                
                Image image = go.GetComponent<Image>();
                if (image.mainTexture != null)
                {
                    // The sprite is loaded only when the current one is missing or has a different
                    // name; the callback assigns it once it is delivered.
                    if (image.sprite == null || !image.sprite.name.Equals(resName))
                    {
                        IxneLix.Common.Utility.MonoBehaviourSingle<IxneLix.Common.Resource.UIResMgr>.GetInstance()
                            .LoadImage(image.mainTexture.name, resName, (sprite) => { image.sprite = sprite; });
                    }
                }
            }
        }

        public override void OnShowAnimFinished()
        {
        }

        /// <summary>
        /// Returns the icons to the pool and detaches them, so showing the panel again does not
        /// stack old goals.
        /// </summary>
        public override void OnClose()
        {
            var chs = _targetRoot.GetChildren();
            for (var i = 0; i < chs.Length; ++i)
            {
                _targetPool.ReturnObjectToPool("targets", chs[i].gameObject);
            }

            _targetRoot.DetachChildren();
        }
    }
}
