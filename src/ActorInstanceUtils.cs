/*
 * Builds and rebuilds the render instances of players, NPCs and items from ConfPlayerTemplete
 * config rows through ActorManager. Player creation first assembles an ActorResData (bone,
 * animator controller and body/face/hair mesh-material-color elements) with GetPlayerResData and
 * SetData. It then asks ActorManager for an instance and attaches the wing, mount and pet
 * instances that AddWing, AddMount and AddPet build from the accessory data. The change path
 * starts from the entity's current instance and its creator's resource data, so parts not named in
 * the new feature are kept, and it reuses the instance while the skeleton stays the same. Items
 * skip all of this and use one mesh-material element without bones.
 */
using System.Collections.Generic;
using IxneLix.Common;
using IxneLix.Common.Config;
using IxneLix.Common.Resource;
using IxneLix.Common.Utility;
using UnityEngine;
using LuaFramework;

public class ActorInstanceUtils
{
    /// <summary>
    /// 刷新实例，目前只有刷新人物
    /// </summary>
    public static CK_ActorInstance ChangePlayerInstance(EntityCreatData c_data)
    {
        // The entity must already be registered as a CharacterEntity. Its current instance, and
        // that instance's creator when it is a CK_CharacterInstance, decide which branch runs
        // below.
        CharacterEntity characterEntity = SingletonBase<EntityManager>.GetInstance().GetEntity(c_data.entity_id) as CharacterEntity;
        var T_Instance = characterEntity.GetInstance();
        var ins = T_Instance as CK_CharacterInstance;
        var creator = ins == null ? null : ins.creator;

        ActorResData resData = null;
        CK_ActorInstance instance = null;
        // With a creator, the new resource data starts as a copy of the old one, so a feature that
        // omits face, hair or fashion keeps the part already worn.
        if (creator != null)
        {
            resData = GetPlayerResData(c_data.template_id, c_data.feature, creator.actorResData);
            if (resData == null)
            {
                Debug.LogError("数据不存在！！！");
                return null;
            }
            if (T_Instance == null)
            {
                Debug.LogError("T_Instance is Null!!!");
                return null;
            }

            // CheckActorBone is true when no template is given, when the creator has no data, or
            // when the template's actorbone equals the current bone; the current instance is then
            // handed back to ActorManager as is. A different bone first clears the instance with
            // Clear(true) before it is rebuilt from resData.
            bool bul = CheckActorBone(c_data.template_id, creator.actorResData);
            if (bul)
            {
                instance = MonoBehaviourSingle<ActorManager>.GetInstance().GetActorInstance(EInstanceType.Player, resData, T_Instance);
            }
            else
            {
                ins.Clear(true);
                instance = MonoBehaviourSingle<ActorManager>.GetInstance().GetActorInstance(EInstanceType.Player, resData, T_Instance);
            }
        }
        else
        {
            resData = GetPlayerResData(c_data.template_id, c_data.feature);
            if (resData == null)
            {
                Debug.LogError("数据不存在！！！");
                return null;
            }
            instance = MonoBehaviourSingle<ActorManager>.GetInstance().GetActorInstance(EInstanceType.Player, resData);
        }

        if (instance == null)
        {
            Debug.LogError("Instance is Null!!!");
            return null;
        }

        // Unlike CreatePlayerInstance, each accessory slot is changed only when it is present. A
        // null slot keeps the current attachment, an id of 0 removes it, and a non-zero id
        // replaces it after clearing the old one of that type.
        if (c_data.accessory != null)
        {
            //更换翅膀
            if (c_data.accessory.wings != null && c_data.accessory.wings.wings_id != 0)
            {
                instance.ClearTypeAttach(EInstanceType.Wing);
                // Accessory ids are ConfPlayerTemplete ids, and the row's boneinfor is passed both
                // as the attach bone and as the last argument of Attach.
                ConfPlayerTemplete confPlayerTemplete = Util.LoadConfigByID<ConfPlayerTemplete>((int)c_data.accessory.wings.wings_id);
                var wing_instance = AddWing(confPlayerTemplete);
                instance.Attach((int)confPlayerTemplete.boneinfor, EInstanceType.Wing, wing_instance, Vector3.zero, (int)confPlayerTemplete.boneinfor);
            }
            else if (c_data.accessory.wings != null && c_data.accessory.wings.wings_id == 0)
            {
                instance.ClearTypeAttach(EInstanceType.Wing);
            }
            //更换坐骑
            if (c_data.accessory.mounts != null && c_data.accessory.mounts.mounts_id != 0)
            {
                instance.ClearTypeAttach(EInstanceType.Mount);
                ConfPlayerTemplete confPlayerTemplete = Util.LoadConfigByID<ConfPlayerTemplete>((int)c_data.accessory.mounts.mounts_id);
                var mount_instance = AddMount(confPlayerTemplete);
                // AttachMount reports whether the rider ended up on the mount, and that result
                // becomes the entity's isOnmount flag.
                bool on_mount = instance.AttachMount((int)confPlayerTemplete.boneinfor, EInstanceType.Mount, mount_instance, Vector3.zero, (int)confPlayerTemplete.boneinfor);
                characterEntity.isOnmount = on_mount;
            }
            else if (c_data.accessory.mounts != null && c_data.accessory.mounts.mounts_id == 0)
            {
                instance.ClearTypeAttach(EInstanceType.Mount);
            }
            //更换宠物
            if (c_data.accessory.pet != null && c_data.accessory.pet.pet_id != 0)
            {
                instance.ClearTypeAttach(EInstanceType.Pet);
                ConfPlayerTemplete confPlayerTemplete = Util.LoadConfigByID<ConfPlayerTemplete>((int)c_data.accessory.pet.pet_id);
                var pet_instance = AddPet(confPlayerTemplete);
                instance.Attach(EInstanceType.Pet, pet_instance);
                pet_instance.name = "pet" + c_data.entity_id;
                // Places the pet one unit behind the player along its facing: a player at (5,0,5)
                // facing +z puts the pet at (5,0,4).
                pet_instance.SetPostion(instance.tran.position - instance.tran.forward);
            }
            else if (c_data.accessory.pet != null && c_data.accessory.pet.pet_id == 0)
            {
                instance.ClearTypeAttach(EInstanceType.Pet);
            }
        }
        return instance;
    }

    /// <summary>
    /// 获取人物实例
    /// </summary>
    public static CK_ActorInstance CreatePlayerInstance(EntityCreatData c_data)
    {
        // Always builds from the template alone, with no previous look to inherit.
        ActorResData resData = GetPlayerResData(c_data.template_id, c_data.feature);
        if (resData == null)
        {
            Debug.LogError("数据不存在！！！");
            return null;
        }
        CK_ActorInstance instance = MonoBehaviourSingle<ActorManager>.GetInstance().GetActorInstance(EInstanceType.Player, resData);
        // Here a null slot and an id of 0 both clear that attachment type, so only accessories
        // named with a non-zero id remain. Without any accessory data the new instance is returned
        // as ActorManager built it.
        if (c_data.accessory != null)
        {
            //更换翅膀
            if (c_data.accessory.wings != null && c_data.accessory.wings.wings_id != 0)
            {
                ConfPlayerTemplete confPlayerTemplete = Util.LoadConfigByID<ConfPlayerTemplete>((int)c_data.accessory.wings.wings_id);
                var wing_instance = AddWing(confPlayerTemplete);
                instance.Attach((int)confPlayerTemplete.boneinfor, EInstanceType.Wing, wing_instance, Vector3.zero, (int)confPlayerTemplete.boneinfor);
            }
            else
            {
                instance.ClearTypeAttach(EInstanceType.Wing);
            }
            //更换坐骑
            if (c_data.accessory.mounts != null && c_data.accessory.mounts.mounts_id != 0)
            {
                ConfPlayerTemplete confPlayerTemplete = Util.LoadConfigByID<ConfPlayerTemplete>((int)c_data.accessory.mounts.mounts_id);
                var mount_instance = AddMount(confPlayerTemplete);
                bool on_mount = instance.AttachMount((int)confPlayerTemplete.boneinfor, EInstanceType.Mount, mount_instance, Vector3.zero, (int)confPlayerTemplete.boneinfor);
                // The entity is looked up by id because this path is not given it; when it is not
                // registered yet, the mount result is not recorded.
                EntityBase e=SingletonBase<EntityManager>.GetInstance().GetEntity(c_data.entity_id);
                if(e!=null){
                    e.isOnmount=on_mount;
                }
            }
            else
            {
                instance.ClearTypeAttach(EInstanceType.Mount);
            }
            //更换宠物
            if (c_data.accessory.pet != null && c_data.accessory.pet.pet_id != 0)
            {
                ConfPlayerTemplete confPlayerTemplete = Util.LoadConfigByID<ConfPlayerTemplete>((int)c_data.accessory.pet.pet_id);
                var pet_instance = AddPet(confPlayerTemplete);
                instance.Attach(EInstanceType.Pet, pet_instance);
                // The pet object's name carries the owner's entity id, so entity 42 gives "pet42".
                pet_instance.name = "pet" + c_data.entity_id;
            }
            else
            {
                instance.ClearTypeAttach(EInstanceType.Pet);
            }
        }
        return instance;
    }

    //创建/更换翅膀
    public static CK_ActorInstance AddWing(ConfPlayerTemplete wing_id)
    {
        ActorResData resData = GetResData(wing_id);
        if (resData == null)
        {
            Debug.LogError("数据不存在！！！");
            return null;
        }
        CK_ActorInstance instance = MonoBehaviourSingle<ActorManager>.GetInstance().GetActorInstance(EInstanceType.Wing, resData);
        return instance;
    }
    //创建/更换坐骑
    public static CK_ActorInstance AddMount(ConfPlayerTemplete mount_id)
    {
        ActorResData resData = GetResData(mount_id);
        if (resData == null)
        {
            Debug.LogError("数据不存在！！！");
            return null;
        }
        CK_ActorInstance instance = MonoBehaviourSingle<ActorManager>.GetInstance().GetActorInstance(EInstanceType.Mount, resData);
        return instance;
    }
    //创建/更换宠物
    public static CK_ActorInstance AddPet(ConfPlayerTemplete pet_id)
    {
        ActorResData resData = GetResData(pet_id);
        if (resData == null)
        {
            Debug.LogError("数据不存在！！！");
            return null;
        }
        CK_ActorInstance instance = MonoBehaviourSingle<ActorManager>.GetInstance().GetActorInstance(EInstanceType.Pet, resData);
        return instance;
    }
    //创建NPC
    public static CK_ActorInstance CreateNPCInstance(EntityCreatData c_data)
    {
        // NPCs use their template row directly as the whole model, with no features or
        // accessories.
        ConfPlayerTemplete confPlayerTemplete = Util.LoadConfigByID<ConfPlayerTemplete>(c_data.template_id);
        ActorResData resData = GetResData(confPlayerTemplete);
        if (resData == null)
        {
            Debug.LogError("数据不存在！！！");
            return null;
        }
        return MonoBehaviourSingle<ActorManager>.GetInstance().GetActorInstance(EInstanceType.NPC, resData);
    }
    /// <summary>
    /// 检测骨骼是否变化
    /// </summary>
    private static bool CheckActorBone(int template_id, ActorResData resData)
    {
        // A missing template id or missing current data counts as unchanged, so the caller keeps
        // the old instance. A template id with no config row counts as changed and forces a clear.
        if (template_id == 0 || resData == null)
        {
            return true;
        }
        ConfPlayerTemplete template_data = Util.LoadConfigByID<ConfPlayerTemplete>(template_id);
        if (template_data == null)
        {
            return false;
        }
        if (template_data.actorbone == resData.ActorBone)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 更换人物实体资源
    /// </summary>
    public static ActorResData GetPlayerResData(int template_id, JALDATIX.PBCharFeature feature, ActorResData resData)
    {
        // Copies bone, animator controller and the three element slots into a new object, so the
        // overrides below do not write into the creator's data object.
        ActorResData c_data = new ActorResData();
        c_data.ActorBone = resData.ActorBone;
        c_data.AnimContr = resData.AnimContr;
        c_data.SetData(EActorElementType.Actor_Body, resData.GetElementData(EActorElementType.Actor_Body));
        c_data.SetData(EActorElementType.Actor_Face, resData.GetElementData(EActorElementType.Actor_Face));
        c_data.SetData(EActorElementType.Actor_Hair, resData.GetElementData(EActorElementType.Actor_Hair));
        // A non-zero template_id replaces bone and controller; 0 keeps the previous ones.
        if (template_id != 0)
        {
            ConfPlayerTemplete template_data = Util.LoadConfigByID<ConfPlayerTemplete>(template_id);
            c_data.ActorBone = template_data.actorbone;
            c_data.AnimContr = template_data.animcontr;
        }

        if (feature != null)
        {
            // Face, fashion and hair are applied in that order. Each id points to a template row
            // whose actorType, not the feature field it came from, picks the slot it fills.
            if (feature.face != null && feature.face.face_id != 0)
            {
                ConfPlayerTemplete t_data = Util.LoadConfigByID<ConfPlayerTemplete>((int)feature.face.face_id);
                SetData(ref c_data, t_data, feature.face.RGB_color);
            }
            if (feature.fashions != null && feature.fashions.fashion_id != 0)
            {
                ConfPlayerTemplete t_data = Util.LoadConfigByID<ConfPlayerTemplete>((int)feature.fashions.fashion_id);
                SetData(ref c_data, t_data, feature.fashions.RGB_color);
            }
            if (feature.hair != null && feature.hair.hair_id != 0)
            {
                ConfPlayerTemplete t_data = Util.LoadConfigByID<ConfPlayerTemplete>((int)feature.hair.hair_id);
                SetData(ref c_data, t_data, feature.hair.RGB_color);
            }
        }
        return c_data;
    }

    /// <summary>
    /// 设置玩家资源
    /// </summary>
    public static ActorResData GetPlayerResData(int template_id, JALDATIX.PBCharFeature feature)
    {
        // An id of 0 is only logged, and the template lookup below still runs with it.
        if (template_id == 0)
        {
            Debug.LogError("GetPlayerResData is 0!!!!");
        }
        // Bone and controller come from the template. Element slots are filled only by the feature
        // ids that are non-zero.
        ConfPlayerTemplete template_data = Util.LoadConfigByID<ConfPlayerTemplete>(template_id);
        ActorResData actorResData = new ActorResData();
        actorResData.ActorBone = template_data.actorbone;
        actorResData.AnimContr = template_data.animcontr;
        if (feature != null)
        {
            if (feature.face != null && feature.face.face_id != 0)
            {
                ConfPlayerTemplete t_data = Util.LoadConfigByID<ConfPlayerTemplete>((int)feature.face.face_id);
                SetData(ref actorResData, t_data, feature.face.RGB_color);
            }
            if (feature.fashions != null && feature.fashions.fashion_id != 0)
            {
                ConfPlayerTemplete t_data = Util.LoadConfigByID<ConfPlayerTemplete>((int)feature.fashions.fashion_id);
                SetData(ref actorResData, t_data, feature.fashions.RGB_color);
            }
            if (feature.hair != null && feature.hair.hair_id != 0)
            {
                ConfPlayerTemplete t_data = Util.LoadConfigByID<ConfPlayerTemplete>((int)feature.hair.hair_id);
                SetData(ref actorResData, t_data, feature.hair.RGB_color);
            }
        }
        return actorResData;
    }

    /// <summary>
    /// 设置翅膀、坐骑、宠物
    /// </summary>
    public static ActorResData GetResData(ConfPlayerTemplete template_id)
    {
        // Wings, mounts, pets and NPCs are one template row each: its bone, its controller and its
        // single mesh-material element with no tint colors.
        ActorResData c_data = new ActorResData();
        c_data.ActorBone = template_id.actorbone;
        c_data.AnimContr = template_id.animcontr;
        SetData(ref c_data, template_id, null);
        return c_data;
    }
    /// <summary>
    /// 设置人物资源
    /// </summary>
    private static void SetData(ref ActorResData resData, ConfPlayerTemplete tem_data, List<int> t_color)
    {
        // Each entry of t_color is a PBColor config id whose red, green and blue become one Color,
        // keeping list order. A null list leaves colors null, while an empty list gives an empty
        // array.
        List<Color> t_Color = null;
        if (t_color != null)
        {
            t_Color = new List<Color>();
            for (int i = 0; i < t_color.Count; i++)
            {
                PBColor pbcolor = Util.LoadConfigByID<PBColor>(t_color[i]);
                t_Color.Add(new Color(pbcolor.red, pbcolor.green, pbcolor.blue));
            }
        }
        Color[] colors = null;
        if (t_Color != null)
        {
            colors = t_Color.ToArray();
        }
        // Only Body, Face and Hair templates add an element; any other actorType leaves resData
        // unchanged.
        switch (tem_data.actorType)
        {
            case EActorElementType.Actor_Body:
                resData.AddData(EActorElementType.Actor_Body, tem_data.actormesh, tem_data.actormat, colors);
                break;
            case EActorElementType.Actor_Face:
                resData.AddData(EActorElementType.Actor_Face, tem_data.actormesh, tem_data.actormat, colors);
                break;
            case EActorElementType.Actor_Hair:
                resData.AddData(EActorElementType.Actor_Hair, tem_data.actormesh, tem_data.actormat, colors);
                break;
        }

    }

    #region 物品实体
    /// <summary>
    /// /更改物品实例
    /// </summary>
    public static CK_ActorInstance ChangeItemInstance(EntityCreatData c_data)
    {
        // Items are rebuilt as ObjectsWithoutBones from the single mesh-material element of their
        // template, reusing the item entity's current instance.
        ItemEntity itemEntity = SingletonBase<EntityManager>.GetInstance().GetEntity(c_data.entity_id) as ItemEntity;
        ActorElementData resData = GetItemResData(c_data.template_id);
        if (resData == null)
        {
            Debug.LogError("数据不存在！！！");
            return null;
        }
        return MonoBehaviourSingle<ActorManager>.GetInstance().GetActorInstance(EInstanceType.ObjectsWithoutBones, resData, itemEntity.GetInstance());
    }
    /// <summary>
    /// 创建物品实例
    /// </summary>
    public static CK_ActorInstance CreateItemInstance(EntityCreatData c_data)
    {
        ActorElementData resData = GetItemResData(c_data.template_id);
        if (resData == null)
        {
            Debug.LogError("数据不存在！！！");
            return null;
        }
        return MonoBehaviourSingle<ActorManager>.GetInstance().GetActorInstance(EInstanceType.ObjectsWithoutBones, resData);
    }
    /// <summary>
    /// 获取资源数据
    /// </summary>
    public static ActorElementData GetItemResData(int id)
    {
        // As with players, an id of 0 is only logged before the lookup.
        if (id == 0)
        {
            Debug.LogError("ActorElementData is 0!!!!");
        }
        ConfPlayerTemplete template_data = Util.LoadConfigByID<ConfPlayerTemplete>(id);
        ActorElementData resData = null;
        resData = new ActorElementData(template_data.actormesh, template_data.actormat, null);
        return resData;
    }
    #endregion
}
