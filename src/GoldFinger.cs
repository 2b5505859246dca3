/*
 * Provides a debug panel that opens with Escape while enable is set. It can add an amount of one
 * resource chosen in a dropdown, or push a task action event for a numeric id. Start wires the
 * three buttons and calls TaskEventManager.GetInstance().Init(). Each handler parses its input
 * field and returns without doing anything when the text is not an integer.
 */
using IxneLix.Common.ClientEvents;
using IxneLix.Common.Utility;
using IxneLix.MetaGame;
using LuaFramework;
using static NetManagertoLua;
using System;
using UnityEngine;
using UnityEngine.UI;

public class GoldFinger : MonoBehaviour
{
    public bool enable;
    public GameObject canvas;
    public Button back;

    public Dropdown drop;
    public InputField itemNum;
    public Button addItem;

    public InputField actionId;
    public Button action;
    // Start is called before the first frame update
    void Start()
    {
        TaskEventManager.GetInstance().Init();

        back.onClick.AddListener(() =>
        {
            canvas.gameObject.SetActive(false);
        });

        addItem.onClick.AddListener(AddItem);
        action.onClick.AddListener(Action);
    }

    // Update is called once per frame
    void Update()
    {
        // Update only opens the panel. It is closed by the back button or after an action is
        // pushed.
        if (enable && !canvas.activeSelf && Input.GetKeyDown(KeyCode.Escape))
        {
            canvas.gameObject.SetActive(true);
        }
    }

    private void AddItem()
    {
        int result = 0;
        try
        {
            result = int.Parse(itemNum.text);
        }
        catch (Exception)
        {
            return;
        }

        // The dropdown index picks the resource to add to. An index above 3 matches no case, so
        // nothing changes.
        switch (drop.value)
        {
            case 0:
                PlayerDataProxy.AddPower(result);
                break;
            case 1:
                PlayerDataProxy.AddGold(result);
                break;
            case 2:
                PlayerDataProxy.AddDye(result);
                break;
            case 3:
                PlayerDataProxy.AddStar(result);
                break;
        }
    }

    private void Action()
    {
        int id = 0;
        try
        {
            id = int.Parse(actionId.text);
        }
        catch (Exception)
        {
            return;
        }

        ClientEventManager.instance.PushEvent(GameEventID.E_Task_StartAction, false, 0f, new[] { 0, (object)id });
        canvas.gameObject.SetActive(false);
    }
}
