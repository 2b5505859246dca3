/*
 * Per-cell component that keeps its board, grid position and owning cell in fields marked
 * NonSerialized, so Unity does not save them and other code must assign them at runtime after the
 * object is created.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using IxneLix.Common.Game;

/// <summary>
/// 格子行为脚本
/// </summary>
public class CellInput : MonoBehaviour
{
    /// <summary>
    /// 棋盘
    /// </summary>
    [System.NonSerialized]
    public ChessBoard ChessBoard;

    /// <summary>
    /// 对应坐标
    /// </summary>
    [System.NonSerialized]
    public Position Pos;

    [System.NonSerialized]
    public ICell CellOwner;

    /// <summary>
    /// 当前格子显示
    /// </summary>
    private SpriteRenderer _sprite;

    public void OnBeginDrag(PointerEventData eventData)
    {
    }

    public void OnDrag(PointerEventData eventData)
    {
    }

    public void OnEndDrag(PointerEventData eventData)
    {
    }

    public void OnPointerDown(PointerEventData eventData)
    {
    }



    void Start()
    {
        // Cached once in Start from the same GameObject; if no SpriteRenderer is attached, the
        // field stays null.
        _sprite = GetComponent<SpriteRenderer>();
    }

    void Update()
    {
        
    }
}
