/*
 * A list of items under a content object, built from a template item: Init(count) shows count items (clones of the
 * template, reused between calls) and hands each to onInitializeItem with its data index.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIWarpContent : MonoBehaviour
{
    public delegate void OnInitializeItem(GameObject go, int dataIndex);

    public OnInitializeItem onInitializeItem;

    /// <summary>The item cloned for each entry; kept hidden.</summary>
    public GameObject goItemPrefab;
    /// <summary>Where the items go (this object when unset).</summary>
    public Transform content;

    private readonly List<GameObject> m_Items = new List<GameObject>();

    public void Init(int count)
    {
        Transform parent = content != null ? content : transform;
        if (goItemPrefab == null)
            return;
        goItemPrefab.SetActive(false);
        while (m_Items.Count < count)
        {
            GameObject item = Instantiate(goItemPrefab, parent, false);
            item.name = goItemPrefab.name + m_Items.Count;
            m_Items.Add(item);
        }
        for (int i = 0; i < m_Items.Count; i++)
        {
            GameObject item = m_Items[i];
            item.SetActive(i < count);
            if (i < count && onInitializeItem != null)
                onInitializeItem(item, i);
        }
    }
}
