/*
 * Loads a tile map from a serialized file, builds its grid and the proxy objects for every grid,
 * then streams grid art in and out around the camera, and applies map status steps that swap a
 * grid's layers for overridden ones. LoadMap deserializes the map, creates the GridContainer,
 * creates proxies and moves the state to LoadFinished. After that, OnUpdate tracks the camera's
 * grid and StreamingLoadMap keeps a window of chunks loaded. Art arrives through LoadMapGridDiff,
 * LoadMapGrid and the OnDelayLoadMapGridEnd callback, which share the loaded-row and loaded-column
 * bounds, the status cache and the grid-to-list-index cache. ChangeMapStatusStep writes new step
 * indices to the player's map logic, whose step-change event (subscribed in OnInit) is handled by
 * OnMapStatusStepIdxChange, and the static ChangeFlag lets callers yield until the resulting loads
 * finish.
 */
using System;
using System.Linq;
using UnityEngine;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using IxneLix.Common.Config;
using IxneLix.Common.Resource;
using IxneLix.Common.Utility;
using System.Collections;
using System.Collections.Generic;
using IxneLix.Common.ClientEvents;
using IxneLix.Match3;
using ProtoBuf;

/// <summary>
/// Scene-wide manager reached through MonoBehaviourSingle; its static grid container and trigger
/// and blueprint lists are shared with other code and are reset by UnLoadMap.
/// </summary>
public class MapManager : MonoBehaviourSingle<MapManager> {
    /// <summary>
    /// Lifecycle of the map: LoadMap moves Empty to Loading and then to LoadFinished, or back to
    /// Empty on failure; UnLoadMap passes through Unloading back to Empty. OnUpdate and streaming
    /// act only in LoadFinished.
    /// </summary>
    public enum eInitState : int {
        Empty,
        Unloading,
        Loading,
        LoadBreaked,
        LoadFinished
    }

    /// <summary>
    /// Parent for proxies and for loaded art once it is placed.
    /// </summary>
    private Transform content;
    /// <summary>
    /// Passed to MapResLoadManager.LoadRes for new loads; OnInit deactivates it so anything under
    /// it stays hidden until OnDelayLoadMapGridEnd moves it.
    /// </summary>
    private Transform tempContent;
    public CameraController cam;
    /// <summary>
    /// Set by LoadMap and cleared by UnLoadMap; several methods here treat null as "no map
    /// present".
    /// </summary>
    public static GridContainer gridContainer;
    public static List<GameObject> publicTriggers;
    public static List<GameObject> bluePrints;
    /// <summary>
    /// Grid index the streaming window was last centred on; _nextCenterIdx holds the camera's
    /// latest grid, and OnUpdate streams whenever the two differ.
    /// </summary>
    public int _centerIdx;
    public int _nextCenterIdx;
    /// <summary>
    /// Chunk index of the last window centre, so moving within one chunk does not rebuild the
    /// window.
    /// </summary>
    private int _lastMidLoadChunkIdx;
    private eInitState _state;
    private bool _loadBreak;
    private PBMap _map;
    /// <summary>
    /// Inclusive grid row and column range of the loaded window, written by StreamingLoadMap and
    /// read by IsGridNeedLoaded.
    /// </summary>
    private int _maxLoadedGridIdxRow;
    private int _maxLoadedGridIdxCol;
    private int _minLoadedGridIdxRow;
    private int _minLoadedGridIdxCol;
    /// <summary>
    /// Set by LoadMap so that the first StreamingLoadMap pass records the grids it loads.
    /// FirstTimeLoadResFlag then holds those grid indices still loading, and FirstTimeLoadResCount
    /// holds their starting total for progress and the finished event.
    /// </summary>
    public bool NeedFirstTimeLoaded;
    public int FirstTimeLoadResCount;
    public HashSet<int> FirstTimeLoadResFlag;
    /// <summary>
    /// When true, OnUpdate still tracks the camera grid but does not stream.
    /// </summary>
    public bool DisableStreaming;
    /// <summary>
    /// Status cache keyed by status id; only statuses that deserialized to a non-null value are
    /// added.
    /// </summary>
    private Dictionary<string, PBMapStatus> _status = new Dictionary<string, PBMapStatus>();
    /// <summary>
    /// Grid index to its position in a status's grid_idxes list; filled by the async override
    /// lookup and read by the synchronous one.
    /// </summary>
    private Dictionary<int, int> _gridIdxToIdxInList = new Dictionary<int, int>();
    /// <summary>
    /// Status ids whose file read is in flight, so a second request polls for the result instead of
    /// reading the file again.
    /// </summary>
    private HashSet<string> _loadingStatus = new HashSet<string>();
    /// <summary>
    /// Chunk indices currently inside the window; _swapChunkIdxes holds the chunks that the latest
    /// streaming pass added.
    /// </summary>
    private HashSet<int> _chunkIdxes = new HashSet<int>();
    private HashSet<int> _swapChunkIdxes = new HashSet<int>();
    /// <summary>
    /// Only slot 0 is written here, holding the centre chunk index.
    /// </summary>
    private int[] _cachedChunkIdxes = new int[9];

    public eInitState State {
        get {
            return _state;
        }
    }

    public bool isVirtual {
        get;
        set;
    }

    private VirtualChange VirtualChangeFlag {
        get;
        set;
    }

    public static bool InPublicEdit {
        get;
        set;
    }

    public static string DefaultMapId = "MapTest";

    /// <summary>
    /// Scene objects named TileContent and TempContent must exist, or Find returns null and the
    /// transform access throws. The indices start at -1, so the first camera grid reported always
    /// differs from the centre.
    /// </summary>
    protected override void OnInit() {
        publicTriggers = new List<GameObject>();
        bluePrints = new List<GameObject>();
        content = GameObject.Find("TileContent").transform;
        tempContent = GameObject.Find("TempContent").transform;
        tempContent.gameObject.SetActive(false);

        _lastMidLoadChunkIdx = -1;
        _centerIdx = -1;
        _nextCenterIdx = -1;
        _maxLoadedGridIdxRow = 0;
        _maxLoadedGridIdxCol = 0;
        _minLoadedGridIdxRow = 0;
        _minLoadedGridIdxCol = 0;

        // Status step changes made through the map logic reach OnMapStatusStepIdxChange through
        // this subscription.
        PlayerLogic.GetInstance().MapLogic.OnMapStatusStepIdxChange += new HandlePlayerMapStatusStepIdxChange(this.OnMapStatusStepIdxChange);
        // The map starts loading immediately after initialisation; nothing streams until LoadMap
        // reaches LoadFinished.
        StartCoroutine(LoadMap());
    }
    public override void OnUpdate(float deltaTime) {
        // Nothing here runs until a map is fully loaded, so streaming never starts against a
        // half-built grid container.
        if (gridContainer != null && _state == eInitState.LoadFinished) {
            if (MonoBehaviourSingle<CameraController>.instance.enabled) {
                Vector3 pos = MonoBehaviourSingle<CameraController>.instance.transform.position;
                // The z component is zeroed, so only the x/y position decides the grid lookup.
                pos.z = 0;
                UpdateCenterPos(pos);
            }
            // The move is applied on the same frame it is detected, unless streaming is disabled;
            // while it is disabled, the difference stays pending.
            if (_centerIdx != _nextCenterIdx && !DisableStreaming) {
                StreamingLoadMap(_nextCenterIdx);
            }

            // Pushes the finished event once, when the first streaming pass's grids have all
            // loaded; zeroing the count stops a repeat. The count is positive only after
            // StreamingLoadMap has created the set, so the set is not null here. If that pass had
            // no grids, the count stays 0 and this event is not pushed.
            if (FirstTimeLoadResCount > 0 && FirstTimeLoadResFlag.Count < 1) {
                FirstTimeLoadResCount = 0;
                ClientEventManager.GetInstance().PushEvent(NetManagertoLua.GameEventID.E_Map_LoadFinished);
            }
        }
    }
    /// <summary>
    /// Records the target only; the window moves later, in OnUpdate.
    /// </summary>
    public void UpdateCenterPos(Vector3 pos) {
        int idx = gridContainer.GetGridIndexByPos(pos);
        if (idx == _centerIdx) {
            return;
        }

        _nextCenterIdx = idx;
    }

    /// <summary>
    /// Splits the grid index by the container's column count. For example, with 100 columns, index
    /// 523 gives row 5 and column 23, which is inside the window only if both lie within the
    /// inclusive min and max bounds.
    /// </summary>
    public bool IsGridNeedLoaded(int gridIdx) {
        var row = gridIdx / gridContainer.col;
        var col = gridIdx % gridContainer.col;
        return row >= _minLoadedGridIdxRow
        && col >= _minLoadedGridIdxCol
        && row <= _maxLoadedGridIdxRow
        && col <= _maxLoadedGridIdxCol;
    }


    /// <summary>
    /// Coroutine handle for async loads: a coroutine that yields it resumes once _keepWaiting is
    /// cleared, and Data then holds the result, or null when the load failed. The fields are public
    /// so the loader coroutines here can set them directly.
    /// </summary>
    public class MapDataLoader<T> : CustomYieldInstruction where T : class {
        public bool _keepWaiting;
        public T _data;

        public MapDataLoader() : base() {
            _keepWaiting = true;
            _data = null;
        }

        public override bool keepWaiting {
            get {
                return _keepWaiting;
            }
        }

        public T Data {
            get {
                return _data;
            }
        }

    }

    /// <summary>
    /// Returns at once; the caller yields the loader to wait for the file to be read and parsed.
    /// </summary>
    MapDataLoader<PBMap> DeserializeMapDataAsync(string mapId) {
        MapDataLoader<PBMap> loader = new MapDataLoader<PBMap>();
        StartCoroutine(InnerDeserializeMapDataAsync(mapId, loader));
        return loader;
    }
    IEnumerator InnerDeserializeMapDataAsync(string mapId, MapDataLoader<PBMap> loader) {
        // For map id MapTest, this reads MapTest.map inside GameDefines.DIRECTORY_SAVEDATA_MAP.
        string path = string.Format("{0}/{1}.map", GameDefines.DIRECTORY_SAVEDATA_MAP, mapId);
        var www = new WWW(path);
        yield return www;
        // On a request failure, the loader is released with Data left null, which LoadMap treats
        // as a failed load.
        if (!www.isDone || !string.IsNullOrEmpty(www.error)) {
            www.Dispose();
            loader._keepWaiting = false;
            yield break;
        }
        try {
            MemoryStream ms = new MemoryStream(www.bytes);
            StreamReader sr = new StreamReader(ms);

            // GameDefines.MAP_XML_FILE picks the format: XML through XmlSerializer, otherwise
            // protobuf read straight from the byte stream.
            if (GameDefines.MAP_XML_FILE) {
                var xs = new XmlSerializer(typeof(PBMap));
                // With DTD processing prohibited, input containing a DTD makes XmlReader throw,
                // and the catch below logs it.
                loader._data = xs.Deserialize(XmlReader.Create(sr, new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit })) as PBMap;
            }
            else {
                loader._data = ProtoBuf.Serializer.Deserialize<PBMap>(ms);
            }

            sr.Close();
            ms.Close();
            yield break;

        }
        catch (Exception e) {
            // A parse error is logged and Data stays null, because it is assigned only after
            // deserialization returns.
            Debug.LogException(e);
            yield break;
        }
        finally {
            // Runs on success and on exception alike, so a waiting coroutine is released in both
            // cases.
            www.Dispose();
            loader._keepWaiting = false;
        }
    }
    // 加载地图, 异步.
    public IEnumerator LoadMap() {

        // In any state other than Empty, this call only sets the state to Empty and returns
        // without loading.
        if (_state != eInitState.Empty)
            {
            _state = eInitState.Empty;
            yield break;
        }

        _state = eInitState.Loading;
        _loadBreak = false;
        var mapId = PlayerLogic.GetInstance().MapLogic.MapId;
        // Falls back to DefaultMapId when the player's map logic has no map id.
        if (string.IsNullOrEmpty(mapId)) {
            mapId = DefaultMapId;
        }
        if(string.IsNullOrEmpty(mapId)) {
            _state = eInitState.Empty;
            yield break;
        }
        var loader = DeserializeMapDataAsync(mapId);
        yield return loader;
        // Null means the file was missing, unreadable or failed to parse; the state returns to
        // Empty and no grid container is created.
        if (loader.Data == null) {
            _state = eInitState.Empty;
            yield break;
        }
        _map = loader.Data;

        // The container is built from the map data and then fills its grid under content.
        gridContainer = new GridContainer(_map);
        // 创建GridContainer
        gridContainer.CreateGrid(null, _map, content);

        // One cell per grid, indexed by the row and column derived from grid_idx; each grid's
        // coroutine sets its own cell.
        bool[,] loadFlag = new bool[_map.row, _map.col];
        // 创建Map Grid, 现在mapGridReduce的实现方法里, 最低只会加载九宫格, 因此这里暂时不限制.
        for (int c = 0; c < _map.chunks.Count; c++) {
            PBMapChunk chunk = _map.chunks[c];
            for (int i = 0; i < chunk.grids.Count; i++) {
                var grid = chunk.grids[i];
                var statusData = PlayerLogic.GetInstance().MapLogic.GetMapStatusData(grid.grid_idx);
                if (statusData != null) {
                    MapDataLoader<PBMapStatus> statusLoader = GetMapStatusAsync(statusData.status_id);
                    yield return statusLoader;
                }
                StartCoroutine(LoadMapGridAsync(grid, loadFlag));
            }
        }

        // Polls every 0.3 s until every grid's cell is set; LoadMapGridAsync sets the cell even
        // when the grid element is missing, so that case does not stall this loop.
        for (int c = 0; c < _map.chunks.Count; c++) {
            PBMapChunk chunk = _map.chunks[c];
            for (int i = 0; i < chunk.grids.Count; i++) {
                var grid = chunk.grids[i];
                int ridx = grid.grid_idx / gridContainer.col;
                int cidx = grid.grid_idx % gridContainer.col;
                while (!loadFlag[ridx, cidx]) {
                    yield return new WaitForSeconds(0.3f);
                }
            }
        }
        // The first streaming pass will record progress. OnUpdate reads the camera position only
        // while the CameraController instance is enabled.
        NeedFirstTimeLoaded = true;
        _state = eInitState.LoadFinished;
        cam.enabled = true;

    }


    /// <summary>
    /// Same steps as one iteration of LoadMap's first loop: it caches the grid's status first, then
    /// starts the grid coroutine.
    /// </summary>
    IEnumerator LoadMapStatusAndGridAsync(PBMapGrid grid, PBMapGridStatusData data,bool[,] loadFlag) {
        if (data != null) {
            MapDataLoader<PBMapStatus> statusLoader = GetMapStatusAsync(data.status_id);
            yield return statusLoader;
        }
        StartCoroutine(LoadMapGridAsync(grid, loadFlag));
    }
    /// <summary>
    /// Resolves the grid data to use (an override from the grid's status step if there is one,
    /// otherwise the base grid) and creates proxies for its layers. It sets the grid's loadFlag
    /// cell when done.
    /// </summary>
    IEnumerator LoadMapGridAsync(PBMapGrid grid, bool[,] loadFlag) {
        int r = grid.grid_idx / gridContainer.col;
        int c = grid.grid_idx % gridContainer.col;
        var gridElement = gridContainer[grid.grid_idx];
        // The cell is still marked, so LoadMap's wait loop can finish.
        if (gridElement == null) {
            loadFlag[r, c] = true;
            yield break;
        }

        // 考虑地图状态
        var statusData = PlayerLogic.GetInstance().MapLogic.GetMapStatusData(grid.grid_idx);
        if (statusData != null) {
            // Availability comes from the player's status data whether or not an override grid is
            // found.
            gridElement.available = statusData.available;
            var overrideGrid = GetMapStatusOverrideGridData(grid.grid_idx, statusData);
            // The synchronous lookup succeeds only when both the status and this grid's list index
            // are cached; otherwise the async lookup loads and caches both.
            if (overrideGrid == null) {
                MapDataLoader<PBMapGrid> overrideGridLoader = GetMapStatusOverrideGridDataAsync(grid.grid_idx, statusData);
                yield return overrideGridLoader;
                overrideGrid = overrideGridLoader.Data;
            }
            if (overrideGrid != null) {

                // 需要把公共物体加进来
                foreach (var layerData in grid.layers) {
                    if (layerData.type == EMapGridLayerBindType.MBT_BluePrint ||
                        layerData.type == EMapGridLayerBindType.MBT_Navgation ||
                        layerData.type == EMapGridLayerBindType.MBT_PublicTrigger)
                        overrideGrid.layers.Add(layerData);
                }

                grid = overrideGrid;
            }
        }

        // 建筑的代理应该是静态生成的, 客户端要处理.
        for (int i = 0; i < grid.layers.Count; i++) {
            PBMapGridLayer layer = grid.layers[i];
            if (layer == null)
                continue;

            LoadMapGridForProxy(gridElement, layer);
        }

        loadFlag[r, c] = true;
    }


    /// <summary>
    /// Waits for an in-progress load to leave the Loading state, then releases the loaded chunks
    /// and resets all map state to Empty.
    /// </summary>
    public IEnumerator UnLoadMap() {

        if (_state == eInitState.Loading) {
            // The wait polls every 0.3 s until the state is no longer Loading.
            _loadBreak = true;
            while (_state == eInitState.Loading)
                yield return new WaitForSeconds(0.3f);
        }

        if (_state == eInitState.Empty)
            yield break;

        _state = eInitState.Unloading;

        // 卸载地图需要考虑块里面剩下的Grid.原因是因为地图有用了Chunk的层，所以一块里面的的Grid数量不是一定的.
        foreach (int idx in _chunkIdxes) {
            PBMapChunk chunk = _map.chunks[idx];
            UnLoadMapChunk(chunk);
        }
        gridContainer = null;
        // Fresh lists replace the shared static ones, rather than clearing them in place.
        publicTriggers = new List<GameObject>();
        bluePrints = new List<GameObject>();

        _status.Clear();
        _gridIdxToIdxInList.Clear();
        _chunkIdxes.Clear();
        _loadingStatus.Clear();
        _swapChunkIdxes.Clear();
        Array.Clear(_cachedChunkIdxes, 0, _cachedChunkIdxes.Length);

        _map = null;
        _lastMidLoadChunkIdx = -1;
        _centerIdx = -1;
        _nextCenterIdx = -1;
        // The bounds and centre indices go to -1, so the next load and its first streaming pass
        // start with nothing in the window.
        _maxLoadedGridIdxRow = -1;
        _maxLoadedGridIdxCol = -1;
        _minLoadedGridIdxRow = -1;
        _minLoadedGridIdxCol = -1;
        NeedFirstTimeLoaded = false;
        FirstTimeLoadResCount = 0;
        FirstTimeLoadResFlag = null;
        _state = eInitState.Empty;
    }
    /// <summary>
    /// 根据地图状态的id获取地图状态
    /// </summary>
    /// <param name="statusId"></param>
    /// <returns></returns>
    public PBMapStatus GetMapStatus(string statusId) {
        PBMapStatus status;
        if (statusId != null && _status.TryGetValue(statusId, out status))
            return status;
        return null;
    }
    public MapDataLoader<PBMapStatus> GetMapStatusAsync(string statusId) {
        MapDataLoader<PBMapStatus> loader = new MapDataLoader<PBMapStatus>();
        StartCoroutine(LoadMapStatusAsync(statusId, loader));
        return loader;
    }
    /// <summary>
    /// Serves a status from the cache, waits on a read already in flight, or reads and caches the
    /// status file; Data is null when none of these produce a status.
    /// </summary>
    IEnumerator LoadMapStatusAsync(string statusId, MapDataLoader<PBMapStatus> loader) {
        PBMapStatus status;
        // 首先从缓存获取.
        if (statusId != null && _status.TryGetValue(statusId, out status)) {
            loader._data = status;
            loader._keepWaiting = false;
            yield break;
        }
        // Null or empty ids end with null Data and no file read.
        if (string.IsNullOrEmpty(statusId)) {
            loader._keepWaiting = false;
            yield break;
        }
        // 判断是否为正在加载的状态.
        if (_loadingStatus.Contains(statusId)) {
            while (!_status.TryGetValue(statusId, out status)) {
                if (!_loadingStatus.Contains(statusId)) {
                    loader._keepWaiting = false;
                    yield break;
                }
                yield return new WaitForSeconds(0.3f);
            }
            loader._data = status;
            loader._keepWaiting = false;
            yield break;
        }
        _loadingStatus.Add(statusId);

        // 载入地图状态的序列化数据
        string path = string.Format("{0}/{1}/{2}.{3}.status", GameDefines.DIRECTORY_SAVEDATA_QUEST, _map.map_id, _map.map_id, statusId);
        var www = new WWW(path);
        yield return www;

        if (!www.isDone || !string.IsNullOrEmpty(www.error)) {
            www.Dispose();
            _loadingStatus.Remove(statusId);
            loader._keepWaiting = false;
            yield break;
        }

        MemoryStream ms = null;
        StreamReader sr = null;
        try {
            ms = new MemoryStream(www.bytes);
            sr = new StreamReader(ms);
            if (GameDefines.MAP_XML_FILE) {
                var xs = new XmlSerializer(typeof(PBMapStatus));
                loader._data = xs.Deserialize(XmlReader.Create(sr, new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit })) as PBMapStatus;
            }
            else {
                loader._data = ProtoBuf.Serializer.Deserialize<PBMapStatus>(ms);
            }

            // The loading set allows only one reader per id, so this Add does not meet an existing
            // key.
            if (loader._data != null)
                _status.Add(statusId, loader._data);
            yield break;
        }
        catch (Exception e) {
            Debug.LogException(e);
            yield break;
        }
        finally {
            if (sr != null) {
                sr.Close();
            }

            if (ms != null)
                ms.Close();
            www.Dispose();

            // Removing the in-flight mark on every exit after the read is what releases coroutines
            // waiting in the branch above.
            _loadingStatus.Remove(statusId);
            loader._keepWaiting = false;
        }
    }
    /// <summary>
    /// 获取地图在状态下经过变化的地图格子数据.
    /// </summary>
    /// <param name="gridIdx"></param>
    /// <param name="data"></param>
    /// <returns></returns>
    public PBMapGrid GetMapStatusOverrideGridData(int gridIdx, PBMapGridStatusData data) {
        if (_map == null)
            return null;
        // 如果没有状态id则返回空
        if (string.IsNullOrEmpty(data.status_id))
            return null;

        // 找状态数据
        PBMapStatus status = GetMapStatus(data.status_id);
        if (status == null)
            return null;

        // 寻找Grid在改状态列表里的索引.
        int idxInStatusList = -1;
        if (!_gridIdxToIdxInList.TryGetValue(gridIdx, out idxInStatusList)) {
            return null;
        }
        // 如果发生数据错误则返回null
        if (idxInStatusList < 0 || idxInStatusList >= status.grid_idxes.Count || data.step_idx < 0 || data.step_idx >= status.steps.Count) {
            return null;
        }

        // 提取相应的缩减的地图.
        return status.steps[data.step_idx].grids[idxInStatusList];
    }
    /// <summary>
    /// The callback form is used by streaming. Both overloads start the same coroutine and return
    /// its loader.
    /// </summary>
    public MapDataLoader<PBMapGrid> GetMapStatusOverrideGridDataAsync(int gridIdx, PBMapGridStatusData statusData, Action<PBMapGrid> onLoadCompleted = null) {
        var loader = new MapDataLoader<PBMapGrid>();
        StartCoroutine(LoadMapStatusOverrideGridDataAsync(gridIdx, statusData.status_id, statusData.step_idx, loader, onLoadCompleted));
        return loader;
    }
    public MapDataLoader<PBMapGrid> GetMapStatusOverrideGridDataAsync(int gridIdx, string statusId, int stepIdx) {
        var loader = new MapDataLoader<PBMapGrid>();
        StartCoroutine(LoadMapStatusOverrideGridDataAsync(gridIdx, statusId, stepIdx, loader));
        return loader;
    }
    /// <summary>
    /// Every return path clears the loader and calls onLoadCompleted, passing null on any failure,
    /// so callbacks waiting on this always hear back.
    /// </summary>
    IEnumerator LoadMapStatusOverrideGridDataAsync(int gridIdx, string statusId, int stepIdx, MapDataLoader<PBMapGrid> loader, Action<PBMapGrid> onLoadCompleted = null) {
        if (_map == null) {
            loader._keepWaiting = false;
            if (onLoadCompleted != null)
                onLoadCompleted(null);
            yield break;
        }
        // 如果没有状态id则返回空
        if (string.IsNullOrEmpty(statusId)) {
            loader._keepWaiting = false;
            if (onLoadCompleted != null)
                onLoadCompleted(null);
            yield break;
        }
        // 找状态数据
        PBMapStatus status = GetMapStatus(statusId);
        // Loads the status file when it is not cached yet.
        if (status == null) {
            var statusLoader = GetMapStatusAsync(statusId);
            yield return statusLoader;
            if (statusLoader.Data == null) {
                loader._keepWaiting = false;
                if (onLoadCompleted != null)
                    onLoadCompleted(null);
                yield break;
            }
            status = statusLoader.Data;
        }

        if (status == null) {
            loader._keepWaiting = false;
            if (onLoadCompleted != null)
                onLoadCompleted(null);
            yield break;
        }

        // 寻找Grid在改状态列表里的索引.
        int idxInStatusList = -1;
        // On a cache miss, the grid's position is found by linear search and cached. For example,
        // with grid_idxes [40, 41, 140], grid 140 maps to 2; a grid not in the list leaves -1 and
        // fails the check below.
        if (!_gridIdxToIdxInList.TryGetValue(gridIdx, out idxInStatusList)) {
            for (int i = 0; i < status.grid_idxes.Count; i++) {
                if (status.grid_idxes[i] == gridIdx) {
                    idxInStatusList = i;
                    _gridIdxToIdxInList.Add(gridIdx, idxInStatusList);
                    break;
                }
            }
        }
        // 如果发生数据错误则返回null
        if (idxInStatusList < 0 || idxInStatusList >= status.grid_idxes.Count || stepIdx < 0 || stepIdx >= status.steps.Count) {
            loader._keepWaiting = false;
            if (onLoadCompleted != null)
                onLoadCompleted(null);
            yield break;
        }

        // 提取相应的地图格子.
        loader._data = status.steps[stepIdx].grids[idxInStatusList];
        loader._keepWaiting = false;
        if (onLoadCompleted != null)
            onLoadCompleted(loader._data);
        yield break;
    }
    #region Streaming
    /// <summary>
    /// Moves the loaded window to the chunk containing newCenterIdx. It unloads chunks that left
    /// the window, loads the art of chunks that entered it, and updates the bounds that
    /// IsGridNeedLoaded reads.
    /// </summary>
    void StreamingLoadMap(int newCenterIdx) {
        // 如果Loadfinished的时候会列表是空的, 则直接返回,(这是一个错误的几率极小情况, 这样处理可以保证下面的代码不会出错).
        if (_state != eInitState.LoadFinished || _map == null || gridContainer == null)
            return;
        // Out-of-range centres are ignored, leaving _centerIdx unchanged, so OnUpdate will retry
        // them while the camera stays there.
        if (newCenterIdx < 0 || newCenterIdx >= gridContainer.datas.Count)
            return;
        _centerIdx = newCenterIdx;

        // 判断要加载的区域
        int ridx = _centerIdx / gridContainer.col;
        int cidx = _centerIdx % gridContainer.col;
        int chunkRow = ridx / _map.chunk_size;
        int chunkCol = cidx / _map.chunk_size;
        int cchunkIdx = _cachedChunkIdxes[0] = chunkRow * gridContainer.chunkColCount + chunkCol;

        // 判断这次是否需要组合
        if (cchunkIdx == _lastMidLoadChunkIdx)
            return;

        // 清空交换表
        _swapChunkIdxes.Clear();

        // 设置组合中心
        _lastMidLoadChunkIdx = cchunkIdx;

        // 确定中心块左右边
        int left = chunkCol - 6 < 0 ? 0 : chunkCol - 6;
        _minLoadedGridIdxCol = left * _map.chunk_size;
        int top = chunkRow - 6 < 0 ? 0 : chunkRow - 6;
        _minLoadedGridIdxRow = top * _map.chunk_size;
        int right = chunkCol + 6 >= gridContainer.chunkColCount - 1 ? gridContainer.chunkColCount - 1 : chunkCol + 6;
        _maxLoadedGridIdxCol = right * _map.chunk_size + _map.chunk_size - 1;
        int bottom = chunkRow + 6 >= gridContainer.chunkRowCount - 1 ? gridContainer.chunkRowCount - 1 : chunkRow + 6;
        _maxLoadedGridIdxRow = bottom * _map.chunk_size + _map.chunk_size - 1;

        // 检测出 新增的块 和 旧的需要卸载的块.
        for (int r = top; r <= bottom; r++) {
            for (int c = left; c <= right; c++) {
                int idx = r * gridContainer.chunkColCount + c;
                if (_chunkIdxes.Contains(idx)) {
                    _chunkIdxes.Remove(idx);
                }
                else {
                    _swapChunkIdxes.Add(idx);
                }
            }
        }
        // 卸载旧的, 剩下的就是需要卸载了.
        foreach (int idx in _chunkIdxes) {
            PBMapChunk chunk = _map.chunks[idx];
            UnLoadMapChunk(chunk);
        }


        // 判断是不是第一次地图进来是需要记录的
        if (NeedFirstTimeLoaded) {
            FirstTimeLoadResFlag = new HashSet<int>();
            FirstTimeLoadResCount = 0;
            foreach (int idx in _swapChunkIdxes) {
                PBMapChunk chunk = _map.chunks[idx];
                for (int i = 0; i < chunk.grids.Count; i++) {
                    PBMapGrid grid = chunk.grids[i];
                    FirstTimeLoadResFlag.Add(grid.grid_idx);
                }
            }
            FirstTimeLoadResCount = FirstTimeLoadResFlag.Count;

            NeedFirstTimeLoaded = false;
        }
        // 加载新的.
        foreach (int idx in _swapChunkIdxes) {
            PBMapChunk chunk = _map.chunks[idx];
            // FirstTimeLoadResFlag is passed on later passes as well; after the first pass it only
            // shrinks, and no progress is reported once the count is zeroed.
            StreamingLoadMapChunk(chunk,FirstTimeLoadResFlag);
        }

        // Rebuilt as the whole window, since the diff loop above removed the kept chunks.
        _chunkIdxes.Clear();
        for (int r = top; r <= bottom; r++) {
            for (int c = left; c <= right; c++) {
                int idx = r * gridContainer.chunkColCount + c;
                _chunkIdxes.Add(idx);
            }
        }
    }


    /// <summary>
    /// Picks each grid's data: the status override if one is found synchronously, else the override
    /// loaded asynchronously, else the base grid. It then diffs that data into the grid element.
    /// </summary>
    void StreamingLoadMapChunk(PBMapChunk chunk, HashSet<int> loadResFlag = null) {
        for (int i = 0; i < chunk.grids.Count; i++) {
            PBMapGrid grid = chunk.grids[i];
            GridElement gridElement = gridContainer[grid.grid_idx];
            PBMapGridStatusData data = PlayerLogic.GetInstance().MapLogic.GetMapStatusData(grid.grid_idx);
            if (data != null) {
                var overrideGridData = GetMapStatusOverrideGridData(grid.grid_idx, data);
                if (overrideGridData != null) {
                    LoadMapGridDiff(gridElement, overrideGridData, loadResFlag);
                }
                else {
                    // The callback may run after the window has moved on; LoadMapGridDiff checks
                    // the bounds again at that time. If no override is found, the base grid is
                    // used.
                    GetMapStatusOverrideGridDataAsync(grid.grid_idx, data, (overridegridData) => {
                        if (overridegridData != null)
                            LoadMapGridDiff(gridElement, overridegridData, loadResFlag);
                        else
                            LoadMapGridDiff(gridElement, grid, loadResFlag);
                    });
                }
            }
            else {
                LoadMapGridDiff(gridElement, grid, loadResFlag);
            }
        }
    }
    /// <summary>
    /// Releases the art of every grid in the chunk, except public trigger and blueprint elements.
    /// </summary>
    void UnLoadMapChunk(PBMapChunk chunk) {
        for (int i = 0; i < chunk.grids.Count; i++) {
            PBMapGrid grid = chunk.grids[i];
            GridElement gridElement = gridContainer[grid.grid_idx];
            UnLoadMapGrid(gridElement);
        }
    }
    #endregion

    #region Load
    /// <summary>
    /// Proxies are empty GameObjects under content, placed at the grid pivot plus the layer
    /// offsets, with z shifted by the sorting layer. Art loaded later is parented under them, and
    /// the grid element records them by layer.
    /// </summary>
    void LoadMapGridForProxy(GridElement gridElement, PBMapGridLayer layer) {
        if (gridElement == null || layer == null)
            return;

        float z = MapUtility.CalculateZWithOrder(layer.sorting_layer);
        var pos = gridElement.pivot + new Vector3(layer.offset_x, layer.offset_y, layer.offset_z + z);

        switch (layer.type) {
            case EMapGridLayerBindType.MBT_Normal: {
                    // A normal layer with id 0 gets no building proxy.
                    if (layer.id == 0)
                        break;
                    GameObject obj = new GameObject("BuildingProxy" + layer.id);
                    obj.transform.SetParent(content);
                    obj.transform.position = pos;
                    NormalBuilding building = obj.AddComponent<NormalBuilding>();
                    building.groupIndex = layer.group_index;
                    building.GridLayer = layer;
                    // Registered under the layer id, which LoadMapGridDiff later compares against
                    // buildId.
                    AppFacade.Instance.BuildingManager.RegisterBuilding(layer.id, building);

                    gridElement.SetProxy(layer.layer, obj);
                    gridElement.SetBindType(layer.layer, EMapGridLayerBindType.MBT_Normal);
                }
                break;
            case EMapGridLayerBindType.MBT_Navgation: {
                    //NavigationPoint依赖Navgation组件,不再是依赖于MapProxyInfo
                    //但点后的有些表现逻辑还是要依赖ProxyInfo那一套
                    var navPoint = MonoBehaviourSingle<NavigationPointManager>.GetInstance().GetNavPoint(layer.id);
                    if (navPoint == null) {
                        GameObject obj = new GameObject("NavgationProxy" + layer.id);
                        obj.transform.SetParent(content);
                        obj.transform.position = pos;
                        obj.SetActive(false);
                        Navgation nav = obj.GetComponent<Navgation>();
                        if (nav == null) {
                            nav = obj.AddComponent<Navgation>();
                        }

                        nav.NavId = layer.id;
                        MonoBehaviourSingle<NavigationPointManager>.GetInstance().Add(layer.id, obj.transform);

                        gridElement.SetProxy(layer.layer, obj);
                        gridElement.SetBindType(layer.layer, EMapGridLayerBindType.MBT_Navgation);
                    }
                }
                break;
            case EMapGridLayerBindType.MBT_Weed: {
                }
                break;
            // Public triggers start inactive; ChangePublicTriggerState switches the unlocked ones
            // on.
            case EMapGridLayerBindType.MBT_PublicTrigger: {
                    GameObject obj = new GameObject("PublicTriggerProxy" + layer.id);
                    obj.transform.SetParent(content);
                    obj.transform.position = pos;
                    PublicTrigger trg;
                    if(!(trg = obj.GetComponent<PublicTrigger>())) {
                        trg = obj.AddComponent<PublicTrigger>();
                    }
                    trg.GridLayer = layer;
                    obj.SetActive(false);
                    AppFacade.Instance.BuildingManager.RegisterBuilding(layer.id, trg);

                    gridElement.SetProxy(layer.layer, obj);
                    gridElement.SetBindType(layer.layer, EMapGridLayerBindType.MBT_PublicTrigger);
                    publicTriggers.Add(obj);
                }
                break;
            case EMapGridLayerBindType.MBT_BluePrint: {
                    GameObject obj = new GameObject("BluePrintProxy" + layer.id);
                    obj.transform.SetParent(content);
                    obj.transform.position = pos;
                    BluePrint print;
                    if (!(print = obj.GetComponent<BluePrint>())) {
                        print = obj.AddComponent<BluePrint>();
                    }

                    // The icon key is the last '/' segment of asset_path. For example,
                    // "ui/icons/house_a" loads "house_a" and "house_a_selected"; a path without
                    // '/' is used whole.
                    var iconKey = layer.asset_path.Split(new char[] { '/' });
                    var key = iconKey[iconKey.Length - 1];
                    UIResMgr.GetInstance().LoadIcon(key, (tex, bResult) => {
                        if (tex != null) {
                            // The sprite pivot is bottom centre, so the icon stands on the proxy
                            // position.
                            Sprite sp = Sprite.Create(tex as Texture2D, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.0f));
                            print.normal = sp;
                        }
                    });
                    UIResMgr.GetInstance().LoadIcon(key + "_selected", (tex, bResult) => {
                        if (tex != null) {
                            Sprite sp = Sprite.Create(tex as Texture2D, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.0f));
                            print.selected = sp;
                        }
                    });

                    print.GridLayer = layer;
                    // Inactive until ChangeBluePrintState turns it on.
                    obj.SetActive(false);
                    AppFacade.Instance.BuildingManager.RegisterBuilding(layer.id, print);
                    gridElement.SetProxy(layer.layer, obj);
                    gridElement.SetBindType(layer.layer, EMapGridLayerBindType.MBT_BluePrint);
                    break;
                }
        }
    }

    private delegate void CallbackBeforeLoadMapGrid(GridElement element, EMapGridLayer layer);

    /// <summary>
    /// 加载指定的地图元素资源
    /// </summary>
    void LoadMapGrid(GridElement gridElement, PBMapGridLayer layer, bool needUnload, HashSet<int> loadResFlag = null) {
        // The change key is the grid id and layer number, e.g. grid 523, layer 2 gives "523:2";
        // the callback completes the same key.
        if (ChangeFlag != null)
            ChangeFlag.StartChange(gridElement.elementID + ":" + (int)layer.layer);

        MapResLoadManager.instance.LoadRes(gridElement.elementID, layer, tempContent, (obj) => {
            OnDelayLoadMapGridEnd(obj, gridElement, layer,needUnload, loadResFlag);
        });
    }

    /// <summary>
    /// Places a freshly loaded object for one grid layer, or discards it if the grid has left the
    /// window, and updates first-load progress and the change flag.
    /// </summary>
    void OnDelayLoadMapGridEnd(GameObject obj, GridElement gridElement, PBMapGridLayer layer, bool needUnload, HashSet<int> loadResFlag = null) {
        GameObject proxyObj = gridElement.GetProxy(layer.layer);
        Transform parent = proxyObj == null ? content : proxyObj.transform;

        // Marked loaded even when obj is null, so a failed load still counts toward first-load
        // progress.
        gridElement.SetLoadedState(layer.layer, true);
        if (loadResFlag != null) {
            var canRmoveFlag = true;
            // A grid counts as done only when all 7 layers report loaded; LoadMapGridDiff marks
            // layers without loads as loaded up front.
            for (int i = 0; i < 7; i++) {
                if (!gridElement.GetLoadedState((EMapGridLayer)i))
                    canRmoveFlag = false;
            }
            if (canRmoveFlag) {
                loadResFlag.Remove(gridElement.elementID);
                // Example: a starting count of 200 with 50 grids left gives (200 - 50) / 200 * 100
                // = 75.
                var progress = Mathf.Min((int)((FirstTimeLoadResCount - FirstTimeLoadResFlag.Count) / (float)FirstTimeLoadResCount * 100), 100);
                // Progress is pushed only while grids remain; the finished event for the last grid
                // comes from OnUpdate.
                if (FirstTimeLoadResCount > 0 && FirstTimeLoadResFlag.Count > 0) {
                    ClientEventManager.GetInstance().PushEvent(NetManagertoLua.GameEventID.E_Map_LoadProgress, false, 0, progress);
                }
            }
               
        }
        

        if (obj == null) {
            if (ChangeFlag != null)
                ChangeFlag.CompleteChange(gridElement.elementID + ":" + (int)layer.layer);
            return;
        }

        // Renderers stay off while the object is activated, moved and reparented, then are
        // switched back on.
        Renderer[] renderers = obj.GetComponentsInChildren<Renderer>();
        for (int i = 0; i < renderers.Length; i++) {
            renderers[i].enabled = false;
        }

        obj.SetActive(true);

        // The old element is released only now that its replacement exists, so the layer is not
        // left empty while loading.
        if (needUnload)
            OnUnLoadMapElement(gridElement, layer.layer);

        // The window may have moved during the load; an object outside it is returned to
        // MapResLoadManager instead of being placed.
        bool needLoad = IsGridNeedLoaded(gridElement.elementID);
        if (!needLoad) {
            MapResLoadManager.instance.UnLoadRes(layer.asset_path, obj);
            if (ChangeFlag != null)
                ChangeFlag.CompleteChange(gridElement.elementID + ":" + (int)layer.layer);
            return;
        }
        // Static hook that sees every placed object before it is positioned.
        if (ChangeStatusCallBack != null)
            ChangeStatusCallBack(obj);

        // Without a proxy, the position is computed the same way as in LoadMapGridForProxy; with
        // one, the object takes the proxy's position and becomes its child.
        if (proxyObj == null) {
            float z = MapUtility.CalculateZWithOrder(layer.sorting_layer);
            var pos = gridElement.pivot + new Vector3(layer.offset_x, layer.offset_y, layer.offset_z + z);
            obj.transform.position = pos;
        }
        else
            obj.transform.position = proxyObj.transform.position;

        obj.transform.SetParent(parent);
        for (int i = 0; i < renderers.Length; i++) {
            renderers[i].enabled = true;
        }

        // Objects carrying a MapElement are stored in the grid's Real plane for this layer, and
        // the proxy's building or weed component is linked to the element before OnLoad.
        MapElement element = obj.GetComponent<MapElement>();
        if (element != null) {
            element.gridData = gridElement;
            MapUtility.DeserializeMapGridLayer(element, layer, true);


            gridElement[layer.layer, MapElementPlanes.Real] = element;

            if (proxyObj != null) {
                MapResBase mrb = proxyObj.GetComponent<MapResBase>();
                if (mrb != null) {
                    if (mrb is BuildingBase) {
                        (mrb as BuildingBase).element = element;
                    }
                    else if (mrb is WeedBase) {
                        (mrb as WeedBase).element = element;
                    }

                    mrb.OnLoad();
                }
            }
        }
        if (ChangeFlag != null)
            ChangeFlag.CompleteChange(gridElement.elementID + ":" + (int)layer.layer);
    }
    /// <summary>
    /// Releases all 7 layers of a grid; public trigger and blueprint elements stay in place.
    /// </summary>
    void UnLoadMapGrid(GridElement gridElement) {
        for (int i = 0; i < 7; i++) {
            MapElement element = gridElement[(EMapGridLayer)i, MapElementPlanes.Real];
            if (element != null) {
                if (element.type == EMapGridLayerBindType.MBT_PublicTrigger || element.type == EMapGridLayerBindType.MBT_BluePrint) {
                    continue;
                }
                OnUnLoadMapElement(gridElement, element.layer);
            }
        }
    }
    /// <summary>
    /// Tells the proxy's MapResBase, if any, that its art is going; then returns the resource and
    /// clears the Real slot. An empty slot is a no-op.
    /// </summary>
    void OnUnLoadMapElement(GridElement gridElement, EMapGridLayer layer) {
        MapElement element = gridElement[layer, MapElementPlanes.Real];

        if (element == null)
            return;

        GameObject proxyObj = gridElement.GetProxy(layer);
        if (proxyObj != null) {
            MapResBase mrb = proxyObj.GetComponent<MapResBase>();
            if (mrb != null) {
                mrb.OnUnLoad();
            }
        }

        MapResLoadManager.instance.UnLoadRes(gridElement.elementID,layer);
        gridElement[layer, MapElementPlanes.Real] = null;
    }

    #endregion
    #region Diff
    /// <summary>
    /// Brings one grid element in line with new grid data, layer by layer. It replaces building
    /// proxies whose id changed, creates proxies for new layers, and, inside the window, loads new
    /// art or releases art that no longer belongs there.
    /// </summary>
    void LoadMapGridDiff(GridElement gridElement, PBMapGrid grid, HashSet<int> loadResFlag = null) {
        int gridIdx = gridElement.elementID;
        bool needLoad = IsGridNeedLoaded(gridIdx);
        // Layers are placed by their layer value, from 0 to 6; two entries for the same layer
        // leave the last one.
        PBMapGridLayer[] layers = new PBMapGridLayer[7];
        for (int i = 0; i < grid.layers.Count; i++) {
            layers[(int)grid.layers[i].layer] = grid.layers[i];
        }
        // All layers start as loaded, and only layers that begin a load are reset below, so a grid
        // with nothing to load completes at once.
        for (int i = 0; i < 7; i++) {
            gridElement.SetLoadedState((EMapGridLayer)i, true);
        }

        for (int l = 0; l < 7; l++) {
            bool bulldFlag = false;

            GameObject proxyObj = gridElement.GetProxy((EMapGridLayer)l);
            MapElement element = gridElement[(EMapGridLayer)l, MapElementPlanes.Real];
            EMapGridLayerBindType bindType = gridElement.GetBindType((EMapGridLayer)l);

            PBMapGridLayer layer = layers[l];
            // A layer that is empty in both the element and the new data is skipped.
            if (proxyObj == null && element == null && layer == null)
                continue;

            bool needUpdate = false;
            if (proxyObj != null) {
                switch (bindType) {
                    case EMapGridLayerBindType.MBT_Normal: {
                            BuildingBase building = proxyObj.GetComponent<BuildingBase>();
                            if (building != null) {
                                // The building is replaced when the layer is gone or names a
                                // different id. needUpdate asks for a new proxy and new art only
                                // if a layer still exists.
                                if (layer == null || layer.id != building.buildId) {
                                    AppFacade.Instance.BuildingManager.RemoveNormalBuilding(building);
                                    building.OnUnLoad();
                                    gridElement.SetProxy((EMapGridLayer)l, null);

                                    if (element != null) {
                                        // The element is a child of the proxy and would be
                                        // destroyed with it, so it is moved under content first
                                        // and released through bulldFlag.
                                        element.gameObject.transform.SetParent(content);
                                    }
                                    Destroy(building.gameObject);
                                    bulldFlag = true;
                                    needUpdate = layer != null;
                                }
                            }
                        }
                        break;
                    case EMapGridLayerBindType.MBT_Weed: {
                            PBMapGridLayer cLayer = null;
                            MapResBase weed = null;
                            if (cLayer != null) {
                                if (layer == null || !cLayer.asset_path.Equals(layer.asset_path)) {
                                    if (element != null) {
                                        element.gameObject.transform.SetParent(content);
                                        bulldFlag = true;
                                    }
                                    Destroy(proxyObj);
                                    gridElement.SetProxy((EMapGridLayer)l, null);
                                    if (weed != null) {
                                        weed.OnUnLoad();
                                    }
                                    needUpdate = layer != null;
                                }
                            }
                        }
                        break;
                }
            }
            else if (element != null) {
                // Without a proxy, art is replaced when the layer is gone or its asset path
                // changed.
                if (layer == null || !element.assetsPath.Equals(layer.asset_path)) {
                    bulldFlag = true;
                    needUpdate = layer != null;
                }
            }
            else {
                // A new layer on an empty slot needs a proxy and art.
                if (layer != null) {
                    needUpdate = true;
                }
            }

            if (needUpdate && layer != null) {
                LoadMapGridForProxy(gridElement, layer);
            }

            if (needLoad) {
                // 加载资源
                if (layer != null && !string.IsNullOrEmpty(layer.asset_path)) {
                    // Art is loaded for changed layers, or where nothing is loaded yet. bulldFlag
                    // passes on the release of the old element to the load callback.
                    if (needUpdate || element == null) {
                        gridElement.SetLoadedState((EMapGridLayer)l, false);
                        LoadMapGrid(gridElement, layer, bulldFlag,loadResFlag);
                        continue;
                    }

                }
                // No new art to load but old art is flagged: it is released right away. This
                // change key is the grid id followed by the layer name, unlike LoadMapGrid's
                // "id:number" form; StartChange and CompleteChange use the same key, so the flag
                // still balances.
                if (bulldFlag) {
                    if (ChangeFlag != null)
                        ChangeFlag.StartChange(gridElement.elementID + ((EMapGridLayer)l).ToString());
                    OnUnLoadMapElement(gridElement, (EMapGridLayer)l);
                    if (ChangeFlag != null)
                        ChangeFlag.CompleteChange(gridElement.elementID + ((EMapGridLayer)l).ToString());
                }
            }
        }
        // Same progress step as in OnDelayLoadMapGridEnd, for grids whose layers needed no load.
        if (loadResFlag != null) {
            var canRmoveFlag = true;
            for (int i = 0; i < 7; i++) {
                if (!gridElement.GetLoadedState((EMapGridLayer)i))
                    canRmoveFlag = false;
            }
            if (canRmoveFlag) {
                loadResFlag.Remove(gridElement.elementID);
                var progress = Mathf.Min((int)((FirstTimeLoadResCount - FirstTimeLoadResFlag.Count) / (float)FirstTimeLoadResCount * 100), 100);
                if (FirstTimeLoadResCount > 0 && FirstTimeLoadResFlag.Count > 0) {
                    ClientEventManager.GetInstance().PushEvent(NetManagertoLua.GameEventID.E_Map_LoadProgress, false, 0, progress);
                }
            }
               
        }
            

    }
    /// <summary>
    /// Applies a step change made through the map logic to one grid. Only the synchronous override
    /// lookup is used, so the change shows here only when the status and grid index are already
    /// cached; SetMapStatus fills both before it writes to the logic.
    /// </summary>
    private void OnMapStatusStepIdxChange(int gridIdx, string statusId, int stepIdx) {
        if (gridContainer == null || _map == null)
            return;
        var gridElement = gridContainer[gridIdx];
        if (gridElement == null)
            return;
        if (gridElement == null)
            return;
        PBMapGridStatusData statusData = PlayerLogic.GetInstance().MapLogic.GetMapStatusData(gridIdx);

        if (statusData == null)
            return;
        // Availability is updated even when no override grid is found.
        gridElement.available = statusData.available;
        if (string.IsNullOrEmpty(statusData.status_id))
            return;
        var gridData = GetMapStatusOverrideGridData(gridIdx, statusData);
        if (gridData == null)
            return;
        // Called without a progress set, so first-load tracking is untouched.
        LoadMapGridDiff(gridElement, gridData);
    }

    #endregion
    #region Status 地图状态
    /// <summary>
    /// Yield instruction for one status change: LoadMapGrid and LoadMapGridDiff register keys with
    /// StartChange and mark them with CompleteChange, and EndRegister says that no more keys will
    /// be added.
    /// </summary>
    public class ChangeStatusFlag : CustomYieldInstruction {
        private Dictionary<string, bool> flags = new Dictionary<string, bool>();
        private bool registerEnded;
        public override bool keepWaiting {
            get {
                // done once the change has registered all its loads and none is left (also when it registered none)
                if (flags.Count == 0)
                    return !registerEnded;

                // Example: keys "523:2" true and "524:0" false keep waiting; once both are true,
                // the map is emptied, and because EndRegister has run by then, later checks report
                // done.
                var re = true;
                foreach (var kv in flags)
                    re = re && kv.Value;
                if (re)
                    flags = new Dictionary<string, bool>();
                return !re;
            }
        }

        /// <summary>
        /// Starting a key again resets it to not done.
        /// </summary>
        public void StartChange(string gridIdx) {
            if (!flags.ContainsKey(gridIdx))
                flags.Add(gridIdx, false);
            else
                flags[gridIdx] = false;
        }
        /// <summary>
        /// Unknown keys are ignored.
        /// </summary>
        public void CompleteChange(string gridIdx) {
            if (flags.ContainsKey(gridIdx)) {
                flags[gridIdx] = true;
            }
        }
        public void EndRegister() {
            registerEnded = true;
        }
    }

    public delegate void OnChangeMapStatus(GameObject se);

    /// <summary>
    /// One shared flag: ChangeMapStatusStep replaces it, and every later load or release, including
    /// streaming ones, registers against whichever flag is current.
    /// </summary>
    public static ChangeStatusFlag ChangeFlag;
    /// <summary>
    /// Status id and step index of the latest change made while isVirtual is set.
    /// </summary>
    public class VirtualChange {
        public string statusId;
        public int stepIdx;

        public VirtualChange(string id, int idx) {
            statusId = id;
            stepIdx = idx;
        }
    }
    /// <summary>
    /// Called with each placed object in OnDelayLoadMapGridEnd.
    /// </summary>
    public static OnChangeMapStatus ChangeStatusCallBack;
    /// <summary>
    /// 地图状态进行切换.
    /// </summary>
    /// <param name="statusId"></param>
    /// <param name="stepIdx"></param>
    public void ChangeMapStatusStep(string statusId, int stepIdx) {
        Debug.Log(string.Format("切换地图状态 , 区域: {0} 步骤: {1}", statusId, stepIdx));
        if (_map == null)
            return;

        if (isVirtual) {
            VirtualChangeFlag = new VirtualChange(statusId, stepIdx);
        }

        ChangeFlag = new ChangeStatusFlag();
        StartCoroutine(ChangeMapStatusStepAsync(statusId, stepIdx, ChangeFlag));
    }
    /// <summary>
    /// Loads the status if needed, validates the step, and updates every grid of the step in
    /// parallel. The finally block runs on every exit, including the early ones, so the flag does
    /// not wait forever when nothing was registered.
    /// </summary>
    public IEnumerator ChangeMapStatusStepAsync(string statusId, int stepIdx, ChangeStatusFlag flag = null) {
        try {
            if (_map == null)
                yield break;
            PBMapStatus status = GetMapStatus(statusId);
            if (status == null) {
                var statusLoader = GetMapStatusAsync(statusId);
                yield return statusLoader;
                status = statusLoader.Data;
            }
            if (status == null)
                yield break;
            if (stepIdx < 0 || stepIdx >= status.steps.Count)
                yield break;
            PBMapStatusStep step = status.steps[stepIdx];

            List<Coroutine> setting = new List<Coroutine>();
            for (int i = 0; i < step.grids.Count; i++) {
                // The cached list index is dropped so that SetMapStatus's async lookup searches
                // grid_idxes again.
                if (_gridIdxToIdxInList.ContainsKey(step.grids[i].grid_idx))
                    _gridIdxToIdxInList.Remove(step.grids[i].grid_idx);

                // Grids flagged justAvailableFlag only get their logic entry rewritten, with an
                // empty status id and step 0; no override lookup is made for them.
                if (!step.grids[i].justAvailableFlag) {
                    setting.Add(StartCoroutine(SetMapStatus(step.grids[i].grid_idx, statusId, stepIdx, step.grids[i].available)));
                }
                else {
                    PlayerLogic.GetInstance().MapLogic.SetMapStatusStepIdx(step.grids[i].grid_idx, string.Empty, 0, false, true);
                }
            }
            // Resumes only after every SetMapStatus coroutine has finished.
            foreach (Coroutine c in setting)
                yield return c;
        }
        finally {
            // the loads of this change are all registered now (or there are none)
            if (flag != null)
                flag.EndRegister();
        }
    }
    /// <summary>
    /// Awaits the async override lookup first, so the status and list index are cached before the
    /// logic is updated and OnMapStatusStepIdxChange runs its synchronous lookup.
    /// </summary>
    public IEnumerator SetMapStatus(int gridIdx, string statusId, int stepIdx, bool available) {
        yield return GetMapStatusOverrideGridDataAsync(gridIdx, statusId, stepIdx);
        // 保存信息入logic
        PlayerLogic.GetInstance().MapLogic.SetMapStatusStepIdx(gridIdx, statusId, stepIdx, available, false);
    }
    /// <summary>
    /// Shows or hides the public triggers whose ids the map logic lists as unlocked; ids with no
    /// registered trigger are skipped.
    /// </summary>
    public void ChangePublicTriggerState(bool state) {
        var ids = PlayerLogic.GetInstance().MapLogic.GetUnlockTriggerIds();
        foreach (var id in ids) {
            var trg = AppFacade.Instance.BuildingManager.GetPublicTrigger(id);
            if (trg != null)
                trg.gameObject.SetActive(state);
        }

    }
    /// <summary>
    /// Same as above, for blueprints listed as available.
    /// </summary>
    public void ChangeBluePrintState(bool state) {
        var ids = PlayerLogic.GetInstance().MapLogic.GetAvailableBluePrintItem();
        foreach (var id in ids) {
            var print = AppFacade.Instance.BuildingManager.GetBluePrint(id);
            if (print != null)
                print.gameObject.SetActive(state);
        }
    }

    /// <summary>
    /// Snapshot of one grid for a status step: Elements is indexed by layer and holds the currently
    /// loaded elements that the step would remove or replace.
    /// </summary>
    public class GridElementReduce {
        public int GridIdx;
        public Vector3 Pivot;
        public MapElement[] Elements = new MapElement[7];
    }

    /// <summary>
    /// Synchronous; returns null if the status is not cached or the step index is out of range.
    /// Example: a grid whose loaded layer-1 asset differs from the step's layer-1 asset gets
    /// Elements[1] set; a grid whose assets all match still appears, with every slot null.
    /// </summary>
    public List<GridElementReduce> GetMapStatusStepGridsReduce(string statusId, int stepIdx) {
        PBMapStatus status = GetMapStatus(statusId);
        if (status == null)
            return null;

        if (stepIdx < 0 || stepIdx >= status.steps.Count)
            return null;

        PBMapStatusStep step = status.steps[stepIdx];
        if (step == null)
            return null;

        List<GridElementReduce> elements = new List<GridElementReduce>();
        for (int i = 0; i < status.grid_idxes.Count; i++) {
            GridElementReduce g = new GridElementReduce();
            // Every grid in the status list must exist in the container, since elementID is read
            // without a null check.
            GridElement gridElement = gridContainer[status.grid_idxes[i]];
            g.GridIdx = gridElement.elementID;
            g.Pivot = gridElement.pivot;

            for (int l = 0; l < 7; l++) {
                var layer = MapUtility.GetGridLayer(step.grids[i], (EMapGridLayer)l);
                var ele = gridElement[(EMapGridLayer)l, MapElementPlanes.Real];

                if (ele == null)
                    continue;

                if (layer == null || !layer.asset_path.Equals(ele.assetsPath)) {
                    g.Elements[l] = ele;
                }
            }
            elements.Add(g);
        }
        return elements;
    }

    /// <summary>
    /// Async form of GetMapStatusStepGridsReduce that loads the status when it is not cached; Data
    /// is null for a missing status or a bad step.
    /// </summary>
    public MapDataLoader<List<GridElementReduce>> GetMapStatusStepGridsReduceAsync(string statusId, int stepIdx) {
        var loader = new MapDataLoader<List<GridElementReduce>>();

        StartCoroutine(InnerGetMapStatusStepGridsReduceAsync(statusId, stepIdx, loader));
        return loader;
    }
    IEnumerator InnerGetMapStatusStepGridsReduceAsync(string statusId, int stepIdx, MapDataLoader<List<GridElementReduce>> loader) {
        PBMapStatus status = GetMapStatus(statusId);
        if (status == null) {
            var statusLoader = GetMapStatusAsync(statusId);
            yield return statusLoader;
            status = statusLoader.Data;
        }
        if (status == null || stepIdx < 0 || stepIdx >= status.steps.Count) {
            loader._keepWaiting = false;
            yield break;
        }
        PBMapStatusStep step = status.steps[stepIdx];
        if (step == null) {
            loader._keepWaiting = false;
            yield break;
        }

        List<GridElementReduce> increases = new List<GridElementReduce>();
        for (int i = 0; i < status.grid_idxes.Count; i++) {
            GridElementReduce g = new GridElementReduce();
            GridElement gridElement = gridContainer[status.grid_idxes[i]];
            g.GridIdx = gridElement.elementID;
            g.Pivot = gridElement.pivot;
            for (int l = 0; l < 7; l++) {
                var cLayer = MapUtility.GetGridLayer(step.grids[i], (EMapGridLayer)l);

                var ele = gridElement[(EMapGridLayer)l, MapElementPlanes.Real];
                if (ele == null)
                    continue;

                if (cLayer == null || !cLayer.asset_path.Equals(ele.assetsPath)) {
                    g.Elements[l] = ele;
                }
            }
            increases.Add(g);
        }
        loader._data = increases;
        loader._keepWaiting = false;
        yield break;
    }

    /// <summary>
    /// 获取地图区域使用过的组件.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="statusId"></param>
    /// <returns></returns>
    public List<T> GetElementComponents<T>(string statusId) {
        var status = GetMapStatus(statusId);
        if (status == null)
            return null;
        List<T> comps = new List<T>();
        for (int i = 0; i < status.grid_idxes.Count; i++) {
            GridElement ele = gridContainer[status.grid_idxes[i]];
            for (int l = 0; l < 7; l++) {
                var re = ele[(EMapGridLayer)l, MapElementPlanes.Real];
                // Unity's bool conversion skips both null and destroyed elements.
                if (re) {
                    var op = re.GetComponent<T>();
                    if (op != null)
                        comps.Add(op);
                }
            }
        }
        return comps;
    }


    /// <summary>
    /// Async form of GetElementComponents that loads the status first; Data is null if the status
    /// cannot be loaded.
    /// </summary>
    public MapDataLoader<List<T>> GetElementComponentsAsync<T>(string statusId) {
        MapDataLoader<List<T>> loader = new MapDataLoader<List<T>>();
        StartCoroutine(GetElementComponentsAsync(statusId, loader));
        return loader;
    }
    IEnumerator GetElementComponentsAsync<T>(string statusId,MapDataLoader<List<T>> loader) {

        var status = GetMapStatus(statusId);
        if (status == null) {
            var statusLoader = GetMapStatusAsync(statusId);
            yield return statusLoader;
            status = statusLoader.Data;
        }

        if (status == null) {
            loader._keepWaiting = false;
            yield break;
        }
        List<T> result = new List<T>();
        for (int i = 0; i < status.grid_idxes.Count; i++) {
            GridElement ele = gridContainer[status.grid_idxes[i]];
            for (int l = 0; l < 7; l++) {
                var re = ele[(EMapGridLayer)l, MapElementPlanes.Real];
                if (re) {
                    var op = re.GetComponent<T>();
                    if (op != null)
                        result.Add(op);
                }
            }
        }

        loader._data = result;
        loader._keepWaiting = false;
        yield break;
    }
    #endregion
    public void SaveMap() {
    }
    /// <summary>
    /// In the editor, draws a small cube at each grid pivot: green for available grids and red for
    /// the rest.
    /// </summary>
    void OnDrawGizmosSelected() {
        if (gridContainer == null)
            return;
        foreach (GridElement grid in gridContainer) {
            Gizmos.color = grid.available ? Color.green : Color.red;
            Gizmos.DrawCube(grid.pivot, Vector3.one * 0.2f);
        }
    }
}
