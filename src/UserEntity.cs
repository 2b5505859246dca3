/*
 * Locally controlled player. On build, it puts the model on the user layer, starts in STAND, and
 * creates the auto-move and move-sync abilities; each frame it also updates auto-move.
 * FaceToDirMove cancels auto-move for any nonzero direction and forwards the direction to move
 * sync.
 */
using UnityEngine;
using IxneLix.Common.Config;
using UnityEngine.Events;
public class UserEntity : PlayerEntity
{
    private IxneLix.Common.Resource.CK_CharacterInstance m_ci = null;

    public UserEntity() : base()
	{
        
	}

    public override JALDATIX.EEntityType entityType
    {
        get
        {
            return JALDATIX.EEntityType.ET_User;
        }
    }

    public override bool BuildEntity(EntityCreatData c_data)
    {
        // The base result is ignored, and this method always returns true.
        base.BuildEntity(c_data);
        if (this.mInstance != null)
        {
            this.m_ci = this.mInstance as IxneLix.Common.Resource.CK_CharacterInstance;
            // Hooks the load callback so that it can unhook itself once the model has loaded.
            this.m_ci.loadedHandler = this.OnLoadedCompleteCallBack;
        }
        LayerUtility.SetObjLayer (base.mInstance.tran, LayerUtility.UserLayer, true);
        this.ChangeCharacterState(CharacterState.ID.STAND, false);
        // 初始化自动寻路
        this.m_AutoMove = new EntityAutoMoveAbility();
        this.m_AutoMove.Init(this);

        // 初始化移动
        this.m_MoveSys = new EntityMoveSysAbility();
        this.m_MoveSys.Init(this);

        return true;
    }


    public override bool ChangeEntity(EntityCreatData c_data)
    {
        base.ChangeEntity(c_data);

        return true;
    }
               
    public void FaceToDirMove(Vector3 dir)
    {
        if(dir != Vector3.zero)
        {
            // A nonzero direction cancels pathing; a zero vector still reaches SetSynDir below.
            if(m_AutoMove != null)
                m_AutoMove.StopAutoMove();
        }

        if (moveSysAbility != null)
            moveSysAbility.SetSynDir(dir);
    }

    public override void OnUpdate(float deltaTime)
    {
        base.OnUpdate(deltaTime);
        if (m_AutoMove != null)
            m_AutoMove.OnUpdate(deltaTime);
    }

    private void OnLoadedCompleteCallBack(GameObject obj)
    {
        // The handler stays attached until a loaded object is on the user layer; any other layer
        // leaves it in place.
        if (obj.layer != LayerUtility.UserLayer)
            return;
        if (this.m_ci != null)
        {
            this.m_ci.loadedHandler = null;
        }
    }
}
