/*
 * Holds a rectangular isometric map of col × row GridElement cells stored row-major in datas, so
 * the cell at column x and row y sits at index y * col + x. CreateGrid fills that list with
 * computed rhombus positions, and every later lookup relies on it being filled in that order.
 * World positions are turned into cells by TransCoordinate, which maps a point into a skewed grid
 * plane measured from the bottom vertex of cell (0, 0) along the direction of the right vertex of
 * the last cell in row 0. GetGridIndexByPos divides that skewed point by side to get an index, and
 * the direction and neighbourhood queries build on that index.
 */
using UnityEngine;
using System.Collections.Generic;
using IxneLix.Common.Config;
using LuaFramework;
using UnityEngine.Events;
using System.Collections;
using IxneLix.Match3;

[System.Serializable]
public class GridContainer : IEnumerable
{
    public PBMap Map;
    public PBMapChunk[] Chunks;

    public string mapId;

    public int col;
    public int row;

    public float diagonal;
    public float side;

    /// <summary>
    /// Seeded from the map's id_counter, or from _idCounter in the second constructor.
    /// </summary>
    public int navPointIndex;

    /// <summary>
    /// Chunk counts are rounded up by the constructors so a partial chunk at the right or top edge
    /// still counts.
    /// </summary>
    public int chunkColCount;

    public int chunkRowCount;

    /// <summary>
    /// Row-major cell list; capacity col * row is reserved up front, but cells exist only after
    /// CreateGrid or AddGridElement has run.
    /// </summary>
    public List<GridElement> datas;
    public List<MapElement> navPoints;
    public List<MapElement> publicTriggers;
    public List<MapElement> bluePrints;

    public GridContainer(PBMap map)
    {
        mapId = map.map_id;
        col = map.col;
        row = map.row;
        side = map.grid_size;
        diagonal = map.diagonal;
        navPointIndex = map.id_counter;
        datas = new List<GridElement>(col * row);
        //导航点列表
        navPoints = new List<MapElement>();
        //地图事件触发器列表
        publicTriggers = new List<MapElement>();
        //蓝图型建筑列表
        bluePrints = new List<MapElement>();
        
        // Ceiling division: with col = 25 and chunk_size = 10, 25 / 10 = 2, plus one for the
        // remainder of 5, gives 3. A chunk_size of 0 throws DivideByZeroException here.
        int chunkSize = map.chunk_size;
        chunkColCount = col / chunkSize;
        chunkRowCount = row / chunkSize;
        if (col % chunkSize != 0)
        {
            chunkColCount++;
        }

        if (row % chunkSize != 0)
        {
            chunkRowCount++;
        }
    }

    //这里传map是为了在编辑器生成时自动判断是编辑还是增补
    public GridContainer(PBMap map,int _col, int _row, float _side, float _diagonal, int _idCounter)
    {
        col = _col;
        row = _row;
        side = _side;
        diagonal = _diagonal;
        navPointIndex = _idCounter;
        datas = new List<GridElement>(col * row);
        //导航点列表
        navPoints = new List<MapElement>();
        //地图事件触发器列表
        publicTriggers = new List<MapElement>();
        //蓝图型建筑列表
        bluePrints = new List<MapElement>();

        // With a null map, mapId stays null and both chunk counts stay 0; only the size fields
        // above are set.
        if (map != null)
        {
            mapId = map.map_id;
            int chunkSize = map.chunk_size;
            chunkColCount = col / chunkSize;
            chunkRowCount = row / chunkSize;
            if (col % chunkSize != 0)
            {
                chunkColCount++;
            }

            if (row % chunkSize != 0)
            {
                chunkRowCount++;
            }
        }
    }

    /// <summary>
    /// Invoked by CreateGrid once per new cell, with the map and content that CreateGrid was given,
    /// before that cell is appended to datas.
    /// </summary>
    public delegate void CallbackOnCreateGrid(GridElement data, PBMap map = null,Transform content= null);

    public int Count
    {
        get { return datas.Count; }
    }
    //顶端方块
    public GridElement TopTile
    {
        // Last cell, which is column col - 1 of row row - 1 once the grid is full. This and the
        // three tile properties below throw on an empty list.
        get { return datas[Count-1]; }
    }
    //底端方块
    public GridElement BottomTile
    {
        // Cell (0, 0); its bottom vertex is the origin used by TransCoordinate and
        // DeTransCoordinate.
        get { return datas[0]; }
    }
    public GridElement LeftTile
    {
        // First cell of the top row, at column 0 and row row - 1; with col = 4 and 12 cells that
        // is index 8.
        get { return datas[Count -col]; }
    }
    public GridElement RightTile
    {
        // Last cell of row 0, at column col - 1. TransCoordinate uses its right vertex to set the
        // direction of the first axis.
        get { return datas[col-1]; }
    }

    /// <summary>
    /// Extent of the skewed plane along its second axis; GetGridIndexByPos rejects transformed
    /// points at or beyond it.
    /// </summary>
    public float Max_Y
    {
        get
        {
			return side * row;
        }
    }

    public float Max_X
    {
        get
        {
			return side * col;
        }
    }

    /// <summary>
    /// Inverse of GetIndexByGridIndex: with col = 4, index 9 gives X = 1 and Y = 2. No bounds check
    /// is made.
    /// </summary>
    public GridIndex GetGridIndexByIndex(int index)
    {
        int x = index%col;
        int y = index/col;
        GridIndex gridIndex = new GridIndex(x,y);
        return gridIndex;
    }

    public int GetIndexByGridIndex(GridIndex index)
    {
        return index.Y * col + index.X;
    }

    /// <summary>
    /// Appends with no position check, so callers must add cells in row-major order for the
    /// index-based lookups to stay consistent.
    /// </summary>
    public void AddGridElement(GridElement element)
    {
        datas.Add(element);
    }

    public GridElement this[int index]
    {
        get
        {
            return datas[index];
        } 
    }

    //使用GridInedx可以取值
    public GridElement this[GridIndex index]
    {
        get
        {
            return datas[GetIndexByGridIndex(index)];
        }
    }

    //创建格子接口
    public void CreateGrid(CallbackOnCreateGrid onCreate = null, PBMap map = null,Transform content = null)
    {
        int sum = col * row;
        for (int j = 0; j < row; j++)
        {
            for (int i = 0; i < col; i++)
            {
                Vector3 pos = new Vector3();
                // Isometric placement: one column moves a cell by (+diagonal, +diagonal/2) and one
                // row by (-diagonal, +diagonal/2). The whole grid is lowered by diagonal/2 * (row
                // - 1), so cell (0, 0) starts at y = -diagonal/2 * (row - 1).
                pos.x = i * diagonal - j * diagonal;
                pos.y = i * diagonal / 2 + j * diagonal / 2 - diagonal / 2 * (row - 1);
                // The subtracted term is symmetric in i and j, so cells (i, j) and (j, i) get the
                // same value. With col = row = 3 (sum = 9), cell (0, 0) gets 32767 - 9 - 0 =
                // 32758, and both (1, 2) and (2, 1) get 32767 - 9 - 5 = 32753. This value becomes
                // the building layer value.
                int index = short.MaxValue - sum -(i == 0 ? j : (i <= j ? i * col + j : j * col + i)); 
                // Falls by 2 per cell in row-major order and ends at short.MinValue + 2 for the
                // last cell. With sum = 9, cell (0, 0) gets -32768 + 18 = -32750. This value
                // becomes the tile layer value.
                int second = short.MinValue + (sum - (j * col + i)) * 2; 
                // elementID is the row-major position j * col + i; it matches the cell's index in
                // datas only when datas was empty before this call.
                var grid = new GridElement(diagonal,side,pos, true,second,index,j * col + i);
                if (onCreate != null)
                {
                    onCreate(grid, map,content);
                }
                datas.Add(grid);
            }
        }
    }

    /// <summary>
    /// Returns colt columns by rowt rows of cells, starting at the cell under pos. It walks Up
    /// within each column, then steps Right from that column's base cell. The array is
    /// column-major: for colt = 2 and rowt = 3 from (x, y), it holds (x, y), (x, y+1), (x, y+2),
    /// (x+1, y), (x+1, y+1), (x+1, y+2). If pos is outside the grid, or any step leaves it, the
    /// method returns null instead of a partial array.
    /// </summary>
    public GridElement[] GetSurroundingIndexBySize(Vector3 pos, int colt, int rowt)
    {
        var array = new GridElement[colt * rowt];
        var root = GetGridDataByPos(pos);
        if (root == null)
        {
            return null;
        }

        GridElement tmp = root;
        var tmpData = tmp;
        int count = 0;
        for (int i = 0; i < colt; i++)
        {
            for (int j = 0; j < rowt; j++)
            {
                array[count++] = tmpData;
                // The last cell of a column needs no further Up step, so a footprint whose top
                // touches the top row still succeeds.
                if (j != rowt - 1)
                {
                    if ((tmpData = GetGridDataByDirection(tmpData, DirectionType.Up)) == null)
                    {
                        return null;
                    }
                }
            }

            if (i != colt - 1)
            {
                if ((tmp = GetGridDataByDirection(tmp, DirectionType.Right)) == null)
                {
                    return null;
                }
            }

            // Reset the column cursor to the new base cell before walking Up again.
            tmpData = tmp;
        }
        return array;
    }

    /// <summary>
    /// Maps pos into the skewed plane and rejects anything outside [0, Max_X) × [0, Max_Y). It then
    /// truncates each axis by side: with side = 1 and col = 4, a transformed point (2.5, 1.2) gives
    /// 1 * 4 + 2 = 6. Points outside the grid return -1.
    /// </summary>
    public int GetGridIndexByPos(Vector3 pos)
    {
        Vector3 transPos = TransCoordinate(pos);
        Vector3 backPos = DeTransCoordinate(transPos);

        if (transPos.x < 0 || transPos.y < 0 || transPos.x >= Max_X || transPos.y >= Max_Y)
        {
            return -1;
        }
		int index = (int)(transPos.y / side) * col + (int)(transPos.x / side);
        return index;
    }

    /// <summary>
    /// 根据方向获取周围方向的水块
    /// </summary>
    /// <param name="data">初始块</param>
    /// <param name="type">方向</param>
    /// <returns></returns>
    public GridElement GetGridDataByDirection(GridElement data, DirectionType type)
    {
        // The neighbour is found from the cell's pivot position, not from its stored elementID, so
        // data must lie inside this grid.
        int index = GetGridIndexByPos(data.pivot);
		// The row is index / col and the column is index % col, so cells in the top row, bottom
		// row, first column or last column return null instead of wrapping into another row.
		switch (type) 
		{
		case DirectionType.Up:
			if (index / col == row - 1) 
			{
				return null;
			}

			return datas [index + col];
		case DirectionType.Down:
			if (index / col == 0)
			{
				return null;
			}

			return datas [index - col];
		case DirectionType.Left:
			if (index % col == 0)
			{
				return null;
			}

			return datas [index - 1];
		case DirectionType.Right:
			if ((index + 1) % col == 0)
			{
				return null;
			}

			return datas [index + 1];

		}

		return null;
    }

    /// <summary>
    /// Collects up to 8 neighbours: Left, Right, Up and Down first. When getAll is set, it adds the
    /// corners reached through the left and right neighbours, in the order left-up, left-down,
    /// right-up, right-down. Neighbours missing at the edges are skipped, so corner cell (0, 0)
    /// yields 3 cells with getAll and 2 without.
    /// </summary>
    public List<GridElement> GetSurroundingDatas(GridElement data, bool getAll = true)
    {
        List<GridElement> tmps = new List<GridElement>(8);

        GridElement tmp = GetGridDataByDirection(data, DirectionType.Left);
        if (tmp != null)
        {
            tmps.Add(tmp);
        }

        GridElement tmp1 = GetGridDataByDirection(data, DirectionType.Right);
        if (tmp1 != null)
        {
            tmps.Add(tmp1);
        }

        GridElement tmp2 = GetGridDataByDirection(data, DirectionType.Up);
        if (tmp2 != null)
        {
            tmps.Add(tmp2);
        }

        GridElement tmp3 = GetGridDataByDirection(data, DirectionType.Down);
        if (tmp3 != null)
        {
            tmps.Add(tmp3);
        }

        if (getAll)
        {
            if (tmp != null)
            {
                GridElement tmp4 = GetGridDataByDirection(tmp, DirectionType.Up);
                if (tmp4 != null)
                {
                    tmps.Add(tmp4);
                }
                GridElement tmp5 = GetGridDataByDirection(tmp, DirectionType.Down);
                if (tmp5 != null)
                {
                    tmps.Add(tmp5);
                }
            }
            if (tmp1 != null)
            {
                GridElement tmp6 = GetGridDataByDirection(tmp1, DirectionType.Up);
                if (tmp6 != null)
                {
                    tmps.Add(tmp6);
                }
                GridElement tmp7 = GetGridDataByDirection(tmp1, DirectionType.Down);
                if (tmp7 != null)
                {
                    tmps.Add(tmp7);
                }
            }
        }

        return tmps;
    }

    public List<GridElement> GetSurroundingDatas(GridElement data,float x,float y)
    {
        List<GridElement> tmps = new List<GridElement>();

        return tmps;
    }

    /// <summary>
    /// Null when pos falls outside the grid; otherwise the cell at GetGridIndexByPos.
    /// </summary>
    public GridElement GetGridDataByPos(Vector3 pos)
    {
        int index = GetGridIndexByPos(pos);
        if (index == -1)
        {
            return null;
        }

        return datas[index];
    }

    /// <summary>
    /// Converts a world point into skewed grid coordinates measured from the bottom vertex of cell
    /// (0, 0). beginDis and angle1 give the point's distance and unsigned angle from the first
    /// axis, which points toward RightTile.right. diffY is the point's perpendicular distance from
    /// that axis.
    /// </summary>
    public Vector3 TransCoordinate(Vector3 pos)
    {
        Vector3 basePos = BottomTile.bottom;
        Vector3 beginBiasPos = pos - basePos;
        float beginDis = Vector3.Distance(basePos, pos);
        //变换后，相当于对应点距离底顶点的线高（y值）
        Vector3 tmpV3 = RightTile.right - basePos;
        float angle1 = Vector3.Angle(beginBiasPos, tmpV3);

		float diffY = beginDis * Mathf.Sin(angle1 * Mathf.Deg2Rad);

        // Dividing the perpendicular distance by sin(2·tileRad) turns it into a length along the
        // second axis. Vector3.Angle is unsigned, so the sign is restored next. A point flatter
        // than tan(tileRad) is made negative when it lies to the right of the origin; a steeper
        // point is made negative when it lies below the origin.
        float z = diffY /
                  Mathf.Sin(MapEditor.tileRad * 2);
        if (Mathf.Abs(beginBiasPos.y / beginBiasPos.x) < Mathf.Tan(MapEditor.tileRad))
        {
            if (beginBiasPos.x > 0)
            {
                z = -z;
            }
        }
        else
        {
            if (beginBiasPos.y < 0)
            {
                z = -z;
            }

        }
        // x is the projection onto the first axis plus z·cos(2·tileRad), which compensates for the
        // slant of the second axis so that x and z vary independently.
        float diffX = beginDis * Mathf.Cos(angle1 * Mathf.Deg2Rad) +
                       z * Mathf.Cos(MapEditor.tileRad * 2);
        Vector3 finalPos = new Vector3(diffX,z,0);
        return finalPos;
    }

    /// <summary>
    /// Maps skewed coordinates back toward world space. It rebuilds a Cartesian offset (tmpX, tmpY)
    /// from them and splits its length into sin and cos parts around sideAngle. It then fixes their
    /// signs from the quadrant of pos and from its slope against the grid's long diagonal, and
    /// finally offsets by the bottom vertex of cell (0, 0).
    /// </summary>
    public Vector3 DeTransCoordinate(Vector3 pos)
    {
        var basex = pos.x;
        var basey = pos.y;

        var tmpY = basey * Mathf.Sin(MapEditor.tileRad * 2);
        var tmpX = basex - basey * Mathf.Cos(MapEditor.tileRad * 2);

        // Atan returns angles between -90 and 90 degrees. The negative ones are folded into
        // 90..180 below (for example, -30 becomes 150), so the branches see 0..180. Zero tmpX and
        // tmpY give NaN, which the checks further down turn into 0.
        float rad = Mathf.Atan(tmpY / tmpX) * Mathf.Rad2Deg;
        float length = Mathf.Sqrt(Mathf.Pow(tmpX, 2) + Mathf.Pow(tmpY, 2));


        //最长边和45度夹角
        float sideAngle = 90 - (MapEditor.tileRad * Mathf.Rad2Deg);

        //计算对应的锐角
        if (rad < 0)
        {
            rad = 180 + rad;
        }

        float newRad;
        // Converts the 0..180 angle into an angle measured from the sideAngle direction. Each
        // branch covers one span of the range, and the last covers angles from 2·sideAngle +
        // tileRad up to 180.
        if (rad < sideAngle)
        {
            newRad = sideAngle - rad;
        }
        else if (rad < sideAngle * 2)
        {
            newRad = rad - sideAngle;
        }
        else if (rad < sideAngle * 2 + MapEditor.tileRad * Mathf.Rad2Deg)
        {
            newRad = rad - sideAngle;
        }
        else
        {
            newRad = 180f + sideAngle - rad;
        }

        float sinLeng = length * Mathf.Sin(newRad * Mathf.Deg2Rad);
        float cosLeng = length * Mathf.Cos(newRad * Mathf.Deg2Rad);

        if (float.IsNaN(sinLeng))
        {
            sinLeng = 0f;
        }

        if (float.IsNaN(cosLeng))
        {
            cosLeng = 0f;
        }

        switch (JudgeQuadrant(pos))
        {
            case RhombusQuadrant.II:
                if (rad > sideAngle * 2 + MapEditor.tileRad * Mathf.Rad2Deg)
                {
                    cosLeng = -cosLeng;
                }
                break;
            case RhombusQuadrant.III:
                cosLeng = -cosLeng;
                break;
            case RhombusQuadrant.IV:
                if (rad < sideAngle * 2 + MapEditor.tileRad * Mathf.Rad2Deg)
                {
                    cosLeng = -cosLeng;
                }
                break;
        }

        // The sin part is negated when pos, taken relative to the transformed bottom vertex, is at
        // least as steep as the transformed diagonal from the bottom of cell (0, 0) to the top of
        // the last cell.
        Vector3 longSidePos = TransCoordinate(TopTile.top) - TransCoordinate(BottomTile.bottom);
        Vector3 longSideDir = longSidePos.normalized;
        Vector3 posDir = (pos - TransCoordinate(BottomTile.bottom)).normalized;
        sinLeng = Mathf.Abs(posDir.y / posDir.x) < Mathf.Abs(longSideDir.y / longSideDir.x) ? sinLeng : -sinLeng;
        Vector3 finalPos = new Vector3(sinLeng, cosLeng);
        finalPos += BottomTile.bottom;
        return finalPos;
    }

    public enum RhombusQuadrant
    {
        None,
        I,
        II,
        III,
        IV
    }

    /// <summary>
    /// The comparisons are strict, so any point with x or y equal to 0 returns None.
    /// </summary>
    private RhombusQuadrant JudgeQuadrant(Vector3 pos)
    {
        if (pos.x > 0 && pos.y > 0)
        {
            return RhombusQuadrant.I;
        }

        if (pos.x < 0 && pos.y > 0)
        {
            return RhombusQuadrant.II;
        }

        if (pos.x < 0 && pos.y < 0)
        {
            return RhombusQuadrant.III;
        }

        if (pos.y < 0 && pos.x > 0)
        {
            return RhombusQuadrant.IV;
        }

        return RhombusQuadrant.None;
    }

    /// <summary>
    /// 可迭代
    /// </summary>
    /// <returns></returns>
    public IEnumerator GetEnumerator()
    {
        foreach (var item in datas)
        {
            yield return item;
        }
    }
}
