/*
 * Login screen with one button. A click plays a sound and hands off to GameManager.Login; the
 * panel has no animations and no per-showing setup.
 */
using System.Collections;
using IxneLix.Common.Config;
using LuaFramework;
using UnityEngine;
using UnityEngine.UI;
using Util = LuaFramework.Util;

namespace IxneLix.Common.Game
{
    public class UILogin : UIBase
    {
        private Button _loginBtn;
        
        public UILogin()
        {
        }

        public override void OnInit()
        {
            // Wired once at init, so each click triggers Login a single time.
            _loginBtn = transform.Find("Enter_btn").GetComponent<Button>();
            _loginBtn.onClick.AddListener(OnClickLoginBtn);
        }

        public override void OnShow(params object[] param)
        {
        }

        public override void OnClose()
        {
        }

        public override void OnShowAnimFinished()
        {
        }

        public override void OnUpdate(float deltaTime)
        {
        }

        private void OnClickLoginBtn()
        {
            LuaFramework.Util.PlayEffSound("button_click");
            AppFacade.Instance.GameManager.Login();
        }

        public override IEnumerator PlayCloseAnim()
        {
            yield return null;
        }

        public override IEnumerator PlayOpenAnim()
        {
            yield return null;
        }
    }
}
