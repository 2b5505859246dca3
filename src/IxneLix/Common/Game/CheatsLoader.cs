/*
 * Lazily created singleton that owns the cheats panel. The first access to Inst loads the
 * UICheatsPanel prefab from Resources, instantiates it hidden and marks it to survive scene loads.
 * If the prefab is missing, IsActive stays false and SetActive does nothing. isInstanced lets
 * callers check for the instance without creating it.
 */
using UnityEngine;

namespace IxneLix.Common.Game
{
    public class CheatsLoader
    {
        private GameObject _panel;

        private static CheatsLoader _s_inst;
        public static bool isInstanced
        {
            get
            {
                return !(_s_inst == null);
            }
        }
        public static CheatsLoader Inst
        {
            get
            {
                if (_s_inst == null)
                {
                    _s_inst = new CheatsLoader();
                    var prefab = UnityEngine.Resources.Load<GameObject>("EditorUI/Panel/UICheatsPanel");
                    if (prefab != null)
                    {
                        _s_inst._panel = GameObject.Instantiate<GameObject>(prefab);
                        Object.DontDestroyOnLoad(_s_inst._panel);
                        _s_inst._panel.SetActive(false);
                    }
                }
                return _s_inst;
            }
        }

        public bool IsActive
        {
            get
            {
                if (_panel != null)
                    return _panel.activeSelf;
                return false;
            }
        }
        public void SetActive(bool active)
        {
            if (_panel != null)
                _panel.SetActive(active);
        }
    }
}
