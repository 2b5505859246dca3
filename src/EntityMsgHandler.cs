/*
 * Handles server messages about scene changes, teleports, position corrections, entity visibility
 * and per-entity delta sync, and sends client requests. RegisterMessageHandler ties each message
 * id to a handler through NetManager, so it must run before any of these messages can be handled.
 * Scene and teleport handlers may load a scene through CKSceneManager and then place the local
 * user. Vision messages add or remove entities in EntityManager, and delta sync updates the
 * direction and position of entities that are already known. The static senders drop null requests
 * and otherwise send each one under its MsgId.
 */
using JALDATIX;
using IxneLix.MsgHandle;
using BelreDex;
using UnityEngine;
using UnityEngine.EventSystems;

public class EntityMsgHandler : MsgHandlerBase
{
    /// <summary>
    /// Compared with incoming scene ids; while it holds -1, any other scene id triggers a load.
    /// </summary>
    public int m_Scene_id = -1;

    public override void RegisterMessageHandler()
    {
        NetManager net = NetManager.GetInstance();
        net.Register<PBSceneStateNotice>((int)EMessageId.MSG_SceneState_Notice, OnEntityChangeScene);
        net.Register<PBTeleportResponse>((int)EMessageId.MSG_TP_Response, OnTeleportResponse);
        net.Register<PBPlayerAdjustNotice>((int)EMessageId.MSG_EntityAdjust_Notice, OnEntityAdjustPosition);
        net.Register<PBVisionInNotice>((int)EMessageId.MSG_VisionIn_Notice, OnEntityInVision);
        net.Register<PBVisionOutNotice>((int)EMessageId.MSG_VisionOut_Notice, OnEntityOutVision);
        net.Register<PBEntityDeltaSyncNotice>((int)EMessageId.MSG_EntityDeltaSync_Notice, OnEntityUpdateBehavior);
        net.Register<PBSwitchLineResponse>((int)EMessageId.MSG_SwitchLine_Response, OnSwitchLineResponse);
        net.Register<PBLineStateNotice>((int)EMessageId.MSG_LineState_Notice, OnLineStateNotice);
    }

    #region 消息响应
    
    protected void OnEntityChangeScene(int msgId, PBSceneStateNotice pb)
    {
        Debug.Log("OnEntityChangeScene");
        if(pb == null)
        {
            Debug.LogError("PBMsgS2CChangeScene is null");
            return;
        }

        // A scene is loaded only when the id differs, but the user is repositioned in both cases.
        if (m_Scene_id != pb.scene_id)
        {
            SingletonBase<CKSceneManager>.GetInstance().LoadScene((int)pb.scene_id);
        }

        UserEntity userEntity = SingletonBase<EntityManager>.GetInstance().userEntity;
        if (userEntity == null)
        {
            return;
        }
        // Direction is applied before position, using the default turn time.
        userEntity.SetDirection(pb.angle);
        userEntity.SetPosition(new Vector3(pb.pos.x, pb.pos.y, pb.pos.z));
    }

    //! 传送
    protected void OnTeleportResponse(int msgId, PBTeleportResponse pb)
    {
        if (pb == null)
        {
            Debug.LogError("PBMsgS2CChangeScene is null");
            return;
        }
        
        // A nonzero ret_code means the teleport failed, so neither the scene nor the user changes.
        if (pb.ret_code != 0)
        {
            Debug.LogError("传送失败");
            return;
        }

        if (m_Scene_id != pb.scene_id)
        {
            SingletonBase<CKSceneManager>.GetInstance().LoadScene((int)pb.scene_id);
        }

        UserEntity userEntity = SingletonBase<EntityManager>.GetInstance().userEntity;
        if (userEntity == null)
        {
            return;
        }
        userEntity.SetDirection(pb.angle);
        userEntity.SetPosition(new Vector3(pb.pos.x, pb.pos.y, pb.pos.z));
    }

    //! 调整纠正位置
    protected void OnEntityAdjustPosition(int msgId,PBPlayerAdjustNotice pb)
    {
        if (pb == null || pb.pos == null)
        {
            return;
        }
        CharacterEntity userEntity = SingletonBase<EntityManager>.GetInstance().userEntity;
        if (userEntity == null)
        {
            return;
        }
        // The correction goes to the character state rather than straight to SetPosition.
        CharacterState state = userEntity.GetCharacterState();
        if (state != null)
        {
            Vector3 pos = new Vector3(pb.pos.x, pb.pos.y, pb.pos.z);
            state.SetAdjustPostion(pos);
        }
    }

    /// <summary>
    /// 实体进入视野
    /// </summary>
    private void OnEntityInVision(int msgId, PBVisionInNotice pb)
    {
        if (pb == null || pb.entities == null)
        {
            Debug.LogError("pb is null");
            return;
        }
        // Null entries are skipped, and a null result from AddEntity is logged with the entity id.
        for (int i = 0; i < pb.entities.Count; i++)
        {
            PBEntityInfo pbEntity = pb.entities[i];
            if (pbEntity != null)
            {
                EntityBase en = EntityManager.GetInstance().AddEntity(pbEntity);
                if (en == null)
                {
                    Debug.LogError("INpbEntityID:" + pbEntity.entity_id + "Error!!!!!!!");
                }
            }
        }
    }
    private void OnEntityOutVision(int msgid, PBVisionOutNotice pb)
    {
        if (pb == null)
        {
            Debug.LogError("pb is null");
            return;
        }
        for (int i = 0; i < pb.entity_id.Count; i++)
        {
            // Ids are narrowed to int to match the keys EntityManager uses.
            int entityID = (int)pb.entity_id[i];
            EntityManager.GetInstance().RemoveEntity(entityID);
        }
    }

	protected void OnEntityUpdateBehavior(int msgId, PBEntityDeltaSyncNotice pb)
	{
		if (pb == null)
		{
			return;
		}
		
		for (int i = 0; i < pb.entities.Count; ++i)
		{
            if (pb.entities[i] == null)
            {
                continue;
            }
			// Updates for entities not in EntityManager are logged and skipped rather than
			// creating the entity.
			EntityBase entity = EntityManager.GetInstance().GetEntity ((int)pb.entities [i].entity_id);
			if (entity == null)
			{
				Debug.LogError ("cannot find entity:" + pb.entities [i].entity_id.ToString ());
				continue;
			}

			EntityUpdatePosition(entity, pb.entities [i].angle, pb.entities[i].state, pb.entities[i].position);

            // When looks data is present, the same record is passed to AddEntity after the
            // position update.
            if(pb.entities[i].feature != null || pb.entities[i].accessory != null)
            {
                EntityManager.GetInstance().AddEntity(pb.entities[i]);
            }
		}
	}

	public void EntityUpdatePosition(EntityBase entity, float angle, EBehaviorState moveType, PBPosition pbPosition)
	{
		if (entity == null)
		{
			return;
		}

		if (pbPosition == null)
		{
			return;
		}

		Vector3 pos = new Vector3(pbPosition.x, pbPosition.y, pbPosition.z);
		entity.SetDirection (angle, 0.2f);
        CharacterEntity character = entity as CharacterEntity;
        // Characters receive the behavior state together with the position, and any other entity
        // is simply moved to pos.
        if (character != null)
        {            
            character.OnEntityUpdatePosition(moveType, pos);
        }
        else
        {
            entity.SetPosition (pos);
        }
	}

	protected void OnSwitchLineResponse(int msgId, PBSwitchLineResponse pb)
	{
		if (pb == null)
		{
			return;
		}
        
        // Only a failure is logged; a successful line switch needs no further handling here.
        if (pb.ret_code != 0)
        {
            Debug.LogError("切线失败");
            return;
        }
    }

    protected void OnLineStateNotice(int msgId, PBLineStateNotice pb)
    {
        if (pb == null)
        {
            return;
        }
    }
    #endregion

    #region 外部接口
    /// <summary>
    /// Each sender below follows the same pattern: null requests are dropped silently, and others
    /// go out under the matching MsgId.
    /// </summary>
    public static void SendMoveProtocolToServer(PBEntityMovingRequest moveRequest)
    {
        if (moveRequest == null)
        {
            return;
        }
        SendToServer<PBEntityMovingRequest>((int)MsgId.EntityMove, moveRequest);
    }
    
    public static void SendActionProtocolToServer(PBEntityActionRequest actionRequest)
    {
        if (actionRequest == null)
        {
            return;
        }
        SendToServer<PBEntityActionRequest>((int)MsgId.EntityAction, actionRequest);
    }

    public static void SendFashionProtocolToServer(PBEntityDressingRequest fashionRequest)
    {
        if (fashionRequest == null)
        {
            return;
        }
        SendToServer<PBEntityDressingRequest>((int)MsgId.EntityDress, fashionRequest);
    }

    public static void SendWingProtocolToServer(PBEntityWingsRequest wingRequest)
    {
        if (wingRequest == null)
        {
            return;
        }
        SendToServer<PBEntityWingsRequest>((int)MsgId.EntityWing, wingRequest);
    }

    public static void SendPetProtocolToServer(PBEntityPetRequest petRequest)
    {
        if (petRequest == null)
        {
            return;
        }
        SendToServer<PBEntityPetRequest>((int)MsgId.EntityPet, petRequest);
    }

    public static void SendMountProtocolToServer(PBEntityMountsRequest mountRequest)
    {
        if (mountRequest == null)
        {
            return;
        }
        SendToServer<PBEntityMountsRequest>((int)MsgId.EntityMount, mountRequest);
    }
    
    public static void SendTeleportProtocolToServer(PBTeleportRequest tpRequest)
    {
        if (tpRequest == null)
        {
            return;
        }
        SendToServer<PBTeleportRequest>((int)MsgId.EntityTeleport, tpRequest);
    }

    public static void SendSWLProtocolToServer(PBSwitchLineRequest swlRequest)
    {
        if (swlRequest == null)
        {
            return;
        }
        SendToServer<PBSwitchLineRequest>((int)MsgId.EntitySwitchLine, swlRequest);
    }
    #endregion
}
