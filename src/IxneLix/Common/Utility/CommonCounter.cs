using System.Collections.Generic;

namespace IxneLix.Common.Utility
{
    /// <summary>
    /// Values kept per key (key -> list). maxCount, when set, is the most values one key keeps when added with
    /// checkMax; a value over that is not kept (an engine object is destroyed).
    /// </summary>
    public class CommonCounter<TKey, TValue>
    {
        private readonly Dictionary<TKey, List<TValue>> m_Values = new Dictionary<TKey, List<TValue>>();

        public int maxCount { get; set; }

        public void AddValue(TKey key, TValue value, bool checkMax = false, bool unique = false)
        {
            List<TValue> list = GetList(key, true);
            if (unique && list.Contains(value))
                return;
            if (checkMax && maxCount > 0 && list.Count >= maxCount)
            {
                UnityEngine.Object obj = value as UnityEngine.Object;
                if (obj != null)
                    UnityEngine.Object.Destroy(obj);
                return;
            }
            list.Add(value);
        }

        /// <summary>Removes one value; returns how many the key still holds.</summary>
        public int RemoveValue(TKey key, TValue value)
        {
            List<TValue> list;
            if (key == null || !m_Values.TryGetValue(key, out list))
                return 0;
            list.Remove(value);
            if (list.Count == 0)
                m_Values.Remove(key);
            return list.Count;
        }

        /// <summary>Takes the last value of the key out (default when none).</summary>
        public TValue PopupValue(TKey key)
        {
            List<TValue> list;
            if (key == null || !m_Values.TryGetValue(key, out list) || list.Count == 0)
                return default(TValue);
            TValue value = list[list.Count - 1];
            list.RemoveAt(list.Count - 1);
            if (list.Count == 0)
                m_Values.Remove(key);
            return value;
        }

        public List<TValue> GetList(TKey key, bool create = false)
        {
            List<TValue> list;
            if (key == null)
                return null;
            if (!m_Values.TryGetValue(key, out list) && create)
                m_Values[key] = list = new List<TValue>();
            return list;
        }

        public int GetTypeCount(TKey key)
        {
            List<TValue> list = GetList(key);
            return list == null ? 0 : list.Count;
        }

        public List<TKey> GetAllTypes()
        {
            return new List<TKey>(m_Values.Keys);
        }

        public int GetTotalCount()
        {
            int count = 0;
            foreach (var list in m_Values.Values)
                count += list.Count;
            return count;
        }

        public void RemoveType(TKey key)
        {
            if (key != null)
                m_Values.Remove(key);
        }
    }
}
