/*
 * A map resource that holds an integer NavId. Its load and unload hooks are empty.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Navgation : MapResBase
{
    public int NavId;

    public override void OnLoad()
    {
    }

    public override void OnUnLoad()
    {
    }
}
