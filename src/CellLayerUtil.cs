using UnityEngine;
using IxneLix.Common.Game;

public class CellLayerUtil : MonoBehaviour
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
