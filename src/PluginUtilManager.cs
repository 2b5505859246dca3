/*
 * Lazily creates one GameObject named by gameObj, marks it to survive scene loads, and attaches
 * this component, so later accesses return that same component.
 */
using UnityEngine;

public class PluginUtilManager : MonoBehaviour
{

    const string gameObj = "PluginUtilManager";


    protected  static   PluginUtilManager mInst;

    public static   PluginUtilManager   instance
    {
        get
        {
            if(mInst == null)
            {
                GameObject go = new GameObject(gameObj);

                GameObject.DontDestroyOnLoad(go);

                mInst = go.AddComponent<PluginUtilManager>();
            }

            return mInst;
        }

    }
}
