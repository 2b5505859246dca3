/*
 * Provides an on-screen panel for previewing a player model: text fields hold body, hair, face,
 * mount, wing and pet IDs, and the load button turns them into an EntityData handed to
 * EntityManager. The entity always gets ID 10001, and the animation and rotation buttons address
 * that same ID through LuaFramework.Util, so they act on whatever was last loaded. m_target must
 * be assigned before loading, since the new entity is turned to face opposite its forward
 * direction.
 */
using UnityEngine;
using System;

public class ModelTool : MonoBehaviour
{
	public Transform m_target;

    //临时的工具
	private bool m_woman_bone = false;
	/// <summary>
	/// Exactly one of the two skeleton flags is true; the default is the male skeleton.
	/// </summary>
	private bool m_man_bone = true;
	private string m_body_id = "0101100002";
	private string m_hair_id = "0103100002";
	private string m_face_id = "0102100002";
	private string m_mount_id = "105000001";
    private string m_wing_id = "104000001";
    private string m_pet_id = "106000003";
	private string m_anim_name = "idle";

    private void OnGUI()
    {

        // The two toggles stay mutually exclusive because each one rewrites the other's flag from
        // its own result. Starting male, a click on the male toggle returns false and sets the
        // female flag, then the female toggle reads true and clears the male flag.
        GUILayout.BeginHorizontal();
        if (GUILayout.Toggle(m_man_bone, "男性骨骼"))
        {
            m_woman_bone = false;
        }
        else
        {
            m_woman_bone = true;
        }

        if (GUILayout.Toggle(m_woman_bone, "女性骨骼"))
        {
            m_man_bone = false;
        }
        else
        {
            m_man_bone = true;
        }
        GUILayout.EndHorizontal();

        GUILayout.BeginHorizontal();
        GUILayout.Label("身体ID: ");
		m_body_id = GUILayout.TextField(m_body_id, GUILayout.Width(100), GUILayout.Height(20));
        GUILayout.EndHorizontal();

        GUILayout.BeginHorizontal();
        GUILayout.Label("头发ID: ");
		m_hair_id = GUILayout.TextField(m_hair_id, GUILayout.Width(100), GUILayout.Height(20));
        GUILayout.EndHorizontal();


        GUILayout.BeginHorizontal();
        GUILayout.Label("脸型ID: ");
		m_face_id = GUILayout.TextField(m_face_id, GUILayout.Width(100), GUILayout.Height(20));
        GUILayout.EndHorizontal();

        GUILayout.BeginHorizontal();
        GUILayout.Label("坐骑ID: ");
		m_mount_id = GUILayout.TextField(m_mount_id, GUILayout.Width(100), GUILayout.Height(20));
        GUILayout.EndHorizontal();

        GUILayout.BeginHorizontal();
        GUILayout.Label("翅膀ID: ");
        m_wing_id = GUILayout.TextField(m_wing_id, GUILayout.Width(100), GUILayout.Height(20));
        GUILayout.EndHorizontal();

        GUILayout.BeginHorizontal();
        GUILayout.Label("宠物ID: ");
        m_pet_id = GUILayout.TextField(m_pet_id, GUILayout.Width(100), GUILayout.Height(20));
        GUILayout.EndHorizontal();

        GUILayout.Space(30);
        if (GUILayout.Button("加载...", GUILayout.Width(150), GUILayout.Height(30)))
        {
			LoadModle ();
        }

		GUILayout.Space(10);
		GUILayout.BeginHorizontal ();
		GUILayout.Label("动作名: ");
		m_anim_name = GUILayout.TextField(m_anim_name, GUILayout.Width(50), GUILayout.Height(20));
		if (GUILayout.Button("切换动作", GUILayout.Width(80), GUILayout.Height(20)))
		{
			LuaFramework.Util.SetPlayAnimation (10001, m_anim_name);
		}
		GUILayout.EndHorizontal ();

        GUILayout.Space(10);
        GUILayout.BeginHorizontal();
        if (GUILayout.Button("向左转", GUILayout.Width(100), GUILayout.Height(30)))
        {
            // Each click turns entity 10001 by a fixed step of 10 in the negative direction; the
            // right button turns it by 10 the other way.
            LuaFramework.Util.SetEntityRotate(10001, -10);
        }


        if (GUILayout.Button("向右转", GUILayout.Width(100), GUILayout.Height(30)))
        {
            LuaFramework.Util.SetEntityRotate(10001, 10);
        }
        GUILayout.EndHorizontal();   
    }

	private void LoadModle()
    {
		EntityData data = new EntityData();
		data.entity_id = 10001;
		data.angle = 0;
		// This zero position is replaced by SetPosition once the entity exists.
		data.position = Vector3.zero;
		data.entity_type = JALDATIX.EEntityType.ET_Player;

		//骨骼信息
		if(m_man_bone)
		{
			data.template_id = 100000001;
		}
		else
		{
			data.template_id = 100000002;
		}

		//外观信息
		JALDATIX.PBCharFeature feature = new JALDATIX.PBCharFeature();
        // One parse buffer is reused for every ID; a failed parse logs an error and leaves that
        // field at the value the new object starts with, and loading still goes on.
        uint parse_ret = 0;
        feature.face = new JALDATIX.PBFace();
        if (UInt32.TryParse(m_face_id, out parse_ret))
        {
            feature.face.face_id = parse_ret;
        }
        else
        {
            Debug.LogError("脸型ID输入有误!!!");
        }

        feature.fashions = new JALDATIX.PBFashion();
        if (UInt32.TryParse(m_body_id, out parse_ret))
        {
            feature.fashions.fashion_id = parse_ret;
        }
        else
        {
            Debug.LogError("身体ID输入有误!!!");
        }

        feature.hair = new JALDATIX.PBHair();
        if(UInt32.TryParse(m_hair_id,out parse_ret))
        {
            feature.hair.hair_id = parse_ret;
        }
        else
        {
            Debug.LogError("发型ID输入有误!!!");
        }

		data.feature = feature;


		//配饰信息
		JALDATIX.PBCharAccessory accessory = new JALDATIX.PBCharAccessory ();
		accessory.wings = new JALDATIX.PBWings ();
		if(UInt32.TryParse(m_wing_id,out parse_ret))
		{
			accessory.wings.wings_id = parse_ret;
		}
		else
		{
			Debug.LogError("翅膀ID输入有误!!!");
		}

		accessory.mounts = new JALDATIX.PBMounts ();
		if(UInt32.TryParse(m_mount_id,out parse_ret))
		{
			accessory.mounts.mounts_id = parse_ret;
		}
		else
		{
			Debug.LogError("坐骑ID输入有误!!!");
		}

        accessory.pet = new JALDATIX.PBPet();
        if (UInt32.TryParse(m_pet_id, out parse_ret))
        {
            accessory.pet.pet_id = parse_ret;
        }
        else
        {
            Debug.LogError("宠物ID输入有误!!!");
        }
		data.accessory = accessory;

		//创建
		EntityBase entity_base = EntityManager.GetInstance ().AddEntity (data);
		// Position and facing are applied only after AddEntity returns; turning by
		// -m_target.forward makes the model face the opposite way to m_target.
		entity_base.SetPosition (new Vector3 (0, 0, -8));
		entity_base.SetDirection (-m_target.forward,0.2f);
    }
}
