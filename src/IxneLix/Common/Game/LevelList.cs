/*
 * Empty Unity component whose Start and Update do nothing.
 */
using UnityEngine;

namespace IxneLix.Common.Game
{
    public class LevelList : MonoBehaviour
    {
        void Start()
        {
            
        }

        void Update()
        {
        
        }
    }

}
