/*
 * UIBase parents editor panels under the EditorUIMgr root, creating that root first if it is
 * missing, and resets their transform to sit on it. UIWaitInstructor is a coroutine wait that
 * holds while _keepWaiting is true.
 */
using UnityEngine;

namespace MatchGame.MatchEditor
{
public class UIWaitInstructor : CustomYieldInstruction
{
	public bool _keepWaiting = false;

	public override bool keepWaiting
	{
		get { return _keepWaiting; }
	}
}
public class UIBase : MonoBehaviour
{
	public UIWaitInstructor _waitInstructor;

	public UIWaitInstructor WaitInstructor
	{
		// Each read builds a new instructor that is already set to wait and replaces the one in
		// _waitInstructor. A coroutine yielding it waits until that same instance's _keepWaiting
		// is set to false.
		get
		{
			_waitInstructor             = new UIWaitInstructor();
			_waitInstructor._keepWaiting = true;
			return _waitInstructor;
		}
	}

	public void Init()
	{
		var m_rect = GetComponent<RectTransform>();
		if (SingletonBase<EditorUIMgr>.GetInstance().ui_root == null)
		{
			SingletonBase<EditorUIMgr>.GetInstance().InitUIManager();
		}

		m_rect.SetParent(SingletonBase<EditorUIMgr>.GetInstance().ui_root.transform);
		m_rect.localPosition = Vector3.zero;
		m_rect.localScale    = Vector3.one;
		m_rect.localRotation = Quaternion.identity;
		// Zero offsets put the rect's edges exactly on its anchors.
		m_rect.offsetMax     = Vector2.zero;
		m_rect.offsetMin     = Vector2.zero;
	}

	static string _s_levelsFolder      = @"/levels/st/";
	static string _s_levelsABTestFolder = @"/levels/ab_test/";
	string[]      _folders              = new[] { _s_levelsFolder, _s_levelsABTestFolder };

	public string[] Folders
	{
		get { return _folders; }
	}


	void Update()
	{
	}
}
}
