/*
 * Level-complete banner that plays a sound and its open clip on show, and its close clip on close.
 * An optional skip button closes the panel through UIManager, and the close callback then sets
 * LevelController's IsSkipEnding flag.
 */
using System.Collections;
using IxneLix.Common.Utility;
using LuaFramework;
using UnityEngine;
using UnityEngine.UI;

namespace IxneLix.Common.Game
{
    public class UILevelCompleted : UIBase
    {
        private Animation _animation;
        /// <summary>
        /// True from an accepted skip click until the close callback runs, so repeated clicks don't
        /// start another close.
        /// </summary>
        private bool      _skipEnding;

        public override void OnInit()
        {
            _animation = transform.GetComponent<Animation>();
            Transform skipBtn = transform.Find("btn_skip");
            // The skip button is optional; without a btn_skip child the ending cannot be skipped
            // from this panel.
            if (skipBtn != null)
            {
                var btn = skipBtn.GetComponent<Button>();
                btn.onClick.AddListener(OnClickSkipEnding);
            }
        }

        public override IEnumerator PlayOpenAnim()
        {
	        //播放音效
	        LuaFramework.Util.PlayEffSound("level_complete");
            yield return YieldPlayAnimation(_animation, "LevelCompleted_open");
        }

        public override IEnumerator PlayCloseAnim()
        {
            yield return YieldPlayAnimation(_animation, "LevelCompleted_close");
        }

        public override void OnShow(params object[] param) { }

        public override void OnShowAnimFinished() { }

        public override void OnClose() { }

        private void OnClickSkipEnding()
        {
	        //播放音效
	        LuaFramework.Util.PlayEffSound("button_click");
			if (_skipEnding)
            {
                return;
            }

            // Clicks while the panel is still opening or already closing are ignored, though the
            // click sound above still plays.
            if (this.State != eUIState.Opened)
            {
                return;
            }

            _skipEnding = true;
            MonoBehaviourSingle<UIManager>.GetInstance().CloseUI("LevelCompleted", delegate {
                SingletonDestroyOnLoad<LevelController>.Inst.IsSkipEnding = true;
                _skipEnding = false;
            });
        }
    }

}
