/*
 * Creates a plane through the origin with normal Vector3.back when Start runs.
 */
using UnityEngine;

public class TestInput : MonoBehaviour {

    public Camera Camera;
    public Character Character;

    private Plane _plane;

    void Start()
    {
        _plane = new Plane(Vector3.back, Vector3.zero);
    }
}
