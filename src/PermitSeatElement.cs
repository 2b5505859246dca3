/*
 * Shows one permit seat. Init looks up the permit's config by id, loads its deed image into the
 * icon, shows the area name and wires the button. A click then pushes a permit-open event carrying
 * the config id.
 */
using System.Collections.Generic;
using IxneLix.Common.Resource;
using IxneLix.Common.Utility;
using IxneLix.Common.ClientEvents;
using UnityEngine;
using UnityEngine.UI;
using IxneLix.Common.Config;
using static NetManagertoLua;

using Config = IxneLix.Common.Config;

public class PermitSeatElement:MonoBehaviour
{
    public GameObject content;
    public Button click;
    public Text coverName;
    public Image Icon;
    public PBPermitData permitData;
    public PBPermit permitConf;
    
    public void Init(PBPermitData permit)
    {
        permitData = permit;
        permitConf = AppFacade.Instance.gameConfigManager.GetISheetById<PBPermit>(permitData.id);
        // The sprite is assigned in the callback, so the icon keeps its previous image until
        // loading finishes.
        MonoBehaviourSingle<UIResMgr>.instance.LoadImage(Icon.mainTexture.name, permitConf.deedTex, (Sprite a) =>
        {
            this.Icon.sprite = a;
        });

        coverName.text = permitConf.areaName;
        content.SetActive(true);
        click.onClick.AddListener(OpenPermit);
    }

    public void OpenPermit()
    {            
        MonoBehaviourSingle<ClientEventManager>.instance.PushEvent(NetManagertoLua.GameEventID.E_Permit_Open,false,0f,1,permitConf.id);
    }
}
