/*
 * Shows the result of a data transfer. A success flag passed to OnShow chooses which of two panels
 * is visible. Both the close and the OK button play a click sound and close the window by its
 * registered name.
 */
using UnityEngine;
using UnityEngine.UI;

namespace IxneLix.Common.Game
{
	public class UIDataTransfer : UIBase
	{
        private Button _closeBtn;
        private Button _okBtn;
        private Button _confirmBtn;
        private Button _confirmDisableBtn;
        private InputField _transferCodeInput;
        private GameObject _panel1;
        private GameObject _panel2;
        public UIDataTransfer() {}

        public override void OnInit()
        {
            _closeBtn = transform.Find("bg/close_btn").GetComponent<Button>();
            _closeBtn.onClick.AddListener(OnClickCloseBtn);

            _okBtn = transform.Find("bg/ok_btn").GetComponent<Button>();
            _okBtn.onClick.AddListener(OnClickCloseBtn);

            _panel1 = transform.Find("bg/panel1").gameObject;
            _panel2 = transform.Find("bg/panel2").gameObject;
        }

        public override void OnShow(params object[] param)
        {
            if (param.Length < 1)
            {
                return;
            }

            // Needs a boxed bool; with no argument, the panels keep whatever state they had.
            bool isSucc = (bool)param[0];
            if (isSucc)
            {
                // panel2 is shown on success and panel1 on failure, so exactly one of them is
                // active after a valid show.
                _panel1.SetActive(false);
                _panel2.SetActive(true);
            }
            else
            {
                _panel1.SetActive(true);
                _panel2.SetActive(false);
            }
        }

        public override void OnShowAnimFinished()
		{
		}

		public override void OnClose()
		{
		}

        private void OnClickCloseBtn()
        {
            LuaFramework.Util.PlayEffSound("button_click");
            IxneLix.Common.Utility.MonoBehaviourSingle<UIManager>.instance.CloseUI("DataTransfer");
        }

        private void OnClickConfirmBtn()
        {
        }

        private void OnTransferCodeInputChanged(string val)
        {
            UpdateBtnState();
        }

        private void UpdateBtnState()
        {
            bool bDisable = string.IsNullOrEmpty(_transferCodeInput.text);
            _confirmDisableBtn.gameObject.SetActive(!bDisable);
            _confirmBtn.gameObject.SetActive(bDisable);
        }
	}
}
