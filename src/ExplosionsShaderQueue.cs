/*
 * Raises the render queue of this object's material by AddQueue at start; when there is no
 * Renderer, it does the same to a Projector's material 0.1 s later.
 */
using UnityEngine;

public class ExplosionsShaderQueue : MonoBehaviour
{
    Renderer rend;
    public int AddQueue = 1;

    void Start()
    {
        rend = GetComponent<Renderer>();

        if (rend != null)
        {
            rend.material.renderQueue += AddQueue;

        }
        else
        {
            Invoke("SetProjectorQueue", 0.1f);
        }
    }

    void SetProjectorQueue()
    {
        GetComponent<Projector>().material.renderQueue += AddQueue;
    }
    void OnDisable()
    {
        if (rend != null)
        {
            // A value of -1 makes the material use its shader's queue again.
            rend.material.renderQueue = -1;
        }
    }
}
