/*
 * Holds one character's appearance: a bone name, an animation controller name and, per element
 * type, a mesh, material and colour set. AddData swaps in a new element entry only when the values
 * differ, and Clear resets everything so the object can be reused.
 */
using IxneLix.Common.Config;
using UnityEngine;

public class ActorResData
{
    private string mActorBone;
    private System.Collections.Generic.Dictionary<EActorElementType, ActorElementData> mActorElementData = new System.Collections.Generic.Dictionary<EActorElementType, ActorElementData>();
    private string mAnimController;

    public string ActorBone
    {
        get { return this.mActorBone; }
        set { this.mActorBone = value; }
    }

    public string AnimContr
    {
        get { return this.mAnimController; }
        set { this.mAnimController = value; }
    }

    /// <summary>
    /// Unlike the ActorBone setter, this rejects a null or empty name, leaves the old bone in place
    /// and returns false.
    /// </summary>
    public bool SetActorBone(string boneName)
    {
        if (string.IsNullOrEmpty(boneName))
        {
            return false;
        }
        this.mActorBone = boneName;
        return true;
    }

    /// <summary>
    /// Returns false only when an entry already exists with equal mesh, material and colours. A
    /// missing or differing entry is replaced by a fresh ActorElementData instance, not edited in
    /// place.
    /// </summary>
    public bool AddData(EActorElementType elementType, string meshName, string matName, Color[] colors)
    {
        ActorElementData data = GetElementData(elementType);
        if (data == null)
        {
            data = new ActorElementData(meshName, matName, colors);
        }
        else
        {
            if (data.IsEqual(meshName, matName, colors)) return false;
            data = new ActorElementData(meshName, matName, colors);
            this.mActorElementData[elementType] = null;
        }

        this.mActorElementData[elementType] = data;
        return true;
    }

    /// <summary>
    /// Overwrites without any equality check and may store null, which GetElementData then returns
    /// just as it does for a missing key.
    /// </summary>
    public void SetData(EActorElementType elementType, ActorElementData data)
    {
        this.mActorElementData[elementType] = data;
    }

    public ActorElementData GetElementData(EActorElementType elementType)
    {
        if (!this.mActorElementData.ContainsKey(elementType))
        {
            return null;
        }
        return this.mActorElementData[elementType];
    }

    public void Clear()
    {
        this.mActorBone = string.Empty;
        this.mActorElementData.Clear();
        this.mAnimController = string.Empty;
    }
}
