/*
 * Runs once from Start: keeps the app running in the background, stops screen sleep, touches
 * PluginTool.instance and starts StartUpdate. That coroutine places the UpdatePanel prefab under
 * Canvas0 with a UIUpdateInfoPanel, then registers UpdateEnd with UpdateController and begins the
 * update. On CC_UpdateEnd, StartGame waits for LauncherGame.Launch, frees the controller and
 * destroys the panel.
 */
using UnityEngine;
using System.Collections;

public class UpdateProxy : MonoBehaviour
{
	private bool mInitialized = false;
	private GameObject mUpdateObj = null;
	void Start()
	{
		if(mInitialized)
		{
			return;
		}
		Init();
	}
	void Update()
	{
	}
	
	void OnDestroy()
	{ 
	}
	
	void Init()
	{
		mInitialized = true;
		Application.runInBackground = true;
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		PluginTool pluginTool = PluginTool.instance;
		StartCoroutine(StartUpdate());
	}
	
	private IEnumerator LoadUpdatePanel()
	{
		if(mUpdateObj == null)
		{
			// Resources.Load gives null when no asset exists at Update/UpdatePanel in a Resources
			// folder, so no panel is made.
			Object go = Resources.Load("Update/UpdatePanel");
			if(go == null)
			{
				Debug.LogError("UpdatePanel == null");
				yield break;
			}
			mUpdateObj = GameObject.Instantiate(go) as GameObject;
			mUpdateObj.name = go.name;
		}
		
		if(mUpdateObj == null)
		{
			yield break;
		}
		
		// Without a Canvas0 object the panel stays unparented and gets no UIUpdateInfoPanel, but
		// StartUpdate still starts the update afterwards.
		GameObject canvasObj = GameObject.Find("Canvas0");
		if(canvasObj == null)
		{
			yield break;
		}
		
		RectTransform go_RectTransform =  mUpdateObj.GetComponent<RectTransform>();
		if(go_RectTransform != null)
		{
			go_RectTransform.SetParent(canvasObj.transform);
			// Zero offsets make the panel's edges match its anchors inside Canvas0.
			go_RectTransform.offsetMax = Vector2.zero;
			go_RectTransform.offsetMin = Vector2.zero;
			go_RectTransform.localPosition = Vector3.zero;
			go_RectTransform.localScale = Vector3.one;
			go_RectTransform.localRotation = Quaternion.identity;
		}
		else
		{
			mUpdateObj.transform.SetParent(canvasObj.transform);
			mUpdateObj.transform.localScale = Vector3.one;
			mUpdateObj.transform.localPosition = Vector3.zero;
		}
		UIUpdateInfoPanel uiUpdateInfoPanel = mUpdateObj.AddComponent<UIUpdateInfoPanel>();
		if(uiUpdateInfoPanel == null)
		{
			yield break;
		}
		yield break;
	}

	private IEnumerator StartUpdate()
	{
		// Panel setup finishes before the controller is hooked and started.
		yield return StartCoroutine(LoadUpdatePanel());
		UpdateController.instance.AddCtrlDelegate(UpdateEnd);
		UpdateController.instance.BeginUpdate();
		yield break;
	}
	
	private void UpdateEnd(UpdateController.UpdateControlState stateCode, int errorCode, string otherInfo)
	{
		if(stateCode == UpdateController.UpdateControlState.CC_UpdateEnd)
		{
			StartCoroutine(StartGame());
		}
	}
	
	private IEnumerator StartGame()
	{
		GameObject mainGame = GameObject.Find("LauncherGame");
		if(mainGame == null)
		{
			mainGame = new GameObject("LauncherGame");
		}
		LauncherGame t_script = mainGame.GetComponent<LauncherGame>();
		if(t_script == null)
		{
			t_script = mainGame.AddComponent<LauncherGame>();
		}
		yield return t_script.Launch();
		
		UpdateController.instance.Free();
		
		GameStartEnd();
	}
	
	
	public void GameStartEnd()
	{
		if(mUpdateObj == null)
		{
			return;
		}
		// Clearing the field before Destroy makes a second call return early.
		GameObject tmp = mUpdateObj;
		mUpdateObj = null;
		Destroy(tmp);
	}
}
