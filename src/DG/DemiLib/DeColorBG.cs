/*
 * Default background colours for a palette. Each is a DeSkinColor resolved by editor skin; plain
 * Colors convert implicitly and so use the same value on both skins, while divider does not.
 */
using System;
using UnityEngine;

namespace DG.DemiLib
{
    [Serializable]
    public class DeColorBG
    {
        public DeSkinColor critical;
        public DeSkinColor def;
        public DeSkinColor divider;
        public DeSkinColor toggleOff;
        public DeSkinColor toggleOn;

        public DeColorBG()
        {
            this.critical = Color.red;
            this.def = Color.white;
            this.divider = new DeSkinColor(new Color(0.5f, 0.5f, 0.5f, 1), Color.black);
            this.toggleOff = Color.white;
            this.toggleOn = Color.green;
        }
    }
}
