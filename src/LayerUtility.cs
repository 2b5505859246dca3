/*
 * Sets a layer on a transform, optionally on its whole subtree, and caches layer indices looked up
 * by name. Each property calls LayerMask.NameToLayer only on its first read and then returns the
 * stored index. Because -1 marks an unresolved layer and NameToLayer also returns -1 for an
 * unknown name, a missing layer is looked up again on every read.
 */
using UnityEngine;

public class LayerUtility
{

	private static int mUserLayer = -1;
	private static int mPlayerLayer = -1;
	private static int mNpcLayer = -1;
	private static int mObjectLayer = -1;
	private static int mPointToObjectLayer = -1;
    private static int mTerrainLayer = -1;

    public static void SetObjLayer(Transform tran, int layer, bool recursively)
    {
        if (null == tran)
            return;

        tran.gameObject.layer = layer;

        if (recursively)
        {
            // The result includes the root itself, and passing true includes inactive children, so
            // the root's layer is simply set a second time.
            Transform[] ts = tran.GetComponentsInChildren<Transform>(true);
            if (null != ts)
            {
                for (int i = 0, iMax = ts.Length; i < iMax; i++)
                    ts[i].gameObject.layer = layer;
            }
        }
    }

    public static int UserLayer
	{
		get
		{
			if(mUserLayer == -1)
			{
				mUserLayer = LayerMask.NameToLayer("User");
			}
            return mUserLayer;
		}
	}
	
	public static int PlayerLayer
	{
		get
		{
			if(mPlayerLayer == -1)
			{
				mPlayerLayer = LayerMask.NameToLayer("Player");
			}
            return mPlayerLayer;
		}
	}
	
	public static int NpcLayer
	{
		get
		{
			if(mNpcLayer == -1)
			{
				mNpcLayer = LayerMask.NameToLayer("NPC");
			}
            return mNpcLayer;
		}
	}

	public static int ObjectLayer
	{
		get
		{
			if(mObjectLayer == -1)
			{
				mObjectLayer = LayerMask.NameToLayer("Object");
			}
            return mObjectLayer;
		}
	}

	public static int PointToObjectLayer
	{
		get
		{
			if(mPointToObjectLayer == -1)
			{
				mPointToObjectLayer = LayerMask.NameToLayer("PointToObject");
			}
            return mPointToObjectLayer;
		}
	}
    public static int TerrainLayer
    {
        get
        {
            if (mTerrainLayer == -1)
            {
                mTerrainLayer = LayerMask.NameToLayer("Terrain");
            }
            return mTerrainLayer;
        }
    }

}
