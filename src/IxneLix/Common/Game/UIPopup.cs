/*
 * Popup panel that shows a title and a texture and plays a named open animation. OnShow takes its
 * settings from the OpenUI params. The close button closes the panel through UIManager under the
 * name p_popupPanel, and OnClose pushes a popup-confirm event.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


using IxneLix.Common.Resource;
using IxneLix.Common.Utility;

namespace IxneLix.Common.Game
{
    public class UIPopup : UIBase
    {
        Animation animation;
        /// <summary>
        /// Filled by OnShow from its params.
        /// </summary>
        string animName;
        int type;
        string texName;
        string title;
        public Text tips;
        public Button close;
        public UITexture texture;
        public GameObject panel;


        public int currentPanel = 0;


        public override void OnClose()
        {
            // Runs when the panel closes, after its close animation.
            MonoBehaviourSingle<ClientEvents.ClientEventManager>.GetInstance().PushEvent(NetManagertoLua.GameEventID.E_Task_ConfirmPopup, false, 0.0f, true);
        }

        public override IEnumerator PlayOpenAnim()
        {
            // With no animation name from OnShow, the open completes at once and no sound plays.
            if (string.IsNullOrEmpty(animName))
            {
                yield break;
            }
            LuaFramework.Util.PlayEffSound("transition_blueprint_in");
            yield return YieldPlayAnimation(animation, animName);
        }
        public override IEnumerator PlayCloseAnim()
        {
            LuaFramework.Util.PlayEffSound("transition_blue_print_out");
            yield return YieldPlayAnimation(animation, "popup_close");
        }

        public override void OnInit()
        {
            close.onClick.AddListener(ClosePopup);
            animation = GetComponent<Animation>();
        }

        /// <summary>
        /// When run as a coroutine, activates panel after a 0.5 second wait.
        /// </summary>
        public IEnumerator OpenPanel()
        {
            yield return new WaitForSeconds(0.5f);
            panel.SetActive(true);
        }

        public override void OnShow(params object[] param)
        {
            // When any params are given, indices 0 to 3 are all read, so callers pass four values:
            // animation name, an int type cast from a boxed value, texture name and title. With no
            // params, the fields keep the values from the previous show.
            if (param.Length > 0)
            {
                animName = param[0] as string;
                type = (int)param[1];
                texName = param[2] as string;
                title = param[3] as string;
            }
            // The title is always applied, but the texture only when a name is set.
            tips.text = title;
            if (!string.IsNullOrEmpty(texName))
            {
                texture.SetTexture(texName);
            }
        }

        /// <summary>
        /// Sets the title and texture directly, without the empty-name check in OnShow; the type
        /// argument is not used.
        /// </summary>
        public void ShowPopup(int type, string texName, string title)
        {
            tips.text = title;
            texture.SetTexture(texName);
        }

        public void ClosePopup()
        {
            MonoBehaviourSingle<UIManager>.GetInstance().CloseUI("p_popupPanel");
        }

        public override void OnShowAnimFinished()
        {
        }
    }
}
