/*
 * Base for HUD panels that registers each instance by GameObject name in a shared static map on
 * Start.
 */
using System.Collections.Generic;
using UnityEngine;

namespace IxneLix.Common.Game.UI
{
    public abstract class Panel : MonoBehaviour
    {
        private static Dictionary<string, Panel> dictAll = new Dictionary<string, Panel>();

        // Use this for initialization
        private void Start()
        {
            dictAll[this.name] = this;
        }

        private void OnDestroy()
        {
            Panel registered;
            // Removes the entry only if it still points to this instance, so a newer panel with
            // the same name stays registered.
            if (dictAll.TryGetValue(this.name, out registered) && ReferenceEquals(registered, this))
                dictAll.Remove(this.name);
        }
    }
}
