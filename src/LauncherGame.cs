/*
 * Awake finds or creates a GameManager object, keeps it across scene loads and adds a Main
 * component to it, and the Launch coroutine waits each frame until AppFacade returns the
 * GameManager manager, calls OnResourceInited, waits for GameManager.initialize, then either loads
 * the first game scene with GameState set to E_Game or, when m_Scene_name is set, loads that scene
 * with GameState set to E_Editor.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using LuaInterface;
using LuaFramework;
using UnityEngine.SceneManagement;

public class LauncherGame : MonoBehaviour
{
    public string m_Scene_name = string.Empty;

    void Awake()
    {
        // GameObject.Find reuses an existing object with this name; Main is added whether the
        // object was found or newly created.
        GameObject t_obj = GameObject.Find( "GameManager" );
        if ( t_obj == null )
        {
            t_obj = new GameObject( "GameManager" );
        }
        DontDestroyOnLoad( t_obj );
        t_obj.AddComponent<Main>();
    }

    public IEnumerator Launch()
    {
        var t_temp = AppFacade.Instance.GetManager<GameManager>( "GameManager" );
        while ( t_temp == null )
        {
            // yield return 0 waits one frame before asking AppFacade again.
            yield return 0;
            t_temp = AppFacade.Instance.GetManager<GameManager>( "GameManager" );
        }
        t_temp.OnResourceInited();
        while ( !GameManager.initialize )//回调事件没有那么快成立，所以需要这个，否则是跑不进去的
        {
            yield return 0;
        }
        // An empty or null m_Scene_name selects the normal first-scene path; any other value is
        // loaded directly by name.
        if ( string.IsNullOrEmpty( this.m_Scene_name ) )
        {
            SingletonBase<GlobalProfileData>.GetInstance().GameState = GlobalProfileData.PlayState.E_Game;
            GameManager.LoadFirstSceneYield loader = AppFacade.Instance.GameManager.LoadFirstScene();
            yield return loader;
        }
        else
        {
            SingletonBase<GlobalProfileData>.GetInstance().GameState = GlobalProfileData.PlayState.E_Editor;
            SceneManager.LoadScene( this.m_Scene_name );
        }
    }
}
