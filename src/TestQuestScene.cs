/*
 * A test scene driver with the same startup as the character test: initialise LogicMain, set the
 * default map from MapName, wait five seconds and enable MapManager. It then polls until
 * LoadFinished before enabling the camera. It has no input handling.
 */
using System.Collections;
using System.Collections.Generic;
using IxneLix.Match3;
using UnityEngine;
using IxneLix.Common;
using IxneLix.Common.Utility;

public class TestQuestScene : MonoBehaviour 
{
    public string MapName;
    public CameraController Camera;


    // Use this for initialization
    public IEnumerator Start() 
	{
        LogicMain.GetInstance().Init(this.gameObject);


        MapManager.DefaultMapId = MapName;
        yield return new WaitForSeconds(5);

        MapManager.GetInstance().enabled = true;
	    // Polls once per frame and never ends if loading never finishes.
	    while (MapManager.GetInstance().State != MapManager.eInitState.LoadFinished)
	    {
	        yield return null;
	    }
        Camera.enabled = true;

    }
	
	// Update is called once per frame
	void Update ()
	{
	    
	}
}
