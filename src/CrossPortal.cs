/*
 * Tracks a falling object through a portal in two steps, and only when Direction is straight down:
 * OnEnter fires once y drops below InPosition.y, and OnExit fires once y later drops below
 * OutPosition.y. On the next frame the component disables itself.
 */
using System;
using UnityEngine;

public class CrossPortal : MonoBehaviour
{
    public Vector3 Direction;
    public Vector3 InPosition;
    public Vector3 OutPosition;

    public Action OnEnter;
    public Action OnExit;

    public bool IsEntered { get { return state >= 1; } }
    /// <summary>
    /// 0 before entry, 1 inside, 2 after exit. It only ever increases, so each callback fires at
    /// most once.
    /// </summary>
    int state;

    private void Start()
    {

    }

    private void Update()
    {
        if (state == 2)
        {
            enabled = false;
            return;
        }

        if (Direction == Vector3.down)
        {
            if (state == 0)
            {
                if (transform.position.y < InPosition.y)
                {
                    state = 1;
                    if( OnEnter != null )
                    {
                        OnEnter();
                    }
                }
            }
            else
            {
                if (transform.position.y < OutPosition.y)
                {
                    state = 2;
                    if( OnExit != null )
                    {
                        OnExit();
                    }
                }
            }
        }
    }
}
