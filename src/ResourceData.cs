/*
 * Maps string keys to resource records, each a name plus an array of resource paths. Unknown keys
 * return null, and AddData ignores an empty key or null record but overwrites an existing key.
 */
using System.Collections.Generic;

public class ResourceInfo
{
    public string mName = string.Empty;
    public string[] mResources;
}

public class ResourceData
{
    public Dictionary<string, ResourceInfo> mDatas = new Dictionary<string, ResourceInfo>();

    public ResourceInfo GetData(string name)
    {
        if (this.mDatas.ContainsKey(name))
            return this.mDatas[name];
        return null;
    }

    public void AddData(string key, ResourceInfo data)
    {
        if (string.IsNullOrEmpty(key) || data == null)
            return;
        this.mDatas[key] = data;
    }

    public void Clear()
    {
        this.mDatas.Clear();
    }
}
