/*
 * Provides an on-screen panel for trying Spine instances: load one by the typed ID through
 * SpineManager, then play an animation, move it, or hand it back to SpineManager's cache. Only
 * m_spine links these buttons, so each one acts on the last loaded instance.
 */
using UnityEngine;
using IxneLix.Common;

public class SpineTool : MonoBehaviour
{
    private string m_entity_id = "blue";
	private string m_anima_name = "disappear";
	private string m_pos_x;
	private string m_pos_y;
	private string m_pos_z;
	private SpineInstance m_spine = null;

	private void OnGUI()
	{
		GUILayout.BeginHorizontal();
		GUILayout.Label("EntityID: ");
		m_entity_id = GUILayout.TextField(m_entity_id, GUILayout.Width(100), GUILayout.Height(20));
		GUILayout.EndHorizontal();

		GUILayout.Space(30);
		if (GUILayout.Button("加载...", GUILayout.Width(150), GUILayout.Height(30)))
		{
			LoadModle ();
		}

		GUILayout.Space(10);
		GUILayout.BeginHorizontal ();
		GUILayout.Label("AnimatorName: ");
		m_anima_name = GUILayout.TextField(m_anima_name, GUILayout.Width(100), GUILayout.Height(20));
		if (GUILayout.Button("播动画", GUILayout.Width(100), GUILayout.Height(30)))
		{
			// Does nothing until an instance is loaded.
			if (m_spine != null)
				m_spine.Play (m_anima_name, false);
		}
		GUILayout.EndHorizontal ();

		GUILayout.Space(10);
		GUILayout.BeginHorizontal ();
		GUILayout.Label("Pos: ");
		m_pos_x = GUILayout.TextField(m_pos_x, GUILayout.Width(30), GUILayout.Height(20));
		m_pos_y = GUILayout.TextField(m_pos_y, GUILayout.Width(30), GUILayout.Height(20));
		m_pos_z = GUILayout.TextField(m_pos_z, GUILayout.Width(30), GUILayout.Height(20));
		if (GUILayout.Button("设置位置", GUILayout.Width(100), GUILayout.Height(30)))
		{
			float x, y, z;
			// The position changes only when an instance is loaded and all three fields parse as
			// floats; otherwise the click is ignored.
			if (m_spine != null && float.TryParse (m_pos_x, out x) && float.TryParse (m_pos_y, out y) && float.TryParse (m_pos_z, out z))
			{
				Vector3 pos = new Vector3 (x, y, z);
				m_spine.SetPostion (pos);
			}
		}
		GUILayout.EndHorizontal ();

		GUILayout.Space(10);
		GUILayout.BeginHorizontal ();
		if (GUILayout.Button("删除当前模型", GUILayout.Width(100), GUILayout.Height(30)))
		{
			// Clearing the field after caching makes the play and position buttons inactive until
			// the next load.
			SpineManager.GetInstance ().AddCache (m_spine);
			m_spine = null;
		}
		GUILayout.EndHorizontal ();

	}

	private void LoadModle()
	{
		m_spine = SpineManager.GetInstance ().GetSpineInstance (m_entity_id, ESpineType.Color, 0, null);
	}
}
