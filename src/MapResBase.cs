/*
 * An abstract map resource component. Subclasses must implement OnLoad and OnUnLoad.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public abstract class MapResBase : MonoBehaviour 
{
    public abstract void OnLoad();

    public abstract void OnUnLoad();

}
