/*
 * A grid layout that can lay its items out newest first: with reverseorder set, PanelManager puts each added item
 * first among its siblings.
 */
using UnityEngine.UI;

public class GridLayoutGroupEx : GridLayoutGroup
{
    public bool reverseorder;
}
