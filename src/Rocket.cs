/*
 * Moves rocket parts, each animated along its own direction, and stops each one when it reaches
 * its target point. Left and Up rockets use TargetPointLeftOrTop, Right and Down use
 * TargetPointRightOrBottom, and a null target means that rocket is never stopped. On arrival a
 * part snaps to the target, spawns a short-lived explosion and is hidden; OnEnable shows all parts
 * again for reuse.
 */
using System;
using UnityEngine;

public class Rocket : MonoBehaviour
{
    [SerializeField, Tooltip("The rocket 's animation and gameobject")]
    Anim[] rockets;

    [SerializeField, Tooltip("The rocket explosive effect when the rocket hit something")]
    private GameObject explosivePrefab;

    [HideInInspector]
    public Vector3? TargetPointLeftOrTop;

    [HideInInspector]
    public Vector3? TargetPointRightOrBottom;

    void OnEnable()
    {
        foreach (var item in rockets)
        {
            item.target.SetActive(true);
        }
    }

    /// <summary>
    /// Only the axis of travel is compared, so a rocket stops as soon as it reaches or passes the
    /// target's x or y.
    /// </summary>
    void Update()
    {
        foreach (var item in rockets)
        {
            switch (item.direction)
            {
                case Direction.Down:
                    if (TargetPointRightOrBottom != null)
                    {
                        if (item.target.transform.position.y <= TargetPointRightOrBottom.Value.y)
                        {
                            item.target.transform.position = TargetPointRightOrBottom.Value;
                            Explode(item);
                        }
                    }
                    break;

                case Direction.Left:
                    if (TargetPointLeftOrTop != null)
                    {
                        if (item.target.transform.position.x <= TargetPointLeftOrTop.Value.x)
                        {
                            item.target.transform.position = TargetPointLeftOrTop.Value;
                            Explode(item);
                        }
                    }
                    break;

                case Direction.Right:
                    if (TargetPointRightOrBottom != null)
                    {
                        if (item.target.transform.position.x >= TargetPointRightOrBottom.Value.x)
                        {
                            item.target.transform.position = TargetPointRightOrBottom.Value;
                            Explode(item);
                        }
                    }
                    break;

                case Direction.Up:
                    if (TargetPointLeftOrTop != null)
                    {
                        if (item.target.transform.position.y >= TargetPointLeftOrTop.Value.y)
                        {
                            item.target.transform.position = TargetPointLeftOrTop.Value;
                            Explode(item);
                        }
                    }
                    break;

            }
        }
    }

    void Explode(Anim item)
    {
        // A hidden part keeps passing the position test every frame and lands here again, so the
        // activeSelf check lets only the first arrival spawn an effect.
        if (item.target.activeSelf && explosivePrefab != null)
        {
            // The effect shares the rocket part's parent and is destroyed after 2 seconds.
            GameObject explosive = GameObject.Instantiate(explosivePrefab, item.target.transform.position, Quaternion.identity, item.target.transform.parent);
            Destroy(explosive, 2f);
        }
        item.animator.StopPlayback();
        item.target.SetActive(false);
    }

    public enum Direction
    {
        Up, Right, Down, Left
    }

    [Serializable]
    public class Anim
    {
        public Animator animator;
        public GameObject target;
        public Direction direction;
    }
}
