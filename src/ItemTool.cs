/*
 * A runtime debug panel, redrawn on every OnGUI pass, for testing one entity. It takes an entity
 * id, a template id and an animation name as text, and lets the user spawn, rotate, animate or
 * destroy that entity. The text fields write straight back into the three fields, so each button
 * acts on the text shown at that moment. Spawning goes through LoadModle, which builds an
 * EntityData and passes it to the EntityManager singleton. The other buttons call static
 * LuaFramework.Util helpers with the parsed entity id.
 */
using System;
using UnityEngine;

public class ItemTool:MonoBehaviour
{
    /// <summary>
    /// Template id as text; parsing drops the leading zero, so "0110000001" becomes 110000001.
    /// </summary>
    private string m_body_id = "0110000001";
    private string m_entity_id = "101";
    private string m_anima_name = "Swim";

    private void OnGUI()
    {
        GUILayout.BeginHorizontal();
        GUILayout.Label("EntityID: ");
        // TextField returns the edited text, so the result must be stored back or typing would not
        // persist across frames.
        m_entity_id = GUILayout.TextField(m_entity_id, GUILayout.Width(100), GUILayout.Height(20));
        GUILayout.EndHorizontal();

        GUILayout.BeginHorizontal();
        GUILayout.Label("PaiID: ");
        m_body_id = GUILayout.TextField(m_body_id, GUILayout.Width(100), GUILayout.Height(20));
        GUILayout.EndHorizontal();

        GUILayout.Space(30);
        if(GUILayout.Button("加载...", GUILayout.Width(150), GUILayout.Height(30)))
        {
            LoadModle();
        }
        GUILayout.Space(10);

        GUILayout.BeginHorizontal();
        if (GUILayout.Button("向左转", GUILayout.Width(100), GUILayout.Height(30)))
        {
            // Int32.Parse throws FormatException on non-numeric or empty text; each click turns by
            // -10 here and by 10 on the next button.
            LuaFramework.Util.SetEntityRotate(Int32.Parse(m_entity_id), -10);
        }
        if (GUILayout.Button("向右转", GUILayout.Width(100), GUILayout.Height(30)))
        {
            LuaFramework.Util.SetEntityRotate(Int32.Parse(m_entity_id), 10);
        }
        GUILayout.EndHorizontal();

        GUILayout.Space(10);
        GUILayout.BeginHorizontal();
        GUILayout.Label("AnimatorName: ");
        m_anima_name = GUILayout.TextField(m_anima_name, GUILayout.Width(100), GUILayout.Height(20));
        if (GUILayout.Button("播动画", GUILayout.Width(100), GUILayout.Height(30)))
        {
            LuaFramework.Util.SetPlayAnimation(Int32.Parse(m_entity_id), m_anima_name);
        }
        GUILayout.EndHorizontal();

        GUILayout.Space(10);
        GUILayout.BeginHorizontal();
        if (GUILayout.Button("删除当前模型", GUILayout.Width(100), GUILayout.Height(30)))
        {
            LuaFramework.Util.DistroyEntity(Int32.Parse(m_entity_id));
        }
        GUILayout.EndHorizontal();
    }

    private void LoadModle()
    {

        int entity_id, template_id;
        // Both ids must parse or nothing is spawned; with the defaults this gives entity 101 and
        // template 110000001.
        if (!Int32.TryParse(m_entity_id, out entity_id) || !Int32.TryParse(m_body_id, out template_id))
            return;
        EntityData data = new EntityData();
        data.entity_id = entity_id;
        data.angle = 0;
        data.position = Vector3.zero;
        data.entity_type = JALDATIX.EEntityType.ET_Item;
        data.template_id = template_id;
        EntityBase entity = SingletonBase<EntityManager>.GetInstance().AddEntity(data);
        // Placement happens after AddEntity, so the zero position and angle in data are replaced
        // by (0, 1, 60) and a 180 degree turn about Y.
        entity.SetPosition(new Vector3(0, 1, 60));
        entity.SetRotation(new Vector3(0, 180, 0));
    }
}
