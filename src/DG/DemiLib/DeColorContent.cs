/*
 * Default content colours for a palette; most entries give separate free-skin and pro-skin values.
 */
using System;
using UnityEngine;

namespace DG.DemiLib
{
    [Serializable]
    public class DeColorContent
    {
        public DeSkinColor critical;
        public DeSkinColor def;
        public DeSkinColor toggleOff;
        public DeSkinColor toggleOn;

        public DeColorContent()
        {
            this.critical = new DeSkinColor(new Color(1.0f, 0.8458418f, 0.4411765f, 1), new Color(1.0f, 0.1691176f, 0.1691176f, 1));
            // The single-argument constructor uses this same grey on both skins.
            this.def = new DeSkinColor(new Color(0.7f, 0.7f, 0.7f, 1));
            this.toggleOff = new DeSkinColor(new Color(1.0f, 0.9686275f, 0.6980392f, 1), new Color(0.8117647f, 1.0f, 0.5607843f, 1));
            this.toggleOn = new DeSkinColor(new Color(0.3529412f, 0.3647059f, 0.3647059f, 1), new Color(0.5294118f, 0.5294118f, 0.5294118f, 1));
        }
    }
}
