using IxneLix.Common;
using UnityEngine;
using UnityEngine.Rendering;
using IxneLix.Common.Utility;

public class FoamMesh : MonoBehaviour
{
    public FoamMesh() { }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
