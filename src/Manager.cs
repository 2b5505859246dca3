/*
 * Base manager behaviour whose Start and Update hooks do nothing.
 */
using UnityEngine;

public class Manager : Base, IManager
{

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
