/*
 * Draws a large button in the top-left corner that reloads the active scene by name, restarting
 * it.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class RestartLevel : MonoBehaviour {

    // Use this for initialization
	void Start () {
	
	}

    //重新加载当前关卡
    void OnGUI()
    {
        if (GUI.Button(new Rect(10, 10, 200, 200), "重新加载"))
        {   
            SceneManager.LoadScene(SceneManager.GetActiveScene().name);
        }
    }

}
