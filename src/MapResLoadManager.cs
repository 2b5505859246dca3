/*
 * Instantiates map prefabs for each grid cell and layer, loading them asynchronously through
 * Resources with at most 10 distinct asset paths in flight. A request first checks the prefab
 * pool, and a hit is served at once from a cached or new instance. On a miss the request joins an
 * in-flight load of the same path, starts a new load, or waits in a pending queue. A finished load
 * creates the pool entry, serves everyone waiting on that path, then drains the queue while slots
 * are free. Unloading returns instances to the pool or destroys them, and flags queued requests as
 * discarded.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using IxneLix.Common.Utility;
using System;
using IxneLix.Common.Config;

/// <summary>
/// Callers can yield on this until the manager clears _keepWaiting. Obj then holds the instance, or
/// stays null when the request was discarded or the prefab failed to load.
/// </summary>
public class MapResLoadRequest : CustomYieldInstruction
{
    public long Key;
    public int GridIdx;
    public PBMapGridLayer GridLayer;
    public bool Discard;
    public Transform Parent;

    public GameObject Obj;
    public Action<GameObject> OnCompleted;

    public bool _keepWaiting;

    private string _assetPath;

    /// <summary>
    /// The asset path is read once here and serves as the key for both the pool and the in-flight
    /// lists.
    /// </summary>
    public MapResLoadRequest(int gridIdx, PBMapGridLayer gridLayer, Transform parent)
    {
        GridIdx = gridIdx;
        GridLayer = gridLayer;
        Discard = false;
        Parent = parent;
        _keepWaiting = true;
        if (GridLayer != null)
        {
            _assetPath = GridLayer.asset_path;
        }
    }

    public override bool keepWaiting
    {
        get
        {
            return _keepWaiting;
        }
    }

    public string AssetPath
    {
        get
        {
            return _assetPath;
        }
    }
}

public class MapResLoadManager : MonoBehaviourSingle<MapResLoadManager>
{
    /// <summary>
    /// One entry per asset path: the loaded prefab plus a stack of deactivated instances ready for
    /// reuse.
    /// </summary>
    private class MapResInstancePool
    {
        public GameObject Prefab = null;
        public Stack<GameObject> Cached = new Stack<GameObject>();
    }

    /// <summary>
    /// An entry is added only after a load finishes, even when the prefab is null, so a path that
    /// failed to load keeps answering null without retrying.
    /// </summary>
    private Dictionary<string, MapResInstancePool> _resPool = new Dictionary<string, MapResInstancePool>();
    /// <summary>
    /// Maps each asset path still loading to every request waiting on it. Its Count is the number
    /// of distinct paths in flight, capped at 10.
    /// </summary>
    private Dictionary<string, List<MapResLoadRequest>> _mapResLoadRequest = new Dictionary<string, List<MapResLoadRequest>>();
    /// <summary>
    /// Holds requests for new paths while 10 paths are loading, served in arrival order.
    /// </summary>
    private Queue<MapResLoadRequest> _pendingRequest = new Queue<MapResLoadRequest>();
    /// <summary>
    /// Tracks the latest queued request per grid-and-layer key, so a newer request or an unload can
    /// find the older one.
    /// </summary>
    private Dictionary<Int64, MapResLoadRequest> _pendingRequestByGrid = new Dictionary<Int64, MapResLoadRequest>();

    protected override void OnInit()
    {
    }

    public void LoadRes(int gridIdx, PBMapGridLayer gridLayer, Transform parent, Action<GameObject> onCompleted)
    {
        // The grid index fills the upper 32 bits and the layer the lower, so grid 5 with layer 2
        // gives 5 * 2^32 + 2 = 21474836482.
        Int64 key = (((Int64)gridIdx) << 32) + (Int32)gridLayer.layer;
        MapResLoadRequest mapLoadRequest = new MapResLoadRequest(gridIdx, gridLayer, parent) { Key = key, OnCompleted = onCompleted };

        MapResInstancePool pool;
        // A pooled prefab means the instance and callback are delivered before this method
        // returns.
        if (_resPool.TryGetValue(mapLoadRequest.AssetPath, out pool))
        {
            OnMapResLoadEnd(pool, mapLoadRequest);
        }
        else
        {
            if (_mapResLoadRequest.Count < 10)
            {
                StartLoadRes(mapLoadRequest);
            }
            else
            {
                // At capacity, a request for a path already loading still joins that load; only a
                // new path goes to the queue.
                if (!CheckIfExistLoadingQueueForThis(mapLoadRequest))
                {
                    _pendingRequest.Enqueue(mapLoadRequest);
                    if (!_pendingRequestByGrid.ContainsKey(key))
                    {
                        _pendingRequestByGrid.Add(key, mapLoadRequest);
                    }
                    else
                    {
                        // A second queued request for the same cell and layer supersedes the
                        // first. The first is flagged so it is skipped when dequeued.
                        _pendingRequestByGrid[key].Discard = true;
                        _pendingRequestByGrid[key] = mapLoadRequest;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Routes requests the same way as the callback overload but returns the request for yielding.
    /// When it replaces a queued request for the same key, the older one is not flagged as
    /// discarded.
    /// </summary>
    public MapResLoadRequest LoadRes(int gridIdx, PBMapGridLayer gridLayer, Transform parent)
    {
        Int64 key = (((Int64)gridIdx) << 32) + (Int32)gridLayer.layer;
        MapResLoadRequest mapLoadRequest = new MapResLoadRequest(gridIdx, gridLayer, parent) { Key = key };


        MapResInstancePool pool;
        if (_resPool.TryGetValue(mapLoadRequest.AssetPath, out pool))
        {
            OnMapResLoadEnd(pool, mapLoadRequest);
            return mapLoadRequest;
        }

        if (_mapResLoadRequest.Count < 10)
        {

            StartLoadRes(mapLoadRequest);
        }
        else
        {
            if (!CheckIfExistLoadingQueueForThis(mapLoadRequest))
            {
                _pendingRequest.Enqueue(mapLoadRequest);
                if (!_pendingRequestByGrid.ContainsKey(key))
                {
                    _pendingRequestByGrid.Add(key, mapLoadRequest);
                }
                else
                {
                    _pendingRequestByGrid[key] = mapLoadRequest;
                }
            }
        }

        return mapLoadRequest;
    }

    private void StartLoadRes(MapResLoadRequest mapLoadRequest)
    {
        // The repeated check matters in the drain loop, where two queued requests can share a
        // path: the second joins the first's list instead of starting a second load.
        if (!CheckIfExistLoadingQueueForThis(mapLoadRequest))
        {
            ResourceRequest resRequest = Resources.LoadAsync<GameObject>(mapLoadRequest.AssetPath);
            var list = new List<MapResLoadRequest>();
            list.Add(mapLoadRequest);
            _mapResLoadRequest.Add(mapLoadRequest.AssetPath, list);

            StartCoroutine(LoadOneResAsync(mapLoadRequest.Key, mapLoadRequest.AssetPath, resRequest));
        }
        
    }


    private bool CheckIfExistLoadingQueueForThis(MapResLoadRequest mapLoadRequest)
    {
        List<MapResLoadRequest> lst;
        if (_mapResLoadRequest.TryGetValue(mapLoadRequest.AssetPath, out lst))
        {
            lst.Add(mapLoadRequest);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Runs once per asset path. The pool entry is added before the waiting list is served and
    /// removed.
    /// </summary>
    private IEnumerator LoadOneResAsync(Int64 key, string assetPath, ResourceRequest resRequest)
    {
       
        yield return resRequest;

        var prefab = resRequest.asset as GameObject;

        var pool = new MapResInstancePool();
        pool.Prefab = prefab;
        _resPool.Add(assetPath, pool);

        List<MapResLoadRequest> lst;
        if (_mapResLoadRequest.TryGetValue(assetPath, out lst))
        {
            for (int i = 0; i < lst.Count; i++)
            {
                OnMapResLoadEnd(pool, lst[i]);
            }
            _mapResLoadRequest.Remove(assetPath);

        }

        // Each finished load frees a slot, so queued requests start until 10 paths are loading
        // again. Ones whose path became pooled meanwhile are served at once, and discarded ones
        // are dropped.
        while (_mapResLoadRequest.Count < 10 && _pendingRequest.Count > 0)
        {
            var req = _pendingRequest.Dequeue();
            if (_pendingRequestByGrid.ContainsKey(req.Key))
            {
                _pendingRequestByGrid.Remove(req.Key);
            }

            if (!req.Discard)
            {
                MapResInstancePool pool2;
                if (_resPool.TryGetValue(req.AssetPath, out pool2))
                {
                    OnMapResLoadEnd(pool2, req);
                }
                else
                {
                    StartLoadRes(req);
                }
            }
        }
    }

    private void OnMapResLoadEnd(MapResInstancePool pool, MapResLoadRequest mapLoadRequest)
    {
        // A discarded request ends its wait with no instance and no callback.
        if (mapLoadRequest.Discard)
        {
            mapLoadRequest._keepWaiting = false;
        }
        else if (pool.Prefab == null)
        {
            mapLoadRequest._keepWaiting = false;
            if (mapLoadRequest.OnCompleted != null)
            {
                mapLoadRequest.OnCompleted(null);
            }
        }
        else
        {
            if (pool.Cached.Count > 0)
            {
                mapLoadRequest.Obj = pool.Cached.Pop();
                // Pooled instances were deactivated and parented under the manager on unload, so
                // they move back under the requested parent and are reactivated below.
                mapLoadRequest.Obj.transform.SetParent(mapLoadRequest.Parent);
            }
            else
            {
                mapLoadRequest.Obj = GameObject.Instantiate(pool.Prefab, mapLoadRequest.Parent);

                // Stripping the suffix Unity adds to clones makes the instance name match the
                // prefab name.
                mapLoadRequest.Obj.name = mapLoadRequest.Obj.name.Replace("(Clone)", string.Empty);
            }
            mapLoadRequest.Obj.SetActive(true);
            // The wait flag clears with Obj already set, before the callback runs.
            mapLoadRequest._keepWaiting = false;

            if (mapLoadRequest.OnCompleted != null)
            {
                mapLoadRequest.OnCompleted(mapLoadRequest.Obj);
            }
        }
    }

    /// <summary>
    /// Flags any queued request for this cell and layer as discarded. It then takes the live
    /// element from the grid container's Real plane: if that element's path has a pool, it is
    /// deactivated, stacked and reparented under the manager for reuse; otherwise it is destroyed.
    /// </summary>
    public void UnLoadRes(int gridIdx, IxneLix.Common.Config.EMapGridLayer layer)
    {
        Int64 key = (((Int64)gridIdx) << 32) + (Int32)layer;
        MapResLoadRequest mapLoadRequest;
        if (_pendingRequestByGrid.TryGetValue(key, out mapLoadRequest))
        {
            mapLoadRequest.Discard = true;
            _pendingRequestByGrid.Remove(key);
        }


        if (MapManager.gridContainer != null)
        {
            var gridData = MapManager.gridContainer[gridIdx];
            if (gridData != null)
            {
                var element = gridData[layer, MapElementPlanes.Real];
                if (element != null)
                {
                    MapResInstancePool pool;
                    if (!_resPool.TryGetValue(element.assetsPath, out pool))
                    {
                        Destroy(element.gameObject);
                    }
                    else
                    {
                        element.gameObject.SetActive(false);
                        pool.Cached.Push(element.gameObject);
                        element.gameObject.transform.SetParent(this.transform);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Applies the same pool-or-destroy rule to an instance whose asset path the caller supplies.
    /// </summary>
    public void UnLoadRes(string assetPath, GameObject obj)
    {
        MapResInstancePool pool;
        if (!_resPool.TryGetValue(assetPath, out pool))
        {
            Destroy(obj);
        }
        else
        {
            obj.SetActive(false);
            pool.Cached.Push(obj);
            obj.transform.SetParent(this.transform);
        }
    }

    public void ClearAll()
    {

    }
}
