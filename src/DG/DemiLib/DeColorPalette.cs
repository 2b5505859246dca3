/*
 * Groups the background and content colour sets, each built with its defaults, so a new palette is
 * ready to use.
 */
using System;
using UnityEngine;

namespace DG.DemiLib
{
    [Serializable]
    public class DeColorPalette
    {
        public DeColorBG bg;
        public DeColorContent content;

        public DeColorPalette()
        {
            this.bg = new DeColorBG();
            this.content = new DeColorContent();
        }
    }
}
