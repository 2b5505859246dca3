/*
 * Scene-lifetime registry that links logical chips to their DisplayChip objects and string keys to
 * spine instances, so other display code can find an object from its chip or its key.
 */
using System.Collections.Generic;
using IxneLix.Common.Utility;
using UnityEngine;

namespace IxneLix.Common.Game.Display
{
    public class DisplayContent : SingletonDestroyOnLoad<DisplayContent>
    {
        public SpineInstance cellSelect; // 被选中
        Dictionary<ICellChip, DisplayChip> _chipObjs = new Dictionary<ICellChip, DisplayChip>();
        Dictionary<string, SpineInstance> _objs = new Dictionary<string, SpineInstance>();

        public DisplayContent() { }

        /// <summary>
        /// Returns null for a null or unknown chip.
        /// </summary>
        public DisplayChip GetChipObj(ICellChip chip)
        {
            if (chip == null)
                return null;

            DisplayChip chipObj;
            if (_chipObjs.TryGetValue(chip, out chipObj))
            {
                return chipObj;
            }
            return null;
        }
        /// <summary>
        /// Overwrites any object already stored for the chip.
        /// </summary>
        public void AddChipObj(ICellChip chip, DisplayChip chipObj)
        {
            _chipObjs[chip] = chipObj;
        }
        public void RemoveChipObj(ICellChip chip)
        {
            _chipObjs.Remove(chip);
        }

        /// <summary>
        /// Uses Dictionary.Add, so adding a key that is already present throws.
        /// </summary>
        public void Add(string key, SpineInstance value)
        {
            _objs.Add(key, value);
        }
        public void Remove(string key)
        {
            _objs.Remove(key);
        }
        public SpineInstance Get(string key)
        {
            if (_objs.ContainsKey(key))
            {
                return _objs[key];
            }
            return null;
        }
    }
}
