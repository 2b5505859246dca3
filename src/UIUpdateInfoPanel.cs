/*
 * Shows update status for UpdateController: a progress slider with a label, a message text, and a
 * message box with either one or two buttons. While enabled, it subscribes three handlers to the
 * controller's delegates and unsubscribes them on disable. Progress strings of the form
 * "done:total" drive the slider. Control states open the box, and the chosen button is sent back
 * through MsgBoxResponse together with the state that opened the box. Child objects are found by
 * name in Awake, and any that are missing leave their field null.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIUpdateInfoPanel : MonoBehaviour
{

    private Slider m_Slider;
    private Text m_Text;
    private Text m_EmptyText;
    private Button m_Cancel;
    private Button m_OK;
    private Button m_SingleOK;
    private Text m_MsgText;
    private GameObject m_MsgBox;
    /// <summary>
    /// True appends each message as a new line; false replaces the text with the latest message.
    /// </summary>
    public bool isshowall = true;

    /// <summary>
    /// The state of the box currently shown, handed back to the controller when a button is
    /// clicked.
    /// </summary>
    private UpdateController.UpdateControlState m_MsgBoxState = UpdateController.UpdateControlState.CC_None;

    void Awake()
    {
        Transform tempTransform = this.gameObject.transform.Find("ShowText");

        if (tempTransform != null)
        {
            m_EmptyText = tempTransform.gameObject.GetComponent<Text>();
        }

        tempTransform = this.gameObject.transform.Find("Slider");

        if (tempTransform != null)
        {
            m_Slider = tempTransform.gameObject.GetComponent<Slider>();
            // The label is searched for under Slider, not the panel root; without a Slider,
            // tempTransform is null and m_Text stays null.
            tempTransform = tempTransform.Find("Text");
        }

        if (tempTransform != null)
        {
            m_Text = tempTransform.gameObject.GetComponent<Text>();
        }

        Transform boxTransform = this.gameObject.transform.Find("MsgBox");
        // Without MsgBox the button fields stay null and both dialog methods return early.
        if (boxTransform == null) return;

        m_MsgBox = boxTransform.gameObject;

        tempTransform = boxTransform.Find("infor");
        if (tempTransform != null)
        {
            m_MsgText = tempTransform.gameObject.GetComponent<Text>();
        }

        tempTransform = boxTransform.Find("Cancel");

        if (tempTransform != null)
        {
            m_Cancel = tempTransform.gameObject.GetComponent<Button>();
        }

        tempTransform = boxTransform.Find("OK");

        if (tempTransform != null)
        {
            m_OK = tempTransform.gameObject.GetComponent<Button>();
        }

        tempTransform = boxTransform.Find("SingleOK");

        if (tempTransform != null)
        {
            m_SingleOK = tempTransform.gameObject.GetComponent<Button>();
        }

        // The box stays hidden until a dialog state arrives.
        boxTransform.gameObject.SetActive(false);
    }

    void OnDestroy()
    {
        m_Slider = null;
        m_Text = null;
        m_EmptyText = null;
        m_SingleOK = null;
        m_MsgText = null;
        m_MsgBox = null;
    }

    void OnEnable()
    {
        // Reading UpdateController.instance creates the controller object if none exists yet.
        AddDelegate();
    }

    void OnDisable()
    {
        RemoveDelegate();
    }

    void Update()
    {

    }

    private void AddDelegate()
    {
        UpdateController.instance.AddDownLoadProcessDelegate(DownLoadProcess);
        UpdateController.instance.AddCtrlDelegate(UpdateCtrlDelegate);        
        UpdateController.instance.AddMsgDelegate(MessageLoadProcess);
    }

    private void RemoveDelegate()
    {
        UpdateController.instance.RemoveDownLoadProcessDelegate(DownLoadProcess);
        UpdateController.instance.RemoveCtrlDelegate(UpdateCtrlDelegate);
        UpdateController.instance.RemoveMsgDelegate(MessageLoadProcess);
    }

    public void MessageLoadProcess(string param)
    {
        if (string.IsNullOrEmpty(param))
        {
            return;
        }
        if (isshowall)
        {
            // Needs the ShowText child; each message ends with "\r\n" so the messages stack line
            // by line.
            m_EmptyText.text += param + "\r\n";
        }
        else
        {
            m_EmptyText.text = param;
        }
        
    }

    public void DownLoadProcess(string param)
    {
        if (string.IsNullOrEmpty(param))
        {
            return;
        }

        // "3:10" sets the label to "3/10", the slider maximum to 10 and the value to 3. Parts
        // after the second are ignored, and a non-numeric part makes Convert.ToInt32 throw.
        string[] strProcess = param.Split(':');
        if (strProcess.Length < 2)
        {
            return;
        }

        // The slider is revealed by the first progress report.
        if(!m_Slider.gameObject.activeSelf)
        {
            m_Slider.gameObject.SetActive(true);
        }

        m_Text.text = string.Format("{0}/{1}", strProcess[0], strProcess[1]);
        m_Slider.minValue = 0;
        m_Slider.maxValue = System.Convert.ToInt32(strProcess[1]);
        m_Slider.value = System.Convert.ToInt32(strProcess[0]);
    }

    public void UpdateCtrlDelegate(UpdateController.UpdateControlState stateCode, int errCode, string otherInfo)
    {
        // CC_LoadConf and CC_ForceUpgrade offer only OK, while CC_CanUpgrade and CC_ResSizeMore
        // offer OK and Cancel. Other states change nothing here.
        switch (stateCode)
        {
            case UpdateController.UpdateControlState.CC_LoadConf:
                ShowSingleDialog(stateCode, errCode, otherInfo);
                break;
            case UpdateController.UpdateControlState.CC_ForceUpgrade:
                ShowSingleDialog(stateCode, errCode, otherInfo);
                break;
            case UpdateController.UpdateControlState.CC_CanUpgrade:
            case UpdateController.UpdateControlState.CC_ResSizeMore:
                ShowDoubleDialog(stateCode, errCode, otherInfo);
                break;
            default:
                break;
        }
    }

    public string GetErrorMsg(int Errcode)
    {
        string errMessage = string.Empty;
        // Codes not listed give an empty string; for example, the -22529 sent with CC_ResSizeMore
        // leaves the box text empty.
        switch (Errcode)
        {
            case -22505:
            case -22504:
            case -22503:
                errMessage = "加载本地配置失败,请检查配置！！！";
                break;
            case -22507:
            case -22506:
                errMessage = "加载服务器更新配置失败,请检查网络是否正常！！！";
                break;
            case -22508:
                errMessage = "获取资源更新配置失败,请检查网络是否正常！！！";
                break;
            case -22526:
                errMessage = "已经有新的版本可以使用，建议更新为最新版本！！！";
                break;
            case -22525:
                errMessage = "已经有新的版本可以使用，请更新为最新版本才能进入游戏！！！";
                break;
            default:
                break;
        }
        return errMessage;
    }

    //此提示框有两个按钮
    public void ShowDoubleDialog(UpdateController.UpdateControlState stateCode, int errCode, string otherInfo)
    {
        if (m_MsgBox == null) return;

        // Stored before the box shows so that OnOKClick and OnCancelClick report the right state.
        m_MsgBoxState = stateCode;

        m_MsgBox.SetActive(true);

        if (m_MsgText != null)
        {
            m_MsgText.text = GetErrorMsg(errCode);
        }

        if (m_SingleOK != null)
        {
            m_SingleOK.gameObject.SetActive(false);
            m_SingleOK.onClick.RemoveAllListeners();
        }

        //添加确定按钮时间
        if (m_OK != null)
        {
            m_OK.gameObject.SetActive(true);
            // Clearing listeners before adding one keeps repeated dialogs from stacking handlers
            // that would call MsgBoxResponse several times per click.
            m_OK.onClick.RemoveAllListeners();
            m_OK.onClick.AddListener(OnOKClick);
        }

        //添加取消按钮时间
        if (m_Cancel != null)
        {
            m_Cancel.gameObject.SetActive(true);
            m_Cancel.onClick.RemoveAllListeners();
            m_Cancel.onClick.AddListener(OnCancelClick);
        }

    }

    //此提示框有一个按钮
    public void ShowSingleDialog(UpdateController.UpdateControlState stateCode, int errCode, string otherInfo)
    {
        if (m_MsgBox == null) return;

        m_MsgBoxState = stateCode;

        m_MsgBox.SetActive(true);

        if (m_MsgText != null)
        {
            m_MsgText.text = GetErrorMsg(errCode);
        }

        if (m_SingleOK != null)
        {
            m_SingleOK.gameObject.SetActive(true);
            m_SingleOK.onClick.RemoveAllListeners();
            // In single-button mode this button carries the OK path; the two-button pair is hidden
            // and emptied below.
            m_SingleOK.onClick.AddListener(OnOKClick);
        }

        //添加确定按钮时间
        if (m_OK != null)
        {
            m_OK.onClick.RemoveAllListeners();
            m_OK.gameObject.SetActive(false);
        }

        //添加取消按钮时间
        if (m_Cancel != null)
        {
            m_Cancel.onClick.RemoveAllListeners();
            m_Cancel.gameObject.SetActive(false);
        }

    }

    //单击了提示框的确定按钮
    void OnOKClick()
    {
        // In the controller, OK retries the config load for CC_LoadConf, opens the upgrade address
        // for the upgrade states, and resumes downloading for CC_ResSizeMore.
        UpdateController.instance.MsgBoxResponse(m_MsgBoxState, true);

        if (m_MsgBox != null)
        {
            m_MsgBox.SetActive(false);
        }
    }

    //单击了提示框的取消按钮
    void OnCancelClick()
    {
        // Cancel makes the controller go on to the resource check after CC_CanUpgrade and quit the
        // application after CC_ResSizeMore.
        UpdateController.instance.MsgBoxResponse(m_MsgBoxState, false);

        if (m_MsgBox != null)
        {
            m_MsgBox.SetActive(false);
        }
    }

}
