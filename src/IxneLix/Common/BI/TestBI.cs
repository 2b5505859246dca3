/*
 * Debug panel that draws large buttons to initialize BIHelper and to send test register and login
 * events through the BIManager singleton, then restores the button font size it changed.
 */
using UnityEngine;

using IxneLix.Common.Utility;
using IxneLix.Common.BI;

namespace IxneLix.Common.BI
{
	public class TestBI : MonoBehaviour {
		
		// Use this for initialization
		void Start () {
			
		}
		
		// Update is called once per frame
		void Update () {
			
		}

		void OnGUI(){
			int fontSize = GUI.skin.button.fontSize;
			GUI.skin.button.fontSize = 36;
			if (GUILayout.Button("InitBI"))
			{
				BIHelper.Init();
			}
			if (GUILayout.Button("Register"))
			{
				MonoBehaviourSingle<BIManager>.GetInstance().LogRegister();
			}
			if (GUILayout.Button("Login"))
			{
				MonoBehaviourSingle<BIManager>.GetInstance().LogLogin("gp");
			}
			GUI.skin.button.fontSize = fontSize;
		}
	}
}
