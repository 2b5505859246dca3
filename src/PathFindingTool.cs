/*
 * Runs an A*-style search over a GridContainer. GetPath keeps expanding the open element with the
 * lowest F, closes it, and links each available neighbour to its cheapest known parent. GetResult
 * then follows those links back from end. The indexer creates and caches one PathPoint per
 * GridElement, so costs and parents persist between steps. Open, Close and the cache are never
 * cleared, so one instance serves one search.
 */
using System.Collections.Generic;
using UnityEngine;

public class PathFindingTool {

    List<GridElement> Open;
    List<GridElement> Close;
    Dictionary<GridElement, PathPoint> pointDic;
    GridElement start;
    GridElement end;
    GridContainer gridLayer;

    public PathFindingTool(Vector2 startPos, Vector2 endPos, GridContainer layer)
    {
        Open = new List<GridElement>();
        Close = new List<GridElement>();
        pointDic = new Dictionary<GridElement, PathPoint>();
        start = layer.GetGridDataByPos(startPos);

        end = layer.GetGridDataByPos(endPos);
        if (!end.available)
        {
        }
        gridLayer = layer;
    }
    
    /// <summary>
    /// Creates a PathPoint on first lookup, so every later access to the same element returns that
    /// same object.
    /// </summary>
    PathPoint this[GridElement element]
    {
        get
        {
            if (pointDic.ContainsKey(element))
            {
                return pointDic[element];
            }
            else
            {
                PathPoint newPointer = new PathPoint(element, gridLayer);
                pointDic.Add(element, newPointer);
                return pointDic[element];
            }
        }
    }

    /// <summary>
    /// Returns null if the open list runs out without reaching end. start keeps a null Parent, and
    /// its g and h stay 0.
    /// </summary>
    public LinkedList<GridElement> GetPath()
    {
        Open.Add(start);
        while (Open.Count > 0)
        {
            PathPoint current = FindMinPathPoint();
            Open.Remove(current.element);
            Close.Add(current.element);
            var surroundings = gridLayer.GetSurroundingDatas(current.element, true);
            foreach (var item in surroundings)
            {
                if (Close.Contains(item) || !item.available)
                {
                    continue;
                }
                if (Open.Contains(item))
                {
                    // Reparent only when the route through current is shorter. For example, a
                    // neighbour with g 3 switches to current when current's g of 1 plus a diagonal
                    // step of about 1.41 gives 2.41.
                    if (CalculateG(this[item], current) < this[item].g)
                    {
                        this[item].SetParent(current);
                        CalculateValue(this[item]);
                    }
                    continue;
                }
                Open.Add(item);
                this[item].SetParent(current);
                CalculateValue(this[item]);
            }
            // The search stops once end is opened, before it is expanded, so the route uses
            // whatever parent end has at that moment.
            if (Open.Contains(end))
            {
                return GetResult();
            }
        }
        return null;
    }

    public LinkedList<GridElement> GetResult()
    {
        LinkedList<GridElement> result = new LinkedList<GridElement>();
        // Calling AddFirst while walking the parents yields the path from start to end, with both
        // included.
        PathPoint current = this[end];
        while (current != null)
        {
            result.AddFirst(current.element);
            current = current.Parent;
        }
        return result;
    }

    private PathPoint FindMinPathPoint()
    {
        PathPoint result = this[Open[0]];
        foreach (var item in Open)
        {
            if (this[item].F < result.F)
            {
                result = this[item];
            }
        }
        return result;
    }

    private float CalculateG(PathPoint current, PathPoint parent)
    {

        return Vector2.Distance(new Vector2(current.x, current.y),
                new Vector2(parent.x, parent.y)) + parent.g;
    }

    private void CalculateValue(PathPoint current)
    {
        
        if (current.Parent == null)
        {
            current.g = 0;
        }
        else
        {
            current.g = Vector2.Distance(new Vector2(current.x, current.y),
                new Vector2(current.Parent.x, current.Parent.y)) + current.Parent.g;
        }
        
        // h is the Manhattan distance to end; from (2,3) to (5,7) it is 3 + 4 = 7. g, by contrast,
        // adds straight-line step lengths.
        current.h = Mathf.Abs(this[end].x - current.x) + Mathf.Abs(this[end].y - current.y);
    }

    private List<PathPoint> GetSurroundings(PathPoint current)
    {
        var surroundings = gridLayer.GetSurroundingDatas(current.element, true);
        List<PathPoint> result = new List<PathPoint>(surroundings.Count);
        return result;
    }
}

/// <summary>
/// Search node for one element, with 1-based column x, row y, cost so far g, estimate h and the
/// Parent link used to rebuild the path.
/// </summary>
public class PathPoint
{
    public GridElement element;
    public int x;
    public int y;
    public PathPoint Parent { get; set; }
    public float g;
    public float h;
    public float F
    {
        get
        {
            return g + h;
        }
    }

    public PathPoint(Vector3 pos, GridContainer layer, PathPoint parent = null)
    {
        int index = layer.GetGridIndexByPos(pos);
        // Converts the flat index to 1-based coordinates. Index 7 with col 5 gives x = 7 % 5 + 1 =
        // 3 and y = 7 / 5 + 1 = 2.
        x = index % layer.col + 1;
        y = index / layer.col + 1;
        element = layer.GetGridDataByPos(pos);
        Parent = parent;
    }


    public PathPoint(GridElement data, GridContainer layer, PathPoint parent = null)
    {
        int index = layer.GetGridIndexByPos(data.pivot);
        x = index % layer.col + 1;
        y = index / layer.col + 1;
        element = data;
        Parent = parent;
    }

    public void SetParent(PathPoint parent)
    {
        Parent = parent;
    }

}
