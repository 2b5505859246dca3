/*
 * Pairs a colour for the free editor skin with one for the pro skin and converts implicitly to
 * whichever GUIUtils.isProSkin selects. A plain Color converts into a pair that uses it for both
 * skins.
 */
using System;
using DG.DemiLib.Core;
using UnityEngine;

namespace DG.DemiLib
{
    [Serializable]
    public struct DeSkinColor
    {
        public Color
            free,
            pro;

        public DeSkinColor(Color free, Color pro)
        {
            this.free = free;
            this.pro = pro;
        }

        public DeSkinColor(Color color)
        {
            // Zero-initialising the struct first ensures that every field is assigned, as a struct
            // constructor requires.
            this = new DeSkinColor();
            this.free = color;
            this.pro = color;
        }

        public static implicit operator Color(DeSkinColor v)
        {
            return GUIUtils.isProSkin ? v.pro : v.free;
        }

        public static implicit operator DeSkinColor(Color v)
        {
            return new DeSkinColor(v);
        }

        public override string ToString()
        {
            // Output has the form free,pro.
            return string.Format("{0},{1}", this.free.ToString(), this.pro.ToString());
        }
    }
}
