/*
 * Per-frame listener that toggles the cheats panel with the E key and hides the panel when the
 * helper is destroyed, checking isInstanced first so destruction does not create the loader.
 */
using UnityEngine;

namespace IxneLix.Common.Game
{
    public sealed class CheatsHelper : MonoBehaviour
    {
        public Cheats cheats;
        
        private void Update()
        {
            if(Input.GetKeyDown(KeyCode.E))
            {
                CheatsLoader.Inst.SetActive(!CheatsLoader.Inst.IsActive);
            }
        }
        
        private void OnDestroy()
        {
            if (CheatsLoader.isInstanced && CheatsLoader.Inst.IsActive)
            {
                CheatsLoader.Inst.SetActive(false);
            }
        }
    }
}
